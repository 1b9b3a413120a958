// Replacement of the maker's framework SelreFen.IO.Log: LogHelper, writing the program's log
// lines (time, level, source type, message) into a daily text file in UserData/Log beside the
// program, where the program's log viewer looks for them.
using System;
using System.IO;

namespace SelreFen.IO.Log
{
    /// <summary>
    /// Writes log lines to "UserData/Log/yyyy-MM-dd.txt" beside the program.
    /// </summary>
    public static class LogHelper
    {
        private static readonly object sync = new object();

        /// <summary>
        /// The folder the log files go to.
        /// </summary>
        public static string LogFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UserData", "Log");

        public static void WriteDebug(Type type, string message)
        {
            Write("DEBUG", type, message);
        }

        public static void WriteInfo(Type type, string message)
        {
            Write("INFO", type, message);
        }

        public static void WriteError(Type type, string message)
        {
            Write("ERROR", type, message);
        }

        public static void WriteFatal(Type type, string message)
        {
            Write("FATAL", type, message);
        }

        private static void Write(string level, Type type, string message)
        {
            DateTime now = DateTime.Now;
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2} - {3}{4}", now, level, type != null ? type.FullName : string.Empty, message, Environment.NewLine);
            try
            {
                lock (sync)
                {
                    Directory.CreateDirectory(LogFolder);
                    File.AppendAllText(Path.Combine(LogFolder, now.ToString("yyyy-MM-dd") + ".txt"), line);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
