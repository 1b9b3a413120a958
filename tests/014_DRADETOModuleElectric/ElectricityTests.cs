/*
 * Tests the electrical measurement module against a virtual ElectricalBoard whose unit under test
 * sits in a virtual ControllerBoard. Start runs once through the static Started field. It sets the
 * block to 150 °C through blockCommands, puts the electrical board on the module's port and
 * initializes the module. Tests share Electricity.Entity and that block, so each loads the
 * channels it needs and restores channels and setpoint in a finally block. Readings are awaited
 * with WaitFor because the module picks them up by polling.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Devices;
using DRADETO.Core.Module;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using SelreFen.Application.Core;
using SelreFen.Comm.Core;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.TCS;
using Xunit;

namespace Tests.Electric
{
    public class ElectricityTests
    {
        /// <summary>
        /// Commands to the block on its own port; the switch test moves the setpoint with them and
        /// then sets it back to 150.
        /// </summary>
        private static ControlCommands blockCommands;
        private static readonly object Started = Start();

        /// <summary>
        /// Puts the electrical board stand-in on the module's port, with its unit under test in a
        /// block stand-in held at 150 °C, and starts the module once.
        /// </summary>
        private static object Start()
        {
            ControllerBoard block = new ControllerBoard(6000);
            VirtualPorts.Register("TEST-EB-BLOCK", block);
            iSerialCommClient client = new iSerialCommClient("TEST-EB-BLOCK");
            client.Connect();
            blockCommands = new ControlCommands(client, 0);
            // The 150 °C setpoint is the temperature every reading check in this class expects.
            Assert.True(blockCommands.SetControlParams(new AutoControlParams(ControlStatus.Control, 150f, 0f, 0f)));
            VirtualPorts.Register(Electricity.CommClient.PortName ?? string.Empty, new ElectricalBoard(block));
            // A client left open by an earlier test stays on the board it had: it connects anew.
            lock (Electricity.CommClient) Electricity.CommClient.Close();
            // The close just above makes Initialize connect to the board registered here.
            Electricity.Initialize();
            Thread.Sleep(2000);
            return new object();
        }

        private static bool WaitFor(Func<bool> condition, int seconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed.TotalSeconds < seconds) Thread.Sleep(100);
            return condition();
        }

        [Fact]
        public void ReadingsFollowTheUnitUnderTest()
        {
            Assert.NotNull(Started);
            Electricity e = Electricity.Entity;
            // The module must have initialized against the board set up in Start.
            Assert.True(Electricity.IsElectricityInitializedOk);

            // 4-20 mA transmitter for 0..200 °C at 150 °C gives 16 mA.
            Assert.True(e.LoadChannels(ElectricalChannel.CHA_mA, null, ElectricalChannel.CHB_RTD, new RTDParams(ChannelGroup.CHB, Wires.Four, RTD.Pt100_385)));
            // The wait covers both channels: the mA channel within 0.01 and the RTD within 0.05 of
            // the block's 150 °C.
            Assert.True(WaitFor(() => Math.Abs(e.CHA.PV - 16.0) < 0.01 && Math.Abs(e.CHB.PV - 150.0) < 0.05, 5));
            // SV holds the raw reading, here a resistance: 100 × (1 + 3.9083e-3 × 150 − 5.775e-7 ×
            // 150²) is about 157.33 Ω.
            Assert.InRange(e.CHB.SV, 157.3, 157.4);

            // Type K thermocouple, cold junction measured by the board's CJC sensor at 23 °C.
            Assert.True(e.LoadChannels(ElectricalChannel.CHA_TC, new TCParams(ChannelGroup.CHA), ElectricalChannel.CHB_None, null));
            Assert.True(WaitFor(() => Math.Abs(e.CHA.PV - 150.0) < 0.05, 5));
            Assert.InRange(ElectricalChannel.CJCA.PV, 22.95, 23.05);
            // The raw emf is that of 150 °C less that of the 23 °C cold junction, about 6.14 mV −
            // 0.92 mV ≈ 5.22 mV.
            Assert.InRange(e.CHA.SV, 5.1, 5.3);
        }

        [Fact]
        public void ChannelsSetOnTheSettingsComeBackAtTheNextStart()
        {
            Assert.NotNull(Started);
            Electricity e = Electricity.Entity;
            try
            {
                // The trailing true keeps these channels for the next start.
                Assert.True(e.LoadChannels(ElectricalChannel.CHA_RTD, new RTDParams(ChannelGroup.CHA, Wires.Three, RTD.Pt100_385),
                    ElectricalChannel.CHB_TC, new TCParams(ChannelGroup.CHB, TC.J), true));
                // An application's channels for its run are not kept.
                Assert.True(e.LoadChannels(ElectricalChannel.CHA_mA, null, ElectricalChannel.CHB_TC, new TCParams(ChannelGroup.CHB)));

                // Initialize must bring back the kept RTD three-wire and type J channels, not the
                // run's mA channel.
                Assert.True(Electricity.Initialize());
                Assert.Same(ElectricalChannel.CHA_RTD, e.CHA);
                Assert.Equal(Wires.Three, e.CHA.ChannelParams.Wire);
                Assert.Same(ElectricalChannel.CHB_TC, e.CHB);
                Assert.Same(TC.J, ((TCParams)e.CHB.ChannelParams).Sensor);
            }
            finally
            {
                // Loads no channels, again with true, so the next start does not load any.
                e.LoadChannels(ElectricalChannel.CHA_None, null, ElectricalChannel.CHB_None, null, true);
            }
        }

        [Fact]
        public void ClosedChannelIsHiddenUntilChannelsAreLoaded()
        {
            Assert.NotNull(Started);
            Electricity e = Electricity.Entity;
            bool changedB = false;
            // Records the event's third argument, which the disable call below must raise as true.
            OnChannelChangedEventHandler handler = (s, a, b) => changedB = b;
            e.OnChannelChanged += handler;
            try
            {
                Assert.True(e.LoadChannels(ElectricalChannel.CHA_mA, null, ElectricalChannel.CHB_RTD, null));
                // Disabling channel B hides it while A stays visible.
                Assert.True(e.SetChannelsEnable(true, false));
                Assert.True(changedB);
                Assert.False(ElectricitySettings.CHBVisible);
                Assert.True(ElectricitySettings.CHAVisible);

                // Loading the same channels again makes B visible.
                Assert.True(e.LoadChannels(e.CHA, null, e.CHB, null));
                Assert.True(ElectricitySettings.CHBVisible);
            }
            finally
            {
                e.OnChannelChanged -= handler;
                e.LoadChannels(ElectricalChannel.CHA_None, null, ElectricalChannel.CHB_None, null);
            }
        }

        [Fact]
        public void ChannelLoadedAsTheTemperatureFieldProbeReads()
        {
            Assert.NotNull(Started);
            Electricity e = Electricity.Entity;
            try
            {
                Assert.True(e.LoadChannels(ElectricalChannel.CHA_mA, null, ElectricalChannel.CHB_TC, null));
                // The temperature-field calibration loads its moving probe so (CH1 RTD).
                IChannel probe = ElectricalChannel.CHA_RTD;
                // Loading the channel itself replaces only CHA, and CHB keeps its thermocouple.
                probe.Load();
                Assert.Same(probe, e.CHA);
                Assert.Same(ElectricalChannel.CHB_TC, e.CHB);
                Assert.True(WaitFor(() => Math.Abs(probe.PV - 150.0) < 0.05, 5));
            }
            finally
            {
                e.LoadChannels(ElectricalChannel.CHA_None, null, ElectricalChannel.CHB_None, null);
            }
        }

        [Fact]
        public void SwitchOpeningAboveItsPointIsReported()
        {
            Assert.NotNull(Started);
            Electricity e = Electricity.Entity;
            SwitchStatus reported = SwitchStatus.Close;
            // The handler copies each reported status into reported.
            ElectricalChannel.CHB_Switch.OnSwitchStatusChanged += (object sender, ref SwitchAction a) => { reported = a.Status; };
            try
            {
                Assert.True(blockCommands.SetControlParams(new AutoControlParams(ControlStatus.Control, 80f, 0f, 0f)));
                Assert.True(e.LoadChannels(e.CHA, null, ElectricalChannel.CHB_Switch, null));
                SwitchChannel sw = (SwitchChannel)ElectricalChannel.CHB_Switch;
                // At 80 °C the switch reading settles at 0.
                Assert.True(WaitFor(() => sw.PV == 0, 5));
                // The closing on the way down may be reported just after the reading.
                reported = SwitchStatus.Close;

                // Raising the setpoint to 120 must report Open within five seconds, and the
                // channel's own status must agree.
                Assert.True(blockCommands.SetControlParams(new AutoControlParams(ControlStatus.Control, 120f, 0f, 0f)));
                Assert.True(WaitFor(() => reported == SwitchStatus.Open, 5));
                Assert.Equal(SwitchStatus.Open, sw.SwichStatu);
            }
            finally
            {
                // The block goes back to 150 °C for the other tests.
                Assert.True(blockCommands.SetControlParams(new AutoControlParams(ControlStatus.Control, 150f, 0f, 0f)));
                e.LoadChannels(e.CHA, null, ElectricalChannel.CHB_None, null);
            }
        }

        [Fact]
        public void HartChannelReadsTheTransmitterThroughTheBoard()
        {
            Assert.NotNull(Started);
            Electricity e = Electricity.Entity;
            ElectricalHartChannel hart = ElectricalChannel.CHA_HART;
            ElectricalChannel before = e.CHA;
            try
            {
                // The transmitter (0..200 °C on 4-20 mA) sits in the block held at 150 °C.
                Assert.True(e.LoadChannels(hart, null, e.CHB, null));
                // Connecting and reading the process info may take up to 30 seconds, and 150 °C
                // must then be read within 0.5.
                Assert.True(WaitFor(() => hart.IsHartConnected && hart.IsHartProcessInfoInitialled && Math.Abs(hart.PV - 150.0) < 0.5, 30));
                Assert.Equal(TemperatureUnit.C.Id, hart.Unit.Id);
                Assert.Equal("(0.0000 ~ 200.0000) °C", hart.RangeText);
                // The loop current is 4 + 16 × 150 / 200 = 16 mA.
                Assert.InRange(hart.LoopCurrent, 15.9, 16.1);

                foreach (TemperatureUnit unit in new[] { TemperatureUnit.F, TemperatureUnit.K, TemperatureUnit.C })
                {
                    Assert.True(hart.SetPVUnit(unit));
                    // Each reading while the unit changes is the block's 150 °C in the unit shown with it.
                    Assert.True(WaitFor(() =>
                    {
                        double pv = hart.PV;
                        TemperatureUnit shown = (TemperatureUnit)hart.Unit;
                        // Asserting inside the poll makes a reading paired with the wrong unit
                        // fail at once rather than time out. The loop ends on °C, so the unit is
                        // left as it was.
                        Assert.InRange(TemperatureUnit.ConvertToCelsius(pv, shown), 149.5, 150.5);
                        return shown == unit;
                    }, 5));
                }

                // The loop current item shows what the board measures on the loop, in the loop's
                // range; percent of range is shown over 0 ~ 100 %, whatever the transmitter's range.
                Assert.True(hart.SetProccessItem(HartProcessItem.LoopCurrent, false));
                Assert.True(WaitFor(() => Math.Abs(hart.PV - 16.0) < 0.1, 5));
                Assert.Equal("(4.0000 ~ 20.0000) mA", hart.RangeText);
                Assert.True(hart.SetProccessItem(HartProcessItem.PercentOfRange, false));
                // A reading of 150 on a 0 to 200 range is 75 %.
                Assert.True(WaitFor(() => Math.Abs(hart.PV - 75.0) < 0.5, 5));
                Assert.Equal("(0.0000 ~ 100.0000) %", hart.RangeText);
                // Back on the PV its range and unit are shown at once, before the next reading.
                Assert.True(hart.SetProccessItem(HartProcessItem.PV, false));
                Assert.Equal("(0.0000 ~ 200.0000) °C", hart.RangeText);
            }
            finally
            {
                // The PV item and the earlier CHA are restored even after a failed assert.
                hart.SetProccessItem(HartProcessItem.PV, false);
                e.LoadChannels(before, null, e.CHB, null);
            }
        }

        [Fact]
        public void ScaledReadingMapsTheMeasuringRangeOntoTheScale()
        {
            // This test needs no module start: it sets the channel's values directly and reads the
            // scaled result.
            ElectricalChannel ch = ElectricalChannel.CHB_mA;
            ScaleProfile scale = new ScaleProfile(ch.Id, "ScaleTest");
            scale.ChannelLrv = 4;
            scale.ChannelUrv = 20;
            scale.ScaleLrv = 0;
            scale.ScaleUrv = 200;
            scale.ScaleDecimals = 1;
            scale.TransferFunc = 0;
            ch.SetProcessValues(16.0, 16.0, 0, 0);

            Electricity.Entity.SetScale(ch, true, scale);
            Assert.True(ch.IsScale);
            // The reading is 0.75 of the range, since (16 − 4) / (20 − 4) = 0.75, and 0.75 × 200 =
            // 150.
            Assert.Equal(150.0, ch.ScalePV, 6);
            Assert.Equal(1, ch.ScaleDecimal);

            // Square root: 200 * sqrt(0.75); below the range it stays at the scale's start.
            scale.TransferFunc = 1;
            // TransferFunc changes after SetScale and ScalePV follows it, so the channel reads the
            // same profile object it was given.
            Assert.Equal(173.205, ch.ScalePV, 3);
            ch.SetProcessValues(3.0, 3.0, 0, 0);
            Assert.Equal(0.0, ch.ScalePV, 6);

            Electricity.Entity.SetScale(ch, false, null);
            // With scaling off, ScalePV gives the plain PV.
            Assert.Equal(3.0, ch.ScalePV, 6);
        }

        [Fact]
        public void CalibrationDataIsWrittenAndReadBack()
        {
            Assert.NotNull(Started);
            ElectricCalibrationData data = new ElectricCalibrationData((ushort)ElectricalChannelCode.CHA_mA, (ushort)ElectricUnit.mA.Id,
                new[] { 4f, 12f, 20f }, new[] { 4.001f, 12.002f, 19.998f }, new DateTime(2026, 5, 6));
            // Written under the User role for the CHA mA channel.
            Assert.True(Electricity.Commands.SetCalibrationData(CalibrationRole.User, data));

            bool isCalibrated;
            ElectricCalibrationData back;
            Assert.True(Electricity.Commands.GetCalibrationData(CalibrationRole.User, ElectricalChannelCode.CHA_mA, out isCalibrated, out back));
            // The read-back reports the channel as calibrated, with the same actuals.
            Assert.True(isCalibrated);
            Assert.Equal(data.Actuals, back.Actuals);
            Assert.Equal(2026, back.Date.Year);

            // RestoreCalibration clears the user calibration, so the next read reports the channel
            // as not calibrated.
            Assert.True(Electricity.Commands.RestoreCalibration((ushort)ElectricalChannelCode.CHA_mA));
            Assert.True(Electricity.Commands.GetCalibrationData(CalibrationRole.User, ElectricalChannelCode.CHA_mA, out isCalibrated, out back));
            Assert.False(isCalibrated);
        }
    }
}
