/*
 * Shows the temperature controller's live state on the main screen: the internal and external
 * reference readings, the set point, units, stabilization time and a furnace status button. The
 * control subscribes to events of the shared controller singleton and of the external reference
 * channel singleton, and each handler hands its label updates to the UI thread through UIThread.
 * Layout and drawing are delegated to a ControllerView built by ControllerViewManager for the
 * current mode. Changing the mode drops the cached view and tells the parent window the new
 * sub-window count. Taps open dialogs for settings, set point, sensor selection and manual
 * control. Once the controller reports initialization, the labels are filled from current values
 * and the calibration data in the device is compared with the database.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Core.Settings;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.UI.Base.Main.ControllerViews;
using DRADETO.UI.Base.Sensors;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.Formulae.Temperature;
using SelreFen.IO.Log;
using SelreFen.OS;
using DRADETO.Core.ControllerCalibration;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;

namespace DRADETO.UI.Base.Main
{
    /// <summary>
    /// Single screen panel bound to Controller.Entity and ExternalReferenceChannel.Entity. The
    /// controls are created in InitializeComponent, the handlers are wired in RegisterEvents, and
    /// the handlers are unhooked again in Dispose.
    /// </summary>
    public class ucController : ucUserControl
    {
        /// <summary>
        /// Designer-created controls. lblPV shows the internal reference reading and lblExtPV the
        /// external one, each with its unit label, lblUnit and lblRefUnit.
        /// </summary>
        internal DRADETO.Windows.Forms.ucToolButton btnItem;
        internal DRADETO.Windows.Forms.ucLabel lblUnit;
        internal DRADETO.Windows.Forms.ucLabel lblSetPoint;
        internal DRADETO.UI.Components.ucProgressFanButton btnStandby;
        internal DRADETO.Windows.Forms.ucLabel lblExtOptions;
        internal DRADETO.Windows.Forms.ucLabel lblRefUnit;
        internal DRADETO.Windows.Forms.ucNumericLabel lblExtPV;
        internal DRADETO.Windows.Forms.ucNumericLabel lblPV;
        internal DRADETO.Windows.Forms.ucLabel lblTime;
        internal DRADETO.Windows.Forms.ucLabel lblRefSensorName;
        internal DRADETO.Windows.Forms.ucLabel lblOptions;
        internal DRADETO.Windows.Forms.ucLabel lblExRefStabled;

        /// <summary>
        /// Designer component container, released in Dispose only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Field initializers have already set controller, menu and viewMode (None) before this
        /// body runs. InitializeComponent must come first so the controls exist when the view is
        /// built and when images and handlers are attached.
        /// </summary>
        public ucController()
        {
            InitializeComponent();
            // ViewMode is still None here, so this first view is the one the manager returns for
            // None. The first real mode set later counts as a change and rebuilds it.
            View = ControllerViewManager.GetView(this.ViewMode, this);

            // Paired with the ResumeLayout(false) at the end. That call goes through the override,
            // so View.RelayOut runs once after all images are set.
            this.SuspendLayout();

            this.btnItem.Image = this.controller.Image;

            // The two option labels get the internal-channel and external-channel icons. Their
            // text is set elsewhere, for example "SN:" plus the channel name after a sensor is
            // picked.
            this.lblOptions.Image = ImagesManager.Ch_Int_Item;
            this.lblExtOptions.Image = ImagesManager.Ch_Ext_Item;

            lblUnit.Tapped += new EventHandler(lblUnit_Click);
            // The display menu item toggles between Single and Dual views. See OnMenuDisplayClick.
            menu.menuDisplay.Tapped += new EventHandler(OnMenuDisplayClick);
            menu.menuDisplay.Image = ImagesManager.Menu_Collapse;

            menu.menuManualControl.Tapped += new EventHandler(OnMenuManualControlClick);

            // Hooks all controller and channel events. If the controller has already finished
            // initializing, OnControllerInitialized runs at once instead of waiting for the static
            // event.
            RegisterEvents(true);

            // No new sensor at start (null): the sensor kept is shown and the kept reference stays.
            this.Ext_OnExtChannelParamsChanged(ExternalReferenceChannel.Entity, null);
           

            // false: the view is laid out by RelayOut in the override, but no base layout pass is
            // forced.
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Opens the system-wide temperature unit editor. The lblRefUnit tap is routed here too.
        /// </summary>
        void lblUnit_Click(object sender, EventArgs e)
        {
            TemperatureUnitsEditor.EditSystemTemperatureUnit();
        }

        /// <summary>
        /// Starts at None, so assigning Single or Dual for the first time always passes the change
        /// check in the setter.
        /// </summary>
        private ControllerViewMode viewMode = ControllerViewMode.None;
        /// <summary>
        /// Acts only on a real change. It clears the cached view so the next View access builds one
        /// for the new mode. Because the parent message reads SubWndCount, which reads View, the
        /// new view is created during that send. Nothing is sent while the control has no parent.
        /// </summary>
        internal ControllerViewMode ViewMode
        {
            get
            {
                return this.viewMode;
            }
            set
            {
                if (this.viewMode != value)
                {
                    viewMode = value;
                    this.View = null;
                    if (this.Parent != null) Native.SendMessage(this.Parent.Handle, WM.ADDTITLEGRIDBTN, this.Handle, new IntPtr(this.SubWndCount));
                }
            }
        }

        /// <summary>
        /// Guards the lazy creation of view in the View getter.
        /// </summary>
        private object syncObject = new object();

        /// <summary>
        /// Null means no view has been built for the current ViewMode yet. The ViewMode setter
        /// resets it to null.
        /// </summary>
        ControllerView view = null;

        /// <summary>
        /// Double-checked lazy creation: the unlocked null test skips the lock once a view exists,
        /// and the locked test stops two threads from both calling GetView. The setter is only used
        /// to clear the cache.
        /// </summary>
        ControllerView View
        {
            get
            {
                if (view == null)
                {
                    lock (syncObject)
                    {
                        if (view == null)
                            view = ControllerViewManager.GetView(this.ViewMode, this);
                    }
                }
                return view;
            }
            set
            {
                view = value;
            }
        }

        /// <summary>
        /// 应用软件的子窗口的数目。
        /// </summary>
        public int SubWndCount
        {
            // Returns 0 only if the manager returns no view for the mode, because the View getter
            // builds a missing view before this check.
            get
            {
                return this.View != null ? View.SubWndCount : 0;
            }
        }

        /// <summary>
        /// 调整子窗的尺寸。
        /// </summary>
        public override void ResumeLayout(bool bPerformLayout)
        {
            // Lets the view reposition its sub-windows before the base class resumes layout. Every
            // ResumeLayout call in this class, including the constructor's, goes through here.
            if (this.View != null)
            {
                this.View.RelayOut();
            }

            base.ResumeLayout(bPerformLayout);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The controller and channel are singletons that outlive this control. Unhooking first
            // stops their events from reaching the labels of a disposed control.
            if (disposing)
                RegisterEvents(false);
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnItem = new DRADETO.Windows.Forms.ucToolButton();
            this.lblUnit = new DRADETO.Windows.Forms.ucLabel();
            this.lblSetPoint = new DRADETO.Windows.Forms.ucLabel();
            this.btnStandby = new DRADETO.UI.Components.ucProgressFanButton();
            this.lblExtOptions = new DRADETO.Windows.Forms.ucLabel();
            this.lblRefUnit = new DRADETO.Windows.Forms.ucLabel();
            this.lblExtPV = new DRADETO.Windows.Forms.ucNumericLabel();
            this.lblPV = new DRADETO.Windows.Forms.ucNumericLabel();
            this.lblTime = new DRADETO.Windows.Forms.ucLabel();
            this.lblRefSensorName = new DRADETO.Windows.Forms.ucLabel();
            this.lblOptions = new DRADETO.Windows.Forms.ucLabel();
            this.lblExRefStabled = new DRADETO.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // btnItem
            // 
            this.btnItem.IsRightBorder = true;
            this.btnItem.Location = new System.Drawing.Point(0, 4);
            this.btnItem.Name = "btnItem";
            this.btnItem.Size = new System.Drawing.Size(100, 202);
            this.btnItem.TabIndex = 1;
            this.btnItem.TransParent = true;
            this.btnItem.Tapped += new System.EventHandler(this.btnItem_Click);
            // 
            // lblUnit
            // 
            this.lblUnit.Alignment = DRADETO.Windows.Forms.Alignment.MiddleRight;
            this.lblUnit.Location = new System.Drawing.Point(455, 125);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(55, 30);
            this.lblUnit.TabIndex = 5;
            this.lblUnit.Text = "°C";
            this.lblUnit.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.HideImage;
            // 
            // lblSetPoint
            // 
            this.lblSetPoint.Alignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.lblSetPoint.Location = new System.Drawing.Point(160, 88);
            this.lblSetPoint.Name = "lblSetPoint";
            this.lblSetPoint.Size = new System.Drawing.Size(150, 30);
            this.lblSetPoint.TabIndex = 9;
            this.lblSetPoint.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageAfterText;
            this.lblSetPoint.Tapped += new System.EventHandler(this.lblSetPoint_Click);
            // 
            // btnStandby
            // 
            this.btnStandby.BackColor = Color.Black;
            this.btnStandby.FanSpeed = 0;
            this.btnStandby.Location = new System.Drawing.Point(550, 120);
            this.btnStandby.Name = "btnStandby";
            this.btnStandby.Progress = 0;
            this.btnStandby.TabIndex = 10;
            this.btnStandby.Text = "ucProgressButton1";
            this.btnStandby.TransParent = true;
            this.btnStandby.Tapped += new System.EventHandler(this.btnControl_Click);
            // 
            // lblExtOptions
            // 
            this.lblExtOptions.Alignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.lblExtOptions.Location = new System.Drawing.Point(110, 2);
            this.lblExtOptions.Name = "lblExtOptions";
            this.lblExtOptions.Size = new System.Drawing.Size(50, 30);
            this.lblExtOptions.TabIndex = 9;
            this.lblExtOptions.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageAfterText;
            // 
            // lblRefUnit
            // 
            this.lblRefUnit.Alignment = DRADETO.Windows.Forms.Alignment.MiddleRight;
            this.lblRefUnit.Location = new System.Drawing.Point(455, 34);
            this.lblRefUnit.Name = "lblRefUnit";
            this.lblRefUnit.Size = new System.Drawing.Size(55, 30);
            this.lblRefUnit.TabIndex = 5;
            this.lblRefUnit.Text = "°C";
            this.lblRefUnit.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.HideImage;
            this.lblRefUnit.Tapped += new System.EventHandler(this.lblRefUnit_Click);
            // 
            // lblExtPV
            // 
            this.lblExtPV.Alignment = DRADETO.Windows.Forms.Alignment.BottomRight;
            this.lblExtPV.Location = new System.Drawing.Point(125, 34);
            this.lblExtPV.Name = "lblExtPV";
            this.lblExtPV.Size = new System.Drawing.Size(325, 48);
            this.lblExtPV.TabIndex = 3;
            this.lblExtPV.Text = "0.0000";
            this.lblExtPV.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.HideImage;
            this.lblExtPV.Tapped += new System.EventHandler(this.OnExControlClick);
            // 
            // lblPV
            // 
            this.lblPV.Alignment = DRADETO.Windows.Forms.Alignment.BottomRight;
            this.lblPV.Location = new System.Drawing.Point(125, 138);
            this.lblPV.Name = "lblPV";
            this.lblPV.Size = new System.Drawing.Size(325, 58);
            this.lblPV.TabIndex = 3;
            this.lblPV.Text = "0.0000";
            this.lblPV.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.HideImage;
            this.lblPV.Tapped += new System.EventHandler(this.lblSetPoint_Click);
            // 
            // lblTime
            // 
            this.lblTime.Alignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.lblTime.Location = new System.Drawing.Point(455, 165);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(90, 20);
            this.lblTime.TabIndex = 13;
            this.lblTime.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.HideImage;
            this.lblTime.AutoAdjustmentFont = true;
            this.lblTime.IsEllipsis = true;
            // 
            // lblRefSensorName
            // 
            this.lblRefSensorName.Alignment = DRADETO.Windows.Forms.Alignment.BottomRight;
            this.lblRefSensorName.IsEllipsis = true;
            this.lblRefSensorName.Location = new System.Drawing.Point(455, 0);
            this.lblRefSensorName.Name = "lblRefSensorName";
            this.lblRefSensorName.Size = new System.Drawing.Size(150, 30);
            this.lblRefSensorName.TabIndex = 9;
            this.lblRefSensorName.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageAfterText;
            this.lblRefSensorName.Tapped += new System.EventHandler(this.OnExControlClick);
            // 
            // lblOptions
            // 
            this.lblOptions.Alignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.lblOptions.Location = new System.Drawing.Point(110, 88);
            this.lblOptions.Name = "lblOptions";
            this.lblOptions.Size = new System.Drawing.Size(50, 30);
            this.lblOptions.TabIndex = 9;
            this.lblOptions.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.ImageAfterText;
            // 
            // lblExRefStabled
            // 
            this.lblExRefStabled.Location = new System.Drawing.Point(455, 64);
            this.lblExRefStabled.Name = "lblExRefStabled";
            this.lblExRefStabled.Size = new System.Drawing.Size(22, 18);
            this.lblExRefStabled.TabIndex = 14;
            this.lblExRefStabled.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.HideImage;
            this.lblExRefStabled.Visible = false;
            // 
            // ucController
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.btnStandby);
            this.Controls.Add(this.lblRefSensorName);
            this.Controls.Add(this.lblOptions);
            this.Controls.Add(this.lblExtOptions);
            this.Controls.Add(this.lblSetPoint);
            this.Controls.Add(this.btnItem);
            this.Controls.Add(this.lblExtPV);
            this.Controls.Add(this.lblRefUnit);
            this.Controls.Add(this.lblPV);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.lblExRefStabled);
            this.Name = "ucController";
            this.Size = new System.Drawing.Size(640, 210);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Read-only access to the controller singleton this panel displays.
        /// </summary>
        internal DRADETO.Module.Controller.Controller Controller
        {
            get { return this.controller; }
        }
        /// <summary>
        /// The same instance for every ucController, because it is taken from the static Entity.
        /// </summary>
        private DRADETO.Module.Controller.Controller controller = DRADETO.Module.Controller.Controller.Entity;
        /// <summary>
        /// Tools menu shown with this panel. Its display and manual-control items are wired in the
        /// constructor.
        /// </summary>
        private ucControllerMenu menu = new ucControllerMenu();

        public ucControllerMenu Menu
        {
            get { return this.menu; }
        }
        // 设定
        private void btnItem_Click(object sender, EventArgs e)
        {
            // The dwell time is captured before the dialog so a change can be detected afterwards.
            // For example, 300 s changed to 600 s triggers ReCalculateResidualTime; an unchanged
            // value skips it. Cancel changes nothing here.
            int defectTime = controller.CtrlOptions.StabilizationDwellSecond;

            using (ControllerSettingForm frm = new ControllerSettingForm())
            {
                if (DialogResult.OK == frm.ShowDialog())
                {
                    if (defectTime != controller.CtrlOptions.StabilizationDwellSecond)
                    {
                        controller.ReCalculateResidualTime();
                    }

                    // The settings dialog may have changed the target or its format, so the set
                    // point text is re-read.
                    this.lblSetPoint.Text = controller.TargetValueText;
                }
            }
        }

        //InsideRef, ExtRef定值控制
        private void lblSetPoint_Click(object sender, EventArgs e)
        {
            // Shared by lblSetPoint and lblPV taps, and by external-reference taps while control
            // uses the external reference.
            using (var box = new SetpointBox())
            {
                box.Value = controller.TargetValue;
                box.Decimals = controller.Decimals;
                // The control differential is stored in Celsius and shown in the system unit. It
                // is converted back to Celsius when the user confirms.
                box.DiffValue = TemperatureUnit.ConvertDiffFromCelsius(controller.CtrlOptions.ControlDifferentialCelsius, SystemSettings.SystemTemperatureUnit);
                // Limits are rounded to the display decimals. With Decimals 2, an upper limit of
                // 660.004 becomes 660.00 and the message reads "(lower ~ 660.00)" followed by the
                // unit name.
                box.LowLimit = Math.Round(controller.SetpointLower, controller.Decimals);
                box.HighLimit = Math.Round(controller.SetpointUpper, controller.Decimals);
                box.Message = string.Format("({0} ~ {1}) {2}", TextConverter.Format(box.LowLimit, controller.Decimals), TextConverter.Format(box.HighLimit, controller.Decimals), controller.UnitName);
                box.Title = StringsManager.GetString("DRADETO_SetPoint");

                // Captured before the dialog opens, so the confirm path follows the mode the user
                // actually saw, even if the option changes meanwhile.
                bool isDeviVisible = box.IsDeviVisible = controller.CtrlOptions.IsSemiAutoControlOpen;

                if (DialogResult.OK == box.ShowDialog())
                {
                    // The entered value is rounded again to the controller's decimals and narrowed
                    // to float before it is logged and sent.
                    float fValue = (float)Math.Round(box.Value, controller.Decimals);
                    LogHelper.WriteInfo(typeof(ucController), string.Format("SetTemperature:{0}{1}", fValue, controller.TemperatureUnit.Name));
                    bool result = false;
                    // In semi-auto mode the new differential is saved in Celsius, then SemiControl
                    // is requested with the target, differential, unit and stored slew rate.
                    // Otherwise only the target is sent.
                    if (isDeviVisible)
                    {
                        controller.CtrlOptions.ControlDifferentialCelsius = TemperatureUnit.ConvertDiffToCelsius((float)box.DiffValue, controller.TemperatureUnit);
                        result = controller.SetAutoControlParam(DRADETO.Module.Controller.ControlStatus.SemiControl, fValue, box.DiffValue, controller.TemperatureUnit, controller.CtrlOptions.SlewRateCelsiusPerSeconds);
                    }
                    else
                    {
                        result = controller.SetTargetValue(fValue);
                    }
                    // A rejected request only plays the error sound; no message is shown.
                    if (!result)
                    {
                        Sound.Error();
                    }
                }
            }
            // Repaints after the dialog whether it was confirmed or cancelled.
            Refresh();
        }

        //返回退起升温或停止升温
        private bool _EntryFlag = false;
        /// <summary>
        /// _EntryFlag makes a tap that arrives while a previous SetMeasure or SetControl call is
        /// still running do nothing. The flag is cleared after the call returns.
        /// </summary>
        private void btnControl_Click(object sender, EventArgs e)
        {
            if (!_EntryFlag)
            {
                _EntryFlag = true;

                // Toggles the controller: any status other than Measure switches to measuring, and
                // Measure switches to control. A false result plays the error sound.
                if (!(controller.Status != ControlStatus.Measure ? controller.SetMeasure() : controller.SetControl()))
                {
                    Sound.Error();
                }

                _EntryFlag = false;
            }
        }

        /// <summary>
        /// Number of items the tools menu currently displays.
        /// </summary>
        private int GetToolsMenuItemCount()
        {
            return menu.DisplayedMenuItemCount;
        }

        // 显示模式
        void OnMenuDisplayClick(object sender, EventArgs e)
        {
            // Single becomes Dual; any other mode, including None, becomes Single.
            this.ViewMode = ViewMode == ControllerViewMode.Single ? ControllerViewMode.Dual : ControllerViewMode.Single;
        }

        // 手动控制
        void OnMenuManualControlClick(object sender, EventArgs e)
        {
            // Modal manual-control dialog, titled with the menu item's own text.
            using (DRADETO.UI.Setup.Service.Update.Diagnosis.ManualControlForm frm = new DRADETO.UI.Setup.Service.Update.Diagnosis.ManualControlForm())
            {
                frm.Title = menu.menuManualControl.Text;
                frm.ShowDialog();
            }
        }

        //EX RefClick
        private void OnExControlClick(object sender, EventArgs e)
        {
            // With no sensor configured on the external channel, the tap opens sensor selection.
            // With a sensor, it opens the set point box when control uses an external reference,
            // or the sensor's info when control is internal.
            ExternalReferenceChannel ch = ExternalReferenceChannel.Entity;

            if (ch.TemperatureParams == null || ch.TemperatureParams.Sensor == null)
            {
                using (ExternalSensorSelectForm frm = new ExternalSensorSelectForm(ch.RefSensorType))
                {
                    frm.Title = StringsManager.GetString("DRADETO_ExternalUserSensorSelect");
                    if (DialogResult.OK == frm.ShowDialog())
                    {
                        TemperatureSensorInfo currentSensor = frm.CurrentSensor;
                        // The picked sensor's next calibration date becomes the channel's validity
                        // end, which Ext_OnExtChannelParamsChanged compares with today.
                        ExternalReferenceChannel.Entity.ValidityTimeEnd = currentSensor.NextCalDate;
                        ExternalReferenceChannel.Entity.TemperatureParams = new ExternalRefTemperatureParams(SensorInfosMgr.GetSensor(currentSensor));
                        // Shows "SN:" followed by the channel's Name after the new parameters are
                        // assigned.
                        this.lblExtOptions.Text = string.Format("SN:{0}", ExternalReferenceChannel.Entity.Name);
                    }
                }
            }
            else
            {
                ExternalRefTemperatureParams config = ExternalReferenceChannel.Entity.TemperatureParams;

                if (config != null && config.Sensor != null)
                {
                    //外部参考源--定值
                    if (controller.TempReference != TemperatureReference.Internal)
                    {
                        lblSetPoint_Click(sender, e);
                    }
                    else
                    {
                        // The sensor info bound to the configured sensor is preferred. Otherwise
                        // it is looked up by name and serial number as a CVD sensor.
                        TemperatureSensorInfo info = config.Sensor.BindingSensorInfo as TemperatureSensorInfo;

                        if (info == null)
                            info = TableUUTSensor.GetSensor(config.Sensor.Name, config.Sensor.Sn, SensorType.CVD, false);

                        // The last argument is true only when the external reference category is
                        // Smart.
                        using (SensorsSmartInfoForm frm = new SensorsSmartInfoForm(info, false, true, ExternalReferenceChannel.Entity.ReferenceCategory == ReferenceSensorCategory.Smart))
                        {
                            frm.Title = StringsManager.GetString("DRADETO_Sensor_CheckExternal");
                            frm.ShowDialog();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Double-buffered paint: everything is drawn onto an off-screen bitmap the size of the
        /// control, then copied in one DrawImage. This keeps partly drawn frames from showing.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap buffer = new Bitmap(Width, Height);

            Graphics g = Graphics.FromImage(buffer);
            g.Clear(BackColor);

            // Only a top edge line is drawn, in BorderColor and BorderWidth.
            if (Border)
            {
                Pen pen = new Pen(BorderColor, BorderWidth);
                g.DrawLine(pen, 0, 0, Width, 0);
                pen.Dispose();
            }

            // The View getter builds the view if needed, so the current mode's view draws here.
            if (View != null) View.OnDraw(g);

            e.Graphics.DrawImage(buffer, 0, 0);
            g.Dispose();
            buffer.Dispose();
        }

        /// <summary>
        /// Announces this control and its sub-window count to each new parent. When the control is
        /// removed from its parent, Parent is null and nothing is sent.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            if (this.Parent != null)
                Native.SendMessage(this.Parent.Handle, WM.ADDTITLEGRIDBTN, this.Handle, new IntPtr(this.SubWndCount));

            base.OnParentChanged(e);
        }

        /// <summary>
        /// Does nothing at design time. When registering, each handler is removed before it is
        /// added, so calling this twice leaves one subscription. Removing a freshly created
        /// delegate works because delegates compare equal by target and method.
        /// </summary>
        private void RegisterEvents(bool bRegister)
        {
            if (!Utility.IsDesignTime)
            {
                if (bRegister)
                {
                    controller.OnPVValueChanged -= new OnPVValueChangedEventHandler(controller_OnPVValueChanged);
                    controller.OnPVValueChanged += new OnPVValueChangedEventHandler(controller_OnPVValueChanged);

                    controller.OnPVUnitChanged -= new OnPVUnitChangedEventHandler(controller_OnPVUnitChanged);
                    controller.OnPVUnitChanged += new OnPVUnitChangedEventHandler(controller_OnPVUnitChanged);

                    controller.OnControllingStatusChanged -= new OnControllingStatusChangedEventHandler(controller_OnControllingStatusChanged);
                    controller.OnControllingStatusChanged += new OnControllingStatusChangedEventHandler(controller_OnControllingStatusChanged);

                    controller.OnTargetArrivalChanged -= new OnTargetArrivalChangedEventHandler(controller_OnTargetArrivalChanged);
                    controller.OnTargetArrivalChanged += new OnTargetArrivalChangedEventHandler(controller_OnTargetArrivalChanged);

                    controller.OnTargetValueChanged -= new OnTargerValueChangedEventHandler(controller_OnTargetValueChanged);
                    controller.OnTargetValueChanged += new OnTargerValueChangedEventHandler(controller_OnTargetValueChanged);

                    controller.OnResolutionChanged -= new OnResolutionChangedEventHandler(controller_OnResolutionChanged);
                    controller.OnResolutionChanged += new OnResolutionChangedEventHandler(controller_OnResolutionChanged);

                    controller.OnSetpointLimitsChanged -= new OnSetpointLimitsChangedEventHandler(controller_OnSetpointLimitsChanged);
                    controller.OnSetpointLimitsChanged += new OnSetpointLimitsChangedEventHandler(controller_OnSetpointLimitsChanged);

                    controller.OnReferenceChanged -= new OnReferenceChangedEventHandler(controller_OnReferenceChanged);
                    controller.OnReferenceChanged += new OnReferenceChangedEventHandler(controller_OnReferenceChanged);

                    ExternalReferenceChannel.Entity.OnPVStabledChanged -= new OnPVStabledChangedEventHandler(OnExPVStabledChanged);
                    ExternalReferenceChannel.Entity.OnPVStabledChanged += new OnPVStabledChangedEventHandler(OnExPVStabledChanged);
                    ExternalReferenceChannel.Entity.OnSensorSelectionUINotify -= new OnSensorSelectionUINotifyHandler(OnExUserSensorOnline);
                    ExternalReferenceChannel.Entity.OnSensorSelectionUINotify += new OnSensorSelectionUINotifyHandler(OnExUserSensorOnline);
                    ExternalReferenceChannel.Entity.OnlineStatusChanged -= new OnlineStatusChangedHandler(OnPRTOnlineChanged);
                    ExternalReferenceChannel.Entity.OnlineStatusChanged += new OnlineStatusChangedHandler(OnPRTOnlineChanged);

                    ExternalReferenceChannel.Entity.OnSmartSensorInfoAbnormalUINotify -= new OnSmartSensorInfoAbnormalUINotifyHandler(OnSmartAbnormal);
                    ExternalReferenceChannel.Entity.OnSmartSensorInfoAbnormalUINotify += new OnSmartSensorInfoAbnormalUINotifyHandler(OnSmartAbnormal);

                    ExternalReferenceChannel.Entity.OnExtChannelParamsChanged -= new OnExtChannelParamsChangedHandler(Ext_OnExtChannelParamsChanged);
                    ExternalReferenceChannel.Entity.OnExtChannelParamsChanged += new OnExtChannelParamsChangedHandler(Ext_OnExtChannelParamsChanged);

                    ExternalReferenceChannel.Entity.OnPVUnitChanged -= new OnPVUnitChangedEventHandler(Ext_OnPVUnitChanged);
                    ExternalReferenceChannel.Entity.OnPVUnitChanged += new OnPVUnitChangedEventHandler(Ext_OnPVUnitChanged);

                    ExternalReferenceChannel.Entity.OnPVValueOverranged -= new OnPVValueOverrangedEventHandler(Ext_OnPVValueOverranged);
                    ExternalReferenceChannel.Entity.OnPVValueOverranged += new OnPVValueOverrangedEventHandler(Ext_OnPVValueOverranged);

                    // Avoids missing a finished initialization: if it already happened, the
                    // handler runs now with the stored result; otherwise it waits for the static
                    // event.
                    if (DRADETO.Module.Controller.Controller.IsControllerInitializeFinished)
                        OnControllerInitialized(DRADETO.Module.Controller.Controller.IsControllerInitializedOk);
                    else
                        DRADETO.Module.Controller.Controller.OnControllerInitialized += new DRADETO.Module.Controller.Controller.OnControllerInitializedHandle(OnControllerInitialized);
                }
                else
                {
                    // Removes the same handlers the register branch adds, so Dispose leaves no
                    // controller or channel event pointing at this control.
                    controller.OnPVValueChanged -= new OnPVValueChangedEventHandler(controller_OnPVValueChanged);
                    controller.OnPVUnitChanged -= new OnPVUnitChangedEventHandler(controller_OnPVUnitChanged);
                    controller.OnControllingStatusChanged -= new OnControllingStatusChangedEventHandler(controller_OnControllingStatusChanged);
                    controller.OnTargetArrivalChanged -= new OnTargetArrivalChangedEventHandler(controller_OnTargetArrivalChanged);
                    controller.OnTargetValueChanged -= new OnTargerValueChangedEventHandler(controller_OnTargetValueChanged);
                    controller.OnResolutionChanged -= new OnResolutionChangedEventHandler(controller_OnResolutionChanged);
                    controller.OnSetpointLimitsChanged -= new OnSetpointLimitsChangedEventHandler(controller_OnSetpointLimitsChanged);
                    controller.OnReferenceChanged -= new OnReferenceChangedEventHandler(controller_OnReferenceChanged);
                    ExternalReferenceChannel.Entity.OnPVStabledChanged -= new OnPVStabledChangedEventHandler(OnExPVStabledChanged);
                    ExternalReferenceChannel.Entity.OnSensorSelectionUINotify -= new OnSensorSelectionUINotifyHandler(OnExUserSensorOnline);
                    ExternalReferenceChannel.Entity.OnlineStatusChanged -= new OnlineStatusChangedHandler(OnPRTOnlineChanged);
                    ExternalReferenceChannel.Entity.OnSmartSensorInfoAbnormalUINotify -= new OnSmartSensorInfoAbnormalUINotifyHandler(OnSmartAbnormal);
                    ExternalReferenceChannel.Entity.OnExtChannelParamsChanged -= new OnExtChannelParamsChangedHandler(Ext_OnExtChannelParamsChanged);
                    ExternalReferenceChannel.Entity.OnPVUnitChanged -= new OnPVUnitChangedEventHandler(Ext_OnPVUnitChanged);
                    ExternalReferenceChannel.Entity.OnPVValueOverranged -= new OnPVValueOverrangedEventHandler(Ext_OnPVValueOverranged);
                }
            }
        }

        /// <summary>
        /// Updates only the external reading's unit label, using the channel's UnitName rather than
        /// the unit argument.
        /// </summary>
        private void Ext_OnPVUnitChanged(IChannel ch, Unit unit)
        {
            this.UIThread(() =>
            {
                this.lblRefUnit.Text = ExternalReferenceChannel.Entity.UnitName;
            });
        }

        /// <summary>
        /// Reads the channel's IsPVOverRange rather than the argument. Out of range shows red;
        /// otherwise the stabled colour appears only when control uses the external reference and
        /// the target is reached.
        /// </summary>
        private void Ext_OnPVValueOverranged(IChannel ch, bool isOverrange)
        {
            this.UIThread(() =>
                {
                    if (ExternalReferenceChannel.Entity.IsPVOverRange) //超量程
                        this.lblExtPV.ForeColor = Color.Red;
                    else
                        this.lblExtPV.ForeColor = !this.controller.IsInternalReference && this.controller.TargetArrived ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.HighlightTextClr;
                });
        }

        /// <summary>
        /// The stabled icon appears only while control uses the internal reference and the external
        /// reading reports stable. Under external control it is always cleared.
        /// </summary>
        void OnExPVStabledChanged(IChannel ch, bool bStabled)
        {
            this.UIThread(() =>
                {
                    if (!this.controller.IsInternalReference)
                    {
                        this.lblExRefStabled.Image = null;
                    }
                    else
                    {
                        this.lblExRefStabled.Image = ExternalReferenceChannel.Entity.PVStabled ? ImagesManager.MainScreen_Stabled : null;
                    }
                });
        }

        /// <summary>
        /// On success, each controller handler is replayed with the current values so the labels
        /// match the device without waiting for events, then the view is set to Single. On failure
        /// the standby button is hidden and the reading shows NumericLabel.NULLText.
        /// </summary>
        void OnControllerInitialized(bool bInitialized)
        {
            this.UIThread(() =>
                {
                    if (bInitialized)
                    {
                        this.SuspendLayout();

                        // A distinct set point icon marks that setpoint limits are enabled.
                        this.lblSetPoint.Image = controller.SetpointLimits.Enabled ? ImagesManager.SetpointLimited : ImagesManager.MainScreen_SetPoint;

                        this.controller_OnPVUnitChanged(controller, controller.Unit);

                        this.controller_OnControllingStatusChanged(controller, controller.Status);

                        this.controller_OnTargetArrivalChanged(controller, controller.TargetArrived);

                        this.controller_OnTargetValueChanged(controller, controller.TargetValue);

                        this.controller_OnResolutionChanged(controller, controller.Digits, controller.Decimals);

                        //单位
                        this.lblUnit.Text = controller.UnitName;

                        this.ResumeLayout(true);

                        // Single is set first; the online replay below may switch to Dual if an
                        // external sensor is already connected.
                        this.ViewMode = ControllerViewMode.Single;
                    }
                    else
                    {
                        this.lblSetPoint.Image = null;
                        this.btnStandby.Visible = false;
                        this.lblUnit.Text = string.Empty;
                        this.lblPV.Text = NumericLabel.NULLText;
                        this.ViewMode = ControllerViewMode.Single;
                    }
                    // noIsOnline is reset so OnPRTOnlineChanged treats an already-online channel
                    // as newly online and applies Dual mode and the sensor name.
                    this.noIsOnline = false;
                    this.OnPRTOnlineChanged(ExternalReferenceChannel.Entity, ExternalReferenceChannel.Entity.IsOnline);
                    this.lblRefUnit.Text = ExternalReferenceChannel.Entity.UnitName;

                    // Runs inside the UI-thread callback because it can show yes/no message boxes.
                    this.CheckAndSyncTemperatureFieldCalibration();
                });
        }


        /// <summary>
        /// 检查并同步控制器前面板中温场校准数据与数据库中控制器温场校准数据
        /// </summary>
        public void CheckAndSyncTemperatureFieldCalibration()
        {
            // Compares calibration data in the device with the database. If the device has factory
            // temperature-field data, the database is refreshed from the device after the user
            // agrees. If the device has none, it is restored from the database after the user
            // agrees.
            ControllerCalibrationData factoryIndDataInDevice = null;//设备中出厂温场校准数据
            ControllerCalibrationData userFieldDataInDevice = null;//设备中用户温场校准数据
            ControllerCalibrationData userIndDataInDevice = null;//设备中用户示值校准数据
            ControllerCalibrationData originalIndDataInDevice = null;//设备中出厂原始数据
            // Factory field data is the Service-role axial correction. A null result or zero
            // points sends the method into the restore branch.
            Controller.Entity.GetAxialTempCorrection(out factoryIndDataInDevice, CalibrationRole.Service);
            CalibrationDataInfo factoryCalDataInDb =
                TempCalibrationDataMgr.GetOtherCalDataInfo(CalibrationDataInfo.FactoryGuid);
            if (factoryIndDataInDevice != null && factoryIndDataInDevice.CalPointCount > 0)
            {
                // Asks only when the database has no factory record or its stored field bytes
                // differ from the device datagram.
                if (factoryCalDataInDb == null || !Controller.ArrayByteEqual(factoryCalDataInDb.TempFieldData, factoryIndDataInDevice.Datagram))
                {
                    if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Temp_Msg_AskDiffCalData"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        //将设备中出厂数据保存到数据库
                        Controller.Commands.GetSelfCalibrationFinally(out userIndDataInDevice, CalibrationRole.OEM);
                        // If the device has no OEM self-calibration, a substitute is built in
                        // Celsius from the inner lower and upper range values, used as both arrays
                        // and dated today.
                        if (userIndDataInDevice == null || userIndDataInDevice.CalPointCount == 0)
                        {
                            float[] lrvURV = new float[] { this.controller.InnerLRV, this.controller.InnerURV };//最高最低量程
                            userIndDataInDevice = new ControllerCalibrationData((ushort)TemperatureUnit.C.Id, lrvURV, lrvURV, DateTimeEx.Now.Date);
                        }
                        // The factory record pairs the indication datagram with the device's
                        // factory field datagram and date, stored under FactoryGuid.
                        CalibrationDataInfo factorycaldatainfo = new CalibrationDataInfo(CalibrationDataInfo.FactoryGuid, DataType.SelfCalDataAndAxialTempCorr,
                                string.Empty, string.Empty, string.Empty, userIndDataInDevice.Datagram, userIndDataInDevice.Datagram, factoryIndDataInDevice.Datagram, factoryIndDataInDevice.Date.Date);
                        TempCalibrationDataMgr.UpdateOtherCalDataInfo(factorycaldatainfo, CalibrationDataInfo.FactoryGuid);

                        //将设备中用户数据保存到数据库
                        Controller.Entity.GetAxialTempCorrection(out userFieldDataInDevice, CalibrationRole.OEM);
                        // A user record is written only when the device holds OEM-role field data
                        // with points.
                        if (userFieldDataInDevice != null && userFieldDataInDevice.CalPointCount > 0)
                        {
                            CalibrationDataInfo usercaldatainfo = new CalibrationDataInfo(CalibrationDataInfo.UserGuid, DataType.SelfCalDataAndAxialTempCorr,
                                string.Empty, string.Empty, string.Empty, userIndDataInDevice.Datagram, userIndDataInDevice.Datagram, userFieldDataInDevice.Datagram, userFieldDataInDevice.Date.Date);
                            TempCalibrationDataMgr.UpdateOtherCalDataInfo(usercaldatainfo, CalibrationDataInfo.UserGuid);
                        }

                        //将设备中原始数据保存到数据库
                        Controller.Commands.GetSelfCalibrationFinally(out originalIndDataInDevice, CalibrationRole.Service);
                        // The original record takes the Service-role self-calibration and reuses
                        // the factory field datagram.
                        if (originalIndDataInDevice != null && originalIndDataInDevice.CalPointCount > 0)
                        {
                            CalibrationDataInfo originalcaldatainfo = new CalibrationDataInfo(CalibrationDataInfo.OriginalGuid, DataType.SelfCalDataAndAxialTempCorr,
                                string.Empty, string.Empty, string.Empty, originalIndDataInDevice.Datagram, originalIndDataInDevice.Datagram, factoryIndDataInDevice.Datagram, factoryIndDataInDevice.Date.Date);
                            TempCalibrationDataMgr.UpdateOtherCalDataInfo(originalcaldatainfo, CalibrationDataInfo.OriginalGuid);
                        }

                        // The backup name joins the serial number, trimmed of leading and trailing
                        // NUL, CR and LF, with the current time in the "yyyy_MM_dd HH_mm_ss"
                        // format. An example is "\Storage_Card\TempCalBackcup\A123_yyyy_MM_dd
                        // HH_mm_ss.tempCalibrationBack".
                        string destfile = string.Format("{0}\\{1}_{2}.{3}",
                            "\\Storage_Card\\TempCalBackcup", controller.SN.Trim(new char[] { '\0', '\r', '\n' }), DateTimeEx.Now.DateTime.ToString("yyyy_MM_dd HH_mm_ss"), "tempCalibrationBack");
                        // Only when the backup copy succeeds are the used row id set to 0,
                        // UserCalibrated cleared and all calibration data deleted. A failed backup
                        // leaves all three unchanged.
                        if (TempCalibrationDataMgr.BackupCopy(destfile))
                        {
                            //将用于导出的主表id设为0，并将设备中UserCalibrated设为false，同时删除数据库
                            ControllerCalibrationSetting.UsedCalibrationRowid = 0;
                            ControllerCalibrationSetting.UserCalibrated = false;
                            TempCalibrationDataMgr.DeleteAll();
                            LogHelper.WriteDebug(typeof(Controller), "All user calibration data is deleted.");
                        }
                    }
                }
            }
            else//设备中没有出厂温场数据，从数据库恢复
            {
                CalibrationDataInfo userCalDataInfoInDB = TempCalibrationDataMgr.GetOtherCalDataInfo(CalibrationDataInfo.UserGuid);
                CalibrationDataInfo originalCalDataInfoInDB = TempCalibrationDataMgr.GetOtherCalDataInfo(CalibrationDataInfo.OriginalGuid);
                // With no factory record in the database there is nothing to restore, so the
                // method returns without asking.
                if (factoryCalDataInDb == null)//数据库没有有效出厂数据
                {
                    return;
                }
                else if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Temp_Msg_AskDiffCalData"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Restores in order: factory field data as Service, original indication as
                    // Service if present, then user field and indication as OEM if present.
                    Controller.Commands.SetAxialTempCorrectionAbsolute(TemperatureFieldCalibrationData.Parse(factoryCalDataInDb.TempFieldData), CalibrationRole.Service);
                    originalCalDataInfoInDB = TempCalibrationDataMgr.GetOtherCalDataInfo(CalibrationDataInfo.OriginalGuid);
                    if (originalCalDataInfoInDB != null)
                        Controller.Commands.SetSelfCalibrationAbsolute(ControllerCalibrationData.Parse(originalCalDataInfoInDB.IndicationData), CalibrationRole.Service);
                    userCalDataInfoInDB = TempCalibrationDataMgr.GetOtherCalDataInfo(CalibrationDataInfo.UserGuid);
                    if (userCalDataInfoInDB != null)
                    {
                        Controller.Commands.SetAxialTempCorrectionAbsolute(TemperatureFieldCalibrationData.Parse(userCalDataInfoInDB.TempFieldData), CalibrationRole.OEM);
                        Controller.Commands.SetSelfCalibrationAbsolute(ControllerCalibrationData.Parse(userCalDataInfoInDB.IndicationData), CalibrationRole.OEM);
                    }
                }
            }
        }

        /// <summary>
        /// Runs for every reading. Each update runs on the UI thread and re-reads the controller's
        /// text properties rather than the value array.
        /// </summary>
        void controller_OnPVValueChanged(IChannel ch, params double[] value)
        {
            this.UIThread(() =>
            {
                // 内部参考温度
                this.lblPV.Text = controller.IntRefTemperatureText;

                this.btnStandby.Status = controller.StatusFurnace;

                // Power and fan are updated only outside standby, and only when the sample counter
                // has moved. For example, two events carrying tick 42 update the button once.
                if (btnStandby.Status != ControlFurnaceStatus.Standby)
                {
                    if (controller.Livedata.TickCounter != tickCounter)
                    {
                        btnStandby.Progress = controller.OutputPowerPercent;
                        btnStandby.FanSpeed = controller.FanSpeedPercent;
                        tickCounter = controller.Livedata.TickCounter;
                    }
                }

                //外部参考温度
                this.lblExtPV.Text = ExternalReferenceChannel.Entity.PVText;

                // The stabilization time text turns the stabled colour once the target is reached.
                this.lblTime.Text = controller.StabledTimeText;

                this.lblTime.ForeColor = controller.TargetArrived ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.InfoTextClr;
            });
        }

        /// <summary>
        /// The last Livedata.TickCounter applied to the standby button; 0 until the first update.
        /// </summary>
        private long tickCounter = 0;
        // 目标温度（设定值）
        void controller_OnTargetArrivalChanged(BaseChannel ch, bool isArrival)
        {
            // The prompt sound plays on the calling thread as soon as arrival turns true, before
            // the colour update is queued.
            if (isArrival) Sound.Prompt();
            this.UIThread(() =>
            {
                // Whichever reading drives control shows the stabled colour on arrival, and the
                // other shows the highlight colour. An out-of-range reading shows the error colour
                // in either case.
                if (this.controller.TempReference == TemperatureReference.Internal)
                {
                    this.lblPV.ForeColor = DRADETO.Module.Controller.Controller.Entity.IsPVOverRange ? ThemesManager.Theme.ErrorTextClr : isArrival ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.HighlightTextClr;
                    this.lblExtPV.ForeColor = ExternalReferenceChannel.Entity.IsPVOverRange ? ThemesManager.Theme.ErrorTextClr : ThemesManager.Theme.HighlightTextClr;
                }
                else
                {
                    this.lblExtPV.ForeColor = ExternalReferenceChannel.Entity.IsPVOverRange ? ThemesManager.Theme.ErrorTextClr : isArrival ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.HighlightTextClr;
                    this.lblPV.ForeColor = DRADETO.Module.Controller.Controller.Entity.IsPVOverRange ? ThemesManager.Theme.ErrorTextClr : ThemesManager.Theme.HighlightTextClr;
                }
            });
        }

        // 温度单位
        void controller_OnPVUnitChanged(IChannel ch, Unit unit)
        {
            this.UIThread(() =>
            {
                // The set point text is refreshed too, so the target is shown in the new unit.
                this.lblUnit.Text = controller.UnitName;
                this.lblSetPoint.Text = controller.TargetValueText;
            });
        }

        // 控制状态
        void controller_OnControllingStatusChanged(DRADETO.Module.Controller.Controller sender, ControlStatus status)
        {
            this.UIThread(() =>
            {
                // Uses the sender's furnace status rather than the status argument.
                this.btnStandby.Status = sender.StatusFurnace;
            });
        }

        void controller_OnResolutionChanged(IChannel ch, int digits, int decimials)
        {
            this.UIThread(() =>
            {
                // Both texts are re-read so they show the new number of decimals.
                this.lblSetPoint.Text = controller.TargetValueText;
                this.lblPV.Text = controller.PVText;
            });
        }

        // 目标温度（设定值）
        void controller_OnTargetValueChanged(IChannel ch, double target)
        {
            this.UIThread(() =>
            {
                // Re-reads the formatted target rather than formatting the argument.
                this.lblSetPoint.Text = controller.TargetValueText;
            });
        }

        // 设定值限制
        void controller_OnSetpointLimitsChanged(DRADETO.Module.Controller.Controller sender, SetpointLimits setpointLimits)
        {
            // Swaps the set point icon to show whether limits are active.
            this.UIThread(() =>
            {
                if (setpointLimits.Enabled)
                {
                    this.lblSetPoint.Image = ImagesManager.SetpointLimited;
                }
                else
                {
                    this.lblSetPoint.Image = ImagesManager.MainScreen_SetPoint;
                }
            });
        }

        // 内外部参考温度切換
        void controller_OnReferenceChanged(DRADETO.Module.Controller.Controller sender, TemperatureReference refType)
        {
            // After a reference switch, the view is re-laid out and the target is clamped into the
            // new reference's limits. With limits -30 to 660 and a target of 700, the target
            // becomes 660. A target inside the limits returns without a message.
            this.UIThread(() =>
            {
                this.ResumeLayout(true);

                double value = 0;

                if (controller.TargetValue < controller.SetpointLower)
                {
                    value = controller.SetpointLower;
                }
                else if (controller.TargetValue > controller.SetpointUpper)
                {
                    value = controller.SetpointUpper;
                }
                else
                {
                    return;
                }

                // The new target is stored without starting control. If control was running,
                // SetControl restarts it with the clamped value, and an error box then tells the
                // user.
                controller.SetTargetValueWithOutControl(value);

                if (DRADETO.Module.Controller.Controller.Entity.Status == ControlStatus.Control) DRADETO.Module.Controller.Controller.Entity.SetControl();

                IMessageBox.Show(StringsManager.GetString("DRADETO_Msg_SetpointOverRange"), StringsManager.GetString("DRADETO_SetPoint"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            });
        }

        //传感器，在线
        private bool noIsOnline = false;
        /// <summary>
        /// Reads ch.IsOnline rather than the argument. Going offline sets Dual then Single: from
        /// Single this forces two real changes and a fresh view; from Dual the first set does
        /// nothing.
        /// </summary>
        private void OnPRTOnlineChanged(ExternalReferenceChannel ch, bool isOnline)
        {
            this.UIThread(() =>
            {
                if (ch.IsOnline && !noIsOnline)
                {
                    noIsOnline = true;

                    this.ViewMode = ControllerViewMode.Dual;

                    this.lblRefSensorName.Text = string.Format("{0}", ((IChannel)ch).Name);
                }
                else if (!ch.IsOnline)
                {
                    noIsOnline = false;

                    this.ViewMode = ControllerViewMode.Dual;

                    this.ViewMode = ControllerViewMode.Single;

                    // Also closes any sensor selection or smart-sensor check window left open for
                    // the disconnected sensor.
                    CloseExUserSensorOnline();
                }
            });
        }

        //传感器，偶尔在线但不一定正常使用
        void Ext_OnExtChannelParamsChanged(ExternalReferenceChannel ch, ExternalRefTemperatureParams config)
        {
            // Shows the channel name. When the channel is available, it warns if the validity end
            // date is before today. With config null, as from the constructor, only these two
            // steps run and the control reference is left alone.
            this.UIThread(() =>
                {
                    this.lblRefSensorName.Text = string.Format("{0}", ((IChannel)ch).Name);
                    if (ch.IsAvailable)
                    {
                        if (0 > DateTime.Compare(ExternalReferenceChannel.Entity.ValidityTimeEnd, DateTimeEx.Now.Date))
                        {
                            IMessageBox.Show(StringsManager.GetString("DRADETO_ExSensor_Overdue"), StringsManager.GetString("DRADETO_ExSensor_Msg_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        // A new external sensor switches control to the external reference only
                        // when automatic external source is enabled; otherwise control stays
                        // internal.
                        if (config != null && ControlConfigSettings.IsAutoExtRefSource)
                        {
                            controller.SetControlTemperatureReference(TemperatureReference.External);
                        }
                        else if (config != null)
                        {
                            controller.SetControlTemperatureReference(TemperatureReference.Internal);
                        }

                    }
                });
        }

        //关闭外部传感器选择窗口
        private void CloseExUserSensorOnline()
        {
            // Collects top-level windows by z-order and closes any whose title names the external
            // sensor selection or smart check form. The first title is matched ignoring case, the
            // second exactly.
            StringBuilder stb = new StringBuilder(256);
            Dictionary<IntPtr, string> dict = new Dictionary<IntPtr, string>();
            // The walk starts from the top-level window titled "DRADETO".
            IntPtr hWnd = Native.FindWindow(null, "DRADETO");

            while (true)
            {
                hWnd = Native.GetWindow(hWnd, GW.HWNDPREV);
                // The walk runs toward the previous window in z-order from the main "DRADETO" window
                // and stops at a null handle. Only .NET CF form windows are kept, keyed by handle.
                if (hWnd.ToInt64() == 0) break;
                Native.GetClassName(hWnd, stb, stb.Capacity);
                if (stb.ToString().Equals("#NETCF_AGL_BASE_", StringComparison.OrdinalIgnoreCase))
                {
                    Native.GetWindowText(hWnd, stb, stb.Capacity);
                    dict.Add(hWnd, stb.ToString());
                }
            }
            // Each matching window gets WM_CLOSE and then WM_DESTROY, sent synchronously.
            foreach (IntPtr i in dict.Keys.Reverse())
            {
                // #NETCF_AGL_BASE_
                if (dict[i].Equals("DRADETO_Setup_ExternalSensorSelectForm", StringComparison.OrdinalIgnoreCase) || dict[i].Equals("DRADETO_Setup_ExternalSmartSensorCheckForm"))
                {
                    Native.SendMessage(i, WM.CLOSE, IntPtr.Zero, null);
                    Native.SendMessage(i, WM.DESTROY, IntPtr.Zero, null);
                }
            }
        }

        /// <summary>
        /// The window the dialogs asked from a board's polling go through to the UI thread: this
        /// view's, or while it has none yet (made behind the start's questions) the top open one.
        /// </summary>
        private Control UIOwner
        {
            // Returns this control when its handle exists. Otherwise it returns the last open form
            // with a handle, and this control again if there is none. Invoke needs a window with a
            // handle to reach the UI thread.
            get { return this.IsHandleCreated ? this : (Control)System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.IsHandleCreated) ?? this; }
        }

        //选择传感器
        TemperatureSensorInfo OnExUserSensorOnline(ExternalReferenceChannel sender)
        {
            // Called by the channel, possibly off the UI thread. In that case the method
            // re-invokes itself on the UI thread and returns that call's result. It returns null
            // when the user cancels.
            TemperatureSensorInfo info = null;

            Control owner = this.UIOwner;
            if (owner.InvokeRequired)
            {
                info = owner.Invoke(new OnSensorSelectionUINotifyHandler(OnExUserSensorOnline), new object[] { sender }) as TemperatureSensorInfo;
            }
            else
            {
                using (ExternalSensorSelectForm frm = new ExternalSensorSelectForm(sender.RefSensorType))
                {
                    frm.Title = StringsManager.GetString("DRADETO_ExternalUserSensorSelect");

                    if (DialogResult.OK == frm.ShowDialog())
                    {
                        info = frm.CurrentSensor;
                    }
                }
            }
            return info;
        }

        /// <summary>
        /// Uses the same marshalling as OnExUserSensorOnline. A null smart sensor returns null
        /// without any dialog. Otherwise the sensor database is searched read-only for the smart
        /// sensor's name and serial number.
        /// </summary>
        TemperatureSensorInfo OnSmartAbnormal(ExternalReferenceChannel sender, SmartReferenceSensorInfo exSensor)
        {
            TemperatureSensorInfo info = null;

            Control owner = this.UIOwner;
            if (owner.InvokeRequired)
            {
                info = owner.Invoke(new OnSmartSensorInfoAbnormalUINotifyHandler(OnSmartAbnormal), new object[] { sender, exSensor }) as TemperatureSensorInfo;
            }
            else
            {
                if (exSensor == null)
                {
                    info = null;
                }
                else
                {
                    SearchCondition sc = new SearchCondition();
                    sc.SearchAll = false;
                    sc.IsReadOnlyEnable = true;
                    sc.IsReadOnly = true;

                    // SPRT references search SPRT and CVD records, and SAT references search TC,
                    // SAT and SA records. Any other type adds no sensor type.
                    switch (sender.RefSensorType)
                    {
                        case ReferenceSensorType.SPRT:
                            sc.Types.Add(SensorType.SPRT);
                            sc.Types.Add(SensorType.CVD);
                            break;
                        case ReferenceSensorType.SAT:
                            sc.Types.Add(SensorType.TC);
                            sc.Types.Add(SensorType.SAT);
                            sc.Types.Add(SensorType.SA);
                            break;
                        default:

                            break;
                    }
                    sc.SensorString = string.Format("{0},{1}", exSensor.Name, exSensor.SN);

                    List<TemperatureSensorInfo> sensors = TableUUTSensor.GetSensorInfo(sc);
                    List<TemperatureSensorInfo> sameSNSensors = new List<TemperatureSensorInfo>();
                    // Only records whose SN equals the smart sensor's SN, ignoring case, are kept.
                    foreach (TemperatureSensorInfo temp in sensors)
                    {
                        if (temp.SN.Equals(exSensor.SN, StringComparison.OrdinalIgnoreCase))
                        {
                            sameSNSensors.Add(temp);
                        }
                    }

                    if (sameSNSensors.Count > 0)
                    {
                        TemperatureSensorInfo abnormalInfo = null;
                        // One match is used directly. Several matches go to a picker that labels
                        // SPRT records with the SPRT header and all others with the CVD header.
                        if (sameSNSensors.Count == 1)
                        {
                            abnormalInfo = sameSNSensors[0];
                        }
                        else
                        {
                            Dictionary<object, string> dict = new Dictionary<object, string>();
                            foreach (TemperatureSensorInfo temp in sameSNSensors)
                            {
                                dict.Add(temp, temp.Type == SensorType.SPRT ? SensorInfosMgr.SmartSPRTHead : SensorInfosMgr.SmartCVDHead);
                            }

                            using (SensorsSelectForm frm = new SensorsSelectForm(sameSNSensors, dict))
                            {
                                frm.Title = StringsManager.GetString("DRADETO_Sensor_SameSNSelect");
                                if (DialogResult.OK == frm.ShowDialog())
                                {
                                    abnormalInfo = frm.CurrentSensorInfo;
                                }
                            }
                        }

                        if (abnormalInfo != null)
                        {
                            // Reloads the full record by Id before comparing it with the data read
                            // from the smart sensor. The comparison form's result is returned on
                            // OK.
                            abnormalInfo = TableUUTSensor.GetSensor(abnormalInfo.Id);
                            using (ExternalSmartSensorComparisonForm frm = new ExternalSmartSensorComparisonForm(exSensor, abnormalInfo, sender.IsSoftReOnline))
                            {
                                frm.Title = StringsManager.GetString("DRADETO_Sensor_ExSensorInfoComparison");
                                if (DialogResult.OK == frm.ShowDialog())
                                {
                                    info = frm.CurrentSensorInfo;
                                }
                            }
                        }
                    }
                    else
                    {
                        // With no matching record, the smart info form is shown. If the user
                        // edited the info so it differs from what the sensor reported, writing it
                        // back is offered.
                        using (SensorsSmartInfoForm frm = new SensorsSmartInfoForm(exSensor))
                        {
                            if (DialogResult.OK == frm.ShowDialog())
                            {
                                info = frm.CurrentSensorInfo;
                                if (frm.CurrentSmartSensorInfo != null)
                                {
                                    if (!exSensor.Equals(frm.CurrentSmartSensorInfo))
                                    {
                                        WriteToExternalSensorInfo(frm.CurrentSmartSensorInfo);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return info;
        }

        /// <summary>
        /// Asks for confirmation, writes the info to the external sensor through
        /// Electricity.Commands.SetPRTInfo, and reports success or failure in a message box.
        /// </summary>
        void WriteToExternalSensorInfo(SmartReferenceSensorInfo exSensorInfo)
        {
            this.UIThread(() =>
                {
                    if (IMessageBox.Show(StringsManager.GetString("DRADETO_ExSensor_Msg_WriteToExSensorStorage"), StringsManager.GetString("DRADETO_ExSensor_Msg_Title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        if (Electricity.Commands.SetPRTInfo(exSensorInfo))
                        {
                            IMessageBox.Show(StringsManager.GetString("DRADETO_ExSensor_Msg_WriteSuccessed"), StringsManager.GetString("DRADETO_ExSensor_Msg_Title"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            IMessageBox.Show(StringsManager.GetString("DRADETO_ExSensor_Msg_WriteFailed"), StringsManager.GetString("DRADETO_ExSensor_Msg_Title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                });
        }


        /// <summary>
        /// Tapping the external unit label opens the same system unit editor as the internal one.
        /// </summary>
        private void lblRefUnit_Click(object sender, EventArgs e)
        {
            this.lblUnit_Click(sender, e);
        }
    }
}
