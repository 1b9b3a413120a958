/*
 * Builds the test screen for a running task from its channel layout. The constructor first decides
 * whether one or two units are under test. It then picks the channel wrappers, the testing views
 * and the TestMethod that fit that layout. Last, it registers one state view per running state and
 * subscribes to state changes, so that each transition hides the previous state's view and shows
 * the new one. The testing views must be built before the state views, and the handler must be
 * attached before State is set to Ready.
 */
using System.Windows.Forms;
using System.ComponentModel;
using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Documenting.Runtime;
using DRADETO.Documenting.Types;
using DRADETO.Documenting.Instruments;
using DRADETO.Module.Electric;
using DRADETO.UI.Documenting.Test.StateViews;
using DRADETO.UI.Documenting.Test.TestingViews;
using DRADETO.UI.Documenting.Test.Channels;
using DRADETO.UI.Documenting.Test.Methods;
using DRADETO.Resources;
using SelreFen.OS;

namespace DRADETO.UI.Documenting.Test
{
    /// <summary>
    /// 典型试验界面
    /// </summary>
    public class TypicalTestForm : TestForm
    {
        /// <summary>
        /// Holds the components created in InitializeComponent, so that Dispose can release them
        /// together.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// 清理正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }

        private bool _IsSingleUUT = true;
        public bool IsSingleUUT
        {
            get { return _IsSingleUUT; }
            private set { _IsSingleUUT = value; }
        }
        public TypicalTestForm(string title, TRunningInfo runningInfo)
            : base(runningInfo)
        {
            InitializeComponent();
            // Only exactly one instrument counts as a single unit. Zero or several instruments
            // take the two-unit branch, which reads IndicatingChannels[1].
            IsSingleUUT = RunningInfo.Task.InstrumentsCount == 1;

            InitializeTestingViewAndMethods();
            InitializeStateViews();
        }

        #region 模式&状态初始化

