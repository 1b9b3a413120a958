/*
 * Testing view for a mixed run of process points and contact points. On first show it places a
 * test info bar, a manual-input control, up to two switch controls and a reference channel control
 * on TestForm. The input and switch controls are stacked at one position, so only one of them
 * shows at a time. Each running point change picks which: a process point shows the input control,
 * and a contact point shows the first switch control, or the second when its ProcessIndex is 1.
 * Outside auto running, the reference channel's stable event opens numeric entry, and the entered
 * value becomes the input channel's PV.
 */
using System;
using DRADETO.UI.Documenting.Test.Channels;
using DRADETO.UI.Documenting.Test;
using DRADETO.Documenting.Runtime;
using DRADETO.UI.Components;
using SelreFen.OS;
using System.Windows.Forms;
using System.Drawing;

namespace DRADETO.UI.Documenting.Test.TestingViews
{
    /// <summary>
    /// 混合测试-过程点和开关量 测试界面
    /// </summary>
    class ucMixtureManualInputAndContactChannelTestingView : ucChannelTestingView
    {
        /// <summary>
        /// Starts in process-point mode, so the input control is the one shown before the first
        /// running point event.
        /// </summary>
        private bool _IsProcessPointTest = true;

        public ucMixtureManualInputAndContactChannelTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel, SwitchTestChannel swTestChannel, SwitchTestChannel secondSwTestChannel)
            : base(testForm, refChannel, uutChannel)
        {
            // The as-cast leaves InputTestCh null when uutChannel is another channel type, and no
            // input control is then created.
            InputTestCh = uutChannel as ManualInputTestChannel;
            SwitchTestCh = swTestChannel;
            SecondSwitchTestCh = secondSwTestChannel;
            // Starts on the first switch control until a contact point with ProcessIndex 1
            // arrives.
            IsFirstContact = true;
        }

        public override bool Visible
        {
            get { return base.Visible; }
            set
            {
                // Acts only on a real change, so setting the same value again does not rebuild or
                // reshuffle controls.
                if (base.Visible != value)
                {
                    base.Visible = value;
                    // Controls are built lazily the first time the view is shown; hiding a view
                    // that was never shown builds nothing.
                    if (RefChannelControl == null && value)
                    {
                        InitializeComponents();
                    }
                    if (RefChannelControl != null)
                    {
                        TestInfoBar.Visible = base.Visible;
                        RefChannelControl.Visible = base.Visible;
                    }

                    // This is the same selection as in the running-point handler; for example, a
                    // contact point with IsFirstContact false shows only the second switch
                    // control. Repeating it here applies any point change that arrived while the
                    // view was hidden.
                    if (IsProcessPointTest)
                    {
                        InputChannelControl.Visible = base.Visible;
                        SwitchChannelControl.Visible = false;
                        if (SecondSwitchChannelControl != null) SecondSwitchChannelControl.Visible = false;
                    }
                    else
                    {
                        InputChannelControl.Visible = false;
                        if (IsFirstContact)
                        {
                            SwitchChannelControl.Visible = base.Visible;
                            if (SecondSwitchChannelControl != null) SecondSwitchChannelControl.Visible = false;
                        }
                        else
                        {
                            SwitchChannelControl.Visible = false;
                            if (SecondSwitchChannelControl != null) SecondSwitchChannelControl.Visible = base.Visible;
                        }
                    }
                }
            }
        }
        protected bool IsProcessPointTest
        {
            get { return _IsProcessPointTest; }
            set
            {
                // The setter only stores the flag; callers update control visibility themselves.
                if (_IsProcessPointTest != value)
                {        
                    _IsProcessPointTest = value;
                }
            }
        }
 
        bool IsFirstContact { get; set; }

        #region UI列表

        protected ucTestInfoBar TestInfoBar { get; set; }

        protected ucRefChannelControl RefChannelControl { get; set; }

        /// <summary>
        /// 手动输入通道控件
        /// </summary>
        protected ucManualInputIndicationChannelControl InputChannelControl { get; set; }

