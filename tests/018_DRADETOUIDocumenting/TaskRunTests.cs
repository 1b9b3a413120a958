using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using DRADETO.Core.Module;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Runtime;
using DRADETO.Documenting.Tasks;
using DRADETO.Documenting.Types;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.UI.Components;
using DRADETO.UI.Documenting.Test;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Comm.Core;
using Tests.Windows;
using Xunit;
using Block = DRADETO.Module.Controller.Controller;

namespace Tests.DocumentingScreens
{
    /// <summary>
    /// Runs in the controller tests' collection: the run drives the one controller on its board
    /// stand-in.
    /// </summary>
    [Collection("Test collection for Tests.Controller.ControllerTests")]
    public class TaskRunTests
    {
        private static ucButton Key(Form form, string name)
        {
            return Finger.FindAll<ucButton>(form).Find(b => b.Name == name);
        }

        /// <summary>
        /// Takes the reading at the current point with the thermometer reading the block plus the
        /// offset, once the block is at the point's set value.
        /// </summary>
        private static void ReadAt(TypicalTestForm form, ManualInputChannel thermometer, double setValue, double offset)
        {
            Assert.True(Finger.WaitFor(() => Math.Abs(Block.Entity.PV - setValue) < 0.2, 30));
            Assert.True(Finger.WaitFor(() => Math.Abs(Block.Entity.PV - setValue) < 0.05, 5));
            thermometer.SetPVValue(Math.Round(Block.Entity.PV + offset, 2));
            Finger.Tap(Key(form, "btnF6"));
        }

