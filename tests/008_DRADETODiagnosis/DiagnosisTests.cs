using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using Devices;
using DRADETO.Diagnosis;
using DRADETO.Module.Controller.Diagnosis;
using SelreFen.Comm.Core;
using Xunit;

namespace Tests.Diagnosis
{
    /// <summary>
    /// Runs in the controller tests' collection, since both set the fault bits of the one
    /// controller board stand-in.
    /// </summary>
    [Collection("Test collection for Tests.Controller.ControllerTests")]
    public class DiagnosisTests
    {
        private static ControllerBoard board;
        private static readonly object Started = Start();

        /// <summary>
        /// Takes the controller the controller tests start on their board stand-in, registers the
        /// controller board's checks and starts the running diagnosis, as the program's start
        /// does; each test resumes it and suspends it at its end.
        /// </summary>
        private static object Start()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Tests.Controller.ControllerTests).TypeHandle);
            iVirtualDevice device;
            VirtualPorts.TryGet(DRADETO.Module.Controller.Controller.CommClient.PortName ?? string.Empty, out device);
            board = (ControllerBoard)device;
            ControlBoardMapping.InitDiagItems();
            SelfTestManager.InitialRunningDiagnosis((int)DRADETO.Module.Controller.Controller.Entity.ControllerType);
            SelfTestManager.SuspendRunningDiagnosis();
            return new object();
        }

        private static bool WaitFor(Func<bool> condition, int seconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed.TotalSeconds < seconds) Thread.Sleep(100);
            return condition();
        }

        [Fact]
        public void ControllerFaultBitRaisesAndClearsANotification()
        {
            Assert.NotNull(Started);
            // Byte 0 bit 0 of the live data is the storage fault, code 201.
            board.SetFaults(0x01);
            SelfTestManager.StartRunningDiagnosis();
            try
            {
                // Each check runs when it is due, every 20 s.
                Assert.True(WaitFor(() => SmartDiagnosisCore.Exceptions.ContainsKey(201), 30));
                Assert.Equal("201", SmartDiagnosisCore.Exceptions[201].Name);
                Assert.Equal(LogLevel.Warn, SmartDiagnosisCore.Exceptions[201].Level);

                board.SetFaults(0);
                Assert.True(WaitFor(() => !SmartDiagnosisCore.Exceptions.ContainsKey(201), 30));
            }
            finally
            {
                board.SetFaults(0);
                SelfTestManager.SuspendRunningDiagnosis();
            }
        }

        [Fact]
        public void ExceptionSetRaisesAFaultTheNoticeListsAndClears()
        {
            Assert.NotNull(Started);
            RuntimeHelpers.RunClassConstructor(typeof(MainBoardMapping).TypeHandle);
            SelfTestManager.StartRunningDiagnosis();
            try
            {
                // The main board's 5 V reading is forced over its limit after each sample.
                Assert.Null(Tests.Scpi.Remote.Send("DIAG:EXC:SET 104,1"));
                Assert.True(WaitFor(() => SmartDiagnosisCore.Exceptions.ContainsKey(104), 40));

                Assert.Null(Tests.Scpi.Remote.Send("DIAG:EXC:SET 104,0"));
                Assert.True(WaitFor(() => !SmartDiagnosisCore.Exceptions.ContainsKey(104), 40));
            }
            finally
            {
                ExceptionSimluateTest.Entity.SetExceptiomItemEnable(104, false);
                SelfTestManager.SuspendRunningDiagnosis();
            }
        }

        [Fact]
        public void SimulatedFaultAppearsAndClears()
        {
            Assert.NotNull(Started);
            IDiagnosisItem notified = null;
            NotifyInfosChangedHandler handler = infos =>
            {
                IDiagnosisItem item;
                if (infos.TryGetValue(210, out item)) notified = item;
            };
            SmartDiagnosisCore.OnNotifyInfosChanged += handler;
            VirtualDiagnosisManager.SetItemState(210, true);
            VirtualDiagnosisManager.IsVirtualStateOn = true;
            SelfTestManager.StartRunningDiagnosis();
            try
            {
                // The inner RTD fault prompts the user, so it is shown as an error.
                Assert.True(WaitFor(() => notified != null, 30));
                Assert.Equal(LogLevel.Error, notified.Level);

                VirtualDiagnosisManager.SetItemState(210, false);
                Assert.True(WaitFor(() => !SmartDiagnosisCore.Exceptions.ContainsKey(210), 30));
            }
            finally
            {
                SmartDiagnosisCore.OnNotifyInfosChanged -= handler;
                VirtualDiagnosisManager.IsVirtualStateOn = false;
                VirtualDiagnosisManager.SetItemState(210, false);
                SelfTestManager.SuspendRunningDiagnosis();
            }
        }

        [Fact]
        public void LogBrowserParsesALoggedLineIntoItsEntry()
        {
            DRADETO.Diagnosis.Log.DiagnosisLog log;
            string line = string.Join(((char)160).ToString(), "2024-05-06 07:08:09", "201", "Storage", "Cause", "Fix");
            Assert.True(DRADETO.Diagnosis.Log.DiagnosisLogManager.GetLogBrowser(string.Empty).TryParse(line, out log));
            Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), (DateTime)log.Datetime);
            Assert.Equal(201, log.ErrorCode);
            Assert.Equal("Fix", log.ErrorSolution);
        }
    }
}
