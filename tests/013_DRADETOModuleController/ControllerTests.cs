/*
 * Tests the temperature controller module against a virtual ControllerBoard. The shared Board sits
 * on the controller's own port, and the module is started once through the static Started field.
 * Tests that use Controller.Entity share that state, so each puts back what it changes in a
 * finally block. Tests of ControlCommands alone get a fresh board on a port of their own through
 * NewCommands, so their round trips start from a board nothing else has written to.
 * WithOwnElectricalBoard swaps the electrical module's board for one a test supplies and restores
 * the old one afterwards.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Devices;
using DRADETO.Core.Module;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Parameters;
using SelreFen.Comm.Core;
using SelreFen.Formulae.Temperature.RTDS;
using Xunit;

namespace Tests.Controller
{
    public class ControllerTests
    {
        private static readonly ControllerBoard Board = new ControllerBoard(1200);
        /// <summary>
        /// Set from Start when the type's static fields are initialized. Each test reads it first,
        /// which guarantees the board is registered and Initialize has run before the test goes on.
        /// </summary>
        private static readonly object Started = Start();

        /// <summary>
        /// Puts the board stand-in on the controller's port and starts the controller once.
        /// </summary>
        private static object Start()
        {
            // The board must be on the port before Initialize, which talks to it; a null port name
            // falls back to the empty string.
            VirtualPorts.Register(DRADETO.Module.Controller.Controller.CommClient.PortName ?? string.Empty, Board);
            DRADETO.Module.Controller.Controller.Initialize();
            return new object();
        }

        private static ControlCommands NewCommands(string port, iVirtualDevice device)
        {
            VirtualPorts.Register(port, device);
            iSerialCommClient client = new iSerialCommClient(port);
            // Connect must succeed here, otherwise every later command would fail for a reason the
            // test never checks.
            Assert.True(client.Connect());
            return new ControlCommands(client, 0);
        }

        /// <summary>
        /// Waits for the condition without taking this thread's window messages.
        /// </summary>
        internal static bool WaitFor(Func<bool> condition, int seconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed.TotalSeconds < seconds) Thread.Sleep(100);
            // The condition is evaluated once more after the loop, so one that turns true right at
            // the deadline still counts.
            return condition();
        }

        [Fact]
        public void SetpointIsReachedAndReportedStable()
        {
            Assert.NotNull(Started);
            var c = DRADETO.Module.Controller.Controller.Entity;
            Assert.True(DRADETO.Module.Controller.Controller.IsControllerInitializedOk);
            // Works on a copy of the current options, so only the three fields set below change.
            ControlOptions options = new ControlOptions(c.CtrlOptions);
            // A dwell of 1/60 minute is one second, well within the 30-second wait. The target
            // tolerance of 0.1 gives the 59.9 to 60.1 band checked below.
            options.StabilizationDwellMinutes = 1.0 / 60;
            options.TargetTolerance = 0.1;
            options.StabilityTolerance = 0.05;
            Assert.True(c.SetControlParams(options));
            // A run reads PV when arrival is reported: the reading must be the one that arrived.
            double pvOnArrival = double.NaN;
            // The handler keeps the PV read inside the arrival event; an arrival raised before the
            // reading reached the target would leave pvOnArrival outside the band.
            OnTargetArrivalChangedEventHandler arrival = (ch, arrived) => { if (arrived) pvOnArrival = ch.PV; };
            c.OnTargetArrivalChanged += arrival;

            Assert.True(c.SetTargetValue(60));

            // SetTargetValue switches the status to Control at once, and the board is then asked
            // for the parameters it received.
            Assert.Equal(ControlStatus.Control, c.Status);
            ControlParams sent;
            Assert.True(DRADETO.Module.Controller.Controller.Commands.GetControlParams(out sent));
            Assert.Equal(60f, ((AutoControlParams)sent).SetpointCelsius);
            Assert.True(WaitFor(() => c.IsStabled, 30));
            // Unsubscribed before the remaining steps, so later target changes cannot overwrite
            // pvOnArrival.
            c.OnTargetArrivalChanged -= arrival;
            Assert.True(c.TargetArrived);
            Assert.InRange(c.PV, 59.9, 60.1);
            Assert.InRange(pvOnArrival, 59.9, 60.1);

            // A target above the upper setpoint limit is refused with false.
            Assert.False(c.SetTargetValue(c.SetpointUpper + 1));
            Assert.True(c.SetMeasure());
            Assert.Equal(ControlStatus.Measure, c.Status);
            // After SetMeasure the arrival flag clears within five seconds.
            Assert.True(WaitFor(() => !c.TargetArrived, 5));
        }

        [Fact]
        public void FieldCalibrationDdtrRowsDifferByTheDdtrOffset()
        {
            Assert.NotNull(Started);
            var c = DRADETO.Module.Controller.Controller.Entity;
            // A DDTR point's two rows ask for a difference and that plus the DDTR offset: Kh and Kl
            // are divided by the change of the difference the board reports between them.
            float[] reported = new float[2];
            try
            {
                for (int row = 0; row < 2; row++)
                {
                    // Row 0 asks for a difference of 0.2 and row 1 for 0.2 plus the DDTR offset;
                    // with an offset of 1, the two targets would be 0.2 and 1.2.
                    float diff = 0.2f + row * c.GetTempFieldDDTR;
                    Assert.True(c.SetAutoControlParam(ControlStatus.GlobalDiff, 30, diff, SelreFen.Application.Core.TemperatureUnit.C, 0));
                    // The board's raw internal difference must come within 0.02 of the requested
                    // one before it is recorded.
                    Assert.True(WaitFor(() => Math.Abs(LiveData.ControlRelatedData.InternalDiffTempRaw - diff) < 0.02, 5));
                    reported[row] = LiveData.ControlRelatedData.InternalDiffTempRaw;
                }
            }
            finally
            {
                // Returns to measuring even when a wait fails, so later tests do not start in
                // GlobalDiff control.
                c.SetMeasure();
            }
            // The two reported differences must lie at least 0.1 and at most 5 apart, which bounds
            // the divisor for Kh and Kl.
            Assert.InRange(reported[1] - reported[0], 0.1, 5);
        }

        [Fact]
        public void ControllingShowsItsOutputOnTheCircle()
        {
            Assert.NotNull(Started);
            var c = DRADETO.Module.Controller.Controller.Entity;
            // Above the block, wherever earlier tests left it, so that it heats.
            Assert.True(c.SetTargetValue(Math.Min(c.PV + 10, 140)));
            // The furnace state turns Controlling as soon as the target is set, while the output
            // may take up to five seconds to rise above zero.
            Assert.Equal(ControlFurnaceStatus.Controlling, c.StatusFurnace);
            Assert.True(WaitFor(() => c.OutputPowerPercent > 0, 5));
            Assert.True(c.SetMeasure());
            // SetMeasure turns the furnace off at once.
            Assert.Equal(ControlFurnaceStatus.Off, c.StatusFurnace);
        }

        [Fact]
        public void ControlSettingsComeBackAtTheNextStart()
        {
            Assert.NotNull(Started);
            var c = DRADETO.Module.Controller.Controller.Entity;
            // Both resolutions are saved so the finally block can put them back.
            int resolution = DRADETO.ControlConfigSettings.ControlResolution;
            int extResolution = DRADETO.ControlConfigSettings.ExternalResolution;
            ControlOptions kept = new ControlOptions(c.CtrlOptions);
            kept.StabilityTolerance = 0.07;
            kept.StabilizationDwellMinutes = 4;
            kept.SetpointLimits.Enabled = true;
            kept.SetpointLimits.Upper = 120;
            try
            {
                // These options are kept for the next start, unlike the direct edits below, and
                // Initialize must restore them.
                Assert.True(c.SetControlParams(kept));
                c.TempReference = TemperatureReference.External;
                DRADETO.ControlConfigSettings.ControlResolution = 1;
                DRADETO.ControlConfigSettings.ExternalResolution = 2;
                // A run changes them for itself only.
                c.CtrlOptions.StabilityTolerance = 0.5;
                c.CtrlOptions.SetpointLimits.Enabled = false;
                c.SetControllerDecimals(3, TemperatureReference.Internal);

                // Initialize reloads tolerance 0.07, dwell 4 and limits on at 120. It also
                // restores decimals 1 from ControlResolution, the external channel's 2 from
                // ExternalResolution, and the External reference.
                Assert.True(DRADETO.Module.Controller.Controller.Initialize());
                Assert.Equal(0.07, c.CtrlOptions.StabilityTolerance);
                Assert.Equal(4, c.CtrlOptions.StabilizationDwellMinutes);
                Assert.True(c.CtrlOptions.SetpointLimits.Enabled);
                Assert.Equal(120, c.SetpointLimits.Upper);
                Assert.Equal(1, c.Decimals);
                Assert.Equal(2, ExternalReferenceChannel.Entity.Decimals);
                Assert.Equal(TemperatureReference.External, c.TempReference);
            }
            finally
            {
                // Defaults and the saved resolutions go back even after a failed assert, because
                // the other tests share this controller.
                c.SetControlParams(new ControlOptions());
                c.TempReference = TemperatureReference.Internal;
                DRADETO.ControlConfigSettings.ControlResolution = resolution;
                DRADETO.ControlConfigSettings.ExternalResolution = extResolution;
                c.SetControllerDecimals(resolution);
                ExternalReferenceChannel.Entity.SetExChannelDecimal(extResolution);
            }
        }

        [Fact]
        public void TypeAndVersionsAreTheBoards()
        {
            Assert.NotNull(Started);
            var c = DRADETO.Module.Controller.Controller.Entity;
            Assert.Equal(ControllerType.LowTemperatureDryBlock, c.ControllerType);
            Assert.False(c.IsHighTemperatureDryBlock);
            Assert.Equal("CB-000001", c.SN);
            Assert.Equal("2.1.0", c.SWVersion);
            // The board now reports another type, which Initialize must read again rather than
            // keep the earlier one.
            Board.Type = (byte)ControllerType.PowerQualityController;
            try
            {
                Assert.True(DRADETO.Module.Controller.Controller.Initialize());
                Assert.Equal(ControllerType.PowerQualityController, c.ControllerType);
            }
            finally
            {
                // Restoring the type and initializing again leaves the dry-block controller in
                // place for the tests that follow.
                Board.Type = (byte)ControllerType.LowTemperatureDryBlock;
                DRADETO.Module.Controller.Controller.Initialize();
            }
        }

        [Fact]
        public void LiveDataFaultBitsReachTheExceptionData()
        {
            Assert.NotNull(Started);
            var c = DRADETO.Module.Controller.Controller.Entity;
            // The board reports these fault values in its live data. Within five seconds the
            // controller must show the two flags checked below, with the storage flag left clear.
            Board.SetFaults(0x08, 0x02);
            try
            {
                Assert.True(WaitFor(() => c.Livedata.ExceptionData.IsOverTemperature, 5));
                Assert.True(c.Livedata.ExceptionData.IsDCVoltageError);
                Assert.False(c.Livedata.ExceptionData.IsStorageError);
            }
            finally
            {
                // Clearing the faults keeps them out of other tests' live data.
                Board.SetFaults(0, 0);
            }
        }

        [Fact]
        public void ParametersAreSentAndReadBack()
        {
            ControlCommands commands = NewCommands("TEST-CB-ROUNDTRIP", new ControllerBoard());

            // The six values go in the order d, t, kp, ti, td, tf and come back in the same order.
            Assert.True(commands.SetControlUnderlyingParams(0.5f, 20f, 6f, 100f, 8f, 1.5f));
            float d, t, kp, ti, td, tf;
            Assert.True(commands.GetControlUnderlyingParams(out d, out t, out kp, out ti, out td, out tf));
            Assert.Equal(new[] { 0.5f, 20f, 6f, 100f, 8f, 1.5f }, new[] { d, t, kp, ti, td, tf });

            ControllerCalibrationData cal = new ControllerCalibrationData(1001, new[] { 0f, 100f }, new[] { 0.1f, 99.8f }, new DateTime(2026, 3, 4));
            // Written as absolute data for the Measure role and read back for that same role, with
            // actuals and date unchanged.
            Assert.True(commands.SetSelfCalibrationAbsolute(cal, SelreFen.Application.Core.CalibrationRole.Measure));
            ControllerCalibrationData back;
            Assert.True(commands.GetSelfCalibrationFinally(out back, SelreFen.Application.Core.CalibrationRole.Measure));
            Assert.Equal(cal.Actuals, back.Actuals);
            Assert.Equal(new DateTime(2026, 3, 4), back.Date);
        }

        [Fact]
        public void IndicationIncrementsOfTheReadingsReadBackAsTyped()
        {
            ControlCommands commands = NewCommands("TEST-CB-INDICATION", new ControllerBoard());
            // The reference's and the block's readings at two points, as the calibration screens send them.
            ControllerCalibrationData typed = new ControllerCalibrationData(1001, new[] { 20.01f, 100.02f }, new[] { 20.05f, 100.06f }, new DateTime(2026, 5, 6));

            // On a fresh board this increment, read back under the User role, gives the typed
            // points and readings unchanged.
            Assert.True(commands.SetSelfCalibrationIncrement(typed));
            ControllerCalibrationData back;
            Assert.True(commands.GetSelfCalibrationFinally(out back, SelreFen.Application.Core.CalibrationRole.User));
            Assert.Equal(typed.CalPoints, back.CalPoints);
            Assert.Equal(typed.Actuals, back.Actuals);
        }

        [Fact]
        public void FieldIncrementsAddUpToTheFieldDataReadBack()
        {
            ControlCommands commands = NewCommands("TEST-CB-FIELD", new ControllerBoard());
            TemperatureFieldIncreaseCalData increments = new TemperatureFieldIncreaseCalData(1001, 21.5f,
                new[] { -25f, 50f, 150f }, new[] { 0.1f, -0.05f, 0.2f }, new DateTime(2026, 5, 6));

            // The first increment on a fresh board reads back as sent, together with its
            // environment temperature and date.
            Assert.True(commands.SetAxialTempCorrectionIncrement(increments));
            TemperatureFieldCalibrationData back;
            Assert.True(commands.GetAxialTempCorrection(out back, SelreFen.Application.Core.CalibrationRole.User));
            Assert.Equal(21.5f, back.EnvironmentTemperature);
            Assert.Equal(increments.CalPoints, back.CalPoints);
            Assert.Equal(increments.Actuals, back.Actuals);
            Assert.Equal(new DateTime(2026, 5, 6), back.Date);

            Assert.True(commands.SetAxialTempCorrectionIncrement(increments));
            Assert.True(commands.GetAxialTempCorrection(out back, SelreFen.Application.Core.CalibrationRole.User));
            // A second identical increment adds to the first: 0.1 + 0.1 = 0.2, -0.05 + -0.05 =
            // -0.1, and 0.2 + 0.2 = 0.4.
            Assert.Equal(new[] { 0.2f, -0.1f, 0.4f }, back.Actuals);
        }

        [Fact]
        public void UhFieldDataIsReportedStoredAndReadsBack()
        {
            ControlCommands commands = NewCommands("TEST-CB-FIELD-UH", new ControllerBoard());
            TemperatureField_UHCalibrationData uh = new TemperatureField_UHCalibrationData
            { EnvironmentTemperature = 21.5f, CalPoints = new[] { 50f }, VOL = new[] { 0.1f }, VOM = new[] { 0.2f }, VOH = new[] { 0.3f } };

            // One point with its three arrays is written as absolute User data, and its VOH array
            // must survive the round trip.
            Assert.True(commands.SetAxialTempCorrectionAbsolute_UH(uh, SelreFen.Application.Core.CalibrationRole.User));
            TemperatureField_UHCalibrationData back;
            Assert.True(commands.GetAxialTempCorrection_UH(out back, SelreFen.Application.Core.CalibrationRole.User));
            Assert.Equal(uh.VOH, back.VOH);
        }

        [Fact]
        public void RangeLowerIsWrittenOnlyBehindTheGuardWord()
        {
            ControlCommands commands = NewCommands("TEST-CB-FRAM", new ControllerBoard());

            // A lower range value of -20 is written and then read back through GetControllerRange.
            Assert.True(commands.SetControllerRangeLower(-20f));
            float lrv, urv;
            Assert.True(commands.GetControllerRange(out lrv, out urv));
            Assert.Equal(-20f, lrv);

            // After four zero bytes are written to FRAM section 1796, the same range write returns
            // false.
            Assert.True(commands.WriteFRAMSection(1796, new byte[4]));
            Assert.False(commands.SetControllerRangeLower(-10f));
        }

        [Fact]
        public void RefusedTelegramAndSilentBoardGiveFalse()
        {
            ControlCommands commands = NewCommands("TEST-CB-REFUSE", new ControllerBoard());
            // The board accepts 2 and refuses 7, and the refusal comes back as false rather than
            // an exception.
            Assert.True(commands.SetPowerVoltage(2));
            Assert.False(commands.SetPowerVoltage(7));

            ControlCommands silent = NewCommands("TEST-CB-SILENT", new SilentDevice());
            Stopwatch watch = Stopwatch.StartNew();
            Assert.False(silent.SetPowerVoltage(1));
            // A device that never answers makes the call give up and return false after a timeout,
            // measured here as between 0.9 and 5 seconds.
            Assert.InRange(watch.ElapsedMilliseconds, 900, 5000);
        }

        /// <summary>
        /// Runs the code with the electrical board's port free (its client closed; the code puts a
        /// board on the port it is given), then puts back the board and the external reference's
        /// sensor and parameters as they were.
        /// </summary>
        internal static void WithOwnElectricalBoard(Action<string> run)
        {
            // The sensor, the channel parameters, the port name and the device registered on that
            // port are all saved before anything changes.
            ExternalReferenceChannel ext = ExternalReferenceChannel.Entity;
            ExternalRefTemperatureParams chosen = ext.TemperatureParams;
            ElectricChannelParams kept = ext.ChannelParams;
            string port = Electricity.CommClient.PortName ?? string.Empty;
            iVirtualDevice before;
            VirtualPorts.TryGet(port, out before);
            // The client is closed while holding its lock, so the run can put its own board on the
            // port and connect to it.
            lock (Electricity.CommClient) Electricity.CommClient.Close();
            try
            {
                run(port);
            }
            finally
            {
                ext.ChannelParams = kept;
                ext.TemperatureParams = chosen;
                // Closing again drops the client's link to the run's board. The earlier board is
                // registered again and the module initialized only if one was registered before.
                lock (Electricity.CommClient) Electricity.CommClient.Close();
                if (before != null)
                {
                    VirtualPorts.Register(port, before);
                    Electricity.Initialize();
                }
            }
        }

        [Fact]
        public void ExternalReferenceReadsWithTheChosenSensorAndIsControlledTo()
        {
            Assert.NotNull(Started);
            var c = DRADETO.Module.Controller.Controller.Entity;
            ExternalReferenceChannel ext = ExternalReferenceChannel.Entity;
            // The reference input is the electrical board's, its probe in this block.
            WithOwnElectricalBoard(port =>
            {
                // Wrapping the shared Board makes the electrical board's probe read the same block
                // the controller heats.
                VirtualPorts.Register(port, new ElectricalBoard(Board));
                try
                {
                    Assert.True(Electricity.Initialize());
                    Assert.True(WaitFor(() => ext.IsOnline && !double.IsNaN(ext.PV), 5));
                    Assert.False(ext.IsPVOverRange);
                    // With B and C zero, this equation is linear: R = 100 × (1 + 3.9083e-3 × t).
                    ext.TemperatureParams = new ExternalRefTemperatureParams(new CVDEquation(string.Empty, "mprt1", "1", 100, 3.9083e-3, 0, 0));
                    // On the External reference the controller regulates on the reference reading,
                    // so c.PV must also come to 40.
                    c.TempReference = TemperatureReference.External;
                    Assert.True(c.SetTargetValue(40));
                    // The probe, a Pt100, reads 40 °C by this sensor's equation at 40.24 °C.
                    // The block settles there (the probe's reading comes with each poll, later on a busy machine).
                    Assert.True(WaitFor(() => Math.Abs(ext.PVRawCelsuis - 40) < 0.01 && Math.Abs(c.PV - 40) < 0.01
                        && Math.Abs(Board.BlockTemperature - 40.25) < 0.05, 30));
                }
                finally
                {
                    // Returns to measuring on the internal reference even after a failed wait,
                    // since other tests share the controller.
                    c.SetMeasure();
                    c.TempReference = TemperatureReference.Internal;
                }
            });
        }

        /// <summary>
        /// Returns null for every request, so the client never gets a reply.
        /// </summary>
        private class SilentDevice : iVirtualDevice
        {
            public byte[] Exchange(byte[] request)
            {
                return null;
            }
        }
    }
}
