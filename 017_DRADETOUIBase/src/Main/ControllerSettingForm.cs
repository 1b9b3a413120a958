/*
 * Shows a settings dialog for a temperature controller, with two tabs: one for control parameters
 * (stability and target tolerance, dwell time, slew rate, setpoint limits) and one for the control
 * reference (Internal/External/Diff choice, display resolutions, external sensor details and live
 * readings). The constructor copies the controller's current options into the working copy
 * newControlOptions and its current reference into config. Each row's tap handler opens a dialog
 * and updates only those working fields, the resolution indices and the row's text. Nothing
 * reaches the controller until the toolbar's bottom button runs OnOk_Click. While the form is open
 * it listens to process-value and online events from the controller and the external channel, and
 * its Closed handler removes those subscriptions.
 */
using System;
using System.Windows.Forms;
using SelreFen.Application.Core;
using DRADETO.Module.Controller;
using SelreFen.OS;
using SelreFen.SensorLib.DataAccess;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.SPRTS;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Conversion;

using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Core.Settings;
using DRADETO.UI.Base.Sensors;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using DRADETO.Resources;
using DRADETO.Module.Electric;

namespace DRADETO.UI.Base.Main
{
    /// <summary>
    /// Borderless 640x480 form: the tab control fills the left 534 pixels, and the toolbar at x=540
    /// holds the restore button.
    /// </summary>
    public class ControllerSettingForm : DRADETO.Windows.Forms.ucForm
    {
        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucTabControl tabControl;
        private DRADETO.Windows.Forms.ucTabPage pageControlSetting;
        private DRADETO.Windows.Forms.ucTabPage pageRefSensor;
        private DRADETO.Windows.Forms.ucListItem liStabilizationTime;
        private DRADETO.Windows.Forms.ucListItem liStabilityTolerance;
        private DRADETO.Windows.Forms.ucListItem liSensorSignal;
        private DRADETO.Windows.Forms.ucListItem liLimits;
        /// <summary>
        /// Option 0 is Enable and option 1 is Disable; index 0 is what turns
        /// newControlOptions.SetpointLimits.Enabled on.
        /// </summary>
        private DRADETO.Windows.Forms.ucListOptionsItem liSetpointLimitEnable;
        private DRADETO.Windows.Forms.ucListItem liTargetTolerance;
        private DRADETO.Windows.Forms.ucListItem liExSensorInfo;
        private DRADETO.Windows.Forms.ucListItem liSensorSignal_EX;
        /// <summary>
        /// The options are INT, EXT and TopEXT; the selected index becomes config through the
        /// mapping in the constructor and in liSensorSelect_OnOptionsSelectedChanged.
        /// </summary>
        private DRADETO.Windows.Forms.ucListOptionsItem liSensorSelect;
        private DRADETO.Windows.Forms.ucLabel lblEXTRefHead;
        private DRADETO.Windows.Forms.ucLabel lblINTRefHead;
        private DRADETO.Windows.Forms.ucListItem liExtDecimal;
        private DRADETO.Windows.Forms.ucListItem liTRate;
        private DRADETO.Windows.Forms.ucListItem liControlDecimal;
        /// <summary>
        /// Option 0 (On) is saved as IsAutoExtRefSource = true when OK is pressed.
        /// </summary>
        private DRADETO.Windows.Forms.ucListOptionsItem liAutoExtSelect;
        private DRADETO.Windows.Forms.ucListItem liDiffTem;
        private DRADETO.Windows.Forms.ucToolButton btnRestorePara;

