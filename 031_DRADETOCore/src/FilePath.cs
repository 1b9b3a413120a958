using System;
using System.IO;

namespace DRADETO.Core
{
    /// <summary>
    /// The folders the program keeps its data in: all below the folder UserData beside the program.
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
        /// The live data logs.
        /// </summary>
        public static readonly string LiveDataLogFilePath = Path.Combine(UserData, "LiveDataLog");
    }
}
