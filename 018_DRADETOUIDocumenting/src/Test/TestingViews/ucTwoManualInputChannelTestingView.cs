/*
 * Extends the single manual-input view with a second manually entered device channel. Its own
 * layout stacks the info bar, two input controls and the reference control, each control 150
 * pixels high. While the view is visible, it follows running-point changes and shows each input
 * control only when the current composite point has a point for that device. Entering a value for
 * the first channel only stores it. Entering a value for the second channel stores it and, when
 * the test is not auto-running, takes a reading and advances. This layout does not subscribe to
 * the reference channel's stability event, so the numeric box never opens by itself here.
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
    class ucTwoManualInputChannelTestingView : ucSingleManualInputChannelTestingView
    {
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
                    // The base setter runs first and builds the controls on the first show through
                    // the overridden InitializeComponents. SeondInputChannelControl therefore
                    // exists, if its channel does, before its visibility is set.
                    base.Visible = value;
                    if (SeondInputChannelControl != null)
                    {
                        SeondInputChannelControl.Visible = base.Visible;
                    }

                    if (base.Visible == true)
                    {
                        // The handler is removed before it is added, so repeated shows never
                        // attach it twice. It is then called once directly, so the visibility of
                        // both controls matches the current point at once, overriding what the
                        // base setter applied.
                        this.RunningInfo.RunningPoints.OnRunningPointChanged -= RunningPoints_OnRunningPointChanged;
                        this.RunningInfo.RunningPoints.OnRunningPointChanged += RunningPoints_OnRunningPointChanged;

                        RunningPoints_OnRunningPointChanged(this.RunningInfo.RunningPoints, this.RunningInfo.RunningPoints.Current, null, RunningPointChangedType.Test);
                    }
                }
            }
        }

        protected ucManualInputIndicationChannelControl SeondInputChannelControl
        {
            get;
            private set;
        }

        protected ManualInputTestChannel SecondInputTestChannel
        {
            get;
            private set;
        }


        public ucTwoManualInputChannelTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel, TestChannel secondUUTChannel)
            : base(testForm, refChannel, uutChannel)
        {
            // The cast gives null for any other channel type. In that case the second input
            // control is never created.
            SecondInputTestChannel = secondUUTChannel as ManualInputTestChannel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The running-point subscription made in Visible is removed here. The base class
                // then removes the reference channel subscription.
                this.RunningInfo.RunningPoints.OnRunningPointChanged -= RunningPoints_OnRunningPointChanged;
                SeondInputChannelControl = null;
                SecondInputTestChannel = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// This replaces the base layout completely, so base.InitializeComponents is never called
        /// and RefChannel.OnStableChanged is not subscribed. Starting at y=1 under the info bar,
        /// each 150-pixel control is placed where the previous one ends.
        /// </summary>
        protected override void InitializeComponents()
        {
            TestInfoBar = new ucTestInfoBar();
            TestInfoBar.Location = new Point(0, 1);
            TestInfoBar.Visible = Visible;
            TestInfoBar.Parent = TestForm;
            TestInfoBar.RunningPointList = RunningInfo.RunningPoints;
            int top = TestInfoBar.Bottom;

            if (InputTestCh != null)
            {
                InputChannelControl = new ucManualInputIndicationChannelControl(InputTestCh);
                InputChannelControl.Location = new Point(0, top);
                InputChannelControl.Size = new System.Drawing.Size(538, 150);
                InputChannelControl.Visible = Visible;
                InputChannelControl.Parent = TestForm;
                // Instrument 0 names the first channel and instrument 1 names the second, in the
                // same order as the channels.
                if (RunningInfo.Task.Instruments[0] != null) InputChannelControl.DUTName = RunningInfo.Task.Instruments[0].Name;
                top = InputChannelControl.Bottom;
                InputChannelControl.textPV.Tapped -= firstTextPV_Tapped;
                InputChannelControl.textPV.Tapped += firstTextPV_Tapped;
            }

            if (SecondInputTestChannel != null)
            {
                SeondInputChannelControl = new ucManualInputIndicationChannelControl(SecondInputTestChannel);
                SeondInputChannelControl.Location = new Point(0, top);
                SeondInputChannelControl.Size = new System.Drawing.Size(538, 150);
                SeondInputChannelControl.Visible = Visible;
                SeondInputChannelControl.Parent = TestForm;
                if (RunningInfo.Task.Instruments[1] != null) SeondInputChannelControl.DUTName = RunningInfo.Task.Instruments[1].Name;
                top = SeondInputChannelControl.Bottom;
                SeondInputChannelControl.textPV.Tapped -= secondTextPV_Tapped;
                SeondInputChannelControl.textPV.Tapped += secondTextPV_Tapped;
            }

            RefChannelControl = new ucRefChannelControl(RefChannel);
            RefChannelControl.Location = new Point(0, top);
            RefChannelControl.Size = new System.Drawing.Size(538, 150);
            RefChannelControl.Visible = Visible;
            RefChannelControl.Parent = TestForm;
        }

        /// <summary>
        /// Runs on the form's UI thread. Points that are not composite points leave both controls
        /// as they are. A composite point hides the input control of any device it has no point
        /// for.
        /// </summary>
        private void RunningPoints_OnRunningPointChanged(TRunningPointList sender, TRunningPoint curPoint, TRunningPoint prePoint, RunningPointChangedType changedType)
        {
            UIHelper.UIThread(TestForm, () => 
                { 
                    if(Visible)
                    {
                        TCompositionRunningPoint compositPoint = curPoint as TCompositionRunningPoint;
                        if(compositPoint != null)
                        {
                            InputChannelControl.Visible = compositPoint.FirstDevicePoint != null;
                            SeondInputChannelControl.Visible = compositPoint.SecondDevicePoint != null;
                        }
                    }
                }
            );
        }

        /// <summary>
        /// Opens the same numeric box as the base view, but its callback only stores the value, so
        /// the second entry completes the point.
        /// </summary>
        private void firstTextPV_Tapped(object sender, EventArgs e)
        {
            TRunningPoint runningPoint = RunningInfo.RunningPoints.Current;
            string title = GetModelessNumericBoxTitle(runningPoint);

            ModelessNumericBox.Show(276, 1, title, InputTestCh.Image, InputTestCh.PV, OnModelessNumericBoxPadEnterEventHandler);
        }

        /// <summary>
        /// The value is stored without reading or advancing, because that happens after the second
        /// channel's entry.
        /// </summary>
        private void OnModelessNumericBoxPadEnterEventHandler(double value)
        {
            InputTestCh.PV = value;
        }

        private void secondTextPV_Tapped(object sender, EventArgs e)
        {
            TRunningPoint runningPoint = RunningInfo.RunningPoints.Current;
            string title = GetModelessNumericBoxTitle(runningPoint);

            // The box opens at the same position as the first channel's box and starts from the
            // second channel's current PV.
            ModelessNumericBox.Show(276, 1, title, SecondInputTestChannel.Image, SecondInputTestChannel.PV, OnSecondModelessNumericBoxPadEnterEventHandler);
        }

        private void OnSecondModelessNumericBoxPadEnterEventHandler(double value)
        {
            SecondInputTestChannel.PV = value;

            // Only in manual mode: a successful reading of the current point moves the test on to
            // the next point.
            if (TestMethod != null && TestMethod.IsAutoRunning == false)
            {
                if (TestMethod.ReadingCurrentTestPoint())
                    TestMethod.MoveToNextTestPoint();
            }
        }

    }
}
