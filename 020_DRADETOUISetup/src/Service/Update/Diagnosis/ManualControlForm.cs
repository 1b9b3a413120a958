/*
 * Lets the user enter four manual output values (high level, low level, fan duty ratio and air
 * value) and switch the shared controller between manual control and measurement, while showing
 * live readings. The constructor builds the controls, starts every value at zero and subscribes to
 * controller events. Each handler moves its work onto the UI thread through UIHelper.UIThread.
 * Tapping a list item opens a numeric box, stores the result in param and refreshes that item's
 * tail text. Tapping the standby button sends param to the controller, or returns it to
 * measurement. The top button and form closing both end the session, and closing removes the event
 * subscriptions.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;

using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Module.Controller;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Setup.Service.Update.Diagnosis
{
    public class ManualControlForm : DRADETO.Windows.Forms.ucForm
    {
        /// <summary>
        /// Controller.Entity is one shared instance, so handlers attached to it stay attached after
        /// this form is gone unless RegisterEvents(false) runs on Closing.
        /// </summary>
        Controller controller = Controller.Entity;
        /// <summary>
        /// Holds the values edited on this form; they reach the controller only when the standby
        /// button is tapped while the controller status is Off.
        /// </summary>
        manualParam param;
        /// <summary>
        /// TickCounter of the last live-data sample whose output power and fan speed were shown, so
        /// repeated PV events within one sample don't rewrite the button.
        /// </summary>
        long tickCounter = 0;

        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private ucListItem liLow;
        private ucListItem liFanRatio;
        private ucListItem liAir;
        private ucListItem liHigh;
        internal ucProgressFanButton btnStandby;
        internal ucNumericLabel lblPV;
        internal ucLabel lblTime;
        internal ucLabel lblUnit;

        #region Properties
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }
        #endregion


        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public ManualControlForm()
        {
            InitializeComponent();
            // All four values start at zero and use the same TextConverter.Format(value, 5) call
            // that each edit uses later.
            param = new manualParam(0,0,0,0);
            liHigh.TailText = TextConverter.Format(param.highOutput, 5);
            liLow.TailText = TextConverter.Format(param.lowOutput, 5);
            liFanRatio.TailText = TextConverter.Format(param.fanRatio, 5);
            liAir.TailText = TextConverter.Format(param.airValue, 5);

            // Register Events
            RegisterEvents(true);

            lblPV.Font = ThemesManager.Theme.PVBigFont;
            this.lblUnit.Font = ThemesManager.Theme.PVUnitBigFont;

            // With DialogResult None the top button doesn't set a result itself, so the form's
            // result comes only from TopButton_Click, after SetMeasure has run.
            toolBar.TopButton.DialogResult = DialogResult.None;
            toolBar.TopButton.Tapped += new EventHandler(TopButton_Click);


        }


        #endregion

        #region Methods

        /// <summary>
        /// Returns the controller to measurement before leaving and ignores the bool that
        /// SetMeasure returns. Setting DialogResult to Cancel is what ends the modal dialog.
        /// </summary>
        private void TopButton_Click(object sender, EventArgs e)
        {
            controller.SetMeasure();
            DialogResult = DialogResult.Cancel;   //TopButton
        }

        /// <summary>
        /// Register Event relation
        /// </summary>
        /// <param name="bRegister">
        /// True : Register Event
        /// False : Unregister Event
        /// </param>
        private void RegisterEvents(bool bRegister)
        {
            // Controller events are not wired in the designer.
            if (SelreFen.OS.Utility.IsDesignTime) return;

            if (bRegister)
            {
                // With default event accessors, removing a delegate that is not attached does
                // nothing, so removing before adding keeps a second RegisterEvents(true) call from
                // attaching each handler twice.
                controller.OnPVValueChanged -= new OnPVValueChangedEventHandler(controller_OnPVValueChanged);
                controller.OnPVValueChanged += new OnPVValueChangedEventHandler(controller_OnPVValueChanged);
                controller.OnPVUnitChanged -= new OnPVUnitChangedEventHandler(controller_OnPVUnitChanged);
                controller.OnPVUnitChanged += new OnPVUnitChangedEventHandler(controller_OnPVUnitChanged);
                controller.OnControllingStatusChanged -= new Module.Controller.OnControllingStatusChangedEventHandler(controller_OnControllingStatusChanged);
                controller.OnControllingStatusChanged += new Module.Controller.OnControllingStatusChangedEventHandler(controller_OnControllingStatusChanged);
                controller.OnTargetArrivalChanged -= new OnTargetArrivalChangedEventHandler(controller_OnTargetArrivalChanged);
                controller.OnTargetArrivalChanged += new OnTargetArrivalChangedEventHandler(controller_OnTargetArrivalChanged);
                controller.OnResolutionChanged -= new OnResolutionChangedEventHandler(controller_OnResolutionChanged);
                controller.OnResolutionChanged += new OnResolutionChangedEventHandler(controller_OnResolutionChanged);
            }
            else
            {
                controller.OnPVValueChanged -= new OnPVValueChangedEventHandler(controller_OnPVValueChanged);
                controller.OnPVUnitChanged -= new OnPVUnitChangedEventHandler(controller_OnPVUnitChanged);
                controller.OnControllingStatusChanged -= new Module.Controller.OnControllingStatusChangedEventHandler(controller_OnControllingStatusChanged);
                controller.OnTargetArrivalChanged -= new OnTargetArrivalChangedEventHandler(controller_OnTargetArrivalChanged);
                controller.OnResolutionChanged -= new OnResolutionChangedEventHandler(controller_OnResolutionChanged);
            }
        }


        /// <summary>
        /// Shows IntRefTemperatureText and the furnace status on every PV change. The
        /// stabilized-time text is coloured by TargetArrived: stabled colour when arrived, info
        /// colour otherwise.
        /// </summary>
        private void controller_OnPVValueChanged(IChannel ch, params double[] value)
        {
            UIHelper.UIThread(this, delegate()
            {
                lblPV.Text = controller.IntRefTemperatureText;
                btnStandby.Status = controller.StatusFurnace;
                if (btnStandby.Status != ControlFurnaceStatus.Off)
                {
                    // Progress and fan speed are skipped while the furnace is Off, and also when
                    // the tick hasn't moved. For example, two PV events that both carry tick 7
                    // update the button only once.
                    if (controller.Livedata.TickCounter != tickCounter)
                    {
                        btnStandby.Progress = controller.OutputPowerPercent;
                        btnStandby.FanSpeed = controller.FanSpeedPercent;
                        tickCounter = controller.Livedata.TickCounter;
                    }
                }
                lblTime.Text = controller.StabledTimeText;
                lblTime.ForeColor = controller.TargetArrived ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.InfoTextClr;
            });
        }


        private void controller_OnPVUnitChanged(IChannel ch, Unit unit)
        {
            UIHelper.UIThread(this, delegate()
            {
                lblUnit.Text = controller.UnitName;
            });
        }

        private void controller_OnControllingStatusChanged(Controller sender, ControlStatus status)
        {
            UIHelper.UIThread(this, delegate()
            {
                btnStandby.Status = sender.StatusFurnace;
            });
        }
        /// <summary>
        /// Sound.Prompt runs on the event's own thread before the colour change is sent to the UI
        /// thread.
        /// </summary>
        private void controller_OnTargetArrivalChanged(BaseChannel ch, bool isArrival)
        {
            if (isArrival) Sound.Prompt();
            UIHelper.UIThread(this, () => 
                { lblPV.ForeColor = isArrival ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.HighlightTextClr; });
        }

        /// <summary>
        /// Rewrites the value with PVText; the next PV change replaces it with
        /// IntRefTemperatureText again.
        /// </summary>
        private void controller_OnResolutionChanged(IChannel ch, int digits, int decimials)
        {
            UIHelper.UIThread(this, delegate()
            {
                lblPV.Text = controller.PVText;
            });
        }

        /// <summary>
        /// Set for the length of btnControl_Click, so a tap that arrives while a controller call is
        /// still running is ignored.
        /// </summary>
        private bool _EntryFlag = false;
        private void btnControl_Click(object sender, EventArgs e)
        {
            if (!_EntryFlag)
            {
                _EntryFlag = true;
                // When the status is Off, the stored values go to SetManualControl in the order
                // fan ratio, high, low, air, which is not the order of the manualParam
                // constructor. Any other status calls SetMeasure instead.
                bool flag = (controller.Status) == ControlStatus.Off ?
                    controller.SetManualControl(param.fanRatio, param.highOutput, param.lowOutput, param.airValue):
                    controller.SetMeasure();
                    
                // A false result from either call gives only an error sound and changes nothing on
                // screen.
                if (!flag)
                {
                    Sound.Error(); //Can't entry Manual control.!!
                }
                _EntryFlag = false;
            }
        }

        private void liHigh_Tapped(object sender, EventArgs e)
        {
            // On an OnOff controller the range given to the box is -1 to 1; on other types it is 0
            // to 1. For example, -0.5 falls inside the OnOff range only.
            param.highOutput = ShowNumericBox(liHigh.HeadText, controller.ControllerType == ControllerType.OnOff ? -1: 0,1, param.highOutput);
            liHigh.TailText = TextConverter.Format(param.highOutput, 5);
        }

        private void liLow_Tapped(object sender, EventArgs e)
        {
            param.lowOutput = ShowNumericBox(liLow.HeadText, controller.ControllerType == ControllerType.OnOff ? -1 : 0, 1, param.lowOutput);
            liLow.TailText = TextConverter.Format(param.lowOutput, 5);  
        }

        private void liFanRatio_Tapped(object sender, EventArgs e)
        {
            // Fan ratio and air value get the range 0 to 1 whatever the controller type.
            param.fanRatio = ShowNumericBox(liFanRatio.HeadText, 0, 1, param.fanRatio);
            liFanRatio.TailText = TextConverter.Format(param.fanRatio, 5);
        }

        private void liAir_Tapped(object sender, EventArgs e)
        {
            param.airValue = ShowNumericBox(liAir.HeadText, 0, 1, param.airValue);
            liAir.TailText = TextConverter.Format(param.airValue, 5);
        }

        /// <summary>
        /// Returns currentValue unchanged unless the box closes with OK, in which case it returns
        /// ValueF. The message shows the range, for example "(-1~1)" or "(0~1)", and the box allows
        /// four decimals. The using block disposes the box after each call.
        /// </summary>
        private float ShowNumericBox(string title, float lrv, float urv, float currentValue)
        {
            float rtn = currentValue;
            using (NumericBox nb = new NumericBox())
            {
                nb.Title = title;
                nb.LowLimit = lrv;
                nb.HighLimit = urv;
                nb.Value = currentValue;
                nb.Decimals = 4;
                nb.Message = string.Format("({0}~{1})", lrv, urv);
                if (nb.ShowDialog() == DialogResult.OK)
                {
                    rtn = nb.ValueF;
                }
            }
            return rtn;
        }

        /// <summary>
        /// Unsubscribing here detaches this form from the shared controller's events.
        /// </summary>
        private void ManualControlForm_Closing(object sender, CancelEventArgs e)
        {
            // Unregister Events
            RegisterEvents(false);
        }

        #endregion



        #region Windows Form Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.liLow = new DRADETO.Windows.Forms.ucListItem();
            this.liFanRatio = new DRADETO.Windows.Forms.ucListItem();
            this.liAir = new DRADETO.Windows.Forms.ucListItem();
            this.liHigh = new DRADETO.Windows.Forms.ucListItem();
            this.btnStandby = new DRADETO.UI.Components.ucProgressFanButton();
            this.lblPV = new DRADETO.Windows.Forms.ucNumericLabel();
            this.lblTime = new DRADETO.Windows.Forms.ucLabel();
            this.lblUnit = new DRADETO.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = ((System.Drawing.Image)(null));
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // liLow
            // 
            this.liLow.HeadText = "Low Level Output";
            this.liLow.LocalizableHeadTextKeyword = "DRADETO_Controller_LowLevelOutput";
            this.liLow.Location = new System.Drawing.Point(5, 115);
            this.liLow.Name = "liLow";
            this.liLow.Size = new System.Drawing.Size(530, 55);
            this.liLow.TabIndex = 2;
            this.liLow.Text = "ucListItem1";
            this.liLow.Tapped += new System.EventHandler(this.liLow_Tapped);
            // 
            // liFanRatio
            // 
            this.liFanRatio.HeadText = "Fan Duty Ratio";
            this.liFanRatio.LocalizableHeadTextKeyword = "DRADETO_Controller_FanDutyRatio";
            this.liFanRatio.Location = new System.Drawing.Point(5, 170);
            this.liFanRatio.Name = "liFanRatio";
            this.liFanRatio.Size = new System.Drawing.Size(530, 55);
            this.liFanRatio.TabIndex = 2;
            this.liFanRatio.Text = "ucListItem1";
            this.liFanRatio.Tapped += new System.EventHandler(this.liFanRatio_Tapped);
            //
            // liAir
            //
            this.liAir.HeadText = "Opening of air value";
            this.liAir.LocalizableHeadTextKeyword = "DRADETO_Controller_AirValueOpening";
            this.liAir.Location = new System.Drawing.Point(5, 225);
            this.liAir.Name = "liAir";
            this.liAir.Size = new System.Drawing.Size(530, 55);
            this.liAir.TabIndex = 2;
            this.liAir.Text = "ucListItem1";
            this.liAir.Tapped += new System.EventHandler(this.liAir_Tapped);
            // 
            // liHigh
            // 
            this.liHigh.HeadText = "High Level Output";
            this.liHigh.LocalizableHeadTextKeyword = "DRADETO_Controller_HighLevelOutput";
            this.liHigh.Location = new System.Drawing.Point(5, 60);
            this.liHigh.Name = "liHigh";
            this.liHigh.Size = new System.Drawing.Size(530, 55);
            this.liHigh.TabIndex = 2;
            this.liHigh.Text = "ucListItem1";
            this.liHigh.Tapped += new System.EventHandler(this.liHigh_Tapped);

            // 
            // btnStandby
            // 
            this.btnStandby.BackColor = System.Drawing.Color.Black;
            this.btnStandby.FanSpeed = 0;
            this.btnStandby.Location = new System.Drawing.Point(467, 332);
            this.btnStandby.Name = "btnStandby";
            this.btnStandby.Progress = 0;
            this.btnStandby.TabIndex = 12;
            this.btnStandby.Text = "ucProgressButton1";
            this.btnStandby.TransParent = true;
            this.btnStandby.Tapped += new System.EventHandler(this.btnControl_Click);
            // 
            // lblPV
            // 
            this.lblPV.Alignment = DRADETO.Windows.Forms.Alignment.MiddleRight;
            this.lblPV.Location = new System.Drawing.Point(30, 340);
            this.lblPV.Name = "lblPV";
            this.lblPV.Size = new System.Drawing.Size(325, 58);
            this.lblPV.TabIndex = 11;
            this.lblPV.Text = "0.0000";
            this.lblPV.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextBeforeImage;
            // 
            // lblTime
            // 
            this.lblTime.Alignment = DRADETO.Windows.Forms.Alignment.TopLeft;
            this.lblTime.Location = new System.Drawing.Point(360, 364);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(90, 20);
            this.lblTime.TabIndex = 15;
            this.lblTime.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextBeforeImage;
            // 
            // lblUnit
            // 
            this.lblUnit.Alignment = DRADETO.Windows.Forms.Alignment.BottomLeft;
            this.lblUnit.Location = new System.Drawing.Point(360, 330);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(55, 30);
            this.lblUnit.TabIndex = 14;
            this.lblUnit.Text = "°C";
            this.lblUnit.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextBeforeImage;
            // 
            // ManualControlForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liHigh);
            this.Controls.Add(this.liAir);
            this.Controls.Add(this.liFanRatio);
            this.Controls.Add(this.liLow);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.btnStandby);
            this.Controls.Add(this.lblPV);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.lblUnit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ManualControlForm";
            this.Text = "ManualControlForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ManualControlForm_Closing);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
