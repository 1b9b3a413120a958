using System.Data.SQLite;
using System.IO;

namespace DRADETO.Core.ControllerCalibration
{
    /// <summary>
    /// The one connection to the controller calibration database. It normally points at the base
    /// database in the profiles; it can be pointed at a backup file to read that instead.
    /// </summary>
    public static class ControllerCalibrationSQLiteHelper
    {
        private static readonly object syncObject = new object();
        private static SQLiteConnection connection = null;

        /// <summary>
        /// The base database file.
        /// </summary>
        internal static string BaseDatabaseFile
        {
            get { return Path.Combine(FilePath.Profiles, "ControllerCalibration.db"); }
        }

        /// <summary>
        /// The lock every access to the database takes.
        /// </summary>
        internal static object SyncObject
        {
            get { return syncObject; }
        }

        /// <summary>
        /// The open connection; the base database is opened on first use.
        /// </summary>
        internal static SQLiteConnection Connection
        {
            get
            {
                lock (syncObject)
                {
                    if (connection == null)
                        Open(BaseDatabaseFile);
                    return connection;
                }
            }
        }

        /// <summary>
        /// Points the connection at another database file, e.g. a backup to view.
        /// </summary>
        public static void UpdateNewConnection(string file)
        {
            lock (syncObject)
            {
                Close();
                Open(file);
            }
        }

        /// <summary>
        /// Points the connection at the base database again.
        /// </summary>
        public static void ReStartBaseConnection()
        {
            lock (syncObject)
            {
                Close();
                Open(BaseDatabaseFile);
            }
        }

        /// <summary>
        /// Closes the connection; the next use opens the base database.
        /// </summary>
        internal static void Close()
        {
            lock (syncObject)
            {
                if (connection != null)
                {
                    connection.Close();
                    connection.Dispose();
                    connection = null;
                }
            }
        }

        private static void Open(string file)
        {
            string dir = Path.GetDirectoryName(file);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            connection = new SQLiteConnection("Data Source=" + file + ";Pooling=false;FailIfMissing=false");
            connection.Open();
            using (SQLiteCommand cmd = new SQLiteCommand(connection))
            {
                // The history keeps rising row numbers (AUTOINCREMENT), so a deleted row number is
                // never given again and "later than the row in use" stays true to the order.
                cmd.CommandText = "CREATE TABLE IF NOT EXISTS CalibrationData (Rowid INTEGER PRIMARY KEY AUTOINCREMENT, Id VARCHAR(40), Name TEXT, CalibrateDate DATETIME, Operator TEXT, Note TEXT, DataType INTEGER, Data BLOB);";
                cmd.ExecuteNonQuery();
                cmd.CommandText = "CREATE TABLE IF NOT EXISTS OtherCalibrationData (Id VARCHAR(40) PRIMARY KEY, Data BLOB);";
                cmd.ExecuteNonQuery();
                cmd.CommandText = "CREATE TABLE IF NOT EXISTS CalibrationSetting (Name VARCHAR(40) PRIMARY KEY, Value INTEGER, Data BLOB);";
                cmd.ExecuteNonQuery();
            }
        }
    }
}
