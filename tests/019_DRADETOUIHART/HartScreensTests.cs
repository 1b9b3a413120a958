using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HART.Common;
using DRADETO.FieldBus.HART.DataLink;
using DRADETO.FieldBus.HART.Device;
using DRADETO.FieldBus.HARTDD.Parser.Common;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.UI.HART;
using DRADETO.UI.HART.Service;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.OS.Async;
using Tests.Windows;
using Xunit;

namespace Tests.HART
{
    // The SCPI tests drive the same electrical board; they run one after the other with these.
    [Collection("SCPI remote")]
    public class HartScreensTests
    {
        /// <summary>
        /// A CH1 (or the given group's) HART channel talking through the electrical board stand-in
        /// (with its simulated transmitter at polling address 0), connected through the search screen.
        /// </summary>
        private static ElectricalHartChannel Connected()
        {
            return ConnectedIn(ChannelGroup.CHA);
        }

        private static ElectricalHartChannel ConnectedIn(ChannelGroup group)
        {
            // The electrical module's tests put the board stand-in on the module's port and start
            // the module; that one start serves these tests too.
            RuntimeHelpers.RunClassConstructor(typeof(Tests.Electric.ElectricityTests).TypeHandle);
            Assert.True(Electricity.IsElectricityInitializedOk);

            ElectricalHartChannel channel = new ElectricalHartChannel(group);
            // Silent addresses are given up after one short try, so the search of 0-15 is quick; a
            // search that a busy machine's link misses is done again, as the screen's search button
            // does, and the device is then talked to with the channel's own retries.
            CPPIDataLink link = (CPPIDataLink)channel.HART.DataLink;
            int retries = link.DLinkParam.Retries, responseRetries = link.DLinkParam.ResponseRetries;
            link.DLinkParam.Retries = 1;
            link.DLinkParam.ResponseRetries = 2;
            using (PollingForm form = new PollingForm(channel))
            {
                Assert.True(Finger.WaitFor(() => { form.Search(); return form.Devices.Count > 0; }, 60));
                link.DLinkParam.Retries = retries;
                link.DLinkParam.ResponseRetries = responseRetries;
                HartUniversalDevice device = Assert.Single(form.Devices);
                Assert.Equal(0, device.PollingAddress);
                Assert.True(form.Connect(device));
            }
            return channel;
        }

        [Fact]
        public void SearchFindsTheTransmitterAndConnectsIt()
        {
            ElectricalHartChannel channel = Connected();
            Assert.True(channel.IsHartConnected);
            Assert.Equal(0x11C8, channel.HART.OnlineHartDDDevice.DeviceType);
        }

        [Fact]
        public void TheScreensMenusComeFromTheDeviceDescription()
        {
            HartDDDevice device = Connected().HART.OnlineHartDDDevice;
            HartMenu process = HartMenu.FindChildMenu("ProcessMenu", device.Menu);
            Assert.Equal(new[] { "PV", "PVAO", "PercentOfRange", "SV", "TV", "FV" }, process.ChildMenuList.ConvertAll(m => m.Name));
            Assert.Same(device.FindParam("PVAO"), process.ChildMenuList[1].Tag);
            Assert.NotNull(HartMenu.FindChildMenu("SensorMenu", HartMenu.FindChildMenu("SetupMenu", device.Menu)));
            Assert.NotEmpty(HartMenu.FindChildMenu("SensorTrim", device.Menu).ChildMenuList);
        }

        [Fact]
        public void ATagWrittenThroughTheSetupScreenIsReadBack()
        {
            ElectricalHartChannel channel = Connected();
            HartDDDevice device = channel.HART.OnlineHartDDDevice;
            Param tag = device.FindParam("Tag");
            MethodInfo write = typeof(ItemList).GetMethod("SetParamValue", BindingFlags.NonPublic | BindingFlags.Instance);
            using (ItemList list = new ItemList(HartMenu.FindChildMenu("SetupMenu", device.Menu), channel))
            {
                try
                {
                    // What the keypad's OK sends: the edited copy of the parameter.
                    Assert.True((bool)write.Invoke(list, new object[] { tag.Clone(), "TT-202" }));
                    Assert.True(device.SendCommand(tag.ReadCommand).IsNoError);
                    Assert.Equal("TT-202", tag.ToString().Trim());
                }
                finally
                {
                    write.Invoke(list, new object[] { tag.Clone(), "TT-101" });
                    ISplashingBox.CloseBox();
                    // The screen's reads of its other rows are stopped, as its closing does.
                    AsyncHartWorker.Entity.ClearList();
                }
            }
        }

