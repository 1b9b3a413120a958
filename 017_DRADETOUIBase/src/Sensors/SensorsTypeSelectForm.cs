/*
 * Shows a menu of sensor families as tappable list items, and tapping one opens a SensorMgrForm
 * modally, filtered to that family and titled with its localized name. The parameterless
 * constructor sets the form title and wires the toolbar's bottom button to a display-settings
 * dialog. The SensorsCheck constructor runs that first, then hides the items whose flag is absent
 * and restacks the visible ones. With SensorsCheck.All the designer positions stay as they are.
 */
using System;
using System.Text;
using System.Windows.Forms;
using DRADETO.Resources;

namespace DRADETO.UI.Base.Sensors
{
    public class SensorsTypeSelectForm : DRADETO.Windows.Forms.ucForm
    {
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucListItem liRTD;
        private DRADETO.Windows.Forms.ucListItem liSPRT;
        private DRADETO.Windows.Forms.ucListItem liCVD;
        private DRADETO.Windows.Forms.ucListItem liNTC;
        private DRADETO.Windows.Forms.ucListItem liSmart;
        private DRADETO.Windows.Forms.ucListItem liStandardTC;
        
        #region Public property's

        /// <summary>
        /// Passes straight through to the title bar, so reading it returns whatever the title bar
        /// currently shows.
        /// </summary>
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        #endregion

        private System.ComponentModel.IContainer components = null;

        public SensorsTypeSelectForm()
        {
            InitializeComponent();

            // Layout is suspended around the title and toolbar changes and resumed without forcing
            // an immediate layout pass.
            this.SuspendLayout();

            Title = StringsManager.GetString("DRADETO_Sensor_SensorLib");
            toolBar.BottomButton.Visible = true;
            // With None the button gives no dialog result, so a tap does only what the Tapped
            // handler below does.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(DisplaySetupClick);
            toolBar.BottomButton.Image = ImagesManager.Setting;

            this.ResumeLayout(false);
        }

        public SensorsTypeSelectForm(SensorsCheck sc)
            : this()
        {
            this.SuspendLayout();
            // Passing All skips this block entirely, so the items keep their designer order:
            // Smart, SPRT, StandardTC, CVD, RTD, NTC.
            if (sc != SensorsCheck.All)
            {
                // Each shown item is placed at top, and top then moves to that item's Bottom, so
                // the shown items stack with no gaps in the order RTD, SPRT, StandardTC, CVD, NTC,
                // Smart. For example, RTDs|NTCs with the designer height of 55 puts RTD at 60 and
                // NTC at 115.
                int top = 60;
                // The test passes only if every bit of the member's value is set in sc.
                if ((sc & SensorsCheck.RTDs) == SensorsCheck.RTDs)
                {
                    this.liRTD.Visible = true;
                    liRTD.Top = top;
                    top = liRTD.Bottom;
                }
                else this.liRTD.Visible = false;

                if ((sc & SensorsCheck.SPRTs) == SensorsCheck.SPRTs)
                {
                    this.liSPRT.Visible = true;
                    liSPRT.Top = top;
                    top = liSPRT.Bottom;                
                }
                else this.liSPRT.Visible = false;

                if ((sc & SensorsCheck.StandardTCs) == SensorsCheck.StandardTCs)
                {
                    this.liStandardTC.Visible = true;
                    liStandardTC.Top = top;
                    top = liStandardTC.Bottom;
                }
                else
                {
                    this.liStandardTC.Visible = false;
                }

                if ((sc & SensorsCheck.CVDs) == SensorsCheck.CVDs)
                {
                    this.liCVD.Visible = true;
                    liCVD.Top = top;
                    top = liCVD.Bottom;
                }
                else this.liCVD.Visible = false;

                if ((sc & SensorsCheck.NTCs) == SensorsCheck.NTCs)
                {
                    this.liNTC.Visible = true;
                    liNTC.Top = top;
                    top = liNTC.Bottom;
                }
                else this.liNTC.Visible = false;

                if ((sc & SensorsCheck.Smart) == SensorsCheck.Smart)
                {
                    this.liSmart.Visible = true;
                    liSmart.Top = top;
                    top = liSmart.Bottom;
                }
                else this.liSmart.Visible = false;
            }

            this.ResumeLayout(false);
        }

        /// <summary>
        /// The using block disposes the settings dialog once ShowDialog returns.
        /// </summary>
        void DisplaySetupClick(object sender, EventArgs e)
        {
            using (SensorsDisplayMgrForm form = new SensorsDisplayMgrForm())
            {
                form.Title = StringsManager.GetString("DRADETO_Sensor_DisplaySetting");
                form.ShowDialog();
            }
        }

        /// <summary>
        /// All item handlers share this method, and each passes its single family flag to
        /// SensorMgrForm. The method blocks until that form closes.
        /// </summary>
        void OpenSensorMgrForm(SensorsCheck sc, string title)
        {
            using (SensorMgrForm frm = new SensorMgrForm(sc))
            {
                frm.Title = title;
                frm.ShowDialog();
            }
        }

        private void liRTD_Click(object sender, EventArgs e)
        {
            OpenSensorMgrForm(SensorsCheck.RTDs, StringsManager.GetString("DRADETO_Sensor_RTD"));            
        }

        private void liSPRT_Click(object sender, EventArgs e)
        {
            OpenSensorMgrForm(SensorsCheck.SPRTs, StringsManager.GetString("DRADETO_Sensor_SPRT"));
        }

