/*
 * Checks settings kept as shared static state and files. System settings are written through to
 * their profile and reset by a factory restore. The data password check accepts only the right
 * entry, the host profile's Bluetooth entry decides which Bluetooth functions are available, and a
 * restarted program waits for the earlier one to end. Each test puts back what it changed in
 * finally, because the values outlive the test and other tests read them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using DRADETO.Communication.Comm;
using DRADETO.Core;
using DRADETO.Core.Platform;
using DRADETO.Core.Settings;
using SelreFen.Application.Core;
using SelreFen.IO.Profile;
using Xunit;

namespace Tests.Core
{
    public class SettingsTests
    {
        [Fact]
        public void SystemSettingsAreSavedToTheProfileAndFactoryRestorePutsDefaultsBack()
        {
            List<TemperatureUnit> raised = new List<TemperatureUnit>();
            SystemSettings.SystemSettingTemperatureUnitChangedEventHandler handler = unit => raised.Add(unit);
            SystemSettings.OnSystemTemperatureUnitChanged += handler;
            try
            {
                SystemSettings.Brightness = 150;
                SystemSettings.PowerGridVoltageMode = 1;
                SystemSettings.SystemTemperatureUnit = TemperatureUnit.F;

                // A new profile object reads the file afresh, which shows that each setter has
                // already written to it.
                iProfile reloaded = new iProfile(SystemSettings.ProfileName);
                Assert.Equal("150", reloaded.GetValue("System", "Brightness"));
                Assert.Equal("1", reloaded.GetValue("System", "PowerGridVoltageMode"));
                Assert.Equal(TemperatureUnit.F.Name, reloaded.GetValue("System", "SystemTemperatureUnit"));
                // Voltage mode 1 gives 110; after the restore, the default mode gives 220.
                Assert.Equal(110, SystemSettings.PowerGridVoltage);
                // So far the unit event has fired once, for F.
                Assert.Equal(new[] { TemperatureUnit.F }, raised);

                SystemSettings.FactoryRestore(Roles.Administrator);

                Assert.Equal(100u, SystemSettings.Brightness);
                Assert.Equal(220, SystemSettings.PowerGridVoltage);
                Assert.Same(TemperatureUnit.C, SystemSettings.SystemTemperatureUnit);
                // The restore raises the event again, this time for C.
                Assert.Equal(new[] { TemperatureUnit.F, TemperatureUnit.C }, raised);
            }
            finally
            {
                SystemSettings.OnSystemTemperatureUnitChanged -= handler;
            }
        }

        [Fact]
        public void DataPasswordCheckTakesOnlyTheRightPassword()
        {
            string old = AuthorityManager.DataPassword;
            try
            {
                // The stored value is what GetPasswordMD5 returns for the plain text;
                // ComparePassword takes the plain entry, that stored value and the engineer
                // passwords.
                AuthorityManager.SetAuthorityDataPassword(AuthorityManager.GetPasswordMD5("2468"));
                string[] engineers = { AuthorityManager.FacturerAdminPassword, AuthorityManager.EngineerPassword };

                Assert.True(AuthorityManager.ComparePassword("2468", AuthorityManager.DataPassword, engineers));
                Assert.False(AuthorityManager.ComparePassword("1357", AuthorityManager.DataPassword, engineers));
                Assert.False(AuthorityManager.ComparePassword(string.Empty, AuthorityManager.DataPassword, engineers));
                // An empty entry fails, even when the stored value is empty too.
                Assert.False(AuthorityManager.ComparePassword(string.Empty, string.Empty, engineers));
            }
            finally
            {
                AuthorityManager.SetAuthorityDataPassword(old);
            }
        }

        [Fact]
        public void HostBluetoothSettingGatesTheBluetoothFunctions()
        {
            iProfile host = new iProfile(DRADETOHost.ProfileName);
            // None is the fallback when the host profile has no entry, and it is what finally
            // writes back in that case.
            string old = host.GetValue("Host", "Bluetooth", "None");
            try
            {
                host.SetValue("Host", "Bluetooth", "BT");
                // BT turns on classic Bluetooth only; BLE stays off.
                Assert.True(CommClients.BTAvaliable);
                Assert.False(CommClients.BLEAvaliable);

                host.SetValue("Host", "Bluetooth", "None");
                Assert.False(CommClients.BTAvaliable);
                Assert.False(CommClients.BLEAvaliable);
            }
            finally
            {
                host.SetValue("Host", "Bluetooth", old);
            }
        }
    
        [Fact]
        public void RestartedProgramWaitsUntilTheProgramItRestartsFromHasEnded()
        {
            // The old program: a process this one did not start, as after a restart.
            ProcessStartInfo info = new ProcessStartInfo("sh", "-c \"sleep 1 & echo $!\"") { UseShellExecute = false, RedirectStandardOutput = true };
            string id;
            using (Process sh = Process.Start(info))
                id = sh.StandardOutput.ReadLine();
            // The shell echoes the PID of sleep and exits, so the sleep is not a child of the test
            // process; WaitForRestart reads this variable to find that process.
            Environment.SetEnvironmentVariable("DRADETO_RESTARTED_FROM", id);
            try
            {
                PlatformHelper.WaitForRestart();
                // With no /proc entry left, WaitForRestart must have returned only after the sleep
                // ended.
                Assert.False(Directory.Exists("/proc/" + id));
            }
            finally
            {
                // Cleared so that later calls to WaitForRestart do not wait on this ID.
                Environment.SetEnvironmentVariable("DRADETO_RESTARTED_FROM", null);
            }
        }
    }
}
