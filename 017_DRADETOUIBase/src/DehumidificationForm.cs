/*
 * Runs an oven dehumidification cycle. The controller is driven to a set-point temperature, and a
 * dwell-time countdown runs while the measured temperature stays near that set-point; afterwards
 * the controller is put back in measure mode. testLevel picks one of two flows. With 0 the form
 * starts controlling and counting at once from its default values and closes itself when the
 * countdown ends. Otherwise it opens on an editable settings view whose values are saved to
 * DehumidificationSettings, and the bottom button toggles between running and set-up. Live
 * temperature arrives through the controller's PV event, subscribed only after the controller has
 * initialized successfully. The timer, startTime, isStartTime and shouldIsControlling are shared
 * by the start/stop, PV and tick handlers and are reset together by ClearTimer.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using DRADETO.Module.Electric;
using DRADETO.Core.Module;
using DRADETO.Module.Controller;
using DRADETO.Core;
using DRADETO.Resources;
using DRADETO.Windows;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Core.Settings;
using Timer = System.Windows.Forms.Timer;
using DRADETO.UI.Base.Main;
using SelreFen.Application.Core;
using SelreFen.OS;
using SelreFen.Conversion;

namespace DRADETO.UI.Base
{
    /// <summary>
    /// The testMode given to the constructor fixes which of the two flows the form follows for its
    /// whole lifetime.
    /// </summary>
    public class DehumidificationForm : ucForm 
    {
        #region Fields
        /// <summary>
        /// Shared controller instance; every SetControl, SetMeasure and live reading in this form
        /// goes through it.
        /// </summary>
        private Controller controller = Controller.Entity;

        /// <summary>
        /// Reference point of the countdown: elapsed time is measured from here. In the settings
        /// flow it is moved forward on every tick while the temperature is out of tolerance.
        /// </summary>
        private DateTimeEx startTime;

        /// <summary>
        /// The set-point is always stored in Celsius, and DehumidificationSettings also receives
        /// this Celsius value. 120 is used as-is in the testLevel 0 flow, which never loads the
        /// saved settings.
        /// </summary>
        private double dehumidifyTempCelsius = 120;
        /// <summary>
        /// Exposes the set-point in the system temperature unit. The setter converts back to
        /// Celsius before storing, so callers must pass values in the system unit.
        /// </summary>
        private double DehumidifyTemp
        {
            get
            {
                return TemperatureUnit.ConvertFromCelsius(dehumidifyTempCelsius, SystemSettings.SystemTemperatureUnit);
            }
            set
            {
                dehumidifyTempCelsius = TemperatureUnit.ConvertToCelsius(value, SystemSettings.SystemTemperatureUnit);
                // Refreshes both displays of the set-point: the list item with up to 3 decimals
                // and the running-view label with 1 decimal.
                this.UIThreadSafe(()=> { liDehumidifyTemp.TailText = Math.Round(value, 3).ToString(); lblDehumidifyTemp.Text = TextConverter.Format(value, 1); });
            }
        }

        /// <summary>
        /// Countdown length in minutes. The default 45 is what the testLevel 0 flow uses, since
        /// that flow never loads the saved dwell time.
        /// </summary>
        private int dwellTimeMinute = 45;

        private int DwellTimeMinute
        {
            get { return dwellTimeMinute; }
            set 
            {
                dwellTimeMinute = value;
                // Only the list item shows the dwell time; the countdown reads the backing field
                // directly on each tick.
                this.UIThreadSafe(()=> { liDwellTime.TailText = value.ToString(); });
            }
        }
        /// <summary>
        /// Number of decimals used when formatting temperatures and rates. Some labels use one
        /// less.
        /// </summary>
        private int tempDecimal = 2;
        /// <summary>
        /// True between a start and a stop in the settings flow. controller_OnTargetValueArrived
        /// only starts a countdown while it is true.
        /// </summary>
        private bool shouldIsControlling = false;
        private double slewRateCelsiusPerMinute = 5;
        /// <summary>
        /// Rate in Celsius per minute. SetControl receives it divided by 60, so 5 becomes about
        /// 0.083 per second.
        /// </summary>
        public double SlewRateCelsiusPerMinute
        {
            get { return slewRateCelsiusPerMinute; }
            set
            {
                slewRateCelsiusPerMinute = value;
                this.UIThreadSafe(()=>
                {
                    // At or above the controller's maximum speed, the list item shows the
                    // localized max-speed text instead of a number and drops the unit suffix. The
                    // else branch does not put the suffix back.
                    if (slewRateCelsiusPerMinute >= Controller.Entity.MaxControlSpeed)
                    {
                        liTRate.TailText = $"{StringsManager.GetString("DRADETO_Controller_MaxSpeed")}";
                        liTRate.TailAdditionalText = string.Empty;
                    }
                    else
                    {
                        liTRate.TailText = TextConverter.Format(value, tempDecimal);
                    }
                });
             
            }
        }

        private bool dehumidificationFinished = false;
        public bool DehumidificationFinished
        {
            get { return dehumidificationFinished; }
            set
            {
                dehumidificationFinished = value;
                // Toolbar and label changes happen only in the testLevel 0 flow; in the other flow
                // only the flag is stored.
                if (testLevel == 0)
                {
                    if (value)
                    {
                        toolBar.TopButton.Image = ImagesManager.SkipPoint;
                        // Completion moves the time label up to (260, 350) to show the completed
                        // text. The false branch returns it to its designer position (279, 290).
                        lblTime.Location = new Point(260, 350);
                        lblTime.Visible = true;
                        lblTime.Text = StringsManager.GetString("Dehumidification_Completed");
                    }
                    else
                    {
                        lblTime.Location = new Point(279, 290);
                        toolBar.TopButton.Image = ImagesManager.Back;
                    }
                }
                
            }
        }
        #endregion
        #region 三点设定参数
        /// <summary>
        /// 0 selects the automatic flow that starts controlling in the constructor. Any other value
        /// selects the editable settings flow.
        /// </summary>
        private int testLevel = 0;          //测试等级
        #endregion

        /// <summary>
        /// Set only when the user confirms leaving the automatic flow through the top button before
        /// the dwell time ends.
        /// </summary>
        public bool isSkipTest = false;
        #region 运行计时器设置
        /// <summary>
        /// Null whenever no countdown is running. Both starting paths create it only when it is
        /// null, and ClearTimer sets it back to null.
        /// </summary>
        private Timer timer = null;        
        /// <summary>
        /// 烤箱从开始稳定开始计时
        /// </summary>
        private bool isStartTime = false;
        #endregion
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #region 构造函数
        /// <summary>
        /// 
        /// </summary>
        /// <param name="testMode"></param>
        public DehumidificationForm(int testMode)
        {
            ///
            /// Required for Windows Form Designer support
            ///
            InitializeComponent();
            testLevel = testMode;
            // Layout is suspended while the two flows rearrange and restyle controls, and resumed
            // once at the end of the constructor.
            this.SuspendLayout();

            titleBar.Title = StringsManager.GetString("DRADETO_Applications_Dehumidification"); 
            if (testLevel == 0)
            {
                lblUnit.Text = SystemSettings.SystemTemperatureUnit.Name;
                lblPV.Font = ThemesManager.Theme.PVBigFont;
                lblUnit.Font = ThemesManager.Theme.PVUnitBigFont;
                lblTime.Font = new Font("Lucida Sans Unicode", 24, FontStyle.Bold);

                toolBar.TopButton.DialogResult = DialogResult.None;
                toolBar.TopButton.Tapped += TopButton_Tapped;
                lblTime.Image = ImagesManager.CountDown;
                lineRunning.Image = ImagesManager.GradientHLine;
                lineRunning.Visible = false;
                // Three cases: already initialized and OK, so subscribe to PV updates now;
                // finished but failed, so show the error overlay; still initializing, so defer the
                // decision to OnControllerInitialized.
                if (Controller.IsControllerInitializeFinished && Controller.IsControllerInitializedOk)
                {
                    RegisterEvents(true);
                }
                else
                {
                    if (Controller.IsControllerInitializeFinished)
                    {
                        ControllerNotReady();
                    }
                    else
                    {
                        Controller.OnControllerInitialized += OnControllerInitialized;
                    }
                }

                DehumidificationFinished = false;
                lblTime.Text = string.Empty;
                // The automatic flow starts controlling immediately. The Celsius set-point is
                // converted to the controller's own unit, and the per-minute rate is divided by
                // 60.
                controller.SetControl(controller.TemperatureUnit.ConvertFromCelsius(this.dehumidifyTempCelsius),
                                                         SlewRateCelsiusPerMinute / 60);
                AsRunning();
                // The countdown starts right away instead of waiting for the temperature to
                // arrive. isStartTime = true then stops the PV handler from trying to start it
                // again.
                if (this.timer == null)
                {
                    this.timer = new Timer();
                    this.timer.Interval = 500;
                    this.startTime = DateTimeEx.Now;
                    this.timer.Tick += this.timer_Tick;
                    this.timer.Enabled = true;
                    ucDryAnimation.IsTargetArrived = true;
                    this.isStartTime = true;
                }
                    
            }
            else
            {
                // The unit suffix is set before the SlewRateCelsiusPerMinute assignment, so the
                // setter can still clear it when the saved rate is at the maximum speed.
                liTRate.TailAdditionalText = $"{SystemSettings.SystemTemperatureUnit.Name}/min";
                SlewRateCelsiusPerMinute = DehumidificationSettings.SlewRateCelsiusPerMinute ;
                // The saved value is Celsius, so it is converted to the system unit here; the
                // property setter converts it back for storage.
                DehumidifyTemp = TemperatureUnit.ConvertFromCelsius(DehumidificationSettings.DehumidifyTemp, SystemSettings.SystemTemperatureUnit);
                DwellTimeMinute= DehumidificationSettings.DwellTime;
                liDwellTime.TailAdditionalText = StringsManager.GetString("DRADETO_Setup_Timeout_Mintute_Singular");
                liDehumidifyTemp.TailAdditionalText = SystemSettings.SystemTemperatureUnit.Name;            
                lblDehumidifyTemp.Image = ImagesManager.MainScreen_SetPoint;
                // Set-point label uses one decimal (tempDecimal - 1).
                lblDehumidifyTemp.Text = TextConverter.Format(DehumidifyTemp, tempDecimal - 1);
                lblUnit.Text = SystemSettings.SystemTemperatureUnit.Name;
                lblPV.Font = ThemesManager.Theme.PVBigFont;
                lblUnit.Font = ThemesManager.Theme.PVUnitBigFont;
                lblTime.Font = new Font("Lucida Sans Unicode", 24, FontStyle.Bold);

                toolBar.BottomButton.Visible = true;
                toolBar.BottomButton.DialogResult = DialogResult.None;
                toolBar.BottomButton.Image = ImagesManager.Start;
                // The bottom button becomes the start/stop toggle, handled by btnControl_Click.
                toolBar.BottomButton.Tapped += btnControl_Click;

                toolBar.TopButton.DialogResult = DialogResult.None;
                toolBar.TopButton.Tapped += TopButton_Tapped;
                lblTime.Image = ImagesManager.CountDown;

                lineRunning.Image = ImagesManager.GradientHLine;

                if (Controller.IsControllerInitializeFinished && Controller.IsControllerInitializedOk)
                {
                    RegisterEvents(true);
                }
                else
                {
                    if (Controller.IsControllerInitializeFinished)
                    {
                        ControllerNotReady();
                    }
                    else
                    {
                        Controller.OnControllerInitialized += OnControllerInitialized;
                    }
                }
                // The settings flow opens in the set-up view. Controlling begins only when the
                // bottom button is pressed.
                AsSet();
                shouldIsControlling = false;
            }
            this.ResumeLayout(false);
        }

        /// <summary>
        /// In the automatic flow, leaving needs a Yes in the confirmation box and marks isSkipTest.
        /// In the settings flow the form closes at once. Setting DialogResult closes the form,
        /// which runs DehumidificationForm_Closing.
        /// </summary>
        private void TopButton_Tapped(object sender, EventArgs e)
        {
            if (testLevel == 0)
            {
                if (IMessageBox.Show(StringsManager.GetString("DRADETO_Applications_DehumidificationExit"), StringsManager.GetString("DRADETO_Applications_Dehumidification")
                   , MessageBoxButtons.YesNo, MessageBoxIcon.None, true) == DialogResult.Yes)
                {
                    isSkipTest = true;
                    this.DialogResult = DialogResult.OK;//自定义关闭,返回数控制模式
                }
            }
            else
            {
                this.DialogResult = DialogResult.OK;
            }
            ucDryAnimation.Refresh();
        }

        /// <summary>
        /// Switches to the set-up view: shows the three editable list items and hides the running
        /// visuals. ClearTimer stops any countdown and resets isStartTime.
        /// </summary>
        private void AsSet()
        {
            this.UIThread(()=>
            {
                liDehumidifyTemp.Visible = true;
                liTRate.Visible = true;
                liDwellTime.Visible = true;
                lineRunning.Visible = false;
                ucDryAnimation.Visible = false;
                lblDehumidifyTemp.Visible = false;
                lblPV.Location = new Point(60, 270);
                lblPV.Size = new Size(325, 65);
                lblUnit.Location = new Point(390, 270);
                lblPV.Font = ThemesManager.Theme.PVMediumFont;
                lblTime.Visible = false;
                toolBar.BottomButton.Image = ImagesManager.Start;
            });
            ClearTimer();
            lblTime.Text = string.Empty;
            lblTime.Visible = false;
        }

        /// <summary>
        /// Switches to the running view. Only the settings flow shows the set-point and rate labels
        /// and turns the bottom button into Stop. The automatic flow hides every setting.
        /// </summary>
        private void AsRunning()
        {
            if (testLevel == 0)
            {
                this.UIThread(()=>
                {
                    liTRate.Visible = false;
                    liDehumidifyTemp.Visible = false;
                    liDwellTime.Visible = false;
                    lblTRate.Visible = false;
                    lblDehumidifyTemp.Visible = false;
                    lblUnit.Location = new Point(480, 165);
                    lineRunning.Visible = true;
                    ucDryAnimation.Visible = true;
                    lblPV.Size = new Size(205, 55);
                    lblPV.Location = new Point(270, 165);
                    lblPV.Font = ThemesManager.Theme.PVMediumFont;
                });
            }
            else
            {
                this.UIThread(()=>
                {
                    liTRate.Visible = false;
                    liDehumidifyTemp.Visible = false;
                    liDwellTime.Visible = false;
                    lblTime.Visible = false;
                    lblTRate.Visible = true;
                    lineRunning.Visible = true;
                    ucDryAnimation.Visible = true;
                    lblDehumidifyTemp.Visible = true;
                    lblTRate.Visible = true;
                    lblUnit.Location = new Point(480, 165);
                    lblPV.Size = new Size(205, 55);
                    lblPV.Location = new Point(270, 165);
                    lblPV.Font = ThemesManager.Theme.PVMediumFont;
                    // The rate is formatted with tempDecimal decimals and followed by the system
                    // unit name and "/min".
                    lblTRate.Text = TextConverter.Format(slewRateCelsiusPerMinute, tempDecimal) + $"{SystemSettings.SystemTemperatureUnit.Name}/min";
                    toolBar.BottomButton.Image = ImagesManager.Stop;
                });
            }
        }

        /// <summary>
        /// Deferred result of controller initialization: success subscribes to PV updates, failure
        /// shows the error overlay.
        /// </summary>
        private void OnControllerInitialized(bool isOk)
        {
            if (isOk)
            {
                RegisterEvents(true);
            }
            else
            {
                ControllerNotReady();
            }
        }

        /// <summary>
        /// Adds an error button over the main area, disables the bottom button and hides the
        /// temperature and time labels.
        /// </summary>
        private void ControllerNotReady()
        {
            this.UIThread(()=>
               {
                      var kältemittelAbsaug = new ucButton();
                      kältemittelAbsaug.Location = new Point(50, 170);
                      kältemittelAbsaug.Size = new Size(475, 310);
                      kältemittelAbsaug.Font = new Font("Arial", 18, FontStyle.Bold);
                      kältemittelAbsaug.Text = StringsManager.GetString("DRADETO_Startup_ControllerError");
                      kältemittelAbsaug.Alignment = Alignment.MiddleLeft;
                      kältemittelAbsaug.BringToFront();
                      kältemittelAbsaug.TransParent = false;
                      this.Controls.Add(kältemittelAbsaug);
                      toolBar.BottomButton.Enabled = false;
                      lblPV.Visible = false;
                      lblUnit.Visible = false;
                      lblTime.Visible = false;
               });
        }

        /// <summary>
        /// Removing the handler before adding it keeps a single subscription even when this runs
        /// more than once, for example from both the constructor and OnControllerInitialized.
        /// Nothing is done at design time.
        /// </summary>
        private void RegisterEvents(bool bRegister)
        {
            if (!Utility.IsDesignTime)
            {
                if (bRegister)
                {
                    controller.OnPVValueChanged -= controller_OnPVValueChanged;
                    controller.OnPVValueChanged += controller_OnPVValueChanged;
                }
                else
                {
                    controller.OnPVValueChanged -= controller_OnPVValueChanged;
                }
            }
        }

        /// <summary>
        /// Starts the countdown only if none is running and the settings flow is controlling.
        /// Otherwise the call does nothing, so repeated calls from the PV handler are harmless.
        /// </summary>
        private void controller_OnTargetValueArrived(IChannel ch, double targetValue, int delaySec)
        {
            if ((this.timer == null) && shouldIsControlling)
            {
                    this.timer = new Timer();
                    this.timer.Interval = 500;
                    this.startTime = DateTimeEx.Now;
                    this.timer.Tick += this.timer_Tick;
                    lblTime.Visible = true;
                    this.timer.Enabled = true;
                    ucDryAnimation.IsTargetArrived = true;
                    this.isStartTime = true;

            }
        }

        /// <summary>
        /// Runs on every live reading. It shows the internal reference temperature in the system
        /// unit, colours it by tolerance, and starts the countdown the first time the reading is in
        /// tolerance while the controller is not in measure mode.
        /// </summary>
        private void controller_OnPVValueChanged(IChannel ch, params double[] value)
        {
            this.UIThread(()=>
            {
                lblPV.Text = TextConverter.Format(TemperatureUnit.ConvertFromCelsius(controller.Livedata.IntRefTemperature, SystemSettings.SystemTemperatureUnit), 2);
                if (InTolerance())
                {
                    lblPV.ForeColor = ThemesManager.Theme.StabledTextClr;
                }
                else
                {
                    lblPV.ForeColor = ThemesManager.Theme.HighlightTextClr;
                }
                // !isStartTime limits the start attempt to the period before a countdown exists.
                if ((controller.Status != DRADETO.Module.Controller.ControlStatus.Measure) && InTolerance() && !isStartTime)
                {
                    this.controller_OnTargetValueArrived(this.controller, this.dehumidifyTempCelsius, this.DwellTimeMinute *60);
                    
                }
            });
        }

        /// <summary>
        /// The band is asymmetric in Celsius: from 5 below to 50 above the set-point. With 120 °C,
        /// readings from 115 to 170 count as in tolerance.
        /// </summary>
        private bool InTolerance()
        {
            return (controller.Livedata.IntRefTemperature >= dehumidifyTempCelsius - 5) && (controller.Livedata.IntRefTemperature <= dehumidifyTempCelsius + 50);
        }

        /// <summary>
        /// Fires every 500 ms. The remaining time is dwell minus elapsed. With a 45-minute dwell
        /// and 10 min 30 s elapsed it shows 00:34:30, and once elapsed exceeds the dwell the cycle
        /// ends.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (testLevel == 0)
            {
                this.UIThread(()=>
                {
                    TimeSpan span = DateTimeEx.Now.DateTime - startTime.DateTime;
                    TimeSpan ts = new TimeSpan(0,dwellTimeMinute, 0);
                    ts -= span;
                    if (span.TotalMinutes <= dwellTimeMinute)
                    {
                        lblTime.Text = string.Format(" {0}", FormatTimeSpan(ts));
                    }
                    else
                    {
                        // The automatic flow ends by unsubscribing, stopping the timer, returning
                        // the controller to measure mode and closing the form with OK.
                        RegisterEvents(false);                      
                        ClearTimer();
                        controller.SetMeasure();
                        this.ucDryAnimation.Dispose();
                        this.DialogResult = DialogResult.OK;
                    }
                });
            }
            else
            {
                this.UIThread(()=>
                {
                    // Leaving the tolerance band moves the start time to now, so the full dwell
                    // time restarts once the temperature is back in the band.
                    if (!InTolerance())
                    {
                        startTime = DateTimeEx.Now;
                    }
                    TimeSpan span = DateTimeEx.Now.DateTime - startTime.DateTime;
                    TimeSpan ts = new TimeSpan(0, dwellTimeMinute, 0);
                    ts -= span;
                    if (span.TotalMinutes <= dwellTimeMinute)
                    {
                        lblTime.Text = string.Format(" {0}", FormatTimeSpan(ts));
                    }
                    else
                    {
                        // shouldIsControlling is still true here, so this call takes the stop
                        // branch: SetMeasure, AsSet (which clears the timer) and
                        // shouldIsControlling = false.
                        btnControl_Click(this, new EventArgs());
                        controller.SetMeasure();
                        ClearTimer();
                        // Thread.Sleep blocks the UI thread for 100 ms before the prompt sound.
                        Thread.Sleep(100);
                        this.isStartTime = false;//计时结束
                        Sound.Prompt();
                        this.UIThread(()=>
                        {
                            lblTime.Text = FormatTimeSpan(new TimeSpan(0, 0, 0));
                        });

                        // Marks completion; its UI changes apply only in the automatic flow.
                        DehumidificationFinished = true;                        
                    }
                });
     
            }

        }
        /// <summary>
        /// 用于格式化显示列出倒计时
        /// </summary>
        /// <param name="span"></param>
        /// <returns></returns>
        private static string FormatTimeSpan(TimeSpan span)
        {
            // Uses only the hours, minutes and seconds parts, so 1 h 5 min 3 s becomes "01:05:03".
            // Any days part would not be shown, but the dwell limit is at most 120 minutes.
            return span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00");
        }

        /// <summary>
        /// Stopping is wrapped so that any exception from disabling or disposing the timer is
        /// ignored. The finally block still nulls the field so a new countdown can be created.
        /// </summary>
        private void ClearTimer()
        {
            if (this.timer != null)
            {
                try
                {
                    ucDryAnimation.IsTargetArrived = false;
                    timer.Enabled = false;
                    timer.Tick -= this.timer_Tick;
                    this.timer.Dispose();
                    
                }
                catch
                {
                }
                finally
                {
                    this.timer = null;
                }
            }
            // Runs even when no timer exists, so it also resets the state left behind by a
            // countdown that was never started.
            this.isStartTime = false;
            lblTime.Visible = false;
            lblTime.Text = string.Empty;

        }

        #endregion
        #region 自定义事件 
        /// <summary>
        /// Writes the backing field directly, bypassing the property setter. It saves the rate and
        /// repeats the max-speed display rule, this time restoring the unit suffix when the rate is
        /// below the maximum.
        /// </summary>
        private void liTRate_Tapped(object sender, EventArgs e)
        {
            using (var ControllerTRateSettingForm = new ControllerTRateSettingForm(this.SlewRateCelsiusPerMinute))
            {
                ControllerTRateSettingForm.Title = this.liTRate.HeadText;
                if (ControllerTRateSettingForm.ShowDialog() == DialogResult.OK)
                {
                    slewRateCelsiusPerMinute = ControllerTRateSettingForm.CurrentTRatePerMin;
                    DehumidificationSettings.SlewRateCelsiusPerMinute = this.slewRateCelsiusPerMinute;
                    if (slewRateCelsiusPerMinute >= Controller.Entity.MaxControlSpeed)
                    {
                        this.liTRate.TailText = $"{StringsManager.GetString("DRADETO_Controller_MaxSpeed")}";
                        this.liTRate.TailAdditionalText = string.Empty; 
                    }
                    else
                    {
                        this.liTRate.TailText = TextConverter.Format(slewRateCelsiusPerMinute, tempDecimal);
                        this.liTRate.TailAdditionalText = $"{SystemSettings.SystemTemperatureUnit.Name}/min";
                    }
                }
            }
        }

        private void liDehumidifyTemp_Click(object sender, EventArgs e)
        {
            using (NumericBox dlg = new NumericBox())
            {
                dlg.Title = liDehumidifyTemp.HeadText;                          //标题
                // Rounding goes through float before the dialog shows the current set-point in the
                // system unit.
                dlg.Value = (double)(float)Math.Round(this.DehumidifyTemp, tempDecimal);
                dlg.Decimals = tempDecimal;
                dlg.TextSelected = true;
                // The lower limit is 100 °C expressed in the system unit. The upper limit is the
                // controller's URV rounded to tempDecimal decimals.
                dlg.LowLimit = TemperatureUnit.ConvertFromCelsius(100f, SystemSettings.SystemTemperatureUnit); 
                dlg.HighLimit = Math.Round(this.controller.URV, tempDecimal);
                dlg.Message = string.Format("({0}~{1}){2}",
                              TextConverter.Format(dlg.LowLimit, tempDecimal),
                              TextConverter.Format(dlg.HighLimit, tempDecimal),
                              SystemSettings.SystemTemperatureUnit.Name);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The setter stores Celsius, and that Celsius value is what gets saved. The
                    // label is then rewritten with tempDecimal decimals, replacing the setter's
                    // one-decimal text.
                    DehumidifyTemp = Math.Round(dlg.Value, tempDecimal);
                    DehumidificationSettings.DehumidifyTemp = this.dehumidifyTempCelsius;
                    lblDehumidifyTemp.Text = TextConverter.Format(dlg.Value, tempDecimal);
                }
            }
        }


        private void liDwellTime_Click(object sender, EventArgs e)
        {
            using (NumericBox dlg = new NumericBox())
            {
                dlg.Title = liDwellTime.HeadText;
                dlg.Value = (double)DwellTimeMinute;
                dlg.TextSelected = true;
                dlg.Style = TextStyle.IntegerOnly;
                dlg.Decimals = 0;
                // These first limits and message are replaced by the testLevel branch below, which
                // sets the final range.
                dlg.LowLimit = 30;
                dlg.HighLimit = 120;
                dlg.Message = string.Format(">={0} min", dlg.LowLimit);
                dlg.HighLimit = 120;
                // The automatic flow allows 45 to 120 minutes; the settings flow allows 30 to 120.
                if (testLevel == 0)
                {
                    dlg.LowLimit = 45;
                    dlg.Message = string.Format("{0}~{1} min", dlg.LowLimit, dlg.HighLimit);
                }
                else
                {
                    dlg.LowLimit = 30;
                    dlg.Message = string.Format("{0}~{1} min", dlg.LowLimit, dlg.HighLimit);
                }
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The integer-only style makes the cast lossless. The value is saved before
                    // the property refreshes the list item.
                    int dwellTime = (int)dlg.Value;
                    DehumidificationSettings.DwellTime = dwellTime;
                    DwellTimeMinute = (int)dlg.Value;
                }
            }
        }

        #endregion

        #region 运行/暂停事件
        /// <summary>
        /// Toggles between running and set-up. Any existing countdown is cleared first either way.
        /// Starting does not start the timer; that happens later from the PV handler once the
        /// temperature is in tolerance.
        /// </summary>
        private void btnControl_Click(object sender, EventArgs e)
        {
            ClearTimer();
            if (!shouldIsControlling)
            {
                DehumidificationFinished = false;//开始烘干
                lblTime.Text = string.Empty;//开始烘干
                // Sends the Celsius set-point converted to the controller's unit and the rate per
                // second.
                controller.SetControl(controller.TemperatureUnit.ConvertFromCelsius(this.dehumidifyTempCelsius),
                                                         SlewRateCelsiusPerMinute / 60); //设计单位转换
                AsRunning();
                shouldIsControlling = true;
            }
            else
            {
                // Stopping returns the controller to measure mode and shows the editable settings
                // again.
                controller.SetMeasure();
                AsSet();
                shouldIsControlling = false;
            }
        }
        #endregion
        #region 窗口关闭事件
        /// <summary>
        /// Every close path, including a close from the timer or the top button, undoes the form's
        /// links to the controller. It unsubscribes both events, stops the countdown and leaves the
        /// controller in measure mode.
        /// </summary>
        private void DehumidificationForm_Closing(object sender, CancelEventArgs e)
        {
                Controller.OnControllerInitialized -= OnControllerInitialized;
                RegisterEvents(false);
                ClearTimer();
                controller.SetMeasure();
                this.ucDryAnimation.Dispose();
        }

     

        #endregion
        #region dispose
        /// <summary>
        /// Disposes the designer component container, if one was created, before the base form
        /// cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates and positions the controls and wires the three list items' Tapped events and the
        /// form's Closing event. Constructor code later overrides some of these positions, fonts
        /// and visibilities.
        /// </summary>
        private void InitializeComponent()
        {
            this.liDwellTime = new DRADETO.Windows.Forms.ucListItem();
            this.liDehumidifyTemp = new DRADETO.Windows.Forms.ucListItem();
            this.lblPV = new DRADETO.Windows.Forms.ucNumericLabel();
            this.lblUnit = new DRADETO.Windows.Forms.ucLabel();
            this.lblTime = new DRADETO.Windows.Forms.ucLabel();
            this.lblDehumidifyTemp = new DRADETO.Windows.Forms.ucLabel();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.lineRunning = new DRADETO.Windows.Forms.ucLineWithBackGround();
            this.ucDryAnimation = new DRADETO.UI.Base.Application.Dehumidification.ucDehumidification();
            this.liTRate = new DRADETO.Windows.Forms.ucListItem();
            this.lblTRate = new DRADETO.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // liDwellTime
            // 
            this.liDwellTime.HeadText = "Dwell Time";
            this.liDwellTime.IsSpecial = false;
            this.liDwellTime.LocalizableHeadTextKeyword = "DRADETO_Step_DwellTime";
            this.liDwellTime.Location = new System.Drawing.Point(5, 170);
            this.liDwellTime.Name = "liDwellTime";
            this.liDwellTime.Size = new System.Drawing.Size(530, 55);
            this.liDwellTime.TabIndex = 1;
            this.liDwellTime.Text = "ucListItem1";
            this.liDwellTime.Tapped += new System.EventHandler(this.liDwellTime_Click);
            // 
            // liDehumidifyTemp
            // 
            this.liDehumidifyTemp.HeadText = "Dehumidify temperature";
            this.liDehumidifyTemp.IsSpecial = false;
            this.liDehumidifyTemp.LocalizableHeadTextKeyword = "DRADETO_Applications_Dehumidification_DehumidifyTemp";
            this.liDehumidifyTemp.Location = new System.Drawing.Point(5, 60);
            this.liDehumidifyTemp.Name = "liDehumidifyTemp";
            this.liDehumidifyTemp.Size = new System.Drawing.Size(530, 55);
            this.liDehumidifyTemp.TabIndex = 3;
            this.liDehumidifyTemp.Text = "ucListItem1";
            this.liDehumidifyTemp.Tapped += new System.EventHandler(this.liDehumidifyTemp_Click);
            // 
            // lblPV
            // 
            this.lblPV.Alignment = DRADETO.Windows.Forms.Alignment.MiddleRight;
            this.lblPV.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblPV.Location = new System.Drawing.Point(270, 165);
            this.lblPV.Name = "lblPV";
            this.lblPV.Size = new System.Drawing.Size(205, 55);
            this.lblPV.TabIndex = 5;
            this.lblPV.Text = "0.000";
            this.lblPV.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Beside_Left;
            // 
            // lblUnit
            // 
            this.lblUnit.Alignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.lblUnit.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblUnit.Location = new System.Drawing.Point(480, 165);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(55, 48);
            this.lblUnit.TabIndex = 8;
            this.lblUnit.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Beside_Left;
            // 
            // lblTime
            // 
            this.lblTime.Alignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.lblTime.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblTime.Location = new System.Drawing.Point(279, 290);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(255, 50);
            this.lblTime.TabIndex = 9;
            this.lblTime.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Beside_Right;
            // 
            // lblDehumidifyTemp
            // 
            this.lblDehumidifyTemp.Alignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.lblDehumidifyTemp.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblDehumidifyTemp.Location = new System.Drawing.Point(259, 75);
            this.lblDehumidifyTemp.Name = "lblDehumidifyTemp";
            this.lblDehumidifyTemp.Size = new System.Drawing.Size(120, 48);
            this.lblDehumidifyTemp.TabIndex = 13;
            this.lblDehumidifyTemp.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Beside_Right;
            this.lblDehumidifyTemp.Visible = false;
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // lineRunning
            // 
            this.lineRunning.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lineRunning.Location = new System.Drawing.Point(250, 245);
            this.lineRunning.Name = "lineRunning";
            this.lineRunning.Size = new System.Drawing.Size(289, 2);
            this.lineRunning.TabIndex = 15;
            this.lineRunning.Text = "ucLine1";
            // 
            // ucDryAnimation
            // 
            this.ucDryAnimation.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.ucDryAnimation.IsTargetArrived = false;
            this.ucDryAnimation.Location = new System.Drawing.Point(15, 75);
            this.ucDryAnimation.Name = "ucDryAnimation";
            this.ucDryAnimation.Size = new System.Drawing.Size(228, 323);
            this.ucDryAnimation.TabIndex = 11;
            // 
            // liTRate
            // 
            this.liTRate.HeadText = "SlewRateCelsiusPerMinute";
            this.liTRate.IsSpecial = false;
            this.liTRate.LocalizableHeadTextKeyword = "DRADETO_Controller_TRate";
            this.liTRate.Location = new System.Drawing.Point(5, 115);
            this.liTRate.Name = "liTRate";
            this.liTRate.Size = new System.Drawing.Size(530, 55);
            this.liTRate.TabIndex = 17;
            this.liTRate.Text = "ucListItem1";
            this.liTRate.Tapped += new System.EventHandler(this.liTRate_Tapped);
            // 
            // lblTRate
            // 
            this.lblTRate.Alignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.lblTRate.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblTRate.Location = new System.Drawing.Point(414, 75);
            this.lblTRate.Name = "lblTRate";
            this.lblTRate.Size = new System.Drawing.Size(120, 48);
            this.lblTRate.TabIndex = 18;
            this.lblTRate.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Beside_Right;
            this.lblTRate.Visible = false;
            // 
            // DehumidificationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.lineRunning);
            this.Controls.Add(this.lblDehumidifyTemp);
            this.Controls.Add(this.ucDryAnimation);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.lblPV);
            this.Controls.Add(this.liDehumidifyTemp);
            this.Controls.Add(this.liDwellTime);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.liTRate);
            this.Controls.Add(this.lblTRate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DehumidificationForm";
            this.Text = "MaintenanceForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.DehumidificationForm_Closing);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Designer-created controls. Their layout is switched at run time by AsSet, AsRunning and
        /// ControllerNotReady.
        /// </summary>
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucListItem liDwellTime;
        private DRADETO.Windows.Forms.ucListItem liDehumidifyTemp;
        private DRADETO.Windows.Forms.ucNumericLabel lblPV;
        private DRADETO.Windows.Forms.ucLabel lblUnit;
        private DRADETO.Windows.Forms.ucLabel lblTime;
        private DRADETO.UI.Base.Application.Dehumidification.ucDehumidification ucDryAnimation;
        private DRADETO.Windows.Forms.ucLabel lblDehumidifyTemp;
        private DRADETO.Windows.Forms.ucLineWithBackGround lineRunning;
        private DRADETO.Windows.Forms.ucListItem liTRate;
        private DRADETO.Windows.Forms.ucLabel lblTRate;

        #endregion
    }
}
