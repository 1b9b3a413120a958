/*
 * Drives the program's remote command listener as a remote client would, and checks the replies,
 * the error queue and the side effects on profiles, registry, screen and channels. Remote
 * registers the command set once on a dedicated STA thread that owns a hidden marshaling control.
 * Each Send raises a shared counter so that thread handles window messages only while a line is
 * processed, then waits until it stops unless a modal window is open. The test classes share one
 * non-parallel collection and clear the error queue with *CLS in their constructors. NextErrorCode
 * pops one queued error per call, so tests read errors in the order they were raised.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRADETO.Apps.AppBase;
using DRADETO.BTLE;
using DRADETO.Communication.Comm;
using DRADETO.Core;
using DRADETO.Core.Settings;
using DRADETO.Module.Electric;
using DRADETO.SCPI;
using DRADETO.UI.Setup.Personalization;
using Microsoft.Win32;
using SelreFen.Protocols.Cppi;
using SelreFen.Protocols.SCPI;
using Xunit;

namespace Tests.Scpi
{
    /// <summary>
    /// Sends lines to the program's listener with the application commands registered once.
    /// </summary>
    internal static class Remote
    {
        /// <summary>
        /// Guards sending and pumping, and is the monitor both threads wait on and pulse.
        /// </summary>
        private static readonly object Sync = new object();
        /// <summary>
        /// Number of lines being processed right now; the UI thread handles messages while it is
        /// above zero.
        /// </summary>
        private static int sending;
        /// <summary>
        /// True from when the UI thread sees a line until it sees the count back at zero; Send
        /// waits on it so the UI thread is idle before the caller touches its own windows.
        /// </summary>
        private static bool pumping;
        /// <summary>
        /// Created on the UI thread; Send invokes code on that thread through it.
        /// </summary>
        private static Control marshal;
        // Started by the first line, not by the class constructor: that thread uses the fields here.
        private static readonly Lazy<bool> Registered = new Lazy<bool>(Register);

        /// <summary>
        /// Registers the commands as the program does: on the thread that then runs the windows.
        /// That thread handles its window messages while lines are processed (and while a window
        /// that a line opened is shown modally), not in between: the tests make their windows on
        /// their own thread, and two threads using the display at once can crash the test host
        /// in Xlib.
        /// </summary>
        private static bool Register()
        {
            // Set only after registration and after marshal has a handle, so Register returns when
            // Send can use both.
            ManualResetEvent registered = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                // Runs on the thread that later handles messages, so windows the commands create
                // belong to it.
                SCPICommand.InitialApplicationCommands();
                marshal = new Control();
                // Forces the handle to be made on this thread; Invoke needs a handle to reach it.
                marshal.CreateControl();
                registered.Set();
                // The loop never ends; as a background thread it does not keep the test host
                // alive.
                while (true)
                {
                    lock (Sync)
                    {
                        while (sending == 0) Monitor.Wait(Sync);
                        pumping = true;
                    }
                    // Handles messages in 5 ms steps; pumping is cleared only under the lock when
                    // the count is zero, so a Send that arrives in between keeps the loop running.
                    while (pumping)
                    {
                        Application.DoEvents();
                        lock (Sync)
                        {
                            if (sending == 0)
                            {
                                pumping = false;
                                // Wakes Send callers waiting for the handling to stop.
                                Monitor.PulseAll(Sync);
                            }
                        }
                        Thread.Sleep(5);
                    }
                }
            }) { IsBackground = true };
            // Windows Forms needs a single-threaded apartment on the thread that owns its windows.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // WaitOne without a timeout returns true once set, and Send asserts that value.
            return registered.WaitOne();
        }

        /// <summary>The reply to a line, processed on a thread of its own as the listener does.</summary>
        public static string Send(string line)
        {
            // The first call starts the UI thread; later calls reuse the cached result.
            Assert.True(Registered.Value);
            lock (Sync)
            {
                // Raised before processing and pulsed, so the UI thread handles messages while the
                // line runs.
                sending++;
                Monitor.PulseAll(Sync);
            }
            try
            {
                // Processing on a pool thread leaves the UI thread free to run what the line
                // marshals to it; GetResult rethrows an exception from ProcessLine without
                // wrapping it.
                return Task.Run(() => ScpiListener.Entity.ProcessLine(line)).GetAwaiter().GetResult();
            }
            finally
            {
                // Asked after what the line posted to the screen: a window it opened modally
                // keeps the thread handling messages until a later line closes it.
                bool modal = (bool)marshal.Invoke(new Func<bool>(() => Application.OpenForms.Cast<Form>().Any(f => f.Modal)));
                lock (Sync)
                {
                    // Only the last line in flight makes the wait matter; while a modal form is
                    // open the wait is skipped, so the call returns while the UI thread keeps
                    // handling messages.
                    sending--;
                    while (pumping && !modal) Monitor.Wait(Sync);
                }
            }
        }

        /// <summary>The code of the oldest queued error (0 when none).</summary>
        public static int NextErrorCode()
        {
            // The reply has the form "code,text"; the part before the first comma is the code, so
            // "0,..." gives 0. A reply with no comma makes Substring throw.
            string error = Send("SYST:ERR?");
            return int.Parse(error.Substring(0, error.IndexOf(',')), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Polls every 100 ms for up to the given seconds, then evaluates once more, so a condition
        /// that turns true at the deadline still passes.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int seconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed.TotalSeconds < seconds) Thread.Sleep(100);
            return condition();
        }
    }

    /// <summary>
    /// The listener, its error queue and forward mode are the program's one: the remote tests run
    /// alone, after the others, on the boards' stand-ins the module tests start.
    /// </summary>
    [CollectionDefinition("SCPI remote", DisableParallelization = true)]
    public class ScpiRemoteCollection
    {
    }

    /// <summary>
    /// Sharing the "SCPI remote" collection keeps these tests from running in parallel with the
    /// other remote tests.
    /// </summary>
    [Collection("SCPI remote")]
    public class ScpiControllerTests
    {
        public ScpiControllerTests()
        {
            // Runs the controller test class's static constructor so what it sets up is in place
            // before any line is sent; the runtime runs a static constructor at most once.
            RuntimeHelpers.RunClassConstructor(typeof(Tests.Controller.ControllerTests).TypeHandle);
            // Empties the error queue so each test's NextErrorCode calls see only its own errors.
            Remote.Send("*CLS");
        }

        [Fact]
        public void TargetIsSetAndTheBlockMeasuredRemotely()
        {
            // A setting command answers null; a null reply here and a zero code next mean it was
            // accepted.
            Assert.Null(Remote.Send("SOUR:TEMP:TARG 45,0"));
            Assert.Equal(0, Remote.NextErrorCode());
            Assert.StartsWith("45", Remote.Send("TEMP:TARG?"));
            double pv = double.NaN;
            // The block needs time to reach the target; a first field within 0.5 of 45 inside 60
            // seconds passes.
            Assert.True(Remote.WaitFor(() => double.TryParse(Remote.Send("MEAS:TEMP?").Split(',')[0], NumberStyles.Float, CultureInfo.InvariantCulture, out pv) && Math.Abs(pv - 45) < 0.5, 60));
            Assert.Equal("1", Remote.Send("SOUR:TEMP:STAT?").Split(',')[0]);

            // After this command the first field of the state reply must read 0.
            Assert.Null(Remote.Send("TEMP:STAT:MEAS"));
            Assert.Equal("0", Remote.Send("TEMP:STAT?").Split(',')[0]);
        }

        [Fact]
        public void BadParametersGoToTheErrorQueue()
        {
            // Reading the queue right after each line ties each error to its line: text gives a
            // data type error, 10000 is out of range, an unknown header is undefined, and the
            // queue then reads 0.
            Remote.Send("SOUR:TEMP:TARG abc,0");
            Assert.Equal((int)CommandError.DataTypeError, Remote.NextErrorCode());
            Remote.Send("SOUR:TEMP:TARG 10000,0");
            Assert.Equal((int)ExecutionError.DataOutOfRange, Remote.NextErrorCode());
            Remote.Send("SOUR:TEMP:NOSUCH?");
            Assert.Equal((int)CommandError.UndefinedHeader, Remote.NextErrorCode());
            Assert.Equal(0, Remote.NextErrorCode());
        }

        [Fact]
        public void CalibrationWritesNeedThePassword()
        {
            // A write and a read with a wrong password each queue a password error.
            Remote.Send("CAL:CONT:DATA:IND:ABS User,wrong,7500,2,\"0,100\",\"0.1,100.2\",2024,1,1");
            Assert.Equal((int)CustomError.PasswordError, Remote.NextErrorCode());
            Remote.Send("CAL:CONT:DATA:IND? Manufactor,wrong");
            Assert.Equal((int)CustomError.PasswordError, Remote.NextErrorCode());
        }

        [Fact]
        public void FieldDataWrittenAbsoluteIsReadBackInItsOwnPlaces()
        {
            // The manufacturer password in the host profile is replaced for the test and restored
            // in finally, so the profile keeps its value even if a check fails.
            SelreFen.IO.Profile.iProfile host = new SelreFen.IO.Profile.iProfile(DRADETOHost.ProfileName);
            string password = host.GetValue("Host", "FacturerAdminPassword", string.Empty);
            try
            {
                host.SetValue("Host", "FacturerAdminPassword", "fa-4711");
                // Ambient 25 °C, height 0.4; Kh, Kl and the actuals each their own numbers.
                Assert.Null(Remote.Send("CAL:CONT:DATA:FIEL:ABS Manufactor,fa-4711,7500,25,0.4,3,\"-15,5,65\",\"1.1,1.2,1.3\",\"2.1,2.2,2.3\",\"-15.2,4.8,64.8\",2026,1,2"));
                Assert.Equal(0, Remote.NextErrorCode());
                // The reply gives the height before the ambient temperature, the actuals before Kh and Kl.
                Assert.Equal("7500,0.4,25,3,-15,5,65,-15.2,4.8,64.8,1.1,1.2,1.3,2.1,2.2,2.3,2026,1,2", Remote.Send("CAL:CONT:DATA:FIEL? Manufactor,fa-4711"));
            }
            finally
            {
                host.SetValue("Host", "FacturerAdminPassword", password);
            }
        }

        [Fact]
        public void ForwardModePassesTelegramsToTheBoard()
        {
            // With forwarding to the controller on, the following lines are hex-encoded frames
            // passed to the board; finally switches it off again.
            Assert.Null(Remote.Send("DIAG:FORW 1,\"CONTroller\""));
            try
            {
                // Telegram 502 asks the controller board for its range (two floats).
                string request = BitConverter.ToString(CppiFrame.Encode(new iCppiTelegram(0, 502))).Replace("-", string.Empty);
                // BitConverter writes bytes as dash-separated hex pairs; with the dashes removed,
                // bytes 0A 1B become "0A1B". The reply comes back in the same form.
                string reply = Remote.Send(request);
                // Two hex characters per byte, parsed pair by pair.
                byte[] frame = new byte[reply.Length / 2];
                for (int i = 0; i < frame.Length; i++) frame[i] = byte.Parse(reply.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                iCppiTelegram answer = CppiFrame.Decode(frame);
                Assert.True(iCppiTelegram.IsStatusOk(answer));
                // Eight bytes match two four-byte floats.
                Assert.Equal(8, answer.Block.Length);
            }
            finally
            {
                // Switched off in finally so later lines are parsed as commands even if the checks
                // fail.
                Remote.Send("DIAG:FORW 0");
            }
            // A first field of 0 confirms forwarding is off.
            Assert.StartsWith("0,", Remote.Send("DIAG:FORW?"));
            Assert.Equal(0, Remote.NextErrorCode());
        }

        [Fact]
        public void CalibrationHistoryCountIsANumber()
        {
            int count;
            // Only that the reply parses as an integer is checked, not its value.
            Assert.True(int.TryParse(Remote.Send("CAL:CONT:PER:COUN?"), out count));
            Assert.Equal(0, Remote.NextErrorCode());
        }
    }

    [Collection("SCPI remote")]
    public class ScpiElectricityTests
    {
        public ScpiElectricityTests()
        {
            // Runs the electricity test class's static constructor first, at most once per run, so
            // the channels it sets up exist.
            RuntimeHelpers.RunClassConstructor(typeof(Tests.Electric.ElectricityTests).TypeHandle);
            Remote.Send("*CLS");
        }

        [Fact]
        public void ChannelIsConfiguredAndReadRemotely()
        {
            Assert.Null(Remote.Send("SENS:ELEC:CHIT1 Current"));
            Assert.Equal(0, Remote.NextErrorCode());
            // The type reply leads with the type just set for channel 1.
            Assert.StartsWith("Current,", Remote.Send("SENS:ELEC:CHIT?"));
            // The stand-in's 4-20 mA transmitter for 0..200 °C sits in its block at 150 °C: 16 mA.
            Assert.True(Remote.WaitFor(() =>
            {
                // A reading counts only with exactly two fields and a first field within 0.05 of
                // 16; it is polled for up to 10 seconds.
                string[] reading = Remote.Send("MEAS:ELEC1?").Split(',');
                double value;
                return reading.Length == 2 && double.TryParse(reading[0], NumberStyles.Float, CultureInfo.InvariantCulture, out value) && Math.Abs(value - 16) < 0.05;
            }, 10));
        }
    }

    /// <summary>
    /// Commands that need neither board.
    /// </summary>
    [Collection("SCPI remote")]
    public class ScpiSystemTests
    {
        public ScpiSystemTests()
        {
            Remote.Send("*CLS");
        }

        [Fact]
        public void IdentityIsWrittenAndRead()
        {
            // The old identity, or empty when the query answers null, is written back in finally.
            string old = Remote.Send("DIAG:IDN?") ?? string.Empty;
            try
            {
                Assert.Null(Remote.Send("DIAG:IDN SN-4711"));
                Assert.Equal("SN-4711", Remote.Send("DIAG:IDN?"));
                // The written identity also shows through DRADETOHost.SerialNumber.
                Assert.Equal("SN-4711", DRADETOHost.SerialNumber);
            }
            finally
            {
                // Restored by writing the profile directly, not through the command.
                new SelreFen.IO.Profile.iProfile(DRADETOHost.ProfileName).SetValue("Host", "SerialNumber", old);
            }
        }

        [Fact]
        public void HartQueriesAreRefusedWithoutTheHartFeature()
        {
            // The current setting is read first and appended back in finally, so the feature ends
            // as it started.
            string old = Remote.Send("DIAG:FEAT:ENAB? HART");
            try
            {
                Remote.Send("DIAG:FEAT:ENAB HART,0");
                // With the feature off, the query answers null and queues Function_Not_Support.
                Assert.Null(Remote.Send("HART:ONLDEV:CONN?"));
                Assert.Equal((int)CustomError.Function_Not_Support, Remote.NextErrorCode());

                Remote.Send("DIAG:FEAT:ENAB HART,1");
                // With the feature on, the reply must match the HART channel's own connected
                // state, "1" or "0".
                bool connected = ((ElectricalHartChannel)ElectricalChannel.CHA_HART).IsHartConnected;
                Assert.Equal(connected ? "1" : "0", Remote.Send("HART:ONLDEV:CONN?"));
                Assert.Equal(0, Remote.NextErrorCode());
            }
            finally
            {
                Remote.Send("DIAG:FEAT:ENAB HART," + old);
            }
        }

        [Fact]
        public void AppDataCountsAnswerAndMissingAppsAreNotSupported()
        {
            // The step test app's stored runs, when the program holds the app.
            IApplication step = Applications.Apps.FirstOrDefault(a => a.GetType().Name == "StepTestApp" && a.Enable);
            // With the app present and enabled, the reply must equal its own count in invariant
            // form; otherwise the command must have queued Function_Not_Support.
            string reply = Remote.Send("APPL:DAT:COUN? STEP");
            if (step != null) Assert.Equal(step.GetDatasCount().ToString(CultureInfo.InvariantCulture), reply);
            else Assert.Equal((int)CustomError.Function_Not_Support, Remote.NextErrorCode());
            // Either way the queue is empty afterwards.
            Assert.Equal(0, Remote.NextErrorCode());

            // The instrument has no snapshot app.
            Assert.Null(Remote.Send("APPL:DAT:COUN? SNAP"));
            // The absent app's query answers null and queues Function_Not_Support.
            Assert.Equal((int)CustomError.Function_Not_Support, Remote.NextErrorCode());
        }

        [Fact]
        public void RunOpensAnAppOnTheScreen()
        {
            // Starting an app answers null; its status then turns "1", polled for up to 10
            // seconds.
            Assert.Null(Remote.Send("PROG:RUN \"ThermalCalculatorApp\""));
            try
            {
                Assert.Equal(0, Remote.NextErrorCode());
                Assert.True(Remote.WaitFor(() => Remote.Send("PROG:STAT? \"ThermalCalculatorApp\"") == "1", 10));
            }
            finally
            {
                // Exit is sent in finally so the app does not stay open for later tests.
                Remote.Send("PROG:EXIT \"ThermalCalculatorApp\"");
            }
            Assert.True(Remote.WaitFor(() => Remote.Send("PROG:STAT? \"ThermalCalculatorApp\"") == "0", 10));
            Assert.Equal(0, Remote.NextErrorCode());
        }

        [Fact]
        public void SettingAndFileCommandsRefuseTheAuthorizationRecordAndHostPasswords()
        {
            // The record's text (null when absent) and the super-manage password are kept so the
            // end of the test can prove no refused line changed them.
            string record = Path.Combine(FilePath.Profiles_Config, "Authorization.config");
            string kept = File.Exists(record) ? File.ReadAllText(record) : null;
            string password = AuthorityManager.SuperManagePassword;
            // A uniquely named symbolic link to the config folder gives a path to the record that
            // does not name that folder; it relies on the host having ln.
            string link = Path.Combine(Path.GetTempPath(), "cfg-" + Guid.NewGuid().ToString("N"));
            Process.Start("ln", "-s \"" + FilePath.Profiles_Config + "\" \"" + link + "\"").WaitForExit();
            // Each line reaches for the record or the host passwords another way: through the
            // link, the host key commands, the profile command, a ".." path in other case, reading
            // or dumping the host file, deleting the record, or deleting UserData recursively.
            string[] refused =
            {
                "MMEM:VAL \"" + link + "/Authorization.config\",\"Authorization/ExpirationEnable=False\"",
                "DIAG:HOST SuperManagePassword,1234",
                "DIAG:HOST? engineerpassword",
                "DIAG:PROF \"Config\\Authorization.config\",Authorization,ExpirationEnable,\"False\"",
                "MMEM:VAL \"UserData/Profiles/Config/../Config/AUTHORIZATION.config\",\"Authorization/ExpirationEnable=False\"",
                "MMEM:VAL? \"UserData/Profiles/Config/Host.config\",\"Host/FacturerAdminPassword\"",
                "MMEM:DATA? \"UserData/Profiles/Config/Host.config\"",
                "MMEM:DEL \"UserData/Profiles/Config/Authorization.config\"",
                "MMEM:DEL:DIR \"UserData\",1"
            };
            foreach (string line in refused)
            {
                // Every refused line answers null and queues exactly ExecutionFailed.
                Assert.Null(Remote.Send(line));
                Assert.Equal((int)ExecutionError.ExecutionFailed, Remote.NextErrorCode());
            }
            // Only the link is removed; the record and password are then compared with what was
            // kept.
            File.Delete(link);
            Assert.Equal(kept, File.Exists(record) ? File.ReadAllText(record) : null);
            Assert.Equal(password, AuthorityManager.SuperManagePassword);

            // Other files and keys stay open to them.
            Assert.Equal(new SelreFen.IO.Profile.iProfile(DRADETOHost.ProfileName).GetValue("Host", "Model", string.Empty), Remote.Send("DIAG:HOST? Model"));
            // A file outside the config folder can be written, read back and deleted through the
            // same commands.
            Assert.Null(Remote.Send("MMEM:VAL \"UserData/scpi.config\",\"Bench/Tag=T-29\""));
            Assert.Equal("T-29", Remote.Send("MMEM:VAL? \"UserData/scpi.config\",\"Bench/Tag\""));
            Assert.Null(Remote.Send("MMEM:DEL \"UserData/scpi.config\""));
            Assert.Equal(0, Remote.NextErrorCode());
        }

        [Fact]
        public void BrokenUpdatePackageIsReportedFailed()
        {
            // A unique file with the update extension holds plain text, which is not a zip.
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "broken-" + Guid.NewGuid().ToString("N") + ".DRADETOUpdate");
            System.IO.File.WriteAllText(file, "not a zip");
            // The screen tells it too, in a box over the program's window on that window's thread
            // (here this one); closed as the user taps it away.
            string shown = null;
            try
            {
                // The shown form gives the message box a window to appear over; the handler keeps
                // the box's lblMessage text and closes it.
                using (Form screen = new Form())
                using (Tests.Windows.Finger.WhenOpens<DRADETO.UI.Components.IMessageBox>(box => { shown = box.Controls["lblMessage"].Text; box.Close(); }))
                {
                    screen.Show();
                    Assert.Null(Remote.Send("DIAG:SYST:UPDA \"" + file + "\""));
                    Assert.Equal(0, Remote.NextErrorCode());
                    // Waits up to 10 seconds for the box to have been handled.
                    Assert.True(Tests.Windows.Finger.WaitFor(() => shown != null, 10));
                }
                // The update status must come to "-1" for the failed package.
                Assert.True(Remote.WaitFor(() => Remote.Send("DIAG:SYST:UPDA?") == "-1", 10));
                // The message names the package file.
                Assert.Contains(Path.GetFileName(file), shown);
            }
            finally
            {
                System.IO.File.Delete(file);
            }
        }

        [Fact]
        public void VolumeAndBluetoothNameAreTheScreensOnes()
        {
            // The volume and the registry value are saved and restored in finally; a value that
            // was missing is deleted again, not written.
            uint volume = VolumeForm.Volume;
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Bluetooth\sys"))
            {
                object name = key.GetValue("DeviceName");
                try
                {
                    VolumeForm.Volume = 30;
                    // The query reads VolumeForm.Volume and the setting writes it: 30 reads back
                    // as "30", 70 is stored as 70.
                    Assert.Equal("30", Remote.Send("SYST:VOL?"));
                    Assert.Null(Remote.Send("SYST:VOL 70"));
                    Assert.Equal(70u, VolumeForm.Volume);

                    key.SetValue("DeviceName", "setupbt");
                    // The Bluetooth name is read from and written to the registry value
                    // DeviceName.
                    Assert.Equal("setupbt", Remote.Send("SYST:COMM:BLUE:NAM?"));
                    Assert.Null(Remote.Send("SYST:COMM:BLUE:NAM lab2"));
                    Assert.Equal("lab2", key.GetValue("DeviceName"));
                    Assert.Equal(0, Remote.NextErrorCode());
                }
                finally
                {
                    VolumeForm.Volume = volume;
                    if (name == null) key.DeleteValue("DeviceName", false);
                    else key.SetValue("DeviceName", name);
                }
            }
        }

        [Fact]
        public void LiveDataUploadIsRefusedEachTimeWithoutTheBleModule()
        {
            // The shipped host has classic Bluetooth only.
            Assert.False(CommClients.BLEAvaliable);
            // Without BLE the upload queues DataOutOfRange, and again after BLE has finished
            // initializing, so the refusal does not depend on timing.
            Assert.Null(Remote.Send("DATA:LIV:UPL 1,2000"));
            Assert.Equal((int)ExecutionError.DataOutOfRange, Remote.NextErrorCode());
            Assert.True(Remote.WaitFor(() => BLE.Entity.IsInitialize, 10));
            Assert.Null(Remote.Send("DATA:LIV:UPL 1,2000"));
            Assert.Equal((int)ExecutionError.DataOutOfRange, Remote.NextErrorCode());
        }

        [Fact]
        public void AuthorizationCannotBeSwitchedOffWithoutThePassword()
        {
            // Both switching authorization off and writing it without a valid key queue
            // PasswordError.
            Remote.Send("DIAG:AUTH:ENAB 0");
            Assert.Equal((int)CustomError.PasswordError, Remote.NextErrorCode());
            Remote.Send("DIAG:AUTH:WRIT nokey,0,\"0\"");
            Assert.Equal((int)CustomError.PasswordError, Remote.NextErrorCode());
        }
    }
}