        /// <summary>
        /// 手动输入通道
        /// </summary>
        protected ManualInputTestChannel InputTestCh { get; set; }

        #region 开关量控件
        protected SwitchTestChannel SwitchTestCh { get; set; }

        protected ucSwitchChannelControl SwitchChannelControl { get; set; }

        protected SwitchTestChannel SecondSwitchTestCh { get; set; }

        protected ucSwitchChannelControl SecondSwitchChannelControl { get; set; }
        #endregion
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Detaches the running-point and stable handlers added in InitializeComponents and
            // drops the references to the input channel and the controls before the base cleans
            // up.
            if (disposing)
            {
                RunningInfo.RunningPoints.OnRunningPointChanged -= new RunningPointChangedHandle(RunningPoints_OnRunningPointChanged);

                TestInfoBar = null;
                InputTestCh = null;
                InputChannelControl = null;
                SwitchChannelControl = null;
                SecondSwitchChannelControl = null;
                if (RefChannel != null)
                {
                    RefChannel.OnStableChanged -= RefChannel_OnStableChanged;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls under TestForm. The switch and input controls share one top edge
        /// just below the info bar. The reference control goes under the input control, or under
        /// the info bar when there is no input channel. For example, with an info bar Bottom of 40,
        /// the input control sits at 40 and, being 220 tall, puts the reference control at 260.
        /// </summary>
        protected virtual void InitializeComponents()
        {
            TestInfoBar = new ucTestInfoBar();
            TestInfoBar.Location = new Point(0, 1);
            TestInfoBar.Visible = this.Visible;
            TestInfoBar.Parent = TestForm;
            TestInfoBar.RunningPointList = RunningInfo.RunningPoints;
            int top = TestInfoBar.Bottom;

            if (SwitchTestCh != null)
            {
                this.SwitchChannelControl = new ucSwitchChannelControl(this.SwitchTestCh);
                this.SwitchChannelControl.Location = new Point(0, top);
                this.SwitchChannelControl.Size = new Size(538, 220);
                // A switch control shows only when the view is visible and not in process-point
                // mode; the second switch control always starts hidden.
                this.SwitchChannelControl.Visible = !this.IsProcessPointTest && Visible;
                this.SwitchChannelControl.Parent = TestForm;
                // DUTName on each channel control is taken from the Name of the task's first
                // instrument.
                if (RunningInfo.Task.Instruments[0] != null)
                    this.SwitchChannelControl.DUTName = RunningInfo.Task.Instruments[0].Name;
            }

            if (SecondSwitchTestCh != null)
            {
                this.SecondSwitchChannelControl = new ucSwitchChannelControl(this.SecondSwitchTestCh);
                this.SecondSwitchChannelControl.Location = new Point(0, top);
                this.SecondSwitchChannelControl.Size = new Size(538, 220);
                this.SecondSwitchChannelControl.Visible = false;
                this.SecondSwitchChannelControl.Parent = TestForm;
                if (RunningInfo.Task.Instruments[0] != null)
                    this.SecondSwitchChannelControl.DUTName = RunningInfo.Task.Instruments[0].Name;
            }

            if (InputTestCh != null)
            {
                InputChannelControl = new ucManualInputIndicationChannelControl(InputTestCh);
                InputChannelControl.Location = new Point(0, top);
                InputChannelControl.Size = new Size(538, 220);
                InputChannelControl.Visible = IsProcessPointTest ? Visible : false;
                InputChannelControl.Parent = TestForm;
                if (RunningInfo.Task.Instruments[0] != null)
                    InputChannelControl.DUTName = RunningInfo.Task.Instruments[0].Name;

                // Removing before adding keeps one Tapped handler on the PV text box if this
                // method runs again.
                InputChannelControl.textPV.Tapped -= textPV_Tapped;
                InputChannelControl.textPV.Tapped += textPV_Tapped;

                // Bottom is read after Size is set, so it includes the 220 height.
                top = InputChannelControl.Bottom;
            }

            RefChannelControl = new ucRefChannelControl(RefChannel);
            RefChannelControl.Location = new Point(0, top);
            RefChannelControl.Size = new Size(538, 230);
            RefChannelControl.Visible = Visible;
            RefChannelControl.Parent = TestForm;
            RefChannel.OnStableChanged += RefChannel_OnStableChanged;

            RunningInfo.RunningPoints.OnRunningPointChanged += RunningPoints_OnRunningPointChanged;
        }

        /// <summary>
        /// Only in manual mode: on the UI thread, it opens numeric entry when the view is visible,
        /// the controller reports the target reached and the current point is a process point. It
        /// reacts to either stable value, because the decision rests on TargetArrived.
        /// </summary>
        void RefChannel_OnStableChanged(TestChannel testCh, bool stabled)
        {
            if (TestMethod != null && !TestMethod.IsAutoRunning)
            {
                UIHelper.UIThread(TestForm, new UIThreadDelegate(delegate
                {
                    if (Visible
                         && RefChannel.Controller.TargetArrived && RunningInfo.RunningPoints.Current is TProcessRunningPoint)
                    {
                        textPV_Tapped(null, EventArgs.Empty);
                    }
                }));
            }
        }

        void textPV_Tapped(object sender, EventArgs e)
        {
            TRunningPoint runningPoint = RunningInfo.RunningPoints.Current;
            string title = GetModelessNumericBoxTitle(runningPoint);

            // The box opens at (276, 1) with a title built from the current running point, and
            // shows the input channel's image with its current PV as the starting value.
            ModelessNumericBox.Show(276, 1, title, InputTestCh.Image, InputTestCh.PV, OnModelessNumericBoxPadEnterEventHandler);
        }

        /// <summary>
        /// Stores the entered value as the input channel's PV. In manual mode it then reads the
        /// current point and moves to the next one only when the reading reports stable; in auto
        /// mode only the PV changes.
        /// </summary>
        void OnModelessNumericBoxPadEnterEventHandler(double value)
        {
            InputTestCh.PV = value;
            if (TestMethod != null && !TestMethod.IsAutoRunning)
            {
                bool stable = TestMethod.ReadingCurrentTestPoint();
                if (stable) TestMethod.MoveToNextTestPoint();
            }
        }

        protected void RunningPoints_OnRunningPointChanged(DRADETO.Documenting.Runtime.TRunningPointList sender, DRADETO.Documenting.Runtime.TRunningPoint curPoint, DRADETO.Documenting.Runtime.TRunningPoint prePoint, DRADETO.Documenting.Runtime.RunningPointChangedType changedType)
        {
            // The update goes through UIHelper.UIThread on TestForm because it touches controls.
            UIHelper.UIThread(TestForm, new UIThreadDelegate(delegate
            {
                IsProcessPointTest = (curPoint is TProcessRunningPoint);
                if (!IsProcessPointTest)
                {
                    TContactRunningPoint contactRunningPoint = curPoint as TContactRunningPoint;
                    // A contact point with ProcessIndex 1 selects the second switch control; any
                    // other contact point, or a point of neither type such as null, selects the
                    // first.
                    IsFirstContact = (contactRunningPoint != null && contactRunningPoint.ProcessIndex == 1) ? false : true;
                }
                
                // While the view is hidden only the flags change; the Visible setter applies them
                // when it is shown again.
                if (Visible)
                {
                    if (IsProcessPointTest)
                    {
                        InputChannelControl.Visible = Visible;
                        SwitchChannelControl.Visible = false;
                        if (SecondSwitchChannelControl != null) SecondSwitchChannelControl.Visible = false;
                    }
                    else
                    {
                        InputChannelControl.Visible = false;
                        if (IsFirstContact)
                        {
                            SwitchChannelControl.Visible = Visible;
                            if (SecondSwitchChannelControl != null) SecondSwitchChannelControl.Visible = false;
                        }
                        else
                        {
                            SwitchChannelControl.Visible = false;
                            if (SecondSwitchChannelControl != null) SecondSwitchChannelControl.Visible = Visible;
                        }
                    }
                }
            }));
        }
    }
}