        [Fact]
        public void APVUnitWrittenThroughTheSetupScreenHasTheRangeReadInIt()
        {
            ElectricalHartChannel channel = Connected();
            HartDDDevice device = channel.HART.OnlineHartDDDevice;
            Param unit = device.FindParam("PVUnit"), urv = device.FindParam("URV");
            Assert.True(device.SendCommand(urv.ReadCommand).IsNoError);
            MethodInfo write = typeof(ItemList).GetMethod("SetParamValue", BindingFlags.NonPublic | BindingFlags.Instance);
            using (ItemList list = new ItemList(HartMenu.FindChildMenu("SetupMenu", device.Menu), channel))
            {
                try
                {
                    // What the unit picker's °F sends, then the screen's refresh of the related rows.
                    Assert.True((bool)write.Invoke(list, new object[] { unit.Clone(), (uint)33 }));
                    Assert.False(urv.IsGood);
                    typeof(ItemList).GetMethod("FreshRelatedItem", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { unit });
                    Assert.True(Finger.WaitFor(() => urv.IsGood, 5));
                    Assert.Equal(392f, float.Parse(urv.ToString()));
                }
                finally
                {
                    write.Invoke(list, new object[] { unit.Clone(), (uint)32 });
                    ISplashingBox.CloseBox();
                    AsyncHartWorker.Entity.ClearList();
                }
            }
        }

