/*
 * Shows a read-only page of controller diagnosis values: PCB temperature, four supply voltages and
 * AC frequency. The constructor subscribes to Controller.Entity.OnPVValueChanged. Each event
 * refreshes the rows through UIHelper.UIThread from LiveData.DiagnosisData. The temperature uses
 * four decimals, and the voltages and frequency use six.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Windows;
using SelreFen.OS;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using DRADETO.Module.Controller;
using SelreFen.Conversion;
using DRADETO.Core.Module;

namespace DRADETO.UI.Setup.Service.Update.ControllingInfo
{
	/// <summary>
	/// Other Info Form
	/// </summary>
	public class OtherInfoForm : ucForm
	{
		/// <summary>
		/// _temDecimals applies only to the PCB temperature row; _elecDecimals applies to the
		/// voltage and frequency rows.
		/// </summary>
		int _temDecimals = 4;
		int _elecDecimals = 6;

		public OtherInfoForm()
		{
			InitializeComponent();
			SuspendLayout();

			// Removing the handler before adding it means it is attached once per instance.
			Controller.Entity.OnPVValueChanged -= Entity_OnPVValueChanged;
			Controller.Entity.OnPVValueChanged += Entity_OnPVValueChanged;

			ResumeLayout(false);
		}

		/// <summary>
		/// on pv value changedhandler
		/// </summary>
		/// <param name="ch"></param>
		/// <param name="value"></param>
		void Entity_OnPVValueChanged(IChannel ch, params double[] value)
		{
			// The event arguments are unused, and the values are read again from
			// LiveData.DiagnosisData on each call.
			UIHelper.UIThread(this, () =>
			{
				liPCBTemperature.TailText = LiveData.DiagnosisData.PCBTemperature.Format(_temDecimals);
				liVoltageFor12V.TailText = LiveData.DiagnosisData.VoltageFor12V.Format(_elecDecimals);
				liVoltageFor24V.TailText = LiveData.DiagnosisData.VoltageFor24V.Format(_elecDecimals);
				liVoltageFor5_85V.TailText = LiveData.DiagnosisData.VoltageFor5_85V.Format(_elecDecimals);
				liVoltageFor5V.TailText = LiveData.DiagnosisData.VoltageFor5V.Format(_elecDecimals);
				liACFrequency.TailText = LiveData.DiagnosisData.ACFrequency.Format(_elecDecimals);
			},
			() =>
			{
				// The second delegate unsubscribes this handler; when it runs is decided by
				// UIHelper.UIThread.
				Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(Entity_OnPVValueChanged);

			});

		}
		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Six 40-pixel rows are placed by Location from 0 to 240 pixels, which fits within the
		/// 425-pixel panel. Location, not the order they are added, sets the order they appear in.
		/// </summary>
		private void InitializeComponent()
		{
			this.titleBar = new DRADETO.UI.Components.ucTitleBar();
			this.toolBar = new DRADETO.UI.Components.ucToolBar();
			this.pnl = new DRADETO.Windows.Forms.ucPanel();
			this.liPCBTemperature = new DRADETO.Windows.Forms.ucListItem();
			this.liVoltageFor5V = new DRADETO.Windows.Forms.ucListItem();
			this.liVoltageFor5_85V = new DRADETO.Windows.Forms.ucListItem();
			this.liVoltageFor12V = new DRADETO.Windows.Forms.ucListItem();
			this.liVoltageFor24V = new DRADETO.Windows.Forms.ucListItem();
			this.liACFrequency = new DRADETO.Windows.Forms.ucListItem();
			this.pnl.SuspendLayout();
			this.SuspendLayout();
			// 
			// titleBar
			// 
			this.titleBar.Image = null;
			this.titleBar.LocalizableTitleKeyword = "";
			this.titleBar.Location = new System.Drawing.Point(0, 0);
			this.titleBar.Name = "titleBar";
			this.titleBar.TabIndex = 0;
			this.titleBar.Title = "Other Info";
			// 
			// toolBar
			// 
			this.toolBar.AutoScroll = true;
			this.toolBar.Location = new System.Drawing.Point(540, 0);
			this.toolBar.Name = "toolBar";
			// 
			// pnl
			// 
			this.pnl.AutoScroll = true;
			this.pnl.Controls.Add(this.liACFrequency);
			this.pnl.Controls.Add(this.liVoltageFor24V);
			this.pnl.Controls.Add(this.liVoltageFor12V);
			this.pnl.Controls.Add(this.liVoltageFor5_85V);
			this.pnl.Controls.Add(this.liVoltageFor5V);
			this.pnl.Controls.Add(this.liPCBTemperature);
			this.pnl.Location = new System.Drawing.Point(0, 55);
			this.pnl.Name = "pnl";
			this.pnl.Size = new System.Drawing.Size(540, 425);
			// 
			// liPCBTemperature
			// 
			this.liPCBTemperature.HeadText = "PCBTemperature";
			this.liPCBTemperature.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.ListItemText;
			this.liPCBTemperature.LocalizableHeadTextKeyword = "";
			this.liPCBTemperature.Location = new System.Drawing.Point(0, 0);
			this.liPCBTemperature.Name = "liPCBTemperature";
			this.liPCBTemperature.Size = new System.Drawing.Size(536, 40);
			this.liPCBTemperature.TabIndex = 1;
			// 
			// liVoltageFor5V
			// 
			this.liVoltageFor5V.HeadText = "VoltageFor5V";
			this.liVoltageFor5V.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.ListItemText;
			this.liVoltageFor5V.LocalizableHeadTextKeyword = "";
			this.liVoltageFor5V.Location = new System.Drawing.Point(0, 120);
			this.liVoltageFor5V.Name = "liVoltageFor5V";
			this.liVoltageFor5V.Size = new System.Drawing.Size(536, 40);
			this.liVoltageFor5V.TabIndex = 2;
			// 
			// liVoltageFor5_85V
			// 
			this.liVoltageFor5_85V.HeadText = "VoltageFor5_85V";
			this.liVoltageFor5_85V.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.ListItemText;
			this.liVoltageFor5_85V.LocalizableHeadTextKeyword = "";
			this.liVoltageFor5_85V.Location = new System.Drawing.Point(0, 80);
			this.liVoltageFor5_85V.Name = "liVoltageFor5_85V";
			this.liVoltageFor5_85V.Size = new System.Drawing.Size(536, 40);
			this.liVoltageFor5_85V.TabIndex = 3;
			// 
			// liVoltageFor12V
			// 
			this.liVoltageFor12V.HeadText = "VoltageFor12V";
			this.liVoltageFor12V.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.ListItemText;
			this.liVoltageFor12V.LocalizableHeadTextKeyword = "";
			this.liVoltageFor12V.Location = new System.Drawing.Point(0, 40);
			this.liVoltageFor12V.Name = "liVoltageFor12V";
			this.liVoltageFor12V.Size = new System.Drawing.Size(536, 40);
			this.liVoltageFor12V.TabIndex = 4;
			// 
			// liVoltageFor24V
			// 
			this.liVoltageFor24V.HeadText = "VoltageFor24V";
			this.liVoltageFor24V.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.ListItemText;
			this.liVoltageFor24V.LocalizableHeadTextKeyword = "";
			this.liVoltageFor24V.Location = new System.Drawing.Point(0, 160);
			this.liVoltageFor24V.Name = "liVoltageFor24V";
			this.liVoltageFor24V.Size = new System.Drawing.Size(536, 40);
			this.liVoltageFor24V.TabIndex = 5;
			// 
			// liACFrequency
			// 
			this.liACFrequency.HeadText = "ACFrequency";
			this.liACFrequency.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.ListItemText;
			this.liACFrequency.LocalizableHeadTextKeyword = "";
			this.liACFrequency.Location = new System.Drawing.Point(0, 200);
			this.liACFrequency.Name = "liACFrequency";
			this.liACFrequency.Size = new System.Drawing.Size(536, 40);
			this.liACFrequency.TabIndex = 6;
			// 
			// OtherInfoForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.pnl);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.titleBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "OtherInfoForm";
			this.Text = "OtherInfoForm";
			this.pnl.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region private member
		private ucTitleBar titleBar;
		private ucToolBar toolBar;
		private ucPanel pnl;
		private ucListItem liPCBTemperature;
		private ucListItem liACFrequency;
		private ucListItem liVoltageFor24V;
		private ucListItem liVoltageFor12V;
		private ucListItem liVoltageFor5_85V;
		private ucListItem liVoltageFor5V;
		private IContainer components = null;
		#endregion
	}
}
