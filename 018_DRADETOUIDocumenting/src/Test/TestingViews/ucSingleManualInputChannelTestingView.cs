/*
 * Builds a testing view for one manually entered device channel. The first time the view is shown,
 * it creates an info bar, an optional manual input control and a reference channel control, and
 * stacks them vertically on the test form. Tapping the input control's value text opens a modeless
 * numeric box. The number entered there becomes the channel's PV. When the test method is not
 * auto-running, the view then takes a reading and advances to the next test point if the reading
 * succeeds. The same numeric box also opens by itself when the reference channel's stability
 * changes while its controller reports the target arrived.
 */
using System;
using System.Drawing;

using SelreFen.Application.Core;
using SelreFen.Formulae;
using SelreFen.Resources;
using SelreFen.OS;

using DRADETO.UI.Documenting.Test.Channels;
using DRADETO.UI.Components;
using DRADETO.UI.Base;
using DRADETO.Core.Module;
using DRADETO.Documenting.Runtime;

namespace DRADETO.UI.Documenting.Test.TestingViews
{
    class ucSingleManualInputChannelTestingView : ucChannelTestingView
    {
        /// <summary>
        /// The controls are built lazily, on the first show only, and InitializeComponents runs
        /// after base.Visible has already been updated. Later toggles just pass the new visibility
        /// on to the child controls.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                if (base.Visible != value)
                {
                    base.Visible = value;

                    if (RefChannelControl == null && value)
                    {
                        InitializeComponents();
                    }

                    // RefChannelControl is the marker that the controls exist, because
                    // InitializeComponents creates it together with TestInfoBar. If the view is
                    // hidden before it was ever shown, nothing is touched. InputChannelControl can
                    // still be null when the device channel is not a manual input channel.
                    if (RefChannelControl != null)
                    {
                        TestInfoBar.Visible = base.Visible;
                        RefChannelControl.Visible = base.Visible;
                        if (InputChannelControl != null) InputChannelControl.Visible = base.Visible;
                    }
                }
            }
        }

        protected ucTestInfoBar TestInfoBar
        {
            get;
            set;
        }

        protected ucRefChannelControl RefChannelControl
        {
            get;
            set;
        }

        protected ucManualInputIndicationChannelControl InputChannelControl
        {
            get;
            set;
        }

        protected ManualInputTestChannel InputTestCh
        {
            get;
            set;
        }


        public ucSingleManualInputChannelTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel)
            : base(testForm, refChannel, uutChannel)
        {
            // The cast gives null for any other channel type. The input control is then never
            // created, and numeric entry is never offered.
            InputTestCh = uutChannel as ManualInputTestChannel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                TestInfoBar = null;
                InputTestCh = null;
                InputChannelControl = null;
                if (RefChannel != null)
                {
                    // Unsubscribing stops the reference channel from raising events into this
                    // disposed view.
                    RefChannel.OnStableChanged -= RefChannel_OnStableChanged;
                }
            }

            base.Dispose(disposing);
        }

        protected virtual void InitializeComponents()
        {
            TestInfoBar = new ucTestInfoBar();
            TestInfoBar.Location = new Point(0, 1);
            TestInfoBar.Visible = Visible;
            TestInfoBar.Parent = TestForm;
            TestInfoBar.RunningPointList = RunningInfo.RunningPoints;
            // top is the running y position, so each control goes directly below the previous one:
            // the info bar at y=1, then the 220-pixel input control, then the 230-pixel reference
            // control.
            int top = TestInfoBar.Bottom;

            if (InputTestCh != null)
            {
                InputChannelControl = new ucManualInputIndicationChannelControl(InputTestCh);
                InputChannelControl.Location = new Point(0, top);
                InputChannelControl.Size = new System.Drawing.Size(538, 220);
                InputChannelControl.Visible = Visible;
                InputChannelControl.Parent = TestForm;

                if (RunningInfo.Task.Instruments[0] != null) InputChannelControl.DUTName = RunningInfo.Task.Instruments[0].Name;
                // Removing the handler before adding it keeps it attached exactly once.
                InputChannelControl.textPV.Tapped -= textPV_Tapped;
                InputChannelControl.textPV.Tapped += textPV_Tapped;

                top = InputChannelControl.Bottom;
            }

            RefChannelControl = new ucRefChannelControl(RefChannel);
            RefChannelControl.Location = new Point(0, top);
            RefChannelControl.Size = new System.Drawing.Size(538, 230);
            RefChannelControl.Visible = Visible;
            RefChannelControl.Parent = TestForm;

            // Dispose removes this subscription again. The Visible guard means the subscription is
            // added only once.
            RefChannel.OnStableChanged += RefChannel_OnStableChanged;
        }

        /// <summary>
        /// The stabled argument is ignored. The work is marshalled onto the form's UI thread, and
        /// the numeric box opens only when the view is visible, a manual channel exists and the
        /// reference controller reports TargetArrived.
        /// </summary>
        private void RefChannel_OnStableChanged(TestChannel testCh, bool stabled)
        {
            if (TestMethod != null)
            {
                UIHelper.UIThread(TestForm, () =>
                {
                    if (Visible && InputTestCh != null && RefChannel.Controller.TargetArrived)
                    {
                        textPV_Tapped(null, EventArgs.Empty);
                    }
                });
            }
        }

        private void textPV_Tapped(object sender, EventArgs e)
        {
            TRunningPoint runningPoint = RunningInfo.RunningPoints.Current;
            string title = GetModelessNumericBoxTitle(runningPoint);

            // The box is placed at (276, 1), starts from the channel's current PV, and calls back
            // when the value is entered.
            ModelessNumericBox.Show(276, 1, title, InputTestCh.Image, InputTestCh.PV, OnModelessNumericBoxPadEnterEventHandler);
        }

        private void OnModelessNumericBoxPadEnterEventHandler(double value)
        {
            InputTestCh.PV = value;

            // In auto-running mode the value is only stored. In manual mode a successful reading
            // of the current point moves the test on to the next point.
            if (TestMethod != null && TestMethod.IsAutoRunning == false)
            {
                if (TestMethod.ReadingCurrentTestPoint())
                    TestMethod.MoveToNextTestPoint();
            }                
        }

    }
}
