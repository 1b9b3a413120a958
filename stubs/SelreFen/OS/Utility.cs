// Replacement of the maker's framework SelreFen.OS: Utility, where the program runs from and
// whether code runs inside a forms designer.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace SelreFen.OS
{
    /// <summary>
    /// Facts about the running program.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// True when the code runs inside a forms designer (devenv) rather than in the program.
        /// </summary>
        public static bool IsDesignTime
        {
            get
            {
                string name = Process.GetCurrentProcess().ProcessName;
                return string.Equals(name, "devenv", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// The folder of the program's executable.
        /// </summary>
        public static string StartupPath
        {
            get
            {
                Assembly entry = Assembly.GetEntryAssembly() ?? typeof(Utility).Assembly;
                return Path.GetDirectoryName(entry.Location);
            }
        }
    }
}
