/*
 * Shows and runs a temperature controller on a touch screen: the process value, the setpoint, the
 * unit, a stable-time readout and a furnace status button that carries output power and fan speed.
 * The constructor builds the view and calls RegisterEvents(true), which subscribes to the shared
 * controller's events and pushes its current state into the labels; the designer's Dispose calls
 * RegisterEvents(false) to detach them. Each controller event handler updates labels through
 * UIHelper.UIThreadSafe. Tapping the setpoint or the PV label opens a setpoint dialog that writes
 * back to the controller, and tapping the unit label changes the system temperature unit. Layout
 * and extra drawing go to a view object picked by ViewMode and created lazily, and the parent
 * window is told the sub-window count when the parent or the mode changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Core.Settings;
using DRADETO.Module.Controller;
using DRADETO.Resources;
using DRADETO.UI.Base.Main;
using DRADETO.UI.Components;

using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.Formulae.Temperature;
using SelreFen.IO.Log;
using SelreFen.OS;
using SelreFen.SensorLib;
using SelreFen.SensorLib.Enums;

namespace DRADETO.UI.Base.Application.StepTest
{
    public partial class ucControllerOperate : DRADETO.Windows.Forms.ucUserControl
    {
        /// <summary>
        /// Every instance reads from and writes to the same Controller.Entity, so events raised
        /// there reach every subscribed control.
        /// </summary>
        private DRADETO.Module.Controller.Controller controller = DRADETO.Module.Controller.Controller.Entity;
        /// <summary>
        /// The order here fixes the order of the unit choices and maps a selected dialog index back
        /// to a unit.
        /// </summary>
        private List<TemperatureUnit> units = new List<TemperatureUnit> { TemperatureUnit.C, TemperatureUnit.F, TemperatureUnit.K };

        public ucControllerOperate()
        {
            InitializeComponent();

            // InitializeComponent's ResumeLayout already goes through the lazy View getter, so a
            // view may exist at this point; this line replaces it with a fresh one for the current
            // ViewMode, which is Standard at construction.
            this.View = ucControllerOperateViewManager.GetView(ViewMode,this);

            this.SuspendLayout();

            this.lblOptions.Image = this.controller.RefImage;
            this.lblSetPoint.Image = ImagesManager.MainScreen_SetPoint;
            this.lblUnit.Text = this.controller.UnitName;
            this.lblUnit.Tapped += new EventHandler(lblUnit_Click);

            // Subscribes and primes the labels from the controller's current state, so they are
            // filled before any event arrives.
            RegisterEvents(true);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Offers C, F and K in a radio list, preselecting the current system unit. IndexOf gives
        /// -1 if that unit is not in the list.
        /// </summary>
        private void lblUnit_Click(object sender, EventArgs e)
        {
            List<String> names = new List<string>();
            foreach (TemperatureUnit unit in this.units)
            {
                names.Add(unit.Name);
            }

            using (var unitForm = new DRADETO.UI.Components.RadioListForm(StringsManager.GetString(DRADETO.Resources.StringKeys.DRADETO_Display_Unit), names.ToArray(), names.IndexOf(SystemSettings.SystemTemperatureUnit.Name), false))
            {
                if (unitForm.ShowDialog() == DialogResult.OK)
                {
                    // The dialog index maps straight into units, because names was built from
                    // units in the same order.
                    TemperatureUnit unit = this.units[unitForm.SelectedIndex];
                    SystemSettings.SystemTemperatureUnit = unit;
                }
            }
        }

        #region paint

        /// <summary>
        /// Draws into an off-screen bitmap first and then copies it to the screen in one DrawImage
        /// call.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap bit = new Bitmap(this.Width, this.Height);
            Graphics gx = Graphics.FromImage(bit);
            gx.Clear(this.BackColor);

            if (this.Border)
            {
                if (IsSimpleMode)
                {
                    Pen p = new Pen(this.BorderColor, this.BorderWidth);
                    // A width of exactly 539 draws the top border over the left half only; any
                    // other width draws it over the full width. Example: at 539 the line runs from
                    // x 0 to x 269.
                    if (this.Width == 539)
                    {// 两个界面
                        gx.DrawLine(p, 0, 0, this.Width / 2, 0);
                    }
                    else
                    {
                        gx.DrawLine(p, 0, 0, this.Width, 0);
                    }
                    p.Dispose();
                }
            }

            // The view draws its own content over the cleared bitmap, after the border.
            if (this.View != null) this.View.OnDraw(gx);

            e.Graphics.DrawImage(bit, 0, 0);
            gx.Dispose();
            bit.Dispose();
        }

        protected override void OnParentChanged(EventArgs e)
        {
            // Sends the new parent this control's handle and current SubWndCount; reading
            // SubWndCount can create the view if none exists.
            if (this.Parent != null)
                Native.SendMessage(this.Parent.Handle, WM.PARENTSUBWNDCHANGED, this.Handle, new IntPtr(this.SubWndCount));
            base.OnParentChanged(e);
        }
        #endregion

        #region registe event & event handler
        /// <summary>
        /// Calls at design time do nothing. Each subscription removes the handler before adding it,
        /// so calling this twice still leaves one handler per event.
        /// </summary>
        private void RegisterEvents(bool bRegister)
        {
            if (!Utility.IsDesignTime)
            {
                if (bRegister)
                {
                    this.controller.OnPVValueChanged -= new DRADETO.Core.Module.OnPVValueChangedEventHandler(controller_OnPVValueChanged);
                    this.controller.OnPVValueChanged += new OnPVValueChangedEventHandler(controller_OnPVValueChanged);

                    this.controller.OnPVUnitChanged -= new DRADETO.Core.Module.OnPVUnitChangedEventHandler(controller_OnPVUnitChanged);
                    this.controller.OnPVUnitChanged += new OnPVUnitChangedEventHandler(controller_OnPVUnitChanged);

                    this.controller.OnControllingStatusChanged -= new OnControllingStatusChangedEventHandler(controller_OnControllingStatusChanged);
                    this.controller.OnControllingStatusChanged += new OnControllingStatusChangedEventHandler(controller_OnControllingStatusChanged);

                    this.controller.OnTargetArrivalChanged -= new OnTargetArrivalChangedEventHandler(controller_OnTargetArrivalChanged);
                    this.controller.OnTargetArrivalChanged += new DRADETO.Core.Module.OnTargetArrivalChangedEventHandler(controller_OnTargetArrivalChanged);

                    this.controller.OnTargetValueChanged -= new DRADETO.Core.Module.OnTargerValueChangedEventHandler(controller_OnTargetValueChanged);
                    this.controller.OnTargetValueChanged += new DRADETO.Core.Module.OnTargerValueChangedEventHandler(controller_OnTargetValueChanged);

                    this.controller.OnResolutionChanged -= new OnResolutionChangedEventHandler(controller_OnResolutionChanged);
                    this.controller.OnResolutionChanged += new DRADETO.Core.Module.OnResolutionChangedEventHandler(controller_OnResolutionChanged);

                    this.controller.OnSetpointLimitsChanged -= new OnSetpointLimitsChangedEventHandler(controller_OnSetpointLimitsChanged);
                    this.controller.OnSetpointLimitsChanged += new OnSetpointLimitsChangedEventHandler(controller_OnSetpointLimitsChanged);


                    // These calls fill the labels from the controller's current state without
                    // waiting for an event. PV value and setpoint limits are not primed: lblPV
                    // keeps its designer text until the first PV event, and the setpoint image
                    // stays as set in the constructor.
                    controller_OnPVUnitChanged(controller, controller.Unit);
                    controller_OnControllingStatusChanged(controller, controller.Status);
                    controller_OnTargetArrivalChanged(controller, controller.TargetArrived);
                    controller_OnTargetValueChanged(controller, controller.TargetValue);
                    controller_OnResolutionChanged(controller, controller.Digits, controller.Decimals);
                }
                else
                {
                    this.controller.OnPVValueChanged -= new DRADETO.Core.Module.OnPVValueChangedEventHandler(controller_OnPVValueChanged);
                    this.controller.OnPVUnitChanged -= new DRADETO.Core.Module.OnPVUnitChangedEventHandler(controller_OnPVUnitChanged);
                    this.controller.OnControllingStatusChanged -= new OnControllingStatusChangedEventHandler(controller_OnControllingStatusChanged);
                    this.controller.OnTargetArrivalChanged -= new DRADETO.Core.Module.OnTargetArrivalChangedEventHandler(controller_OnTargetArrivalChanged);
                    this.controller.OnTargetValueChanged -= new DRADETO.Core.Module.OnTargerValueChangedEventHandler(controller_OnTargetValueChanged);
                    this.controller.OnResolutionChanged -= new OnResolutionChangedEventHandler(controller_OnResolutionChanged);
                    this.controller.OnSetpointLimitsChanged -= new OnSetpointLimitsChangedEventHandler(controller_OnSetpointLimitsChanged);
                }
            }
        }
        /// <summary>
        /// Holds the Livedata.TickCounter value from the last progress and fan update, so each
        /// live-data tick updates the button at most once.
        /// </summary>
        private long tickCounter = 0;    //刷新 Progressbar 使用
        /// <summary>
        /// Runs on every PV event. The text comes from the internal reference or from the external
        /// reference channel, depending on IsInternalReference.
        /// </summary>
        private void controller_OnPVValueChanged(IChannel ch, params double[] value)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                this.lblPV.Text = controller.IsInternalReference ? controller.IntRefTemperatureText : ExternalReferenceChannel.Entity.PVText;

                // 按钮
                this.btnStandby.Status = controller.StatusFurnace;

                // In Standby the progress and fan values are not touched. Otherwise they change
                // only on a new tick; three PV events within one tick update them once.
                if (btnStandby.Status != ControlFurnaceStatus.Standby)
                {
                    if (controller.Livedata.TickCounter != tickCounter)
                    {
                        this.btnStandby.Progress = controller.OutputPowerPercent;
                        this.btnStandby.FanSpeed = controller.FanSpeedPercent;
                        tickCounter = controller.Livedata.TickCounter;
                    }
                }

                this.lblTime.Text = controller.StabledTimeText;
                // The stable-time text turns to the stable colour once the target is reached and
                // uses the info colour before that.
                this.lblTime.ForeColor = this.controller.TargetArrived ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.InfoTextClr;

            }
            );
        }
        /// <summary>
        /// The PV text uses the stable colour when the target is reached and the highlight colour
        /// while it is not.
        /// </summary>
        private void controller_OnTargetArrivalChanged(BaseChannel ch, bool isArrival)
        {
            UIHelper.UIThreadSafe(this, () => {
                this.lblPV.ForeColor = isArrival ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.HighlightTextClr;
            });
        }
        /// <summary>
        /// The setpoint text is rebuilt as well, because TargetValueText is shown in the current
        /// unit.
        /// </summary>
        private void controller_OnPVUnitChanged(IChannel ch, SelreFen.Application.Core.Unit unit)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                this.lblUnit.Text = this.controller.UnitName;
                this.lblSetPoint.Text = controller.TargetValueText;
            });
        }
        /// <summary>
        /// The button status is read from sender.StatusFurnace, not from the status argument.
        /// </summary>
        private void controller_OnControllingStatusChanged(DRADETO.Module.Controller.Controller sender, ControlStatus status)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                this.btnStandby.Status = sender.StatusFurnace;
            });
        }
        /// <summary>
        /// A new resolution changes how many decimals the setpoint text shows, so the text is
        /// rebuilt.
        /// </summary>
        private void controller_OnResolutionChanged(IChannel ch, int digits, int decimials)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                this.lblSetPoint.Text = controller.TargetValueText;
            });
        }
        private void controller_OnTargetValueChanged(IChannel ch, double target)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                this.lblSetPoint.Text = controller.TargetValueText;
            });
        }
        /// <summary>
        /// A setpoint image marks whether setpoint limits are enabled.
        /// </summary>
        private void controller_OnSetpointLimitsChanged(DRADETO.Module.Controller.Controller sender, SetpointLimits setpointLimits)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                if (setpointLimits.Enabled)
                {
                    this.lblSetPoint.Image = DRADETO.Resources.ImagesManager.SetpointLimited;
                }
                else
                {
                    this.lblSetPoint.Image = DRADETO.Resources.ImagesManager.MainScreen_SetPoint;
                }
            });
        }
        #endregion

        #region interact event handler

        /// <summary>
        /// Shared by the setpoint and PV labels. It fills a SetpointBox from the controller,
        /// applies the result on OK, and beeps an error if the controller refuses it.
        /// </summary>
        private void lblSetPoint_Click(object sender, EventArgs e)
        {
            using (SetpointBox setpointBox = new SetpointBox())
            {
                setpointBox.Value = this.controller.TargetValue;
                setpointBox.Decimals = this.controller.Decimals;
                // The stored differential is kept in Celsius and shown in the system temperature
                // unit.
                setpointBox.DiffValue = TemperatureUnit.ConvertDiffFromCelsius(controller.CtrlOptions.ControlDifferentialCelsius, SystemSettings.SystemTemperatureUnit);
                // Limits are rounded to the display decimals so the dialog range matches the
                // message text. Example: SetpointUpper 150.004 with Decimals 2 gives 150.00.
                setpointBox.LowLimit = Math.Round(controller.SetpointLower, controller.Decimals);
                setpointBox.HighLimit = Math.Round(controller.SetpointUpper, controller.Decimals);
                setpointBox.Message = string.Format("({0} ~ {1}) {2}",
                    SelreFen.Conversion.TextConverter.Format(setpointBox.LowLimit, controller.Decimals),
                    SelreFen.Conversion.TextConverter.Format(setpointBox.HighLimit, controller.Decimals),
                    controller.UnitName);
                setpointBox.Title = StringsManager.GetString(StringKeys.DRADETO_SetPoint);
                // The deviation field is shown only when semi-auto control is open. isVisible
                // keeps that choice so the OK branch follows the same mode.
                bool isVisible = setpointBox.IsDeviVisible = controller.CtrlOptions.IsSemiAutoControlOpen;

                if (setpointBox.ShowDialog() == DialogResult.OK)
                {
                    // Example: an entry of 25.456 with Decimals 2 becomes 25.46, then a float.
                    float value = (float)Math.Round(setpointBox.Value, controller.Decimals);
                    
                    LogHelper.WriteInfo(typeof(ucController),string.Format("SetTemperature:{0}{1}", value,controller.TemperatureUnit.Name));
                    bool bOk = false;
                    if (isVisible)
                    {
                        // diff value
                        controller.CtrlOptions.ControlDifferentialCelsius = (double)TemperatureUnit.ConvertDiffToCelsius((float)setpointBox.DiffValue, controller.TemperatureUnit);

                         // Semi-auto passes target, differential, unit and slew rate together; the
                         // differential here is still in the controller's unit.
                         bOk = controller.SetAutoControlParam(ControlStatus.SemiAuto, (double)value, setpointBox.DiffValue, controller.TemperatureUnit, controller.CtrlOptions.SlewRateCelsiusPerSeconds);
                    }
                    else
                    {
                        bOk = controller.SetTargetValue((double)value);
                    }

                    if (!bOk)
                    {
                        DRADETO.Core.Sound.Error();
                    }
                }
            }
            // Repaints whether the dialog was confirmed or cancelled.
            this.Refresh();
        }        

        private bool isStep = false;

        /// <summary>
        /// Remove-then-add keeps at most one Step handler on the setpoint label. SetMeasure is
        /// called for both true and false.
        /// </summary>
        public void SetIfGettingIntoAutoStep(bool ifStep)
        {
            isStep = ifStep;
            if (ifStep)
            {
                this.lblSetPoint.Tapped -= new EventHandler(Step_lblSetPoint_Click);
                this.lblSetPoint.Tapped += new EventHandler(Step_lblSetPoint_Click);
            }
            else
            {
                this.lblSetPoint.Tapped -= new EventHandler(Step_lblSetPoint_Click);
            }
            controller.SetMeasure();
        }

        private void Step_lblSetPoint_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// With no external sensor assigned, a selection dialog lets the user pick one, and on OK
        /// it sets the validity end from the next calibration date and builds parameters from the
        /// sensor library. With a sensor assigned, its info is shown for CVD or SPRT sensors; other
        /// sensor types open no form.
        /// </summary>
        private void OnExControlClick(object sender, EventArgs e)
        {
            ExternalReferenceChannel ch = ExternalReferenceChannel.Entity;

            if (ch.TemperatureParams == null ||
                ch.TemperatureParams.Sensor == null)
            {
                using (ExternalSensorSelectForm form = new ExternalSensorSelectForm(ch.RefSensorType))
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        TemperatureSensorInfo info = form.CurrentSensor;
                        ExternalReferenceChannel.Entity.ValidityTimeEnd = info.NextCalDate;
                        ExternalReferenceChannel.Entity.TemperatureParams = new ExternalRefTemperatureParams(SensorInfosMgr.GetSensor(info));
                    }
                }
            }
            else
            {
                ExternalRefTemperatureParams param = ExternalReferenceChannel.Entity.TemperatureParams;
                string sn = ExternalReferenceChannel.Entity.TemperatureParams.Sensor.Sn;

                if (param != null && param.Sensor != null)
                {
                    if (param.Sensor is SelreFen.Formulae.Temperature.RTDS.CVDEquation)
                    {
                        // The lookup is tried with true first and repeated with false if it
                        // returns null; the same pattern is used for SPRT below.
                        TemperatureSensorInfo info = SelreFen.SensorLib.DataAccess.TableUUTSensor.GetSensor(param.Sensor.Name, sn, SensorType.CVDSensor, true);
                        if (info == null) info = SelreFen.SensorLib.DataAccess.TableUUTSensor.GetSensor(param.Sensor.Name, sn, SensorType.CVDSensor, false);

                        using (DRADETO.UI.Base.Sensors.SensorsCVDInfoForm form = new DRADETO.UI.Base.Sensors.SensorsCVDInfoForm(info as SelreFen.SensorLib.Sensors.RTDCVDSensor))
                        {
                            form.Title = StringsManager.GetString(StringKeys.DRADETO_Sensor_CheckExternal);
                            form.ShowDialog();
                        }
                    }
                    else if (param.Sensor is SelreFen.Formulae.Temperature.SPRTS.SPRT)
                    {
                        TemperatureSensorInfo info = SelreFen.SensorLib.DataAccess.TableUUTSensor.GetSensor(param.Sensor.Name, sn, SensorType.Sprt, true);
                        if (info == null) info = SelreFen.SensorLib.DataAccess.TableUUTSensor.GetSensor(param.Sensor.Name, sn, SensorType.Sprt, false);

                        using (DRADETO.UI.Base.Sensors.SensorsSPRTInfoForm form = new DRADETO.UI.Base.Sensors.SensorsSPRTInfoForm(info as SelreFen.SensorLib.Sensors.SPRTSensor, true))
                        {
                            form.Title = StringsManager.GetString(StringKeys.DRADETO_Sensor_CheckExternal);
                            form.ShowDialog();
                        }
                    }
                }
            }
        }

        #endregion
        #region attribute
        private ucControllerOperateViewMode viewMode = ucControllerOperateViewMode.Standard;
        /// <summary>
        /// Changing the mode drops the current view, so the next View access builds one for the new
        /// mode; the parent is then sent the new view's sub-window count.
        /// </summary>
        internal ucControllerOperateViewMode ViewMode
        {
            get { return this.viewMode; }
            set
            {
                if (this.viewMode != value)
                {
                    this.viewMode = value;
                    this.View = null;
                    if (this.Parent != null)
                        Native.SendMessage(this.Parent.Handle, WM.PARENTSUBWNDCHANGED, this.Handle, new IntPtr(this.SubWndCount));
                }
            }
        }

        private object syncObject = new object();
        private ucControllerOperateView view = null;
        /// <summary>
        /// Created on first access under double-checked locking, so concurrent first reads build
        /// only one view.
        /// </summary>
        private ucControllerOperateView View
        {
            get
            {
                if (this.view == null)
                {
                    lock (this.syncObject)
                    {
                        if (this.view == null)
                            this.view = ucControllerOperateViewManager.GetView(this.ViewMode, this);
                    }
                }
                return this.view;
            }
            set { this.view = value; }
        }

        private bool isSimpleMode = false;
        /// <summary>
        /// Maps true to the Simple view mode and false to Standard, and also decides whether
        /// OnPaint draws the top border.
        /// </summary>
        public bool IsSimpleMode
        {
            get { return isSimpleMode; }
            set
            {
                if (this.isSimpleMode != value)
                {
                    this.isSimpleMode = value;
                    this.ViewMode = this.isSimpleMode ? ucControllerOperateViewMode.Simple : ucControllerOperateViewMode.Standard;
                }
            }
        }            

        public StepFunctionComponent StepFunctionComponent
        {
            // Read from the ucControllerOperateView type itself, not from this control's current
            // view, so it does not change with ViewMode.
            get { return ucControllerOperateView.StepComponent; }
        }
        /// <summary>
        /// Gives 0 only when the view manager yields no view.
        /// </summary>
        public int SubWndCount { get { return this.View == null ? 0 : this.View.SubWndCount; } }
        #endregion

        #region  override
        /// <summary>
        /// Lets the view lay out its child controls each time layout resumes, before the base
        /// layout runs.
        /// </summary>
        public override void ResumeLayout(bool bPerformLayout)
        {
            if (this.View != null)
            {//嵌套布局
                this.View.RelayOut();
            }
            base.ResumeLayout(bPerformLayout);
        }

        #endregion
    }
}
