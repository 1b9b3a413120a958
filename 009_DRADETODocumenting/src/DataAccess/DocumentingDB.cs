using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using DRADETO.Core;

namespace DRADETO.Documenting.DataAccess
{
    /// <summary>
    /// The SQLite database of the documenting records (tasks, instruments, results, the
    /// tolerance library). Each
    /// table keeps the columns the lists search and sort by, and the whole record as protobuf
    /// bytes (column Data).
    /// </summary>
    public static class DocumentingDB
    {
        private static readonly object SyncRoot = new object();

        private static string _dbSource = Path.Combine(Path.Combine(FilePath.Profiles, "task"), "Documenting.db");

        private static readonly Dictionary<string, string> Tables = new Dictionary<string, string>
        {
            { "Tasks", "Id TEXT PRIMARY KEY, Name TEXT, DeviceNames TEXT, DeviceSNs TEXT, IsExecuted INTEGER, CreateTime INTEGER, UpdateTime INTEGER, Data BLOB" },
            { "Instruments", "Id TEXT PRIMARY KEY, Name TEXT, SN TEXT, Category INTEGER, IsExecuted INTEGER, CreateTime INTEGER, UpdateTime INTEGER, Data BLOB" },
            { "Results", "Id TEXT PRIMARY KEY, TaskId TEXT, DUTId TEXT, TaskName TEXT, DUTName TEXT, DUTSN TEXT, Category INTEGER, Operator TEXT, IsPassed INTEGER, ResultType INTEGER, ExecuteDateTime INTEGER, Data BLOB" },
            { "Errors", "Id TEXT PRIMARY KEY, Category INTEGER, Mark TEXT, Level TEXT, Name TEXT, Data BLOB" }
        };

        /// <summary>
        /// The database file (below the profiles folder unless set otherwise).
        /// </summary>
        public static string DBSource
        {
            get { return _dbSource; }
            set { _dbSource = value; }
        }

        /// <summary>
        /// Runs the action on an open connection, creating the file and tables first when
        /// missing; calls are serialized.
        /// </summary>
        public static T Execute<T>(Func<SQLiteConnection, T> action)
        {
            lock (SyncRoot)
            {
                string folder = Path.GetDirectoryName(_dbSource);
                if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
                    Directory.CreateDirectory(folder);
                using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + _dbSource))
                {
                    conn.Open();
                    foreach (KeyValuePair<string, string> table in Tables)
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand("CREATE TABLE IF NOT EXISTS " + table.Key + " (" + table.Value + ")", conn))
                            cmd.ExecuteNonQuery();
                    }
                    return action(conn);
                }
            }
        }

        /// <summary>
        /// Empties all documenting tables.
        /// </summary>
        public static void Clear()
        {
            Execute(conn =>
            {
                foreach (string table in Tables.Keys)
                {
                    using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM " + table, conn))
                        cmd.ExecuteNonQuery();
                }
                return 0;
            });
        }
    }
}