        [Fact]
        public void TheLoopTestDrivesTheTransmitterToTheEnteredCurrent()
        {
            ElectricalHartChannel channel = Connected();
            HartDDDevice device = channel.HART.OnlineHartDDDevice;
            Param loopCurrent = device.FindParam("LoopCurrent");
            using (DAService service = new DAService(DAType.Loop_Test, channel))
            {
                try
                {
                    service.Value = 12.5;
                    // What Enter on the keypad sends once the splash is up.
                    typeof(DAService).GetMethod("t_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, new object[] { null, EventArgs.Empty });
                    Assert.True(device.SendCommand(loopCurrent.ReadCommand).IsNoError);
                    Assert.InRange(float.Parse(loopCurrent.ToString()), 12.49f, 12.51f);
                }
                finally
                {
                    // Leaving the screen sends 0 mA, which ends the loop test.
                    XAsyncCallResult result;
                    service.ExitDACallBack(new XAsyncCall(device.FindParam("FixedCurrent"), service.ExitDACallBack, 1, 3, null), out result);
                    Assert.Equal(XAsyncCallResult.Succeeded, result);
                    // The screen's PVAO display is read by the worker until the screen closes.
                    AsyncHartWorker.Entity.ClearListA();
                }
            }
        }

        [Fact]
        public void LeavingTheLoopTestOnTheSecondChannelClosesTheScreen()
        {
            ElectricalHartChannel channel = ConnectedIn(ChannelGroup.CHB);
            using (DAService service = new DAService(DAType.Loop_Test, channel))
            {
                try
                {
                    // The exit button on the toolbar.
                    typeof(DAService).GetMethod("LeftButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, new object[] { null, EventArgs.Empty });
                    Assert.Equal(DialogResult.Cancel, service.DialogResult);
                }
                finally
                {
                    ISplashingBox.CloseBox();
                    AsyncHartWorker.Entity.ClearListA();
                }
            }
        }

        [Fact]
        public void ALowTrimTargetsTheRangeStartInTheControllersUnit()
        {
            ElectricalHartChannel channel = Connected();
            try
            {
                // The transmitter shows its 0 ~ 200 °C range in °F, the controller keeps its own unit.
                Assert.True(channel.SetPVUnit(TemperatureUnit.F));
                Assert.True(channel.RefreshParam(TemperatureUnit.F));
                using (SensorTrimService form = new SensorTrimService(TrimType.Low_Trim, channel))
                {
                    typeof(SensorTrimService).GetMethod("OnLoad", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { EventArgs.Empty });
                    Unit controllerUnit = DRADETO.Module.Controller.Controller.Entity.Unit;
                    Assert.Equal(Unit.Convert(0.0, TemperatureUnit.C, controllerUnit), form.TargetValue, 3);
                    // Closing lets go of the controller's events.
                    typeof(SensorTrimService).GetMethod("OnClosing", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { new System.ComponentModel.CancelEventArgs() });
                }
            }
            finally
            {
                AsyncHartWorker.Entity.ClearListA();
                channel.SetPVUnit(TemperatureUnit.C);
            }
        }

        [Fact]
        public void TheChosenProcessItemIsWhatTheChannelShows()
        {
            ElectricalHartChannel channel = Connected();
            using (ProcessForm form = new ProcessForm(HartMenu.FindChildMenu("ProcessMenu", channel.HART.OnlineHartDDDevice.Menu), true, channel))
            {
                // The third row of 50 px: percent of range.
                Finger.Tap(Finger.FindAll<ucListBox>(form)[0], new Point(100, 125));
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.True(channel.SetProccessItem(form.SelectItem));
            }
            Assert.Equal(HartProcessItem.PercentOfRange, channel.ProccessItem);
            Assert.Equal("%", channel.UnitName);
        }

        [Fact]
        public void TheSecondaryVariableIsShownInTheUnitTheTransmitterGivesIt()
        {
            ElectricalHartChannel channel = Connected();
            Assert.True(channel.SetProccessItem(HartProcessItem.SV));
            Assert.Equal("Ω", channel.UnitName);
        }

        [Fact]
        public void ASinglePointTrimShiftsTheSensorReadingToTheReference()
        {
            ElectricalHartChannel channel = Connected();
            HartTemperatureTransmitterDevice device = (HartTemperatureTransmitterDevice)channel.HART.OnlineHartDDDevice;
            float before = device.SensorValue01;
            try
            {
                using (SensorTrimProceed form = new SensorTrimProceed(TrimType.SinglePoint_Sensor01, channel))
                {
                    // With its window made, the worker's report is handed to this thread.
                    IntPtr handle = form.Handle;
                    form.Value = before + 1.5;
                    // The send button: the trim is written on a worker thread that reports back here.
                    typeof(SensorTrimProceed).GetMethod("ProceedTrim", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                    // The splash closes when the worker has reported back.
                    Stopwatch watch = Stopwatch.StartNew();
                    while (ISplashingBox.Entity != null && watch.Elapsed.TotalSeconds < 10)
                        Application.DoEvents();
                    Assert.Null(ISplashingBox.Entity);
                }
                Assert.InRange(device.SensorValue01, before + 1.3f, before + 1.7f);
            }
            finally
            {
                // The factory trim is restored: the transmitter in the shared block reads true again.
                device.SensorTrimRestore01 = 1;
            }
        }

        [Fact]
        public void AZeroTrimBringsTheMeasuredLoopCurrentToFourMilliamps()
        {
            ElectricalHartChannel channel = Connected();
            // The board measures the loop on CH1's mA input.
            Electricity e = Electricity.Entity;
            ElectricalChannel before = e.CHA;
            Assert.True(e.LoadChannels(ElectricalChannel.CHA_mA, null, e.CHB, null));
            DAService service = new DAService(DAType.DA_Zero, channel);
            // A message box (the trim refused) is closed, so that the test fails instead of waiting.
            Timer timer = new Timer { Interval = 500 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f is IMessageBox) { f.Close(); return; }
                }
            };
            timer.Start();
            try
            {
                // Opening the screen drives the output to 4 mA; the board measures it a little off.
                typeof(DAService).GetMethod("OnLoad", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, new object[] { EventArgs.Empty });
                Assert.True(Finger.WaitFor(() => Math.Abs(e.CHA.PV - 4) > 0.005 && Math.Abs(e.CHA.PV - 4) < 0.1, 5));
                // The measured current is entered and sent (Enter on the keypad).
                service.Value = e.CHA.PV;
                typeof(DAService).GetMethod("t_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, new object[] { null, EventArgs.Empty });
                Assert.True(Finger.WaitFor(() => Math.Abs(e.CHA.PV - 4) < 0.001, 5));
            }
            finally
            {
                XAsyncCallResult result;
                service.ExitDACallBack(new XAsyncCall(channel.HART.OnlineHartDDDevice.FindParam("FixedCurrent"), service.ExitDACallBack, 1, 3, null), out result);
                AsyncHartWorker.Entity.ClearListA();
                timer.Dispose();
                service.Dispose();
                e.LoadChannels(before, null, e.CHB, null);
            }
        }

        [Fact]
        public void TheTemperatureZeroScreenShowsThePVUnitItReads()
        {
            // Just connected through the search screen, the channel has no PV unit yet.
            ElectricalHartChannel channel = Connected();
            Assert.Equal("", channel.PVUnit.Name);
            using (TemperatureZeroService form = new TemperatureZeroService(DRADETO.Module.Controller.Controller.Entity, channel))
            {
                try
                {
                    IntPtr handle = form.Handle;
                    typeof(TemperatureZeroService).GetMethod("OnLoad", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { EventArgs.Empty });
                    ucLabel unit = (ucLabel)typeof(TemperatureZeroService).GetField("lbUnit1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    Assert.True(Finger.WaitFor(() => unit.Text == "°C", 5));
                }
                finally
                {
                    AsyncHartWorker.Entity.ClearListA();
                }
            }
        }

        [Fact]
        public void LeavingTheTemperatureZeroScreenStopsItsPVReads()
        {
            ElectricalHartChannel channel = Connected();
            Param pv = channel.HART.OnlineHartDDDevice.FindParam("PV");
            try
            {
                using (TemperatureZeroService form = new TemperatureZeroService(DRADETO.Module.Controller.Controller.Entity, channel))
                {
                    Timer timer = Finger.WhenOpens<TemperatureZeroService>(f => f.Close());
                    try
                    {
                        form.ShowDialog();
                    }
                    finally
                    {
                        timer.Dispose();
                    }
                }
                // A read under way when the screen closed ends; then nothing reads the PV again.
                Finger.WaitFor(() => false, 1);
                pv.Status = HValueStatus.NotGood;
                Assert.False(Finger.WaitFor(() => pv.IsGood, 2));
            }
            finally
            {
                AsyncHartWorker.Entity.ClearListA();
            }
        }

        [Fact]
        public void FactoryResetOfTheSensorTrimRestoresThePV()
        {
            ElectricalHartChannel channel = Connected();
            HartTemperatureTransmitterDevice device = (HartTemperatureTransmitterDevice)channel.HART.OnlineHartDDDevice;
            float before = device.SensorValue01;
            device.SensorTrimSinglePoint01 = before + 2;
            Assert.InRange(device.SensorValue01, before + 1.8f, before + 2.2f);
            using (SensorTrim form = new SensorTrim(HartMenu.FindChildMenu("SensorTrim", device.Menu), channel))
            {
                Timer timer = Finger.WhenOpens<SensorTrimReset>(f => Finger.Tap(Finger.FindAll<ucToolBar>(f)[0].BottomButton));
                try
                {
                    // The second row: Factory Reset, confirmed with OK.
                    Finger.Tap(Finger.FindAll<ucListBox>(form)[0], new Point(100, 75));
                }
                finally
                {
                    timer.Dispose();
                }
            }
            Assert.InRange(device.SensorValue01, before - 0.2f, before + 0.2f);
        }

        [Fact]
        public void ARangeWrittenByTheChannelIsWhatTheDescriptionHolds()
        {
            ElectricalHartChannel channel = Connected();
            HartDDDevice device = channel.HART.OnlineHartDDDevice;
            Param lrv = device.FindParam("LRV"), urv = device.FindParam("URV");
            Assert.True(device.SendCommand(lrv.ReadCommand).IsNoError);
            try
            {
                Assert.True(channel.SetHartRange(10, 190, TemperatureUnit.C));
                Assert.Equal(10f, float.Parse(lrv.ToString()));
                Assert.Equal(190f, float.Parse(urv.ToString()));
            }
            finally
            {
                Assert.True(channel.SetHartRange(0, 200, TemperatureUnit.C));
            }
        }
    }
}
