using System;
using System.IO;

namespace DRADETO.Core
{
    /// <summary>
    /// The folders the program keeps its data in: below the folder UserData beside the program, the
    /// live data logs on the SD card.
    /// </summary>
    public static class FilePath
    {
        /// <summary>
        /// The root of the user data (profiles, logs, data management).
        /// </summary>
        public static readonly string UserData = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UserData");

        /// <summary>
        /// The profiles of the program, its applications and tasks.
        /// </summary>
        public static readonly string Profiles = Path.Combine(UserData, "Profiles");

        /// <summary>
        /// The configuration profiles (system, host, modules).
        /// </summary>
        public static readonly string Profiles_Config = Path.Combine(Profiles, "Config");

        /// <summary>
        /// The data management records (e.g. the time statistics).
        /// </summary>
        public static readonly string DataManagement = Path.Combine(UserData, "DataManagement");

        /// <summary>
        /// The diagnosis logs.
        /// </summary>
        public static readonly string DiagnosisLog = Path.Combine(UserData, "DiagnosisLog");

        /// <summary>
        /// The live data logs, in the SD card's folder that the maintenance log export reads.
        /// </summary>
        public static readonly string LiveDataLogFilePath = @"\Storage_Card\Maintenance\LiveDataLog";
    }
}
