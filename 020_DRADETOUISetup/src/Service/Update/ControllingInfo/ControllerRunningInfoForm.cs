/*
 * Shows a live, read-only page of controller readings, with links to three detail dialogs. The
 * constructor subscribes to Controller.Entity.OnPVValueChanged. Each event is passed through
 * UIHelper.UIThread and rewrites every row's TailText from one Controller.Entity.Livedata object.
 * Temperatures and pressure are formatted with Format, and the other values with ToString. The
 * bottom three rows open CalibrationInfoForm, ControllingInfoForm or OtherInfoForm modally.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Windows;
using SelreFen.OS;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Conversion;
using DRADETO.Module.Electric;
using DRADETO.Module.Controller;
using DRADETO.Core.Module;

namespace DRADETO.UI.Setup.Service.Update.ControllingInfo
{
	/// <summary>
	/// Controller Running Info Form
	/// </summary>
	public class ControllerRunningInfoForm : ucForm
	{
		/// <summary>
		/// Number of decimal places that Format uses for the temperature rows and for the pressure
		/// row.
		/// </summary>
		int _temDecimals = 4;
		int _elecDecimals = 6;

		public ControllerRunningInfoForm()
		{
			InitializeComponent();
			SuspendLayout();

			// Removing the handler before adding it keeps this instance's handler from being
			// attached twice, so each event causes one refresh.
			Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(Controller_OnPVValueChanged);
			Controller.Entity.OnPVValueChanged += new OnPVValueChangedEventHandler(Controller_OnPVValueChanged);

			ResumeLayout(false);
		}

		/// <summary>
		/// The ch and value arguments are ignored, and every reading is taken from Livedata.
		/// </summary>
		void Controller_OnPVValueChanged(IChannel ch, params double[] value)
		{
			UIHelper.UIThread(this, () =>
			{
				// Livedata is read once, so every row in one refresh comes from the same object.
				var p = Controller.Entity.Livedata;
				liControlStatus.TailText = p.Status.ToString();
				liConfiguration.TailText = p.MeasureConfig.ToString();
				liInternalTemp2.TailText = p.IntRefTemperature.Format(_temDecimals);
				liInternalTemp1.TailText = p.IntRefUserTemperatureRaw.Format(_temDecimals);
				liDiff.TailText = p.DiffTemperature.Format(_temDecimals);
				liExtRef.TailText = p.ExtRefTemperature.Format(_temDecimals);
				liExtDiff.TailText = p.ExtDiffTemperature.Format(_temDecimals);
				liEnvironmentTemp.TailText = p.EnvironmentTemperature.Format(_temDecimals);
				liAtmosphere.TailText = p.BarometicPressure.Format(_temDecimals);
				liUnderOutput.TailText = p.LowLevelOutput.ToString();
				liUpperOutput.TailText = p.HighLevelOutput.ToString();
				liFanOutput.TailText = p.FanOutput.ToString();
				liFanSpeed.TailText = p.FanSpeed.ToString();
				liAirValveOpening.TailText = p.AirValveOpening.ToString();
				liFaultFlag.TailText = p.ExceptionData.ToString();

			},
			() =>
				{
					// The second delegate detaches this handler from the controller event; which
					// of the two delegates runs, and when, is decided by UIHelper.UIThread.
					Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(Controller_OnPVValueChanged);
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
		/// Rows are stacked by explicit Location, not by the order they are added. The read-only
		/// rows are 40 pixels high, and the three tappable rows are 55 pixels high. The list ends
		/// at 710 + 55 = 765 pixels, so AutoScroll makes it scroll inside the 422-pixel panel.
		/// </summary>
		private void InitializeComponent()
		{
			this.titleBar = new DRADETO.UI.Components.ucTitleBar();
			this.toolBar = new DRADETO.UI.Components.ucToolBar();
			this.pnlList = new DRADETO.Windows.Forms.ucPanel();
			this.liOtherInfo = new DRADETO.Windows.Forms.ucListItem();
			this.liControlInfo = new DRADETO.Windows.Forms.ucListItem();
			this.liCalibrationInfo = new DRADETO.Windows.Forms.ucListItem();
			this.liFaultFlag = new DRADETO.Windows.Forms.ucListItem();
			this.liFanSpeed = new DRADETO.Windows.Forms.ucListItem();
			this.liAirValveOpening = new DRADETO.Windows.Forms.ucListItem();
			this.liUpperOutput = new DRADETO.Windows.Forms.ucListItem();
			this.liFanOutput = new DRADETO.Windows.Forms.ucListItem();
			this.liUnderOutput = new DRADETO.Windows.Forms.ucListItem();
			this.liAtmosphere = new DRADETO.Windows.Forms.ucListItem();
			this.liEnvironmentTemp = new DRADETO.Windows.Forms.ucListItem();
			this.liExtDiff = new DRADETO.Windows.Forms.ucListItem();
			this.liExtRef = new DRADETO.Windows.Forms.ucListItem();
			this.liDiff = new DRADETO.Windows.Forms.ucListItem();
			this.liInternalTemp1 = new DRADETO.Windows.Forms.ucListItem();
			this.liInternalTemp2 = new DRADETO.Windows.Forms.ucListItem();
			this.liConfiguration = new DRADETO.Windows.Forms.ucListItem();
			this.liControlStatus = new DRADETO.Windows.Forms.ucListItem();
			this.pnlList.SuspendLayout();
			this.SuspendLayout();
			// 
			// titleBar
			// 
			this.titleBar.Image = null;
			this.titleBar.LocalizableTitleKeyword = "";
			this.titleBar.Location = new System.Drawing.Point(0, 0);
			this.titleBar.Name = "titleBar";
			this.titleBar.TabIndex = 0;
			this.titleBar.Title = "Controller Running Info";
			// 
			// toolBar
			// 
			this.toolBar.AutoScroll = true;
			this.toolBar.Location = new System.Drawing.Point(540, 0);
			this.toolBar.Name = "toolBar";
			// 
			// pnlList
			// 
			this.pnlList.AutoScroll = true;
			this.pnlList.Controls.Add(this.liOtherInfo);
			this.pnlList.Controls.Add(this.liControlInfo);
			this.pnlList.Controls.Add(this.liCalibrationInfo);
			this.pnlList.Controls.Add(this.liFaultFlag);
			this.pnlList.Controls.Add(this.liFanSpeed);
			this.pnlList.Controls.Add(this.liAirValveOpening);
			this.pnlList.Controls.Add(this.liUpperOutput);
			this.pnlList.Controls.Add(this.liFanOutput);
			this.pnlList.Controls.Add(this.liUnderOutput);
			this.pnlList.Controls.Add(this.liAtmosphere);
			this.pnlList.Controls.Add(this.liEnvironmentTemp);
			this.pnlList.Controls.Add(this.liExtDiff);
			this.pnlList.Controls.Add(this.liExtRef);
			this.pnlList.Controls.Add(this.liDiff);
			this.pnlList.Controls.Add(this.liInternalTemp1);
			this.pnlList.Controls.Add(this.liInternalTemp2);
			this.pnlList.Controls.Add(this.liConfiguration);
			this.pnlList.Controls.Add(this.liControlStatus);
			this.pnlList.Location = new System.Drawing.Point(0, 55);
			this.pnlList.Name = "pnlList";
			this.pnlList.Size = new System.Drawing.Size(540, 422);
			// 
			// liOtherInfo
			// 
			this.liOtherInfo.HeadText = "Other Info";
			this.liOtherInfo.LocalizableHeadTextKeyword = "";
			this.liOtherInfo.Location = new System.Drawing.Point(0, 710);
			this.liOtherInfo.Name = "liOtherInfo";
			this.liOtherInfo.Size = new System.Drawing.Size(536, 55);
			this.liOtherInfo.TabIndex = 0;
			this.liOtherInfo.Tapped += new System.EventHandler(this.liOtherInfo_Tapped);
			// 
			// liControlInfo
			// 
			this.liControlInfo.HeadText = "Controlling Info";
			this.liControlInfo.LocalizableHeadTextKeyword = "";
			this.liControlInfo.Location = new System.Drawing.Point(0, 655);
			this.liControlInfo.Name = "liControlInfo";
			this.liControlInfo.Size = new System.Drawing.Size(536, 55);
			this.liControlInfo.TabIndex = 0;
			this.liControlInfo.Tapped += new System.EventHandler(this.liControlInfo_Tapped);
			// 
			// liCalibrationInfo
			// 
			this.liCalibrationInfo.HeadText = "Calibration Info";
			this.liCalibrationInfo.LocalizableHeadTextKeyword = "";
			this.liCalibrationInfo.Location = new System.Drawing.Point(0, 600);
			this.liCalibrationInfo.Name = "liCalibrationInfo";
			this.liCalibrationInfo.Size = new System.Drawing.Size(536, 55);
			this.liCalibrationInfo.TabIndex = 0;
			this.liCalibrationInfo.Tapped += new System.EventHandler(this.liCalibrationInfo_Tapped);
			// 
			// liFaultFlag
			// 
			this.liFaultFlag.HeadText = "Fault Flag ";
			this.liFaultFlag.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.ListItemText;
			this.liFaultFlag.LocalizableHeadTextKeyword = "";
			this.liFaultFlag.Location = new System.Drawing.Point(0, 560);
			this.liFaultFlag.Name = "liFaultFlag";
			this.liFaultFlag.Size = new System.Drawing.Size(536, 40);
			this.liFaultFlag.TabIndex = 0;
			// 
			// liFanSpeed
			// 
			this.liFanSpeed.HeadText = "Fan Speed ";
			this.liFanSpeed.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.ListItemText;
			this.liFanSpeed.LocalizableHeadTextKeyword = "";
			this.liFanSpeed.Location = new System.Drawing.Point(0, 520);
			this.liFanSpeed.Name = "liFanSpeed";
			this.liFanSpeed.Size = new System.Drawing.Size(536, 40);
			this.liFanSpeed.TabIndex = 0;
			// 
			// liAirValveOpening
			// 
			this.liAirValveOpening.HeadText = "Air Valve Opening (0 ~ 1)";
			this.liAirValveOpening.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.ListItemText;
			this.liAirValveOpening.LocalizableHeadTextKeyword = "";
			this.liAirValveOpening.Location = new System.Drawing.Point(0, 480);
			this.liAirValveOpening.Name = "liAirValveOpening";
			this.liAirValveOpening.Size = new System.Drawing.Size(536, 40);
			this.liAirValveOpening.TabIndex = 0;
			// 
			// liUpperOutput
			// 
			this.liUpperOutput.HeadText = "Upper Output (-1 ~ 1)";
			this.liUpperOutput.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.ListItemText;
			this.liUpperOutput.LocalizableHeadTextKeyword = "";
			this.liUpperOutput.Location = new System.Drawing.Point(0, 400);
			this.liUpperOutput.Name = "liUpperOutput";
			this.liUpperOutput.Size = new System.Drawing.Size(536, 40);
			this.liUpperOutput.TabIndex = 0;
			// 
			// liFanOutput
			// 
			this.liFanOutput.HeadText = "Fan Output (0 ~ 1)";
			this.liFanOutput.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.ListItemText;
			this.liFanOutput.LocalizableHeadTextKeyword = "";
			this.liFanOutput.Location = new System.Drawing.Point(0, 440);
			this.liFanOutput.Name = "liFanOutput";
			this.liFanOutput.Size = new System.Drawing.Size(536, 40);
			this.liFanOutput.TabIndex = 0;
			// 
			// liUnderOutput
			// 
			this.liUnderOutput.HeadText = "Under Output (-1 ~ 1)";
			this.liUnderOutput.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.ListItemText;
			this.liUnderOutput.LocalizableHeadTextKeyword = "";
			this.liUnderOutput.Location = new System.Drawing.Point(0, 360);
			this.liUnderOutput.Name = "liUnderOutput";
			this.liUnderOutput.Size = new System.Drawing.Size(536, 40);
			this.liUnderOutput.TabIndex = 0;
			// 
			// liAtmosphere
			// 
			this.liAtmosphere.HeadText = "Atmosphere (kPa)";
			this.liAtmosphere.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.ListItemText;
			this.liAtmosphere.LocalizableHeadTextKeyword = "";
			this.liAtmosphere.Location = new System.Drawing.Point(0, 320);
			this.liAtmosphere.Name = "liAtmosphere";
			this.liAtmosphere.Size = new System.Drawing.Size(536, 40);
			this.liAtmosphere.TabIndex = 0;
			// 
			// liEnvironmentTemp
			// 
			this.liEnvironmentTemp.HeadText = "Environment (°C)";
			this.liEnvironmentTemp.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.ListItemText;
			this.liEnvironmentTemp.LocalizableHeadTextKeyword = "";
			this.liEnvironmentTemp.Location = new System.Drawing.Point(0, 280);
			this.liEnvironmentTemp.Name = "liEnvironmentTemp";
			this.liEnvironmentTemp.Size = new System.Drawing.Size(536, 40);
			this.liEnvironmentTemp.TabIndex = 0;
			// 
			// liExtDiff
			// 
			this.liExtDiff.HeadText = "Text.diff (°C)";
			this.liExtDiff.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.ListItemText;
			this.liExtDiff.LocalizableHeadTextKeyword = "";
			this.liExtDiff.Location = new System.Drawing.Point(0, 240);
			this.liExtDiff.Name = "liExtDiff";
			this.liExtDiff.Size = new System.Drawing.Size(536, 40);
			this.liExtDiff.TabIndex = 0;
			// 
			// liExtRef
			// 
			this.liExtRef.HeadText = "Text (°C)";
			this.liExtRef.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.ListItemText;
			this.liExtRef.LocalizableHeadTextKeyword = "";
			this.liExtRef.Location = new System.Drawing.Point(0, 200);
			this.liExtRef.Name = "liExtRef";
			this.liExtRef.Size = new System.Drawing.Size(536, 40);
			this.liExtRef.TabIndex = 0;
			// 
			// liDiff
			// 
			this.liDiff.HeadText = "Tdiff (°C)";
			this.liDiff.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.ListItemText;
			this.liDiff.LocalizableHeadTextKeyword = "";
			this.liDiff.Location = new System.Drawing.Point(0, 160);
			this.liDiff.Name = "liDiff";
			this.liDiff.Size = new System.Drawing.Size(536, 40);
			this.liDiff.TabIndex = 0;
			// 
			// liInternalTemp1
			// 
			this.liInternalTemp1.HeadText = "Tint1(°C)";
			this.liInternalTemp1.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.ListItemText;
			this.liInternalTemp1.LocalizableHeadTextKeyword = "";
			this.liInternalTemp1.Location = new System.Drawing.Point(0, 120);
			this.liInternalTemp1.Name = "liInternalTemp1";
			this.liInternalTemp1.Size = new System.Drawing.Size(536, 40);
			this.liInternalTemp1.TabIndex = 0;
			this.liInternalTemp1.Text = "ucListItem1";
			// 
			// liInternalTemp2
			// 
			this.liInternalTemp2.HeadText = "Tint2(°C)";
			this.liInternalTemp2.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.ListItemText;
			this.liInternalTemp2.LocalizableHeadTextKeyword = "";
			this.liInternalTemp2.Location = new System.Drawing.Point(0, 80);
			this.liInternalTemp2.Name = "liInternalTemp2";
			this.liInternalTemp2.Size = new System.Drawing.Size(536, 40);
			this.liInternalTemp2.TabIndex = 0;
			this.liInternalTemp2.Text = "ucListItem1";
			// 
			// liConfiguration
			// 
			this.liConfiguration.HeadText = "Configuration";
			this.liConfiguration.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.ListItemText;
			this.liConfiguration.LocalizableHeadTextKeyword = "";
			this.liConfiguration.Location = new System.Drawing.Point(0, 40);
			this.liConfiguration.Name = "liConfiguration";
			this.liConfiguration.Size = new System.Drawing.Size(536, 40);
			this.liConfiguration.TabIndex = 0;
			this.liConfiguration.Text = "ucListItem1";
			// 
			// liControlStatus
			// 
			this.liControlStatus.HeadText = "Control Status";
			this.liControlStatus.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.ListItemText;
			this.liControlStatus.LocalizableHeadTextKeyword = "";
			this.liControlStatus.Location = new System.Drawing.Point(0, 0);
			this.liControlStatus.Name = "liControlStatus";
			this.liControlStatus.Size = new System.Drawing.Size(536, 40);
			this.liControlStatus.TabIndex = 0;
			this.liControlStatus.Text = "ucListItem1";
			// 
			// ControllerRunningInfoForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.pnlList);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.titleBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "ControllerRunningInfoForm";
			this.pnlList.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region private member
		private ucTitleBar titleBar;
		private ucToolBar toolBar;
		private ucPanel pnlList;
		private ucListItem liConfiguration;
		private ucListItem liControlStatus;
		private ucListItem liInternalTemp2;
		private ucListItem liInternalTemp1;
		private ucListItem liDiff;
		private ucListItem liExtDiff;
		private ucListItem liExtRef;
		private ucListItem liEnvironmentTemp;
		private ucListItem liUpperOutput;
		private ucListItem liUnderOutput;
		private ucListItem liAtmosphere;
		private ucListItem liAirValveOpening;
		private ucListItem liFanOutput;
		private ucListItem liFanSpeed;
		private ucListItem liCalibrationInfo;
		private ucListItem liFaultFlag;
		private ucListItem liControlInfo;
		private ucListItem liOtherInfo;
		private IContainer components = null;
		#endregion
		/// <summary>
		/// ShowDialog blocks until the dialog closes, and a form shown modally is not disposed on
		/// close, so the using block disposes it; the other two tap handlers follow the same
		/// pattern.
		/// </summary>
		private void liCalibrationInfo_Tapped(object sender, EventArgs e)
		{
			using (var frm = new CalibrationInfoForm())
			{
				frm.ShowDialog();
			}
		}

		private void liControlInfo_Tapped(object sender, EventArgs e)
		{
			using (var frm = new ControllingInfoForm())
			{
				frm.ShowDialog();
			}
		}

		private void liOtherInfo_Tapped(object sender, EventArgs e)
		{
			using (var frm = new OtherInfoForm())
			{
				frm.ShowDialog();
			}
		}

	}
}
