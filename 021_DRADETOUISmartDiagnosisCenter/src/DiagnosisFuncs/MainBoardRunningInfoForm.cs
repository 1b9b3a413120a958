/*
 * Shows live main-board supply voltages. A 2000 ms WinForms timer, started in the constructor and
 * stopped when the form closes, copies the text readings of ADC channels 0–3 from PlatformHelper
 * into the 3.3V, 24V, 12V and 5V rows on each tick. The LED-power and system-power rows start
 * hidden and are not filled by the timer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

using SelreFen.OS;

namespace DRADETO.UI.SmartDiagnosisCenter.DiagnosisFuncs
{
	/// <summary>
	/// Summary description for DiagnosisInfoForm.
	/// </summary>
	public class MainBoardRunningInfoForm : ucForm
	{
        ucListItem li3_3V;
        ucListItem li24V;
        ucListItem li12V;
        ucListItem liSystemPowerVolt;
        ucListItem li5V;
        ucListItem liLEDPowerAdapterVolt;
        System.Windows.Forms.Timer timer1;
        ucToolBar ucToolBar1;
        ucTitleBar ucTitleBar1;

        /// <summary>
        /// Localized "normal" and "abnormal" labels, loaded in the constructor after
        /// InitializeComponent.
        /// </summary>
        string normalString = string.Empty;
        string abnormalString = string.Empty;

        const string ErrorString = "------";

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        public MainBoardRunningInfoForm()
		{
			//Required for Windows Form Designer support
			InitializeComponent();

            normalString = StringsManager.GetString("DRADETO_Normal");
            abnormalString = StringsManager.GetString("DRADETO_Abnormal");

            // Polling starts only after the controls and strings exist. The first refresh happens
            // one interval (2 s) after construction, so the rows show their designer text until
            // then.
            timer1.Enabled = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.timer1 = new System.Windows.Forms.Timer();
            this.li5V = new DRADETO.Windows.Forms.ucListItem();
            this.liLEDPowerAdapterVolt = new DRADETO.Windows.Forms.ucListItem();
            this.liSystemPowerVolt = new DRADETO.Windows.Forms.ucListItem();
            this.li12V = new DRADETO.Windows.Forms.ucListItem();
            this.li24V = new DRADETO.Windows.Forms.ucListItem();
            this.li3_3V = new DRADETO.Windows.Forms.ucListItem();
            this.ucTitleBar1 = new DRADETO.UI.Components.ucTitleBar();
            this.ucToolBar1 = new DRADETO.UI.Components.ucToolBar();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 2000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // li5V
            // 
            this.li5V.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Normal;
            this.li5V.HeadText = "5V";
            this.li5V.Location = new System.Drawing.Point(5, 220);
            this.li5V.Name = "li5V";
            this.li5V.Size = new System.Drawing.Size(530, 55);
            this.li5V.TailAdditionalText = "V";
            // 
            // liLEDPowerAdapterVolt
            // 
            this.liLEDPowerAdapterVolt.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Normal;
            this.liLEDPowerAdapterVolt.HeadText = "LED Power";
            this.liLEDPowerAdapterVolt.LocalizableHeadTextKeyword = "DRADETO_Diagnosis_Info_LEDPowerVolt";
            this.liLEDPowerAdapterVolt.Location = new System.Drawing.Point(5, 330);
            this.liLEDPowerAdapterVolt.Name = "liLEDPowerAdapterVolt";
            this.liLEDPowerAdapterVolt.Size = new System.Drawing.Size(530, 55);
            this.liLEDPowerAdapterVolt.TailAdditionalText = "V";
            this.liLEDPowerAdapterVolt.Visible = false;
            // 
            // liSystemPowerVolt
            // 
            this.liSystemPowerVolt.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Normal;
            this.liSystemPowerVolt.HeadText = "System Power";
            this.liSystemPowerVolt.LocalizableHeadTextKeyword = "DRADETO_Diagnosis_Info_SystemPowerVolt";
            this.liSystemPowerVolt.Location = new System.Drawing.Point(5, 275);
            this.liSystemPowerVolt.Name = "liSystemPowerVolt";
            this.liSystemPowerVolt.Size = new System.Drawing.Size(530, 55);
            this.liSystemPowerVolt.TailAdditionalText = "V";
            this.liSystemPowerVolt.Visible = false;
            // 
            // li12V
            // 
            this.li12V.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Normal;
            this.li12V.HeadText = "12V";
            this.li12V.Location = new System.Drawing.Point(5, 165);
            this.li12V.Name = "li12V";
            this.li12V.Size = new System.Drawing.Size(530, 55);
            this.li12V.TailAdditionalText = "V";
            // 
            // li24V
            // 
            this.li24V.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Normal;
            this.li24V.HeadText = "24V";
            this.li24V.Location = new System.Drawing.Point(5, 110);
            this.li24V.Name = "li24V";
            this.li24V.Size = new System.Drawing.Size(530, 55);
            this.li24V.TailAdditionalText = "V";
            // 
            // li3_3V
            // 
            this.li3_3V.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Normal;
            this.li3_3V.HeadText = "3.3V";
            this.li3_3V.Location = new System.Drawing.Point(5, 55);
            this.li3_3V.Name = "li3_3V";
            this.li3_3V.Size = new System.Drawing.Size(530, 55);
            this.li3_3V.TailAdditionalText = "V";
            // 
            // ucTitleBar1
            // 
            this.ucTitleBar1.Image = null;
            this.ucTitleBar1.LocalizableTitleKeyword = "DRADETO_Diagnosis_MainBoardRunningInfo";
            this.ucTitleBar1.Location = new System.Drawing.Point(0, 0);
            this.ucTitleBar1.Name = "ucTitleBar1";
            this.ucTitleBar1.TabIndex = 0;
            this.ucTitleBar1.Title = "Main Board Running Information";
            // 
            // ucToolBar1
            // 
            this.ucToolBar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.ucToolBar1.Location = new System.Drawing.Point(540, 0);
            this.ucToolBar1.Name = "ucToolBar1";
            this.ucToolBar1.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // MainBoardRunningInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.ucToolBar1);
            this.Controls.Add(this.li5V);
            this.Controls.Add(this.liLEDPowerAdapterVolt);
            this.Controls.Add(this.liSystemPowerVolt);
            this.Controls.Add(this.li12V);
            this.Controls.Add(this.li24V);
            this.Controls.Add(this.li3_3V);
            this.Controls.Add(this.ucTitleBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MainBoardRunningInfoForm";
            this.Text = "DRADETO_Setup_MainBoardRunningInfoForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainBoardRunningInfoForm_Closing);
            this.ResumeLayout(false);
		}

		#endregion

        private void MainBoardRunningInfoForm_Closing(object sender, CancelEventArgs e)
        {
            // Stops polling so no tick updates rows on a closing form.
            timer1.Enabled = false;
        }

        /// <summary>
        /// Each row's tail shows the channel's text as PlatformHelper returns it, and the designer
        /// sets "V" as the extra tail text. The channels map as 0 to 3.3V, 1 to 24V, 2 to 12V and 3
        /// to 5V.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            this.SuspendLayout();

            li3_3V.TailText = DRADETO.Core.Platform.PlatformHelper.ADCChannel0VoltageText;
            li24V.TailText = DRADETO.Core.Platform.PlatformHelper.ADCChannel1VoltageText;
            li12V.TailText = DRADETO.Core.Platform.PlatformHelper.ADCChannel2VoltageText;
            li5V.TailText = DRADETO.Core.Platform.PlatformHelper.ADCChannel3VoltageText;

            this.ResumeLayout();
        }
	}
}