        private void liCVD_Click(object sender, EventArgs e)
        {
            OpenSensorMgrForm(SensorsCheck.CVDs, StringsManager.GetString("DRADETO_Sensor_CVD"));
        }

        private void liNTC_Click(object sender, EventArgs e)
        {
            OpenSensorMgrForm(SensorsCheck.NTCs, StringsManager.GetString("DRADETO_Sensor_Thermistor"));
        }

        private void liSmart_Click(object sender, EventArgs e)
        {
            OpenSensorMgrForm(SensorsCheck.Smart, StringsManager.GetString("DRADETO_Sensor_Smart"));
        }

        /// <summary>
        /// Although its name differs from the other handlers, it is wired to Tapped like all of
        /// them.
        /// </summary>
        private void liStandardTC_Tapped(object sender, EventArgs e)
        {
            OpenSensorMgrForm(SensorsCheck.StandardTCs, StringsManager.GetString("DRADETO_Sensor_StandardTC"));
        }

        /// <summary>
        /// The container is disposed only on an explicit dispose, not during finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// liStandardTC is the one list item that gets no TabIndex here.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.liRTD = new DRADETO.Windows.Forms.ucListItem();
            this.liSPRT = new DRADETO.Windows.Forms.ucListItem();
            this.liCVD = new DRADETO.Windows.Forms.ucListItem();
            this.liNTC = new DRADETO.Windows.Forms.ucListItem();
            this.liSmart = new DRADETO.Windows.Forms.ucListItem();
            this.liStandardTC = new DRADETO.Windows.Forms.ucListItem();
            this.SuspendLayout();

            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            this.titleBar.HomeButtonVisible = true;
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ((DRADETO.UI.Components.TitleButtons)(0));
            this.liRTD.HeadText = "RTD";
            this.liRTD.LocalizableHeadTextKeyword = "DRADETO_Sensor_RTD";
            this.liRTD.Location = new System.Drawing.Point(5, 280);
            this.liRTD.Name = "liRTD";
            this.liRTD.Size = new System.Drawing.Size(530, 55);
            this.liRTD.TabIndex = 2;
            this.liRTD.Text = "ucListItem1";
            this.liRTD.Tapped += new System.EventHandler(this.liRTD_Click);
            this.liSPRT.HeadText = "ITS-90";
            this.liSPRT.LocalizableHeadTextKeyword = "DRADETO_Sensor_SPRT";
            this.liSPRT.Location = new System.Drawing.Point(5, 115);
            this.liSPRT.Name = "liSPRT";
            this.liSPRT.Size = new System.Drawing.Size(530, 55);
            this.liSPRT.TabIndex = 3;
            this.liSPRT.Text = "ucListItem1";
            this.liSPRT.Tapped += new System.EventHandler(this.liSPRT_Click);
            this.liCVD.HeadText = "CVD";
            this.liCVD.LocalizableHeadTextKeyword = "DRADETO_Sensor_CVD";
            this.liCVD.Location = new System.Drawing.Point(5, 225);
            this.liCVD.Name = "liCVD";
            this.liCVD.Size = new System.Drawing.Size(530, 55);
            this.liCVD.TabIndex = 4;
            this.liCVD.Text = "ucListItem1";
            this.liCVD.Tapped += new System.EventHandler(this.liCVD_Click);
            this.liNTC.HeadText = "NTC";
            this.liNTC.LocalizableHeadTextKeyword = "DRADETO_Sensor_Thermistor";
            this.liNTC.Location = new System.Drawing.Point(5, 335);
            this.liNTC.Name = "liNTC";
            this.liNTC.Size = new System.Drawing.Size(530, 55);
            this.liNTC.TabIndex = 5;
            this.liNTC.Text = "ucListItem1";
            this.liNTC.Tapped += new System.EventHandler(this.liNTC_Click);
            this.liSmart.HeadText = "Smart plug";
            this.liSmart.LocalizableHeadTextKeyword = "DRADETO_Sensor_Smart";
            this.liSmart.Location = new System.Drawing.Point(5, 60);
            this.liSmart.Name = "liSmart";
            this.liSmart.Size = new System.Drawing.Size(530, 55);
            this.liSmart.TabIndex = 6;
            this.liSmart.Text = "ucListItem1";
            this.liSmart.Tapped += new System.EventHandler(this.liSmart_Click);
            this.liStandardTC.HeadText = "Standard TC";
            this.liStandardTC.LocalizableHeadTextKeyword = "DRADETO_Sensor_StandardTC";
            this.liStandardTC.Location = new System.Drawing.Point(5, 170);
            this.liStandardTC.Name = "liStandardTC";
            this.liStandardTC.Size = new System.Drawing.Size(530, 55);
            this.liStandardTC.Tapped += new System.EventHandler(this.liStandardTC_Tapped);
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            base.AutoScroll = true;
            base.ClientSize = new System.Drawing.Size(640, 480);
            base.Controls.Add(this.liSmart);
            base.Controls.Add(this.liNTC);
            base.Controls.Add(this.liCVD);
            base.Controls.Add(this.liSPRT);
            base.Controls.Add(this.liRTD);
            base.Controls.Add(this.liStandardTC);
            base.Controls.Add(this.toolBar);
            base.Controls.Add(this.titleBar);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            base.Name = "SensorsTypeSelectForm";
            this.Text = "DRADETO_Setup_SensorsTypeSelectForm";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