        /// <summary>
        /// The components container is disposed only on an explicit Dispose and only if one exists;
        /// the base class is disposed in either case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The vertical positions set here are starting values only, because
        /// InitializeControllerSettingItems and InitializeRefItems restack the rows by chaining
        /// each Top to the previous Bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.tabControl = new DRADETO.Windows.Forms.ucTabControl();
            this.pageControlSetting = new DRADETO.Windows.Forms.ucTabPage();
            this.liTRate = new DRADETO.Windows.Forms.ucListItem();
            this.liLimits = new DRADETO.Windows.Forms.ucListItem();
            this.liTargetTolerance = new DRADETO.Windows.Forms.ucListItem();
            this.liStabilizationTime = new DRADETO.Windows.Forms.ucListItem();
            this.liStabilityTolerance = new DRADETO.Windows.Forms.ucListItem();
            this.liSetpointLimitEnable = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.pageRefSensor = new DRADETO.Windows.Forms.ucTabPage();
            this.liDiffTem = new DRADETO.Windows.Forms.ucListItem();
            this.liAutoExtSelect = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liExtDecimal = new DRADETO.Windows.Forms.ucListItem();
            this.liControlDecimal = new DRADETO.Windows.Forms.ucListItem();
            this.liExSensorInfo = new DRADETO.Windows.Forms.ucListItem();
            this.liSensorSignal_EX = new DRADETO.Windows.Forms.ucListItem();
            this.liSensorSignal = new DRADETO.Windows.Forms.ucListItem();
            this.liSensorSelect = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.lblEXTRefHead = new DRADETO.Windows.Forms.ucLabel();
            this.lblINTRefHead = new DRADETO.Windows.Forms.ucLabel();
            this.btnRestorePara = new DRADETO.Windows.Forms.ucToolButton();
            this.toolBar.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.pageControlSetting.SuspendLayout();
            this.pageRefSensor.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnRestorePara);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // tabControl
            // 
            this.tabControl.AutoScroll = true;
            this.tabControl.Controls.Add(this.pageControlSetting);
            this.tabControl.Controls.Add(this.pageRefSensor);
            this.tabControl.HeadAlignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.tabControl.Location = new System.Drawing.Point(4, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 1;
            this.tabControl.Size = new System.Drawing.Size(534, 480);
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // pageControlSetting
            // 
            this.pageControlSetting.AutoScroll = true;
            this.pageControlSetting.Controls.Add(this.liTRate);
            this.pageControlSetting.Controls.Add(this.liLimits);
            this.pageControlSetting.Controls.Add(this.liTargetTolerance);
            this.pageControlSetting.Controls.Add(this.liStabilizationTime);
            this.pageControlSetting.Controls.Add(this.liStabilityTolerance);
            this.pageControlSetting.Controls.Add(this.liSetpointLimitEnable);
            this.pageControlSetting.LocalizableTitleKeyword = "DRADETO_Controller_ControlParams";
            this.pageControlSetting.Location = new System.Drawing.Point(0, 55);
            this.pageControlSetting.Name = "pageControlSetting";
            this.pageControlSetting.Size = new System.Drawing.Size(534, 425);
            this.pageControlSetting.TitleText = "Control Program";
            // 
            // liTRate
            // 
            this.liTRate.IsSpecial = false;
            this.liTRate.LocalizableHeadTextKeyword = "";
            this.liTRate.Location = new System.Drawing.Point(1, 170);
            this.liTRate.Name = "liTRate";
            this.liTRate.Size = new System.Drawing.Size(530, 55);
            this.liTRate.TabIndex = 14;
            this.liTRate.Text = "ucListOptionsItem1";
            this.liTRate.Tapped += new System.EventHandler(this.liTRate_Tapped);
            // 
            // liLimits
            // 
            this.liLimits.HeadText = "Restriction Range";
            this.liLimits.IsSpecial = false;
            this.liLimits.LocalizableHeadTextKeyword = "DRADETO_Controller_SetPointRestriction";
            this.liLimits.Location = new System.Drawing.Point(1, 280);
            this.liLimits.Name = "liLimits";
            this.liLimits.Size = new System.Drawing.Size(530, 55);
            this.liLimits.TabIndex = 5;
            this.liLimits.Tapped += new System.EventHandler(this.liLimits_Click);
            // 
            // liTargetTolerance
            // 
            this.liTargetTolerance.HeadText = "Set Point Tolerance";
            this.liTargetTolerance.IsSpecial = false;
            this.liTargetTolerance.LocalizableHeadTextKeyword = "DRADETO_Controller_TargetTolerance";
            this.liTargetTolerance.Location = new System.Drawing.Point(1, 115);
            this.liTargetTolerance.Name = "liTargetTolerance";
            this.liTargetTolerance.Size = new System.Drawing.Size(530, 55);
            this.liTargetTolerance.TabIndex = 1;
            this.liTargetTolerance.Tapped += new System.EventHandler(this.liTargetTolerance_Click);
            // 
            // liStabilizationTime
            // 
            this.liStabilizationTime.HeadText = "Stabilization Time";
            this.liStabilizationTime.IsSpecial = false;
            this.liStabilizationTime.LocalizableHeadTextKeyword = "DRADETO_Controller_StabilizationTime";
            this.liStabilizationTime.Location = new System.Drawing.Point(1, 60);
            this.liStabilizationTime.Name = "liStabilizationTime";
            this.liStabilizationTime.Size = new System.Drawing.Size(530, 55);
            this.liStabilizationTime.TabIndex = 1;
            this.liStabilizationTime.Tapped += new System.EventHandler(this.liStabilizationTime_Click);
            // 
            // liStabilityTolerance
            // 
            this.liStabilityTolerance.HeadText = "Stability Tolerance";
            this.liStabilityTolerance.IsSpecial = false;
            this.liStabilityTolerance.LocalizableHeadTextKeyword = "DRADETO_Controller_StabilityTolerance";
            this.liStabilityTolerance.Location = new System.Drawing.Point(1, 5);
            this.liStabilityTolerance.Name = "liStabilityTolerance";
            this.liStabilityTolerance.Size = new System.Drawing.Size(530, 55);
            this.liStabilityTolerance.TabIndex = 0;
            this.liStabilityTolerance.Tapped += new System.EventHandler(this.liFluctuation_Click);
            // 
            // liSetpointLimitEnable
            // 
            this.liSetpointLimitEnable.Border = true;
            this.liSetpointLimitEnable.HeadText = "Set Point Limit";
            this.liSetpointLimitEnable.LocalizableHeadTextKeyword = "DRADETO_Controller_Enable";
            this.liSetpointLimitEnable.LocalizeableOptionsTextKeywords = new string[] {
                "DRADETO_Enable",
                "DRADETO_Disable"};
            this.liSetpointLimitEnable.Location = new System.Drawing.Point(1, 225);
            this.liSetpointLimitEnable.Name = "liSetpointLimitEnable";
            this.liSetpointLimitEnable.OptionsTexts = new string[] {
                "",
                ""};
            this.liSetpointLimitEnable.Size = new System.Drawing.Size(530, 55);
            this.liSetpointLimitEnable.TabIndex = 6;
            this.liSetpointLimitEnable.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liSetpointLimitEnable_OnOptionsSelectedChanged);
            // 
            // pageRefSensor
            // 
            this.pageRefSensor.AutoScroll = true;
            this.pageRefSensor.Controls.Add(this.liDiffTem);
            this.pageRefSensor.Controls.Add(this.liAutoExtSelect);
            this.pageRefSensor.Controls.Add(this.liExtDecimal);
            this.pageRefSensor.Controls.Add(this.liControlDecimal);
            this.pageRefSensor.Controls.Add(this.liExSensorInfo);
            this.pageRefSensor.Controls.Add(this.liSensorSignal_EX);
            this.pageRefSensor.Controls.Add(this.liSensorSignal);
            this.pageRefSensor.Controls.Add(this.liSensorSelect);
            this.pageRefSensor.Controls.Add(this.lblEXTRefHead);
            this.pageRefSensor.Controls.Add(this.lblINTRefHead);
            this.pageRefSensor.LocalizableTitleKeyword = "DRADETO_Controller_ControlREF";
            this.pageRefSensor.Location = new System.Drawing.Point(0, 55);
            this.pageRefSensor.Name = "pageRefSensor";
            this.pageRefSensor.Size = new System.Drawing.Size(534, 425);
            this.pageRefSensor.TitleText = "Control Reference";
            // 
            // liDiffTem
            // 
            this.liDiffTem.HeadText = "Diff";
            this.liDiffTem.IsSpecial = false;
            this.liDiffTem.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Normal;
            this.liDiffTem.LocalizableHeadTextKeyword = "DRADETO_Calibration_TempField_DiffTemp";
            this.liDiffTem.Location = new System.Drawing.Point(1, 255);
            this.liDiffTem.Name = "liDiffTem";
            this.liDiffTem.Size = new System.Drawing.Size(530, 55);
            this.liDiffTem.TabIndex = 15;
            // 
            // liAutoExtSelect
            // 
            this.liAutoExtSelect.Border = true;
            this.liAutoExtSelect.HeadText = "Select Ext as reference automatically";
            this.liAutoExtSelect.LocalizableHeadTextKeyword = "DRADETO_Controller_AutoExt";
            this.liAutoExtSelect.LocalizeableOptionsTextKeywords = new string[] {
                "DRADETO_On",
                "DRADETO_Off"};
            this.liAutoExtSelect.Location = new System.Drawing.Point(1, 60);
            this.liAutoExtSelect.Name = "liAutoExtSelect";
            this.liAutoExtSelect.OptionsTexts = new string[] {
                "",
                ""};
            this.liAutoExtSelect.Size = new System.Drawing.Size(530, 55);
            this.liAutoExtSelect.TabIndex = 14;
            this.liAutoExtSelect.Text = "ucListOptionsItem1";
            // 
            // liExtDecimal
            // 
            this.liExtDecimal.HeadText = "Ext.Ref Resolution";
            this.liExtDecimal.IsSpecial = false;
            this.liExtDecimal.LocalizableHeadTextKeyword = "DRADETO_Controller_EXTResolution";
            this.liExtDecimal.Location = new System.Drawing.Point(1, 395);
            this.liExtDecimal.Name = "liExtDecimal";
            this.liExtDecimal.Size = new System.Drawing.Size(530, 55);
            this.liExtDecimal.TabIndex = 13;
            this.liExtDecimal.Text = "ucListItem1";
            this.liExtDecimal.Tapped += new System.EventHandler(this.liExtDecimal_Click);
            // 
            // liControlDecimal
            // 
            this.liControlDecimal.HeadText = "Control resolution";
            this.liControlDecimal.IsSpecial = false;
            this.liControlDecimal.LocalizableHeadTextKeyword = "DRADETO_Controller_ControlResolution";
            this.liControlDecimal.Location = new System.Drawing.Point(1, 145);
            this.liControlDecimal.Name = "liControlDecimal";
            this.liControlDecimal.Size = new System.Drawing.Size(530, 55);
            this.liControlDecimal.TabIndex = 13;
            this.liControlDecimal.Text = "ucListItem1";
            this.liControlDecimal.Tapped += new System.EventHandler(this.liControlDecimal_Click);
            // 
            // liExSensorInfo
            // 
            this.liExSensorInfo.HeadText = "Sensor Information";
            this.liExSensorInfo.IsSpecial = false;
            this.liExSensorInfo.LocalizableHeadTextKeyword = "DRADETO_SensorInfo";
            this.liExSensorInfo.Location = new System.Drawing.Point(1, 340);
            this.liExSensorInfo.Name = "liExSensorInfo";
            this.liExSensorInfo.Size = new System.Drawing.Size(530, 55);
            this.liExSensorInfo.TabIndex = 7;
            this.liExSensorInfo.Text = "ucListItem1";
            this.liExSensorInfo.Tapped += new System.EventHandler(this.liSensorInfo_EX_Click);
            // 
            // liSensorSignal_EX
            // 
            this.liSensorSignal_EX.HeadText = "Sensor Signal";
            this.liSensorSignal_EX.IsSpecial = false;
            this.liSensorSignal_EX.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Normal;
            this.liSensorSignal_EX.LocalizableHeadTextKeyword = "DRADETO_SensorSignal";
            this.liSensorSignal_EX.Location = new System.Drawing.Point(1, 450);
            this.liSensorSignal_EX.Name = "liSensorSignal_EX";
            this.liSensorSignal_EX.Size = new System.Drawing.Size(530, 55);
            this.liSensorSignal_EX.TabIndex = 6;
            this.liSensorSignal_EX.Text = "ucListItem1";
            // 
            // liSensorSignal
            // 
            this.liSensorSignal.HeadText = "Sensor Signal";
            this.liSensorSignal.IsSpecial = false;
            this.liSensorSignal.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Normal;
            this.liSensorSignal.LocalizableHeadTextKeyword = "DRADETO_SensorSignal";
            this.liSensorSignal.Location = new System.Drawing.Point(1, 200);
            this.liSensorSignal.Name = "liSensorSignal";
            this.liSensorSignal.Size = new System.Drawing.Size(530, 55);
            this.liSensorSignal.TabIndex = 2;
            // 
            // liSensorSelect
            // 
            this.liSensorSelect.Border = true;
            this.liSensorSelect.HeadText = "Select Reference";
            this.liSensorSelect.LocalizableHeadTextKeyword = "DRADETO_Controller_SensorSelect";
            this.liSensorSelect.LocalizeableOptionsTextKeywords = null;
            this.liSensorSelect.Location = new System.Drawing.Point(1, 5);
            this.liSensorSelect.Name = "liSensorSelect";
            this.liSensorSelect.OptionsTexts = new string[] {
                "INT",
                "EXT",
                "TopEXT"};
            this.liSensorSelect.Size = new System.Drawing.Size(530, 55);
            this.liSensorSelect.TabIndex = 9;
            this.liSensorSelect.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liSensorSelect_OnOptionsSelectedChanged);
            // 
            // lblEXTRefHead
            // 
            this.lblEXTRefHead.Alignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.lblEXTRefHead.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
            this.lblEXTRefHead.Location = new System.Drawing.Point(1, 310);
            this.lblEXTRefHead.Name = "lblEXTRefHead";
            this.lblEXTRefHead.Size = new System.Drawing.Size(530, 30);
            this.lblEXTRefHead.TabIndex = 11;
            this.lblEXTRefHead.Text = "EXT";
            this.lblEXTRefHead.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblINTRefHead
            // 
            this.lblINTRefHead.Alignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.lblINTRefHead.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
            this.lblINTRefHead.Location = new System.Drawing.Point(1, 115);
            this.lblINTRefHead.Name = "lblINTRefHead";
            this.lblINTRefHead.Size = new System.Drawing.Size(530, 30);
            this.lblINTRefHead.TabIndex = 11;
            this.lblINTRefHead.Text = "INT";
            this.lblINTRefHead.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // btnRestorePara
            // 
            this.btnRestorePara.IsDownBorder = true;
            this.btnRestorePara.Location = new System.Drawing.Point(10, 80);
            this.btnRestorePara.Name = "btnRestorePara";
            this.btnRestorePara.Size = new System.Drawing.Size(80, 80);
            this.btnRestorePara.TabIndex = 3;
            this.btnRestorePara.TransParent = true;
            this.btnRestorePara.Tapped += new System.EventHandler(this.btnRestorePara_Tapped);
            // 
            // ControllerSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ControllerSettingForm";
            this.Text = "DRADETO_Setup_ControllerSettingForm";
            this.Closed += new System.EventHandler(this.ControllerSettingForm_Closed);
            this.toolBar.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.pageControlSetting.ResumeLayout(false);
            this.pageRefSensor.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Constructor

        public ControllerSettingForm()
        {
            InitializeComponent();

            lblEXTRefHead.Transparent = false;
            lblEXTRefHead.BackColor = ThemesManager.Theme.LableTitleBackColor;
            lblEXTRefHead.ForeColor = ThemesManager.Theme.LableTitleForeColor;

            lblINTRefHead.Transparent = false;
            lblINTRefHead.BackColor = ThemesManager.Theme.LableTitleBackColor;
            lblINTRefHead.ForeColor = ThemesManager.Theme.LableTitleForeColor;

            // With no DialogResult on the bottom button, the form's result is set only by
            // OnOk_Click, and only after the settings have been applied.
            this.toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(OnOk_Click);
            this.btnRestorePara.Image = ImagesManager.RestoreToDefault;
            // Paired with the ResumeLayout at the end of the constructor, so the many Top/Visible
            // changes made by the init methods are laid out once.
            this.SuspendLayout();

            this.IsExternalEnable = ExternalReferenceChannel.Entity.IsOnline;
            // Seeding config from the live reference means pressing OK without touching the
            // selector writes the same reference back.
            this.config = Controller.Entity.TempReference;
            // The third option (TopEXT, which maps to Diff) is offered only when the host has
            // TopExtEnable set.
            this.liSensorSelect.OptionCount = DRADETOHost.TopExtEnable ? 3 : 2;

            // The option index maps to the reference: 0 is Internal, 1 is External, anything else is Diff.
            // liSensorSelect_OnOptionsSelectedChanged applies the same mapping back, so the two
            // must stay in step.
            this.liSensorSelect.SelectedIndex = Controller.Entity.TempReference == TemperatureReference.Internal ? 0 :
                (Controller.Entity.TempReference == TemperatureReference.External ? 1 : 2);
            // When the external channel is offline at start, the status handler disables the
            // reference selector. It also runs InitializeRefItems, which runs again just below.
            if (!IsExternalEnable)
                EX_OnlineStatusChanged(ExternalReferenceChannel.Entity, false);

            this.liTRate.HeadText = string.Format("{0}", DRADETO.Resources.StringsManager.GetString("DRADETO_Controller_TRate"));
            // This unit text is replaced in InitializeControllerSettingItems, which clears it when
            // the controller is in max-rate mode.
            this.liTRate.TailAdditionalText = string.Format("{0}/min", SystemSettings.SystemTemperatureUnit.Name);

            // Control items come first so the working options exist before any tap handler can
            // read them; the reference items then register the live-value events.
            InitializeControllerSettingItems();
            InitializeRefItems();

            // Opens on the control-parameter tab, overriding the designer's index of 1; that is
            // the tab on which the restore button is meant to show.
            tabControl.SelectedIndex = 0;

            this.ResumeLayout(false);
        }

        #region Controller params initials

        /// <summary>
        /// Copies every option the form edits from the controller's CtrlOptions into
        /// newControlOptions, then fills each row's text from that copy.
        /// </summary>
        private void InitializeControllerSettingItems()
        {
            this.newControlOptions.AutoCtrlMode = this._controller.CtrlOptions.AutoCtrlMode;
            // A new SetpointLimits object means toggling Enabled or replacing limits here changes
            // only the working copy, not the limits object read from the controller's options.
            this.newControlOptions.SetpointLimits = new SetpointLimits();
            this.newControlOptions.SetpointLimits.Enabled = this._controller.CtrlOptions.SetpointLimits.Enabled;
            this.newControlOptions.SetpointLimits.Lower = this._controller.CtrlOptions.SetpointLimits.Lower;
            this.newControlOptions.SetpointLimits.Upper = this._controller.CtrlOptions.SetpointLimits.Upper;
            this.newControlOptions.SlewRatePerSeconds = this._controller.CtrlOptions.SlewRatePerSeconds;
            this.newControlOptions.StabilizationDwellMinutes = this._controller.CtrlOptions.StabilizationDwellMinutes;
            this.newControlOptions.StabilityTolerance = this._controller.CtrlOptions.StabilityTolerance;
            this.newControlOptions.TargetTolerance = this._controller.CtrlOptions.TargetTolerance;
            this.newControlOptions.WindBreakEnabled = this._controller.CtrlOptions.WindBreakEnabled;
            // toleranceDecimals is 3 for Fahrenheit and 2 otherwise, so a stored 0.056 shows as
            // "±0.06" in Celsius units and "±0.056" in Fahrenheit.
            this.liStabilityTolerance.TailText = string.Format("±{0}", Math.Round(this.newControlOptions.StabilityTolerance, toleranceDecimals));
            this.liStabilityTolerance.TailAdditionalText = this._controller.UnitName;

            this.liStabilizationTime.TailText = Math.Round(_controller.CtrlOptions.StabilizationDwellMinutes, 2).ToString();
            this.liStabilizationTime.TailAdditionalText = "min";
            this.liTargetTolerance.TailText = string.Format("±{0}", Math.Round(this.newControlOptions.TargetTolerance, toleranceDecimals));
            this.liTargetTolerance.TailAdditionalText = this._controller.UnitName;

            // In max-rate mode the row shows the localized max-speed text with no unit. Otherwise
            // the per-minute rate is formatted with the control resolution index, which also works
            // as a decimal count (index 2 gives two decimals).
            if (Controller.Entity.CtrlFeature.IsMaxControlRate)
            {
                this.liTRate.TailText = DRADETO.Resources.StringsManager.GetString("DRADETO_Controller_MaxSpeed");
                this.liTRate.TailAdditionalText = string.Empty;
            }
            else
            {
                this.liTRate.TailText = TextConverter.Format(newControlOptions.SlewRatePerMintue, decimals);
                this.liTRate.TailAdditionalText = string.Format("{0}/min", SystemSettings.SystemTemperatureUnit.Name);
            }

            // Enabled maps to option 0 and shows the range row. When disabled, the range text is
            // still filled in so the row reads correctly if the user enables it later.
            if (newControlOptions.SetpointLimits.Enabled)
            {
                this.liSetpointLimitEnable.SelectedIndex = 0;
                this.liLimits.Visible = true;
                this.liLimits.TailText = string.Format("({0}~{1}){2}", newControlOptions.SetpointLimits.Lower, newControlOptions.SetpointLimits.Upper, SystemSettings.SystemTemperatureUnit.Name);
            }
            else
            {
                this.liSetpointLimitEnable.SelectedIndex = 1;
                this.liLimits.Visible = false;
                // If formatting the stored limits throws, the hidden row falls back to "(0~0)"
                // with the unit.
                try
                {
                    this.liLimits.TailText = string.Format("({0}~{1}){2}", newControlOptions.SetpointLimits.Lower, newControlOptions.SetpointLimits.Upper, SystemSettings.SystemTemperatureUnit.Name);
                }
                catch
                {
                    this.liLimits.TailText = string.Format("({0}~{1}){2}", 0, 0, SystemSettings.SystemTemperatureUnit.Name);
                }
            }

            // Places the limit switch right under the rate row and the range row under the switch.
            // With the designer's rate row at 170 and 55 high, they land at 225 and 280.
            var top = this.liTRate.Bottom;
            this.liSetpointLimitEnable.Top = top;
            top = this.liSetpointLimitEnable.Bottom;
            this.liLimits.Top = top;
        }

        #endregion

        #region Refrence Params Initials

        /// <summary>
        /// Rebuilds the reference tab: header colours, event subscriptions, the resolution text,
        /// the auto-ext option, the external sensor rows and the vertical stacking. It runs from
        /// the constructor and again on every online-status change of the external channel.
        /// </summary>
        private void InitializeRefItems()
        {
            lblINTRefHead.BackColor = lblEXTRefHead.BackColor = ThemesManager.Theme.ListDarkBackClr;
            lblINTRefHead.Font = lblEXTRefHead.Font = new System.Drawing.Font("Lucida Sans Unicode", 16, System.Drawing.FontStyle.Bold);

            // Safe to repeat on every status change, because RegisterEvents removes each handler
            // before adding it.
            this.RegisterEvents(true);

            Controller.Commands.GetPtSensorInfo(ref innerSensorInfo);
            // A stored resolution beyond the table is clamped to the last entry: for example, 5
            // becomes 2, which shows "0.01".
            int decimal_radio = ControlConfigSettings.ControlResolution;
            if (decimal_radio >= TemperatureResolutions.Length)
                decimal_radio = TemperatureResolutions.Length - 1;

            liControlDecimal.TailText = TemperatureResolutions[decimal_radio];

            liAutoExtSelect.SelectedIndex = ControlConfigSettings.IsAutoExtRefSource ? 0 : 1;
            // This sets the visibility of the external rows and fills their text. Its own
            // placement of the INT rows is overwritten by the stacking below.
            SetExSensorInfo(ExternalReferenceChannel.Entity.IsOnline);

            // Rows are stacked from y=5. The selector takes the first slot only when electricity
            // is enabled and the external channel is online. If electricity is enabled but the
            // channel is offline, the selector keeps the hidden state set by SetExSensorInfo.
            var top = 5;
            bool exOnline = ExternalReferenceChannel.Entity.IsOnline;
            if (!Electricity.Enabled)
            {
                this.liSensorSelect.Visible = false;
            }
            else
            {
                if (exOnline)
                {
                    this.liSensorSelect.Visible = true;
                    this.liSensorSelect.Top = top;
                    top = this.liSensorSelect.Bottom;
                }
            }
            // Worked stack when the selector is shown: selector 5–60, auto-ext 60–115, INT header
            // 115–145, control resolution 145–200, signal 200–255, difference 255–310.
            this.liAutoExtSelect.Top = top;
            top = this.liAutoExtSelect.Bottom;
            this.lblINTRefHead.Top = top;
            top = this.lblINTRefHead.Bottom;
            this.liControlDecimal.Top = top;
            top = this.liControlDecimal.Bottom;
            this.liSensorSignal.Top = top;
            top = this.liSensorSignal.Bottom;
            this.liDiffTem.Top = top;
            top = this.liDiffTem.Bottom;

            // External block order when online: EXT header 310–340, resolution 340–395, sensor
            // info 395–450, external signal 450–505 (with the selector shown). This puts the
            // resolution row above the info row, which reverses the designer order.
            if (exOnline)
            {
                this.lblEXTRefHead.Top = top;
                this.liExtDecimal.Top = this.lblEXTRefHead.Bottom;
                this.liExSensorInfo.Top = this.liExtDecimal.Bottom;
                this.liSensorSignal_EX.Top = this.liExSensorInfo.Bottom;
                top = this.liSensorSignal_EX.Bottom;
            }

            // Rows have moved or changed visibility, so the page's scroll range is recomputed.
            this.pageRefSensor.InitializeScrollBar();
        }

        /// <summary>
        /// Passing true subscribes to the controller's value events and to the external channel's
        /// value and online events; passing false only removes them. Removing a freshly created
        /// delegate works because C# delegate equality compares the target and the method, so a
        /// handler is never attached twice.
        /// </summary>
        private void RegisterEvents(bool bRegister)
        {
            if (bRegister)
            {
                _controller.OnPVValueChanged -= new OnPVValueChangedEventHandler(_controller_OnPVValueChanged);
                _controller.OnPVValueChanged += new OnPVValueChangedEventHandler(_controller_OnPVValueChanged);

                ExternalReferenceChannel.Entity.OnlineStatusChanged -= new OnlineStatusChangedHandler(EX_OnlineStatusChanged);
                ExternalReferenceChannel.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(EX_OnPVValueChanged);

                ExternalReferenceChannel.Entity.OnlineStatusChanged += new OnlineStatusChangedHandler(EX_OnlineStatusChanged);
                ExternalReferenceChannel.Entity.OnPVValueChanged += new OnPVValueChangedEventHandler(EX_OnPVValueChanged);
            }
            else
            {
                _controller.OnPVValueChanged -= new OnPVValueChangedEventHandler(_controller_OnPVValueChanged);

                ExternalReferenceChannel.Entity.OnlineStatusChanged -= new OnlineStatusChangedHandler(EX_OnlineStatusChanged);
                ExternalReferenceChannel.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(EX_OnPVValueChanged);
            }
        }

        /// <summary>
        /// Ignores the event arguments and reads the latest values from the controller's Livedata,
        /// then updates the rows on the UI thread through UIHelper.UIThreadSafe.
        /// </summary>
        void _controller_OnPVValueChanged(IChannel ch, params double[] value)
        {
            UIHelper.UIThreadSafe(this, delegate()
            {
                // The absolute reading and the difference go through separate conversion calls,
                // and both are formatted with the working decimals, so a changed control
                // resolution shows here before OK is pressed.
                liSensorSignal.TailText = string.Format("{0} {1}",
                TextConverter.Format(TemperatureUnit.ConvertFromCelsius(_controller.Livedata.IntRefTemperature, _controller.TemperatureUnit), decimals), _controller.UnitName);
                liDiffTem.TailText = string.Format("{0} {1}",
                    TextConverter.Format(TemperatureUnit.ConvertDiffFromCelsius(_controller.Livedata.DiffTemperature, _controller.TemperatureUnit), decimals), _controller.UnitName);
            });
        }

        /// <summary>
        /// Shows the external channel's set value with its unit as the additional text and its
        /// process value with its unit as the main text, both read from the channel itself.
        /// </summary>
        void EX_OnPVValueChanged(IChannel ch, params double[] value)
        {
            UIHelper.UIThreadSafe(this, delegate()
            {
                liSensorSignal_EX.TailAdditionalText = string.Format("{0}{1}",
                    ExternalReferenceChannel.Entity.SVText, ExternalReferenceChannel.Entity.SVUnit.Name);
                liSensorSignal_EX.TailText = string.Format("{0}{1}",
                    ExternalReferenceChannel.Entity.PVText, ExternalReferenceChannel.Entity.UnitName);
            });
        }

        private bool IsExternalEnable
        {
            get { return isExternalEnable; }
            set { isExternalEnable = value; }
        }

        /// <summary>
        /// Records the new state, rebuilds the whole reference tab to show or hide the external
        /// rows, and then enables the selector only while the channel is online.
        /// </summary>
        private void EX_OnlineStatusChanged(ExternalReferenceChannel sender, bool isOnline)
        {
            UIHelper.UIThreadSafe(this, delegate()
            {
                this.IsExternalEnable = isOnline;

                InitializeRefItems();

                this.liSensorSelect.Enabled = isOnline;
            });
        }

        #endregion

        #endregion

        #region General

        /// <summary>
        /// Works in two phases. The first saves the resolutions and the auto-ext flag; any
        /// exception there is swallowed and the second phase still runs. The second applies the
        /// reference and the control parameters, and sets DialogResult OK only if both succeed. On
        /// any failure the form stays open.
        /// </summary>
        private void OnOk_Click(object sender, EventArgs e)
        {
            try
            {
                if (newControlOptions.SetpointLimits.Enabled)
                {
                    // Limits that are enabled but both 0 count as never set: (0~0) stops the save
                    // with a message before anything is written, while (0~100) passes.
                    if (newControlOptions.SetpointLimits.Lower == 0 && newControlOptions.SetpointLimits.Upper == 0)
                    {
                        IMessageBox.Show(DRADETO.Resources.StringsManager.GetString("DRADETO_Controller_SetPointRestrictionWarning"),
                            StringsManager.GetString("DRADETO_ControlSettings"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }

                // Save Reference settings
                ControlConfigSettings.ControlResolution = decimals;
                // Each resolution is written both to the persisted config and to the live
                // controller or channel.
                Controller.Entity.SetControllerDecimals(decimals);

                ControlConfigSettings.ExternalResolution = exDecimals;
                ExternalReferenceChannel.Entity.SetExChannelDecimal(exDecimals);

                // 启用和禁用自动使用外部传感器参考温度
                ControlConfigSettings.IsAutoExtRefSource = liAutoExtSelect.SelectedIndex == 0;
            }
            catch { }

            try
            {
                // save control reference
                _controller.TempReference = config;

                // save control settings
                if (_controller.SetControlParams(newControlOptions))
                {
                    if (!SetControlConfig())
                    {
                        Sound.Error();
                        IMessageBox.Show(StringsManager.GetString("DRADETO_Controller_MsgRefFailed"), StringsManager.GetString("DRADETO_ControlSettings"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    // Copies the controller's slew-rate limit into the system settings only after
                    // a full success.
                    SystemSettings.SlewRateLimit = Controller.Entity.CtrlFeature.SlewRateLimit;
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    Sound.Error();
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Controller_MsgSettingFailed"),
                        StringsManager.GetString("DRADETO_Controller_ControlSettings"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch
            {
                Sound.Error();
            }
        }

        /// <summary>
        /// Sends config to the controller. A rejection plays the error sound and returns false so
        /// the caller can show its message.
        /// </summary>
        private bool SetControlConfig()
        {
            //设置控制
            if (!Controller.Entity.SetControlTemperatureReference(config))
            {
                Sound.Error();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Edits the stability tolerance. The limits are stored in Celsius and converted with the
        /// difference conversion into the display unit, then rounded to toleranceDecimals; the
        /// message shows that range.
        /// </summary>
        private void liFluctuation_Click(object sender, EventArgs e)
        {
            using (NumericBox ub = new NumericBox())
            {

                ub.Value = (float)Math.Round(this.newControlOptions.StabilityTolerance, toleranceDecimals);
                ub.Decimals = toleranceDecimals;
                ub.Title = liStabilityTolerance.HeadText;
                ub.HighLimit = Math.Round(TemperatureUnit.ConvertDiffFromCelsius(Controller.Entity.StabilityUpperLimit,
                    SystemSettings.SystemTemperatureUnit), toleranceDecimals);
                ub.LowLimit = Math.Round(TemperatureUnit.ConvertDiffFromCelsius(Controller.Entity.StabilityLowerLimit,
                    SystemSettings.SystemTemperatureUnit), toleranceDecimals);
                ub.Message = string.Format("({0}~{1}){2}", TextConverter.Format(ub.LowLimit, toleranceDecimals), TextConverter.Format(ub.HighLimit, toleranceDecimals), SystemSettings.SystemTemperatureUnit);

                if (ub.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.liStabilityTolerance.TailText = string.Format("±{0}", Math.Round(ub.Value, toleranceDecimals));
                    this.newControlOptions.StabilityTolerance = Math.Round(ub.Value, toleranceDecimals);
                    // A value below the controller's warning limit is kept, and the user only gets
                    // a warning message.
                    if (ub.Value < Controller.Entity.WarningLimit)
                    {
                        IMessageBox.Show(DRADETO.Resources.StringsManager.GetString("DRADETO_ValueBelowWarningTip"), DRADETO.Resources.StringsManager.GetString("DRADETO_Warning"),
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }

        }

        /// <summary>
        /// Dwell time is entered as a whole number of minutes between 1 and 120, and the float
        /// value is stored in the working options.
        /// </summary>
        private void liStabilizationTime_Click(object sender, System.EventArgs e)
        {
            using (NumericBox ub = new NumericBox())
            {
                ub.Style = TextStyle.ShortInt;
                ub.Value = this.newControlOptions.StabilizationDwellMinutes;
                ub.Decimals = 0;
                ub.Title = liStabilizationTime.HeadText;

                ub.LowLimit = 1;
                ub.HighLimit = 120;
                ub.Message = string.Format("({0}~{1}){2}", ub.LowLimit, ub.HighLimit, this.liStabilizationTime.TailAdditionalText);

                if (ub.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.liStabilizationTime.TailText = ub.ValueText;
                    this.newControlOptions.StabilizationDwellMinutes = ub.ValueF;
                }
            }
        }

        /// <summary>
        /// Edits the target tolerance with limits converted and rounded in the same way as the
        /// stability tolerance; the value is stored rounded to toleranceDecimals.
        /// </summary>
        private void liTargetTolerance_Click(object sender, EventArgs e)
        {
            using (NumericBox ub = new NumericBox())
            {
                ub.Value = (float)Math.Round(this.newControlOptions.TargetTolerance, toleranceDecimals);
                ub.Decimals = toleranceDecimals;
                ub.Title = liTargetTolerance.HeadText;
                ub.LowLimit = Math.Round(TemperatureUnit.ConvertDiffFromCelsius(Controller.Entity.TargetToleranceLowerLimit,
                    SystemSettings.SystemTemperatureUnit), toleranceDecimals);
                ub.HighLimit = Math.Round(TemperatureUnit.ConvertDiffFromCelsius(Controller.Entity.TargetToleranceUpperLimit,
                    SystemSettings.SystemTemperatureUnit), toleranceDecimals);
                ub.Message = string.Format("({0}~{1}){2}", TextConverter.Format(ub.LowLimit, toleranceDecimals), TextConverter.Format(ub.HighLimit, toleranceDecimals), SystemSettings.SystemTemperatureUnit);
                if (ub.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.liTargetTolerance.TailText = string.Format("±{0}", Math.Round((double)ub.ValueF, toleranceDecimals));
                    this.newControlOptions.TargetTolerance = Math.Round((double)ub.ValueF, toleranceDecimals);
                }
            }
        }

        /// <summary>
        /// Any index other than 0 or 1, which in practice means TopEXT, selects Diff. The value
        /// only goes into config and is applied on OK.
        /// </summary>
        private void liSensorSelect_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            if (this.liSensorSelect.SelectedIndex == 0)
            {
                config = TemperatureReference.Internal;
            }
            else if (this.liSensorSelect.SelectedIndex == 1)
            {
                config = TemperatureReference.External;
            }
            else
            {
                config = TemperatureReference.Diff;
            }
        }

        /// <summary>
        /// Only Enabled changes, so the stored lower and upper bounds survive switching the limit
        /// off and on again.
        /// </summary>
        private void liSetpointLimitEnable_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            var enable = this.liSetpointLimitEnable.SelectedIndex == 0;
            this.liLimits.Visible = enable;
            this.newControlOptions.SetpointLimits.Enabled = enable;
        }

        /// <summary>
        /// Bounds for the range dialog, given in Celsius and converted to the display unit. They
        /// are passed through float before rounding to 3 decimals.
        /// </summary>
        private const double LOWER_LIMIT_LIMIT = -200;
        private const double UPPER_LIMIT_LIMIT = 2000;
        private void liLimits_Click(object sender, EventArgs e)
        {
            using (NumericRangeBox ub = new NumericRangeBox())
            {
                ub.Title = DRADETO.Resources.StringsManager.GetString("DRADETO_Controller_SetPointRestriction");
                ub.Lower = newControlOptions.SetpointLimits.Lower;
                ub.Upper = newControlOptions.SetpointLimits.Upper;
                ub.Decimals = 3;
                ub.Unit = SystemSettings.SystemTemperatureUnit;

                ub.LowLimit = Math.Round((double)(float)TemperatureUnit.ConvertFromCelsius(LOWER_LIMIT_LIMIT, SystemSettings.SystemTemperatureUnit), 3);
                ub.HighLimit = Math.Round((double)(float)TemperatureUnit.ConvertFromCelsius(UPPER_LIMIT_LIMIT, SystemSettings.SystemTemperatureUnit), 3);
                ub.IsLRVLessThanURV = true;
                ub.Message = string.Format("({0}~{1}){2}", TextConverter.Format(ub.LowLimit, 3), TextConverter.Format(ub.HighLimit, 3), SystemSettings.SystemTemperatureUnit);
                ub.UnitVisible = true;
                if (ub.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.liLimits.TailText = string.Format("({0}~{1}){2}", ub.Lower, ub.Upper, ub.Unit.Name);
                    // A confirmed range replaces the limits object with Enabled set, since this
                    // row is visible only while the limit is enabled. The bounds are kept in the
                    // display unit as entered.
                    this.newControlOptions.SetpointLimits = new SetpointLimits
                    {
                        Upper = ub.Upper,
                        Lower = ub.Lower,
                        Enabled = true,
                    };
                }
            }
        }

        #endregion

        #region Refrence Params

        /// <summary>
        /// Show the Controller resolution form
        /// </summary>
        private int ShowResolutionForm(string title, string valueText, string[] options)
        {
            // Preselects the option whose text matches valueText, ignoring case, so "0.01" in
            // TemperatureResolutions gives 2. With no match or null options it preselects 0.
            // Cancel returns the preselected index, which leaves the value unchanged.
            int selectedIndex = 0;
            if (options != null)
            {
                var optionIndex = 0;
                foreach (var val in options)
                {
                    if (string.Equals(val, valueText, StringComparison.OrdinalIgnoreCase))
                    {
                        selectedIndex = optionIndex;
                        break;
                    }
                    optionIndex++;
                }
            }

            using (DRADETO.UI.Components.RadioListForm rlf = new DRADETO.UI.Components.RadioListForm(title, options, selectedIndex))
            {
                if (rlf.ShowDialog() == DialogResult.OK)
                {
                    return rlf.SelectedIndex;
                }
                return selectedIndex;
            }
        }

        /// <summary>
        /// Shows or hides the five external rows together and places the INT rows. When online, it
        /// fills the external resolution text from the saved setting and builds the sensor label.
        /// </summary>
        private void SetExSensorInfo(bool isOnline)
        {
            this.liSensorSelect.Visible = isOnline;
            this.lblEXTRefHead.Visible = isOnline;
            this.liSensorSignal_EX.Visible = isOnline;
            this.liExSensorInfo.Visible = isOnline;
            this.liExtDecimal.Visible = isOnline;

            if (isOnline) this.lblINTRefHead.Top = this.liSensorSelect.Bottom;
            else this.lblINTRefHead.Location = new System.Drawing.Point(1, 5);
            this.liControlDecimal.Top = this.lblINTRefHead.Bottom;
            this.liSensorSignal.Top = this.liControlDecimal.Bottom;

            if (isOnline)
            {
                exParams = ExternalReferenceChannel.Entity.TemperatureParams as ExternalRefTemperatureParams;
                this.liExtDecimal.TailText = RefResutions[ControlConfigSettings.ExternalResolution];

                // An RTD (CVDEquation) or SPRT sensor is looked up in the sensor table with the
                // flag true and then false; its SN is shown if found, otherwise the sensor name.
                // Other sensor types leave the label empty.
                if (exParams != null && exParams.Sensor != null)
                {
                    var sn = string.Empty;

                    if (exParams.Sensor is CVDEquation)
                    {
                        var sensor = TableUUTSensor.GetSensor(exParams.Sensor.Name, exParams.Sensor.Sn, SelreFen.SensorLib.Enums.SensorType.Rtd, true);
                        if (sensor == null)
                            sensor = TableUUTSensor.GetSensor(exParams.Sensor.Name, exParams.Sensor.Sn, SelreFen.SensorLib.Enums.SensorType.Rtd, false);
                        if (sensor != null)
                            sn = sensor.SN;
                        else
                            sn = exParams.Sensor.Name;
                    }
                    else if (exParams.Sensor is SPRT)
                    {
                        var sensor = TableUUTSensor.GetSensor(exParams.Sensor.Name, exParams.Sensor.Sn, SelreFen.SensorLib.Enums.SensorType.Sprt, true);
                        if (sensor == null)
                            sensor = TableUUTSensor.GetSensor(exParams.Sensor.Name, exParams.Sensor.Sn, SelreFen.SensorLib.Enums.SensorType.Sprt, false);
                        if (sensor != null)
                            sn = sensor.SN;
                        else
                            sn = exParams.Sensor.Name;
                    }

                    // A negative Compare means the validity end is before today's date: an end
                    // date of yesterday shows the overdue text, while an end date of today does
                    // not.
                    if (DateTime.Compare(ExternalReferenceChannel.Entity.ValidityTimeEnd, DateTimeEx.Now.Date) < 0)
                        sn = StringsManager.GetString("DRADETO_ExSensor_OverdueShort");

                    this.liExSensorInfo.TailText = sn;
                }
            }

            this.pageRefSensor.InitializeScrollBar();
        }

        /// <summary>
        /// Index n of each table is the step with n decimals, which is why resolution indices
        /// double as decimal counts. The external table goes one step further, to 0.001.
        /// </summary>
        private static readonly string[] TemperatureResolutions = new string[] { "1", "0.1", "0.01" };
        private static readonly string[] RefResutions = new string[] { "1", "0.1", "0.01", "0.001" };

        /// <summary>
        /// Captured once when the form is created; the handlers and OnOk_Click use this instance.
        /// </summary>
        private DRADETO.Module.Controller.Controller _controller = Controller.Entity;
        private TemperatureReference config = TemperatureReference.Internal;
        private ControlOptions newControlOptions = new ControlOptions();
        private InnerPtSensorInfo innerSensorInfo = new InnerPtSensorInfo();

        /// <summary>
        /// The working resolution indices start from the saved settings and are written back only
        /// in OnOk_Click.
        /// </summary>
        private int decimals = ControlConfigSettings.ControlResolution;
        private int exDecimals = ControlConfigSettings.ExternalResolution;
        private int toleranceDecimals = SystemSettings.SystemTemperatureUnit.Id == TemperatureUnit.F.Id ? 3 : 2;

        private ExternalRefTemperatureParams exParams = null;

        private bool isExternalEnable = false;

        /// <summary>
        /// Picks an external reference sensor and applies it straight to the channel (validity end
        /// date and temperature parameters) rather than waiting for OK, then refreshes the external
        /// rows on the UI thread.
        /// </summary>
        private void liExteranalSensorTypeSelect_Click(object sender, EventArgs e)
        {
            using (ExternalSensorSelectForm form = new ExternalSensorSelectForm(ExternalReferenceChannel.Entity.RefSensorType))
            {
                form.Title = StringsManager.GetString("DRADETO_ExternalUserSensorSelect");
                if (form.ShowDialog() == DialogResult.OK)
                {
                    var sensor = form.CurrentSensor;

                    ExternalReferenceChannel.Entity.ValidityTimeEnd = sensor.NextCalDate;
                    ExternalReferenceChannel.Entity.TemperatureParams = new ExternalRefTemperatureParams(SensorInfosMgr.GetSensor(sensor));

                    UIHelper.UIThread(this, delegate()
                    {
                        SetExSensorInfo(ExternalReferenceChannel.Entity.IsOnline);
                    });
                }
            }
        }

        /// <summary>
        /// When a sensor is configured, it is looked up by its Id first and then by name and serial
        /// number as an RTD, and shown in the info form; the row then takes the SN the form
        /// reports. If the lookup fails the row is cleared. With no sensor configured, the
        /// selection dialog opens instead.
        /// </summary>
        private void liSensorInfo_EX_Click(object sender, EventArgs e)
        {
            exParams = ExternalReferenceChannel.Entity.TemperatureParams as ExternalRefTemperatureParams;
            if (exParams != null && exParams.Sensor != null)
            {
                var sn = ExternalReferenceChannel.Entity.TemperatureParams.Sensor.Sn;

                string exTail = string.Empty;
                var sensorinfo = TableUUTSensor.GetSensor(new Guid(exParams.Sensor.Id));
                if (sensorinfo == null)
                    sensorinfo = TableUUTSensor.GetSensor(exParams.Sensor.Name, sn, SelreFen.SensorLib.Enums.SensorType.Rtd, false);
                if (sensorinfo != null)
                {
                    using (SensorsSmartInfoForm sform = new SensorsSmartInfoForm(sensorinfo, false, true,
                         ExternalReferenceChannel.Entity.ReferenceCategory == ReferenceSensorCategory.SourceReference))
                    {
                        sform.Title = StringsManager.GetString("DRADETO_Sensor_CheckExternal");
                        sform.ShowDialog();
                        exTail = sform.CurrentSensorInfo.SN;
                    }
                }

                UIHelper.UIThread(this, delegate()
                {
                    this.liExSensorInfo.TailText = exTail;
                });
            }
            else
            {
                this.liExteranalSensorTypeSelect_Click(this, e);
            }
        }

        /// <summary>
        /// Compares the choice with the saved ExternalResolution. When it differs, the row text and
        /// exDecimals are updated; for example, choosing index 3 shows "0.001".
        /// </summary>
        void liExtDecimal_Click(object sender, EventArgs e)
        {
            int current = ControlConfigSettings.ExternalResolution;
            int select = ShowResolutionForm(this.liExtDecimal.HeadText, this.liExtDecimal.TailText, RefResutions);
            if (current != select)
            {
                this.liExtDecimal.TailText = RefResutions[select];
                this.exDecimals = select;
            }
        }

        /// <summary>
        /// Removes the controller and channel subscriptions so the closed form is no longer called
        /// back.
        /// </summary>
        private void ControllerSettingForm_Closed(object sender, EventArgs e)
        {
            RegisterEvents(false);
        }

        /// <summary>
        /// Updates unconditionally; Cancel returns the preselected index, so the value stays the
        /// same.
        /// </summary>
        private void liControlDecimal_Click(object sender, EventArgs e)
        {
            int select = ShowResolutionForm(this.liControlDecimal.HeadText, this.liControlDecimal.TailText, TemperatureResolutions);

            this.liControlDecimal.TailText = TemperatureResolutions[select];
            this.decimals = select;
        }
        #endregion

        #region UpperTool

        private void liTRate_Tapped(object sender, EventArgs e)
        {
            // The dialog starts from the Celsius rate per second times 60, which gives a
            // per-minute value.
            using (ControllerTRateSettingForm f = new ControllerTRateSettingForm(newControlOptions.SlewRateCelsiusPerSeconds * 60))
            {
                f.Title = liTRate.HeadText;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    this.newControlOptions.SlewRatePerMintue = f.CurrentTRatePerMin;

                    // A rate at or above the controller's maximum speed is shown as the max-speed
                    // text without a unit.
                    if ((float)this.newControlOptions.SlewRatePerMintue >= Controller.Entity.MaxControlSpeed)
                    {
                        this.liTRate.TailText = StringsManager.GetString("DRADETO_Controller_MaxSpeed");
                        this.liTRate.TailAdditionalText = string.Empty;
                    }
                    else
                    {
                        this.liTRate.TailText = TextConverter.Format(newControlOptions.SlewRatePerMintue, decimals);
                        this.liTRate.TailAdditionalText = string.Format("{0}/min", SystemSettings.SystemTemperatureUnit.Name);
                    }
                }
            }
        }

        /// <summary>
        /// After confirmation, resets only the working control options: high- or low-temperature
        /// tolerance defaults depending on the block type, default dwell time, maximum slew rate
        /// and limits disabled. Nothing is sent until OK, and reference settings are left as they
        /// are.
        /// </summary>
        private void btnRestorePara_Tapped(object sender, EventArgs e)
        {
            if (System.Windows.Forms.DialogResult.OK == IMessageBox.Show(DRADETO.Resources.StringsManager.GetString("DRADETO_ResetParameterTip"), DRADETO.Resources.StringsManager.GetString("DRADETO_ResetParameter"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
            {
                var defaultconfig = Controller.Entity;
                if (defaultconfig.IsHighTemperatureDryBlock)
                {
                    liStabilityTolerance.TailText = string.Format("±{0}", DefaultConfig.H_DefaultStable);
                    newControlOptions.StabilityTolerance = DefaultConfig.H_DefaultStable;
                    liTargetTolerance.TailText = string.Format("±{0}", DefaultConfig.H_DefaultTargetTolerance);
                    newControlOptions.TargetTolerance = DefaultConfig.H_DefaultTargetTolerance;
                }
                else
                {
                    liStabilityTolerance.TailText = string.Format("±{0}", DefaultConfig.L_DefaultStable);
                    newControlOptions.StabilityTolerance = DefaultConfig.L_DefaultStable;
                    liTargetTolerance.TailText = string.Format("±{0}", DefaultConfig.L_DefaultTargetTolerance);
                    newControlOptions.TargetTolerance = DefaultConfig.L_DefaultTargetTolerance;
                }

                liStabilizationTime.TailText = DefaultConfig.DwellTime.ToString();
                newControlOptions.StabilizationDwellMinutes = DefaultConfig.DwellTime;

                this.newControlOptions.SlewRatePerMintue = Controller.Entity.MaxControlSpeed;
                this.liTRate.TailText = StringsManager.GetString("DRADETO_Controller_MaxSpeed");
                this.liTRate.TailAdditionalText = string.Empty;

                this.liSetpointLimitEnable.SelectedIndex = 1;
                this.liLimits.Visible = false;
                this.newControlOptions.SetpointLimits.Enabled = false;
            }
        }

        /// <summary>
        /// Restore touches only control-parameter values, so hiding the button on the reference tab
        /// matches what it resets.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.btnRestorePara.Visible = this.tabControl.SelectedIndex == 0;//控制参数才显示
        }
        #endregion
    }
}
