/*
 * Runs an automatic switch-point test. After the operator starts it, the controller drives the
 * process value to the lower setpoint. It then sweeps back and forth between the lower and upper
 * setpoints while the switch channel reports open and close actions. Each action is recorded with
 * the sweep direction, copied into the running result, and drawn on the chart and the table. The
 * action also sends the next sweep toward the other setpoint, until enough actions are recorded or
 * a sweep ends with none. SetTarget holds a one-shot arrival callback, and one shared segment
 * object is rewritten at each reversal. The running state (Ready, AutoRunning, Finished) decides
 * which function buttons are shown and which handler each one holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SelreFen.OS;
using DRADETO.UI.Documenting.Test.TestingViews;
using DRADETO.UI.Documenting.Test.Channels;
using DRADETO.Documenting.Instruments;
using DRADETO.Module.Controller;
using DRADETO.Documenting.Runtime;
using DRADETO.Module.Electric;
using DRADETO.Windows.Forms.Chart;
using DRADETO.Resources;
using SelreFen.Application.Core;
using DRADETO.UI.Components;
using DRADETO.Documenting.Types;
using DRADETO.Core.Module;

namespace DRADETO.UI.Documenting.Test
{
    /// <summary>
    /// 开关校准测试窗口
    /// </summary>
    public class SwitchTestForm : TestForm
    {
        /// <summary>
        /// 测试UI
        /// </summary>
        ucSwitchTestingView _switchTestingView;
        /// <summary>
        /// First instrument of the task; its switch type, setpoints and input decimals drive the
        /// test and the recorded values.
        /// </summary>
        SwitchInstrument _instrument;
        TContactRunningPoint _runningPoint;
        ElectricalChannel _runningCH;
        TValue _setpoint;
        SwitchType _switchType = SwitchType.NO;
        double _rangeLow;
        double _rangeHigh;
        double _setpointLower;
        double _setpointUpper;
        double _maxRate;
        int _repeats;

        /// <summary>
        /// Millisecond tick count taken in Start; chart times are seconds measured from it.
        /// </summary>
        int _startTick;
        int _continueCount = 0;//连续阶段失败次数
        /// <summary>
        /// The single segment created in StartAutoTest and rewritten in place at every reversal; it
        /// is null until then, which is also when the switch handler that reads it is attached.
        /// </summary>
        SwitchTestSegment _ctrlSegment=null;
        /// <summary>
        /// Actions in the order they happened; their counts decide completion, whether Save is
        /// offered, and the flag passed when drawing chart points.
        /// </summary>
        List<ActionPoint> _openPoints = new List<ActionPoint>();
        List<ActionPoint> _closePoints = new List<ActionPoint>();

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 开关校准测试窗口
        /// </summary>
        /// <param name="title"></param>
        /// <param name="runningInfo"></param>
        public SwitchTestForm(string title, TRunningInfo runningInfo)
            : base(runningInfo)
        {
            InitializeComponent();

            // Only index 0 of the instruments and running points is used, and the switch channel
            // of that point supplies the status events that get recorded.
            _instrument = RunningInfo.Task.Instruments[0] as SwitchInstrument;
            _runningPoint = RunningInfo.RunningPoints[0] as TContactRunningPoint;
            _runningCH = _runningPoint.SWChannel as ElectricalChannel;

            //初始化测试视图
            RefTestChannel refCh = new RefTestChannel(RunningInfo);
            SwitchTestChannel switchTestCh = new SwitchTestChannel(RunningInfo, _runningCH);

            _switchTestingView = new ucSwitchTestingView(this, refCh, switchTestCh);
            TestingViewList.Add(_switchTestingView);

            CurrentTestingView = _switchTestingView;

            // The handler is subscribed before the state is set to Ready, so the Ready branch lays
            // out the buttons for the first time.
            RunningInfo.OnRunningStateChanged += new DRADETO.Documenting.Runtime.RunningStateChangedHandle(SwitchTest_OnRunningStateChanged);
            RunningInfo.State = TRunningState.Ready;
        }

        void SwitchTest_OnRunningStateChanged(object sender, TRunningState state, TRunningState preState)
        {
            // Button and view changes are marshalled to the form's thread through UIHelper. Each
            // button's Tag is set to the EventHandler for its current role.
            SelreFen.OS.UIHelper.UIThread(this, delegate()
            {
                switch (state)
                {
                    // Ready offers only Exit (F1) and Start (F6) and shows the picture instead of
                    // the chart or table.
                    case TRunningState.Ready:

                        #region 切换按钮状态

                        btnF1.Image = ImagesManager.Cancel;
                        btnF1.Tag = new EventHandler(ExitTest);
                        btnF1.Visible = true;

                        _switchTestingView.Visible = true;
                        _switchTestingView.SetGraphVisible(false);
                        _switchTestingView.SetTableVisible(false);
                        _switchTestingView.SetPictureVisible(true);

                        //选项1&选项2
                        btnF2.Image = null;
                        btnF2.Tag = null;
                        btnF2.Visible = false;
                        //确定&郑版
                        btnF3.Image = null;
                        btnF3.Tag = null;
                        btnF3.Visible = false;
                        //切换&右页
                        btnF4.Image = null;
                        btnF4.Tag = null;
                        btnF4.Visible = false;
                        //退出 重做 完成
                        btnF5.Image = null;
                        btnF5.Tag = null;
                        btnF5.Visible = false;
                        //记录 保存 反馈
                        btnF6.Image = ImagesManager.AutoTest;
                        btnF6.Tag = new EventHandler(Start);
                        btnF6.Visible = true;
                        #endregion
                        break;
                    case TRunningState.AutoRunning:
                        _switchTestingView.SetGraphVisible(true);
                        _switchTestingView.SetTableVisible(false);
                        _switchTestingView.SetPictureVisible(false);
                        //选项1&选项2
                        btnF2.Image = ImagesManager.GraphicView;
                        btnF2.Tag = new EventHandler(SwitchDataView);
                        btnF2.Visible = true;
                        //记录 保存 反馈
                        btnF6.Image = Resources.ImagesManager.Stop;
                        btnF6.Tag = new EventHandler(StopSwitchTest);
                        btnF6.Visible = true;
                        break;
                    case TRunningState.Finished:
                        btnF5.Visible = true;
                        btnF5.Image = ImagesManager.Restart;
                        btnF5.Tag = new EventHandler(Restart);

                        // Save is offered only when at least one open or close action was
                        // recorded; otherwise F6 is hidden.
                        if (_openPoints.Count > 0 || _closePoints.Count > 0)
                        {
                            btnF6.Image = ImagesManager.File_Save;
                            btnF6.Visible = true;
                            btnF6.Tag = new EventHandler(SaveToTask);
                        }
                        else
                            btnF6.Visible = false;

                        break;
                }
            });
        }

        void Start(object sender, EventArgs e)
        {
            // Settings are copied into fields here, so the sweep logic works from the values
            // present when Start was pressed.
            _switchType = _instrument.SwitchType;
            _setpoint = _instrument.SetPoint;
            _rangeLow = _instrument.InputInfo.Lrv;
            _rangeHigh = _instrument.InputInfo.Urv;
            _setpointLower = _instrument.SetpointLower;
            _setpointUpper = _instrument.SetpointUpper;
            _maxRate = _runningPoint.SlewRate;
            _repeats = RunningInfo.Task.TestInfo.ProcessSetting.Repeats;

            // Setting AutoRunning switches F6 to Stop and shows the graph before the old chart and
            // table are cleared.
            RunningInfo.State = TRunningState.AutoRunning;
            _switchTestingView.ClearGraphView();
            _switchTestingView.ClearTableView();
            _openPoints.Clear();
            _closePoints.Clear();

            // Approach to the lower setpoint at the maximum slew rate; on arrival StartAutoTest
            // begins the recorded sweeps.
            SetTarget(_setpointLower, _maxRate, Start_OnTargetValueArrivedTick);
            _startTick = SelreFen.OS.Native.GetTickCount();

            // PV plotting stays subscribed until StopTest or ExitTest removes it.
            Controller.Entity.OnPVValueChanged += Entity_OnPVValueChanged;
        }

        /// <summary>
        /// The arrival value and delay are not used; arrival only triggers the first sweep.
        /// </summary>
        void Start_OnTargetValueArrivedTick(double targetValue, int delaySec)
        {
            StartAutoTest();
        }

        /// <summary>
        /// One-shot callback for the current target; it is cleared when it fires or replaced by the
        /// next SetTarget.
        /// </summary>
        OnTargetArrivedHandler _targetArrived;

        delegate void OnTargetArrivedHandler(double targetValue, int delaySec);

        /// <summary>
        /// Drives the block to the target at the rate (per minute) and calls back once it arrives.
        /// </summary>
        void SetTarget(double target, double rate, OnTargetArrivedHandler arrived)
        {
            // Removing before adding leaves exactly one subscription however often SetTarget is
            // called. Storing the new callback discards any pending one, so a sweep abandoned
            // after a switch action never reports arrival.
            Controller.Entity.OnTargetArrivalChanged -= Controller_OnTargetArrivalChanged;
            _targetArrived = arrived;
            // The per-minute rate is divided by 60, so a rate of 6 per minute is passed as 0.1.
            Controller.Entity.SetAutoControlParam(ControlStatus.Control, target, 0, Controller.Entity.TemperatureUnit, rate / 60.0);
            Controller.Entity.OnTargetArrivalChanged += Controller_OnTargetArrivalChanged;
        }

        void Controller_OnTargetArrivalChanged(BaseChannel ch, bool isArrival)
        {
            // The callback is copied and cleared before it is invoked. The callback usually calls
            // SetTarget, which stores a new callback, and clearing afterwards would erase it.
            // Repeated arrival notifications for one target also fire only once.
            OnTargetArrivedHandler arrived = _targetArrived;
            if (isArrival && arrived != null)
            {
                _targetArrived = null;
                arrived(Controller.Entity.TargetValue, 0);
            }
        }

        void StartAutoTest()
        {
            // Removing first keeps a single subscription when a restarted test reaches this point
            // again.
            _runningCH.OnSwitchStatusChanged -= new DRADETO.Core.Module.OnSwitchStatusChangedEventHandler(runningCH_OnSwitchStatusChanged);
            _runningCH.OnSwitchStatusChanged += new DRADETO.Core.Module.OnSwitchStatusChangedEventHandler(runningCH_OnSwitchStatusChanged);

            // The first recorded sweep goes toward the upper setpoint. Direction comes from the
            // current PV, so PV 20 with upper 80 gives UP. The Continue type means no action has
            // been seen yet.
            _ctrlSegment = new SwitchTestSegment(_setpointUpper, _maxRate, SegmentType.Continue, Controller.Entity.PV > _setpointUpper ? ProcessDirection.DOWN:ProcessDirection.UP);
            _ctrlSegment.SwitchStatusChanged = segment_SwitchStatusChanged;
            _ctrlSegment.TargetArrived = segment_TargetArrived;

            SetTarget(_ctrlSegment.Target, _ctrlSegment.Rate, AutoRunning_OnTargetValueArrivedTick);

            // Counts Continue sweeps, and this first sweep is number 1.
            _continueCount = 1;
        }

        void runningCH_OnSwitchStatusChanged(object sender, ref SwitchAction swAction)
        {
            // The handler is attached from the end of the approach (StartAutoTest) until StopTest
            // or ExitTest, so actions during the approach are never recorded; changes arriving
            // while not Running are ignored.
            if (RunningInfo.State == TRunningState.AutoRunning)
            {
                // Status changes are passed to the handler installed on the current segment.
                if (_ctrlSegment.SwitchStatusChanged != null)
                    _ctrlSegment.SwitchStatusChanged(sender as BaseChannel, swAction, _ctrlSegment);
            }
        }

        void Entity_OnPVValueChanged(IChannel ch, params double[] value)
        {
            // Elapsed time is computed before marshalling, so 2500 ms after Start plots at 2.5 s.
            double t = (Native.GetTickCount() - _startTick) * 0.001;
            SelreFen.OS.UIHelper.UIThreadSafe(this, () =>
            {
                // The flag becomes true once at least one open and one close action exist.
                if (_openPoints.Count >= 1 && _closePoints.Count >= 1)
                    _switchTestingView.DrawPoint(t, value[0], true);
                else
                    _switchTestingView.DrawPoint(t, value[0], false);
            });
        }

        /// <summary>
        /// The target was reached without a switch action; segment_TargetArrived decides whether to
        /// retry or stop.
        /// </summary>
        void AutoRunning_OnTargetValueArrivedTick(double targetValue, int delaySec)
        {
            if (_ctrlSegment.TargetArrived != null)
                _ctrlSegment.TargetArrived(_ctrlSegment);
        }

        void segment_SwitchStatusChanged(BaseChannel sender, SwitchAction action, SwitchTestSegment segment)
        {
            #region 赋值表格及曲线页面
            // isAdjust is false only for the first action of a run, when both lists are still
            // empty.
            bool isAdjust = true;
            if (_closePoints.Count == 0 && _openPoints.Count == 0)
                isAdjust = false;
            Marker switchMarker = null;
            //标记当前动作点
            double t = (Native.GetTickCount() - _startTick) * 0.001;
            //保存动作点
            if (action.Status == SwitchStatus.Open)
            {
                // The value is stored with the instrument's input decimals and the direction of
                // the sweep that produced it.
                _openPoints.Add(new ActionPoint(new TValue(action.Value, _instrument.InputInfo.Decimals), segment.Direction));
                switchMarker = new Marker(t, action.Value, MarkerStyle.Arrow, ThemesManager.Theme.SwitchChartOpenedClr);
            }
            else
            {
                _closePoints.Add(new ActionPoint(new TValue(action.Value, _instrument.InputInfo.Decimals), segment.Direction));
                switchMarker = new Marker(t, action.Value, MarkerStyle.Arrow, ThemesManager.Theme.SwitchChartClosedClr);
            }
            //保存测试纪录
            SetActionPointsToRunningResult();
            SelreFen.OS.UIHelper.UIThreadSafe(this, () =>
            {
                //绘制表格
                _switchTestingView.DrawRunningTable(_openPoints, _closePoints,RunningInfo.ContactRunningResultPointListArray[0].ConvertToContactResultPointList() , _switchType, _repeats);
                //绘制标记
                _switchTestingView.DrawMarker(switchMarker, isAdjust);
            });

            #endregion

            #region 判断是否完成测试，未完成，则再次下发测试点
            // Completion for an NO switch needs opens ≥ repeats, otherwise closes ≥ repeats, and
            // in both cases equal counts. With repeats 3, three opens and two closes continue,
            // while three of each stop.
            if((_switchType == SwitchType.NO ? _openPoints.Count >= _repeats : _closePoints.Count >= _repeats) && _openPoints.Count == _closePoints.Count)
                StopTest();
            else
            {
                // Reverse toward the other setpoint, keeping the current rate, and choose the
                // direction from where the PV is now.
                if (_ctrlSegment.Target == _setpointLower)
                    _ctrlSegment.Target = _setpointUpper;
                else
                    _ctrlSegment.Target = _setpointLower;

                _ctrlSegment.Direction = Controller.Entity.PV > _ctrlSegment.Target ? ProcessDirection.DOWN : ProcessDirection.UP;
                _ctrlSegment.Rate = segment.Rate;
                // After the first action the segment is Switch, so any later sweep that ends
                // without an action stops the test.
                _ctrlSegment.Type = SegmentType.Switch;//切换阶段

                SetTarget(_ctrlSegment.Target, _ctrlSegment.Rate, AutoRunning_OnTargetValueArrivedTick);
            }
            #endregion
        }

        void segment_TargetArrived(SwitchTestSegment segment)
        {
            // In Continue, _continueCount is 1 after the sweep to the upper setpoint, so one retry
            // toward the lower setpoint follows. If that also ends with no action, the count of 2
            // shows the no-action warning and stops.
            if (_ctrlSegment.Type == SegmentType.Continue)
            {
                if (_continueCount >= 2)
                {
                    //提示用户无动作
                    SelreFen.OS.UIHelper.UIThreadSafe(this, () => 
                    {
                        IMessageBox.Show(StringsManager.GetString("DRADETO_Task_SwitchTest_NoAction"),
                        StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    });
                    StopTest();
                }
                else
                {
                    _continueCount++;

                    if (_ctrlSegment.Target == _setpointLower)
                        _ctrlSegment.Target = _setpointUpper;
                    else
                        _ctrlSegment.Target = _setpointLower;
                    _ctrlSegment.Direction = Controller.Entity.PV > _ctrlSegment.Target ? ProcessDirection.DOWN : ProcessDirection.UP;

                    SetTarget(_ctrlSegment.Target, _ctrlSegment.Rate, AutoRunning_OnTargetValueArrivedTick);
                }
            }
            else
            {
                //提示用户无动作
                SelreFen.OS.UIHelper.UIThreadSafe(this, () =>
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Task_SwitchTest_NoAction"),
                    StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                });
                StopTest();
            }
        }
        
        /// <summary>
        /// Unsubscribing comes before setting Finished, so no further actions or PV points are
        /// recorded once the Finished buttons appear.
        /// </summary>
        void StopTest()
        {
            //取消绑定数据
            _runningCH.OnSwitchStatusChanged -= new DRADETO.Core.Module.OnSwitchStatusChangedEventHandler(runningCH_OnSwitchStatusChanged);
            //取消绑定数据曲线绘制
            Controller.Entity.OnPVValueChanged -= Entity_OnPVValueChanged;
            Controller.Entity.OnTargetArrivalChanged -= Controller_OnTargetArrivalChanged;
            // Finished makes the state handler offer Restart, and Save when actions exist.
            RunningInfo.State = TRunningState.Finished;
            Controller.Entity.SetMeasure();
            // The table is shown and F2 shows the table icon, matching the toggle logic in
            // SwitchDataView.
            _switchTestingView.StopDrawing();
            // 切换表格，曲线视图
            UIHelper.UIThreadSafe(this, delegate()
            {
                btnF2.Image = ImagesManager.TableView;
                _switchTestingView.SetTableVisible(true);
                _switchTestingView.SetGraphVisible(false);
            });
        }

        /// <summary>
        /// 结束开关测试
        /// </summary>
        void StopSwitchTest(object sender, EventArgs e)
        {
            StopTest();
        }

        /// <summary>
        /// 停止测试后，切换数据视图，表格，曲线
        /// </summary>
        void SwitchDataView(object sender, EventArgs e)
        {
            // The F2 icon doubles as the view state: GraphicView means the graph is currently
            // shown.
            if (btnF2.Image == ImagesManager.GraphicView)
            {
                //切换到表格
                btnF2.Image = ImagesManager.TableView;
                _switchTestingView.SetTableVisible(true);
                _switchTestingView.SetGraphVisible(false);
            }
            else
            {
                //切换到曲线
                btnF2.Image = ImagesManager.GraphicView;
                _switchTestingView.SetTableVisible(false);
                _switchTestingView.SetGraphVisible(true);
            }
        }

        /// <summary>
        /// 终止测试
        /// </summary>
        void ExitTest(object sender, EventArgs e)
        {
            // Nothing is unsubscribed unless the user confirms with OK.
            if (DialogResult.OK != IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_AskToExit"),
                StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                return;

            //取消绑定数据
            _runningCH.OnSwitchStatusChanged -= new DRADETO.Core.Module.OnSwitchStatusChangedEventHandler(runningCH_OnSwitchStatusChanged);
            //取消绑定数据曲线绘制
            Controller.Entity.OnPVValueChanged -= Entity_OnPVValueChanged;
            Controller.Entity.OnTargetArrivalChanged -= Controller_OnTargetArrivalChanged;
            Controller.Entity.SetMeasure();

            //询问是否保存测试数据
            if (_closePoints.Count > 0 || _openPoints.Count > 0)
            {
                // Declining to save, or leaving the save dialog without OK, falls through to
                // Cancel.
                if (IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_AskToSaveBeforExit"),
                    StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    //保存数据
                    using (SaveInfoForm siForm = new SaveInfoForm(RunningInfo, new bool[] { _switchTestingView.GetIsPassed() }))
                    {
                        if (siForm.ShowDialog() == DialogResult.OK)
                        {
                            // Setting DialogResult on a modally shown form closes it.
                            DialogResult = System.Windows.Forms.DialogResult.OK;
                            return;
                        }
                    }
                }   
            }
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        void Restart(object sender, EventArgs e)
        {
            _openPoints.Clear();
            _closePoints.Clear();
            // The lists and result are reset; setting Ready restores the Ready buttons, and the
            // chart is cleared by the next Start.
            RunningInfo.ContactRunningResultPointListArray[0] = new TRunningContactResultPointList(_instrument);
            RunningInfo.State = TRunningState.Ready;
        }

        private void SetActionPointsToRunningResult()
        {
            this.RunningInfo.ContactRunningResultPointListArray[0] = new TRunningContactResultPointList(_instrument);
            // count is the length of the longer list, and the result is rebuilt from scratch on
            // every call.
            int count = _openPoints.Count <= _closePoints.Count ? _closePoints.Count : _openPoints.Count;
            if (count > 0)
            {
                // When count fits within the repeats, every recorded action is copied to the slot
                // with its own index.
                if (_repeats >= count)
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (_openPoints.Count - 1 >= i)
                            this.RunningInfo.ContactRunningResultPointListArray[0][i, SwitchStatus.Open] =
                                new TRunningContactResultPoint(this._runningPoint, SwitchStatus.Open, _openPoints[i].ActionValue, i, _openPoints[i].Direction);
                        if (_closePoints.Count - 1 >= i)
                            this.RunningInfo.ContactRunningResultPointListArray[0][i, SwitchStatus.Close] =
                                new TRunningContactResultPoint(this._runningPoint, SwitchStatus.Close, _closePoints[i].ActionValue, i, _closePoints[i].Direction);
                    }
                }
                else
                {
                    // Otherwise only the last _repeats entries are kept, offset by count -
                    // _repeats. With repeats 3, 5 opens and 4 closes, the offset is 2: opens 2..4
                    // fill slots 0..2, closes 2..3 fill slots 0..1, and close slot 2 stays empty.
                    for (int i = 0; i < _repeats; i++)
                    {
                        if (count - _repeats + i < _openPoints.Count)
                            this.RunningInfo.ContactRunningResultPointListArray[0][i, SwitchStatus.Open] =
                                new TRunningContactResultPoint(this._runningPoint, SwitchStatus.Open, _openPoints[count - _repeats + i].ActionValue, i, _openPoints[count - _repeats + i].Direction);
                        if (count - _repeats + i < _closePoints.Count)
                            this.RunningInfo.ContactRunningResultPointListArray[0][i, SwitchStatus.Close] =
                                new TRunningContactResultPoint(this._runningPoint, SwitchStatus.Close, _closePoints[count - _repeats + i].ActionValue, i, _closePoints[count - _repeats + i].Direction);
                    }
                }
            }
        }


        /// <summary>
        /// Offered after Finished; OK in the save dialog sets the form's DialogResult to OK.
        /// </summary>
        protected override void SaveToTask(object sender, EventArgs e)
        {
            //保存数据
            using (SaveInfoForm siForm = new SaveInfoForm(RunningInfo, new bool[] { _switchTestingView.GetIsPassed() }))
            {
                if (siForm.ShowDialog() == DialogResult.OK)
                {
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                }
            }
        }

        #region 关闭并释放所有资源

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SwitchTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SwitchTestForm";
            this.Text = "SwitchTestForm";
            this.ResumeLayout(false);

        }
        #endregion
    }

    /// <summary>
    /// One recorded switch action: its value and the sweep direction in which it occurred.
    /// </summary>
    public class ActionPoint
    {
        SelreFen.Application.Core.TValue _actionValue;
        public SelreFen.Application.Core.TValue ActionValue
        {
            get { return _actionValue; }
            set { _actionValue = value; }
        }

        ProcessDirection _direction;
        public ProcessDirection Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        public ActionPoint(SelreFen.Application.Core.TValue actionValue, ProcessDirection direction)
        {
            ActionValue = actionValue;
            Direction = direction;
        }
    }
}
