using System;
using System.IO;
using Microsoft.Win32;
using DRADETO.Core;
using DRADETO.Core.Settings;
using DRADETO.Wlan.WIFI.Lrd;
using SelreFen.IO.Log;

namespace DRADETO.UI.Setup.Service.Update
{
    /// <summary>
    /// Where the data backups of the instruments are kept on the SD card (one folder per
    /// instrument, "product code-MAC-suffix"), and the registry flag that asks the next start to
    /// restore the backup folder it names. The program writes its own backup at each start (the
    /// files and folders of the profiles that the factory restore resets), after it has restored
    /// the folder a restore request names.
    /// </summary>
    public static class Backup
    {
        /// <summary>
        /// The folder of the backups.
        /// </summary>
        public const string BackupDataPath = @"\Storage_Card\Backup";

        /// <summary>
        /// The registry key (under HKEY_CURRENT_USER) of the restore request.
        /// </summary>
        public const string DataRestoreFlagKey = @"Software\DRADETO\DataRestore";

        /// <summary>
        /// The value set to 1 when a restore is asked for.
        /// </summary>
        public const string DataRestoreFlagValueName = "RestoreFlag";

        /// <summary>
        /// The value holding the backup folder to restore.
        /// </summary>
        public const string DataRestoreDirectoryName = "RestoreDirectory";

        /// <summary>
        /// The product code that begins the backup folders' names.
        /// </summary>
        public const ushort ProductCode = 875;

        /// <summary>
        /// What a backup holds, below the profiles folder: the files and folders the factory
        /// restore resets.
        /// </summary>
        private static readonly string[] Items =
        {
            "ScaleMinMaxProfile.config", "TemControlLoggingProfile.json",
            @"Config\app.config", @"Config\Controller.config", @"Config\ControlSettings.config", @"Config\Electricity.config",
            @"Config\Electricity_A.config", @"Config\Electricity_B.config", @"Config\LinkSettings.config", @"Config\WLAN.config",
            @"Applications\DehumidificationSettings.config", @"Applications\ThermalSettings.config",
            @"Applications\SwitchTestSettings.config", @"Applications\StepTest\StepTest.config", @"Applications\StepTest\StepTests.config",
            @"task\DocumentSettings.json", @"task\InstrumentSearchCondition.config", @"task\ResultSearchCondition.config",
            @"task\ResultSearchProfile.config", @"task\TaskSearchCondition.config", @"task\instrument", @"task\test"
        };

        /// <summary>
        /// The backup folder of this instrument: the product code, the MAC address of its WLAN
        /// radio with underscores and the serial number.
        /// </summary>
        public static string Folder
        {
            get
            {
                return Path.Combine(BackupDataPath, string.Format("{0}-{1}-{2}", ProductCode,
                    WIFIAdapter.Entity.PhysicalAddress.Replace('-', '_'), DRADETOHost.SerialNumber));
            }
        }

        /// <summary>
        /// Writes this instrument's backup, when the SD card is there.
        /// </summary>
        public static void Write()
        {
            if (!Directory.Exists(RunInfoForm.SDCardPath)) return;
            try
            {
                Copy(FilePath.Profiles, Folder);
            }
            catch (Exception ex)
            {
                LogHelper.WriteError(typeof(Backup), "Backup failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Restores the backup folder a restore request names and clears the request.
        /// </summary>
        public static void Restore()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(DataRestoreFlagKey, true))
            {
                if (key == null || !1.Equals(key.GetValue(DataRestoreFlagValueName))) return;
                string folder = key.GetValue(DataRestoreDirectoryName) as string;
                key.SetValue(DataRestoreFlagValueName, 0, RegistryValueKind.DWord);
                LogHelper.WriteInfo(typeof(Backup), string.Format("Restore data from {0}", folder));
                try
                {
                    if (Directory.Exists(folder)) Copy(folder, FilePath.Profiles);
                }
                catch (Exception ex)
                {
                    LogHelper.WriteError(typeof(Backup), "Restore failed: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Copies the items that are there from one folder to the other, replacing them.
        /// </summary>
        private static void Copy(string from, string to)
        {
            foreach (string item in Items)
            {
                string source = Path.Combine(from, item);
                string target = Path.Combine(to, item);
                if (File.Exists(source))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(source, target, true);
                }
                else if (Directory.Exists(source))
                {
                    foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
                    {
                        string copy = Path.Combine(target, file.Substring(source.Length + 1));
                        Directory.CreateDirectory(Path.GetDirectoryName(copy));
                        File.Copy(file, copy, true);
                    }
                }
            }
        }
    }
}