        /// <summary>
        /// The channel types decide the layout. A manual input channel is paired with the first
        /// result point list and an electrical channel is wrapped directly. Any other type leaves
        /// testingChannel null.
        /// </summary>
        protected virtual void InitializeTestingViewAndMethods()
        {
            // With no indicating channels, nothing is built: no testing views, and TestMethod
            // keeps whatever value it already has.
            if (RunningInfo.IndicatingChannels == null) return;

            RefTestChannel refTChannel = new RefTestChannel(RunningInfo);

            TestChannel testingChannel = null;
            BaseChannel baseChannel = RunningInfo.IndicatingChannels[0];
            if (baseChannel is ManualInputChannel)
            {
                ManualInputChannel channel = baseChannel as ManualInputChannel;
                channel.Image = ImagesManager.Ch_First_Item;
                testingChannel = new ManualInputTestChannel(RunningInfo, channel) { RunningProcessResultPointList = RunningInfo.FirstRunningResultPointList };
            }
            else if (baseChannel is ElectricalChannel)
                testingChannel = new ElectricTestChannel(RunningInfo, baseChannel as ElectricalChannel);

            ucChannelTestingView channelView = null;
            ucTableTestingView channelDataView = null;
            if (IsSingleUUT)
            {
                // This needs exactly two channels, the first manual and the second electrical. For
                // example, a manual reading plus an electrical signal from one unit gets the
                // two-channel single-unit views.
                if (RunningInfo.IndicatingChannels.Length == 2 &&
                   testingChannel is ManualInputTestChannel &&
                   RunningInfo.IndicatingChannels[1] is ElectricalChannel)
                {
                    #region 单个设备二个参考通道
                    TestChannel twoTestingChannel = new ElectricTestChannel(RunningInfo, RunningInfo.IndicatingChannels[1] as ElectricalChannel);
                    channelView = new ucOneUUTWithTwoChannelTestingView(this, refTChannel, testingChannel, twoTestingChannel);
                    channelDataView = new ucOneUUTWithTwoTableTestingView(this, refTChannel, testingChannel, twoTestingChannel);
                    TestMethod = new SingleUUTWithTwoChannelTestMethod(this, RunningInfo, refTChannel, testingChannel, twoTestingChannel);
                    #endregion
                }
                else if (testingChannel is ManualInputTestChannel
                    && RunningInfo.IsContactExist)
                {
                    #region 单个设备的一个跳点&一个参考通道
                    // The first switch channel comes from ContactPoints[0]. A second one is built
                    // only when a non-null second contact point exists. Otherwise sw2Channel stays
                    // null, and the views receive null for it.
                    SwitchTestChannel swChannel = new SwitchTestChannel(RunningInfo, RunningInfo.ContactPoints[0].SWChannel as SwitchChannel);
                    SwitchTestChannel sw2Channel = null;
                    if (RunningInfo.ContactPoints.Count > 1 &&
                        RunningInfo.ContactPoints[1] != null)
                        sw2Channel = new SwitchTestChannel(RunningInfo, RunningInfo.ContactPoints[1].SWChannel as SwitchChannel);
                    channelView = new ucMixtureManualInputAndContactChannelTestingView(this, refTChannel, testingChannel, swChannel, sw2Channel);
                    channelDataView = new ucMixtureManualInputAndContactTableTestingView(this, refTChannel, testingChannel, swChannel, sw2Channel);
                    TestMethod = new SingleUUTWithContactTestMethod(this, RunningInfo, refTChannel, testingChannel);
                    #endregion
                }
                else
                {
                    #region 单个设备的一个参考通道
                    TestMethod = new SingleUUTTestMethod(this, RunningInfo, refTChannel, testingChannel);
                    if (testingChannel is ElectricTestChannel)
                    {
                        channelView = new ucSingleElecticChannelTestingView(this, refTChannel, testingChannel);
                        // The count check keeps Instruments[0] from being read on an empty list. A
                        // transmitter instrument gets its own table view, and every other
                        // electrical case gets the plain single table.
                        if (RunningInfo.Task.InstrumentsCount > 0 && RunningInfo.Task.Instruments[0] is TransmitterInstrument)
                            channelDataView = new ucTransmitterTableTestingView(this, refTChannel, testingChannel);
                        else
                            channelDataView = new ucSingleTableTestingView(this, refTChannel, testingChannel);
                    }
                    else
                    {
                        channelView = new ucSingleManualInputChannelTestingView(this, refTChannel, testingChannel);
                        channelDataView = new ucSingleManualInputTableTestingView(this, refTChannel, testingChannel);
                    }
                    #endregion
                }
            }
            else
            {
                TestChannel twoTestingChannel = null;
                // The second unit's channel is built in the same way as the first, but manual
                // input uses the second image and SecondRunningResultPointList, so the two units'
                // results stay apart.
                BaseChannel twoBaseChannel = RunningInfo.IndicatingChannels[1];
                if (twoBaseChannel is ManualInputChannel)
                {
                    ManualInputChannel channel = twoBaseChannel as ManualInputChannel;
                    channel.Image = ImagesManager.Ch_Second_Item;
                    twoTestingChannel = new ManualInputTestChannel(RunningInfo, channel) { RunningProcessResultPointList = RunningInfo.SecondRunningResultPointList };
                }
                else if (twoBaseChannel is ElectricalChannel)
                    twoTestingChannel = new ElectricTestChannel(RunningInfo, twoBaseChannel as ElectricalChannel);
                TestMethod = new TwoUUTTestMethod(this, RunningInfo, refTChannel, testingChannel, twoTestingChannel);

                // Only matching pairs get views. A mixed pair, such as electrical plus manual,
                // leaves both views null, so TestingViewList gets no entries and
                // CurrentTestingView ends up null.
                if (testingChannel is ElectricTestChannel && twoTestingChannel is ElectricTestChannel)
                {
                    channelView = new ucTwoChannelTestingView(this, refTChannel, testingChannel, twoTestingChannel);
                    channelDataView = new ucTwoTableTestingView(this, refTChannel, testingChannel, twoTestingChannel);
                }
                else if (testingChannel is ManualInputTestChannel && twoTestingChannel is ManualInputTestChannel)
                {
                    channelView = new ucTwoManualInputChannelTestingView(this, refTChannel, testingChannel, twoTestingChannel);
                    channelDataView = new ucTwoManualInputTableTestingView(this, refTChannel, testingChannel, twoTestingChannel);
                }
            }

            // The channel view is added before the table view, so it sits first in the list. It
            // also becomes the view shown at start.
            if (channelView != null)
                TestingViewList.Add(channelView);

            if (channelDataView != null)
                TestingViewList.Add(channelDataView);

            CurrentTestingView = channelView;
        }

        protected virtual void InitializeStateViews()
        {
            bool isSingleUUT = RunningInfo.IsSingleUUT;
            bool isManualController = true;
            // Each TRunningState gets its own view, keyed in StateViews. isManualController is
            // always true here, so the Ready view is always built for a manual controller.
            StateViews[TRunningState.Ready] = new ReadyTestStateView(this, isManualController);
            StateViews[TRunningState.ManualRunning] = new ManualRunningTestStateView(this);
            StateViews[TRunningState.ManualPause] = new ManualPauseTestStateView(this);
            StateViews[TRunningState.AutoRunning] = new AutoRunningTestStateView(this);
            StateViews[TRunningState.AutoPause] = new AutoPauseTestStateView(this);
            StateViews[TRunningState.Finished] = new FinishedTestStateView(this);

            // The handler is attached before State is set, so it can react to the move into Ready
            // and show the Ready view at start.
            RunningInfo.OnRunningStateChanged += new RunningStateChangedHandle(TypicalTest_OnRunningStateChanged);
            RunningInfo.State = TRunningState.Ready;
        }

        void TypicalTest_OnRunningStateChanged(object sender, TRunningState state, TRunningState preState)
        {
            // The hide and show run through UIHelper.UIThread with layout suspended. This way both
            // visibility changes are laid out in a single pass.
            UIHelper.UIThread(this, () =>
            {
                this.SuspendLayout();

                // The ContainsKey checks skip any state that has no registered view, so no lookup
                // is made for a missing key.
                if (StateViews.ContainsKey(preState))
                    StateViews[preState].Hide();
                if (StateViews.ContainsKey(state))
                    StateViews[state].Show();

                this.ResumeLayout();
            });
        }

        #endregion
    }
}
