namespace DRADETO.UI.Setup.Service.Update
{
    /// <summary>
    /// Where the data backups of the instruments are kept on the SD card (one folder per
    /// instrument, "product code-MAC-suffix"), and the registry flag that asks the next start to
    /// restore the backup folder it names.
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
    }
}
