using System;
using System.Diagnostics;
using System.Threading;
using Devices;
using DRADETO.Diagnosis;
using DRADETO.Module.Controller.Diagnosis;
using SelreFen.Application.ExceptionV2;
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
        /// Starts the controller on its board stand-in (or takes the one already there), registers
        /// the controller board's checks and starts the running diagnosis, as the program's start
        /// does.
        /// </summary>
        private static object Start()
        {
            string port = DRADETO.Module.Controller.Controller.CommClient.PortName ?? string.Empty;
            iVirtualDevice device;
            board = VirtualPorts.TryGet(port, out device) ? device as ControllerBoard : null;
            if (board == null)
            {
                board = new ControllerBoard();
                VirtualPorts.Register(port, board);
                DRADETO.Module.Controller.Controller.Initialize();
            }
            ControlBoardMapping.InitDiagItems();
            SelfTestManager.InitialRunningDiagnosis((int)DeviceType.LowTemperatureDryBlock);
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
            try
            {
                // Byte 0 bit 0 of the live data is the storage fault, code 201.
                board.SetFaults(0x01);
                Assert.True(WaitFor(() => SmartDiagnosisCore.Exceptions.ContainsKey(201), 15));
                Assert.Equal("201", SmartDiagnosisCore.Exceptions[201].Name);
                Assert.Equal(LogLevel.Warn, SmartDiagnosisCore.Exceptions[201].Level);
            }
            finally
            {
                board.SetFaults(0);
            }
            Assert.True(WaitFor(() => !SmartDiagnosisCore.Exceptions.ContainsKey(201), 15));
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
            try
            {
                VirtualDiagnosisManager.SetItemState(210, true);
                VirtualDiagnosisManager.IsVirtualStateOn = true;
                // The inner RTD fault prompts the user, so it is shown as an error.
                Assert.True(WaitFor(() => notified != null, 15));
                Assert.Equal(LogLevel.Error, notified.Level);

                VirtualDiagnosisManager.SetItemState(210, false);
                Assert.True(WaitFor(() => !SmartDiagnosisCore.Exceptions.ContainsKey(210), 15));
            }
            finally
            {
                SmartDiagnosisCore.OnNotifyInfosChanged -= handler;
                VirtualDiagnosisManager.IsVirtualStateOn = false;
                VirtualDiagnosisManager.SetItemState(210, false);
            }
        }
    }
}