        /// <summary>
        /// Starts the controller on the block stand-in the controller tests put on its port (the
        /// port is opened again in case another stand-in was on it when it was first opened).
        /// </summary>
        private static void StartBlock()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Tests.Controller.ControllerTests).TypeHandle);
            Block.CommClient.Close();
            Assert.True(Block.CommClient.Connect());
        }

        /// <summary>
        /// A thermometer read by hand, 0..100 °C, tolerance ± 0.5 °C, tested at 40 and 60 °C once
        /// each, the set points reached when the block arrives (no dwell).
        /// </summary>
        private static TRunningInfo NewRun(ManualInputChannel thermometer)
        {
            TRange range = new TRange(IOType.Temperature, new TValue(0.01, 2), 0, 100, TemperatureUnit.C);
            TErrorDataInfo tolerance = new TErrorDataInfo(InstrumentCategory.SurfaceThermometer, ErrorSegmentMethod.Simple, ErrorMode.Absolute,
                null, new[] { "± 0.5 °C" }, new[] { "± 0.5 °C" }, ErrorType.Normal, null);
            TInstrument instrument = new SurfaceInstrument(InstrumentCategory.SurfaceThermometer, "ST1", "SN1", "Lab", "QA", "",
                CreationFlag.None, range, "0.5", tolerance, DateTime.Now, DateTime.Now, 1, 0.01);
            List<TPoint> setpoints = new List<TPoint> { new TPoint(Guid.NewGuid(), true, new TValue(40, 1)), new TPoint(Guid.NewGuid(), true, new TValue(60, 1)) };
            TProcessTestSettings process = new TProcessTestSettings(ProcessMode.NUp, 1, 0, 1, 0, setpoints);
            TStandardSettings standard = new TStandardSettings(0, 0.05f, 0, 0.1f, 1200f, true, 0.05f, 0);
            TTask task = new TTask("Run", "", new TTestInfo(process, standard), new List<TInstrument> { instrument });
            TRunningPointList points = new TRunningPointList(setpoints, ProcessMode.NUp, 1, 0, 1, 0, 0, 100);
            return new TRunningInfo(null, StabilityCriteria.Reference, task, points, Block.Entity, new BaseChannel[] { thermometer });
        }

        private static void ClearResultCache()
        {
            // A run leaves its results in the cache for continuing; nothing is to be continued.
            string cache = System.IO.Path.Combine(System.IO.Path.Combine(DRADETO.Core.FilePath.Profiles, "task"), "cache");
            if (System.IO.Directory.Exists(cache))
                System.IO.Directory.Delete(cache, true);
        }

        [Fact]
        public void TaskRunOverTwoPointsJudgesEachPoint()
        {
            StartBlock();
            Assert.True(Block.IsControllerInitializedOk);

            ManualInputChannel thermometer = new ManualInputChannel("ST1", TemperatureUnit.C, 0, 100, 6, 2);
            TRunningInfo runningInfo = NewRun(thermometer);
            TRunningPointList points = runningInfo.RunningPoints;

            using (TypicalTestForm form = new TypicalTestForm("Run", runningInfo))
            {
                form.Show();
                Assert.Equal(TRunningState.Ready, runningInfo.State);

                // Start stepping by hand: the block goes to 40 °C.
                Finger.Tap(Key(form, "btnF5"));
                Assert.Equal(TRunningState.ManualRunning, runningInfo.State);

                ReadAt(form, thermometer, 40, 0.2);
                Assert.Same(points[1], points.Current);
                ReadAt(form, thermometer, 60, 1.5);

                Assert.True(Finger.WaitFor(() => runningInfo.State == TRunningState.Finished, 5));
                TRunningProcessResultPointList results = runningInfo.FirstRunningResultPointList;
                Assert.True(results[(TProcessRunningPoint)points[0]].ErrorResult.IsPassed);
                Assert.False(results[(TProcessRunningPoint)points[1]].ErrorResult.IsPassed);
                Assert.Equal(1.5, results[(TProcessRunningPoint)points[1]].ErrorResult.Error.Value, 2);
                Assert.True(Key(form, "btnF6").Visible);
                // The block's polling shows each reading on the screen's thread, which is not
                // taking calls now; the screen closing must not leave the polling waiting.
                Thread.Sleep(600);
                form.Close();
            }
            ClearResultCache();
            Assert.True(Block.Entity.SetTargetValue(50));
            Tests.Controller.ControllerTests.WaitFor(() => Block.Entity.PV <= 55, 10);
            Assert.InRange(Block.Entity.PV, 45, 55);
        }

        [Fact]
        public void AutomaticRunReadsEachPointOnceTheBlockArrives()
        {
            StartBlock();
            ManualInputChannel thermometer = new ManualInputChannel("ST1", TemperatureUnit.C, 0, 100, 6, 2);
            TRunningInfo runningInfo = NewRun(thermometer);
            TRunningPointList points = runningInfo.RunningPoints;

            using (TypicalTestForm form = new TypicalTestForm("Run", runningInfo))
            {
                // The thermometer shows each set value, except 1.5 °C too high at 60 °C.
                points.OnRunningPointChanged += (sender, current, previous, type) =>
                {
                    if (current == points[1]) thermometer.SetPVValue(61.5);
                };
                form.Show();
                Finger.Tap(Key(form, "btnF6"));
                Assert.Equal(TRunningState.AutoRunning, runningInfo.State);

                Assert.True(Finger.WaitFor(() => runningInfo.State == TRunningState.Finished, 60));
                TRunningProcessResultPointList results = runningInfo.FirstRunningResultPointList;
                TRunningProcessResultPoint first = results[(TProcessRunningPoint)points[0]];
                TRunningProcessResultPoint second = results[(TProcessRunningPoint)points[1]];
                Assert.True(first.ErrorResult.IsPassed);
                Assert.Equal(40.0, first.ProcessResultPoint.InputValue.Value, 0);
                Assert.False(second.ErrorResult.IsPassed);
                Assert.Equal(61.5, second.ProcessResultPoint.OutputValue.Value, 2);
                form.Close();
            }
            ClearResultCache();
        }

        private static ControlCommands _switchBlock;

        /// <summary>
        /// A switch on CH2 (the electrical board stand-in's, open above 100 °C of its own block),
        /// tested once between 40 and 60 °C at 1 °C/s; the switch starts closed.
        /// </summary>
        private static TRunningInfo NewSwitchRun()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Tests.Electric.ElectricityTests).TypeHandle);
            if (_switchBlock == null)
            {
                iSerialCommClient client = new iSerialCommClient("TEST-EB-BLOCK");
                client.Connect();
                _switchBlock = new ControlCommands(client, 0);
            }
            Assert.True(Electricity.Entity.LoadChannels(Electricity.Entity.CHA, null, ElectricalChannel.CHB_Switch, null));
            SetSwitch(false);
            TRange range = new TRange(IOType.Temperature, new TValue(0.1, 1), 0, 100, TemperatureUnit.C);
            TErrorDataInfo tolerance = new TErrorDataInfo(InstrumentCategory.Switch, ErrorSegmentMethod.Simple, ErrorMode.Absolute,
                null, new[] { "± 3 °C" }, new[] { "± 3 °C" }, ErrorType.Normal, null);
            SwitchInstrument sw = new SwitchInstrument(InstrumentCategory.Switch, "SW1", "SN1", "Lab", "QA", "", CreationFlag.None,
                range, "0.5", 50, 3, tolerance, SwitchType.NO, 40, 60, DRADETO.Module.Electric.Enums.SwitchCategory.Switch, 0, 0, 0.1);
            TTask task = new TTask("Switch", "", new TTestInfo(new TProcessTestSettings(ProcessMode.NUp, 1, 0, 1, 1, null),
                new TStandardSettings(0, 0.05f, 0, 0.1f, 60f, true, 0.05f, 0)), new List<TInstrument> { sw });
            TContactRunningPoint point = new TContactRunningPoint(Guid.NewGuid(), new TValue(50, 1), 40, 60, 60);
            TRunningPointList points = new TRunningPointList(point, SwitchType.NO, ElectricalChannel.CHB_Switch, sw.ErrorInfo, 0, 100);
            return new TRunningInfo(null, StabilityCriteria.Reference, task, points, Block.Entity, null);
        }

        /// <summary>
        /// Opens or closes the switch (its block to 120 or 80 °C) and waits until CH2 reads so.
        /// </summary>
        private static void SetSwitch(bool open)
        {
            Assert.True(_switchBlock.SetControlParams(new AutoControlParams(ControlStatus.Control, open ? 120f : 80f, 0f, 0f)));
            Assert.True(Finger.WaitFor(() => ElectricalChannel.CHB_Switch.PV == (open ? 1 : 0), 5));
        }

        private static void EndSwitchRun()
        {
            _switchBlock.SetControlParams(new AutoControlParams(ControlStatus.Control, 150f, 0f, 0f));
            Electricity.Entity.LoadChannels(Electricity.Entity.CHA, null, ElectricalChannel.CHB_None, null);
        }

        /// <summary>
        /// Sets the block at the set value (as the user does) and waits until it is there.
        /// </summary>
        private static void BlockTo(double setValue)
        {
            Assert.True(Block.Entity.SetTargetValue(setValue));
            Assert.True(Finger.WaitFor(() => Block.Entity.TargetArrived && Block.Entity.TargetValue == setValue, 10));
        }

        /// <summary>
        /// Starts the switch run with the block at 41 °C and waits until it ramps up from 40 °C.
        /// </summary>
        private static void StartSwitchRun(SwitchTestForm form)
        {
            form.Show();
            BlockTo(41);
            Finger.Tap(Key(form, "btnF6"));
            Assert.True(Finger.WaitFor(() => Block.Entity.TargetValue == 60, 10));
        }

        /// <summary>
        /// Starts a switch run, ends it with the taps, then sets the block as the user does: the
        /// ended run must not take the block over when it arrives.
        /// </summary>
        private static void AssertBlockIsLeftToTheUserAfter(Action<SwitchTestForm, TRunningInfo> end)
        {
            StartBlock();
            TRunningInfo run = NewSwitchRun();
            try
            {
                using (SwitchTestForm form = new SwitchTestForm("Switch", run))
                {
                    StartSwitchRun(form);
                    end(form, run);
                }
                BlockTo(42);
                Assert.False(Finger.WaitFor(() => Block.Entity.TargetValue != 42, 2));
            }
            finally
            {
                EndSwitchRun();
            }
        }

        [Fact]
        public void SwitchRunLeftWhileRunningStopsTheBlockAndLeavesItToTheUser()
        {
            AssertBlockIsLeftToTheUserAfter((form, run) =>
            {
                using (Finger.WhenOpens<IMessageBox>(box => Finger.Tap(box.Controls["btnOK"])))
                    Finger.Tap(Key(form, "btnF1"));
                Assert.False(Block.Entity.IsControlling);
            });
        }

        [Fact]
        public void StoppedSwitchRunLeavesTheBlockToTheUser()
        {
            AssertBlockIsLeftToTheUserAfter((form, run) =>
            {
                Finger.Tap(Key(form, "btnF6"));
                Assert.Equal(TRunningState.Finished, run.State);
            });
        }

        [Fact]
        public void RestartedSwitchRunRecordsNoActionWhileTheBlockGoesBackToTheLowerSetpoint()
        {
            StartBlock();
            TRunningInfo run = NewSwitchRun();
            try
            {
                using (SwitchTestForm form = new SwitchTestForm("Switch", run))
                {
                    StartSwitchRun(form);
                    Assert.True(Finger.WaitFor(() => Block.Entity.PV > 45, 10));
                    Finger.Tap(Key(form, "btnF6"));
                    Finger.Tap(Key(form, "btnF5"));
                    // Started again, the block goes down to 40 °C first; the switch opens meanwhile.
                    Finger.Tap(Key(form, "btnF6"));
                    SetSwitch(true);
                    Assert.False(Finger.WaitFor(() => run.ContactRunningResultPointListArray[0].ActualRunningResultPointCount > 0, 2));
                    Assert.True(Finger.WaitFor(() => Block.Entity.TargetValue == 60, 10));
                    Finger.Tap(Key(form, "btnF6"));
                }
            }
            finally
            {
                EndSwitchRun();
            }
        }

        [Fact]
        public void SwitchRunSavedOnLeavingClosesAsSaved()
        {
            StartBlock();
            TRunningInfo run = NewSwitchRun();
            System.Windows.Forms.Timer answering = null;
            try
            {
                using (SwitchTestForm form = new SwitchTestForm("Switch", run))
                {
                    StartSwitchRun(form);
                    SetSwitch(true);
                    Assert.True(Finger.WaitFor(() => run.ContactRunningResultPointListArray[0].ActualRunningResultPointCount == 1, 5));
                    // Answers OK to leaving and to saving, then saves on the save screen.
                    answering = Finger.Answering(f => !f.Visible ? null
                        : f is IMessageBox ? f.Controls["btnOK"]
                        : f is SaveInfoForm ? Finger.FindAll<ucToolBar>(f)[0].BottomButton : null);
                    Finger.Tap(Key(form, "btnF1"));
                    Assert.Equal(DialogResult.OK, form.DialogResult);
                }
            }
            finally
            {
                if (answering != null) answering.Dispose();
                EndSwitchRun();
                ClearResultCache();
            }
        }
    }
}