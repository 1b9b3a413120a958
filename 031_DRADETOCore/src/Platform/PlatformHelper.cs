using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;

namespace DRADETO.Core.Platform
{
    /// <summary>
    /// The main board's services: restarting, and the supply voltages its ADC channels read
    /// (channel 0: 3.3 V, 1: 24 V system supply, 2: 12 V, 3: 5 V). This machine has no main-board
    /// ADC, so the channels give the rails' nominal voltages.
    /// </summary>
    public static class PlatformHelper
    {
        /// <summary>
        /// The environment variable that gives a restarted program the id of the process it
        /// restarts from.
        /// </summary>
        private const string RestartedFrom = "DRADETO_RESTARTED_FROM";

        /// <summary>
        /// True when the program runs under Mono (not on the instrument).
        /// </summary>
        internal static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;

        /// <summary>
        /// Restarts the program (the instrument restarts its system): starts it again and ends
        /// this process; the new one waits for this one to end (<see cref="WaitForRestart"/>).
        /// </summary>
        public static void ReBoot()
        {
            Process current = Process.GetCurrentProcess();
            string exe = Assembly.GetEntryAssembly().Location;
            ProcessStartInfo info = IsMono
                ? new ProcessStartInfo(current.MainModule.FileName, "\"" + exe + "\"")
                : new ProcessStartInfo(exe);
            info.UseShellExecute = false;
            info.WorkingDirectory = Environment.CurrentDirectory;
            info.EnvironmentVariables[RestartedFrom] = current.Id.ToString(CultureInfo.InvariantCulture);
            Process.Start(info);
            Environment.Exit(0);
        }

        /// <summary>
        /// In a restarted program, waits until the process it restarts from has ended, so that
        /// its ports and files are free; returns at once in a program started otherwise.
        /// </summary>
        public static void WaitForRestart()
        {
            int id;
            if (!int.TryParse(Environment.GetEnvironmentVariable(RestartedFrom), out id)) return;
            // Polled: under Mono, WaitForExit returns at once for a process this one did not start.
            while (true)
            {
                try
                {
                    using (Process.GetProcessById(id)) { }
                }
                catch (ArgumentException)
                {
                    return;
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// The 3.3 V rail in volts.
        /// </summary>
        public static float ADCChannel0Voltage
        {
            get { return 3.3f; }
        }

        /// <summary>
        /// The system (24 V) supply in volts.
        /// </summary>
        public static float ADCChannel1Voltage
        {
            get { return 24f; }
        }

        /// <summary>
        /// The 12 V rail in volts.
        /// </summary>
        public static float ADCChannel2Voltage
        {
            get { return 12f; }
        }

        /// <summary>
        /// The 5 V rail in volts.
        /// </summary>
        public static float ADCChannel3Voltage
        {
            get { return 5f; }
        }

        /// <summary>
        /// The 3.3 V rail as text, e.g. "3.30V".
        /// </summary>
        public static string ADCChannel0VoltageText
        {
            get { return VoltageText(ADCChannel0Voltage); }
        }

        /// <summary>
        /// The system (24 V) supply as text, e.g. "24.00V".
        /// </summary>
        public static string ADCChannel1VoltageText
        {
            get { return VoltageText(ADCChannel1Voltage); }
        }

        /// <summary>
        /// The 12 V rail as text, e.g. "12.00V".
        /// </summary>
        public static string ADCChannel2VoltageText
        {
            get { return VoltageText(ADCChannel2Voltage); }
        }

        /// <summary>
        /// The 5 V rail as text, e.g. "5.00V".
        /// </summary>
        public static string ADCChannel3VoltageText
        {
            get { return VoltageText(ADCChannel3Voltage); }
        }

        static string VoltageText(float volts)
        {
            return volts.ToString("0.00", CultureInfo.InvariantCulture) + "V";
        }
    }
}
