/*
 * Stores and reads the logging-run records in one SQLite table, DataLoggingInfo, kept in a
 * database file in the profiles folder. The static constructor makes sure the file and table exist
 * and then closes its connection. After that, the SqlConn getter reopens a shared connection
 * through InitializeDatabase whenever the cached one is null, and that connection stays open until
 * ConnectionClose. Each operation has one overload that takes an explicit connection and one that
 * uses the shared connection. Pages come back newest first by rowid, and FactoryReset drops the
 * whole table for privileged roles.
 */
namespace DRADETO.Apps.TemperatureControlDataLogging
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using DRADETO.Core;
    using DRADETO.Core.Module;
    using DRADETO.Module.Controller;
    using SelreFen.Application.Core;
    using SelreFen.Data.SQLite;
    using System.Data.SQLite;
    using System.Data.Common;
    using DRADETO.Core.Settings;

    public class TemControlDataManager
    {
        // Fields
        internal static readonly string DATAFILE_PATH = string.Format("{0}\\Data\\ControlLogging", "\\Storage_Card");
        internal static readonly string PROFILES_PATH = string.Format("{0}", FilePath.Profiles);
        internal static readonly string DBSource = string.Format("{0}\\TemControlDataLogging.db", PROFILES_PATH);
        /// <summary>
        /// Null means no shared connection is open; the SqlConn getter takes that as the signal to
        /// initialize again.
        /// </summary>
        private static SQLiteConnection _SqlConn;

        // Methods
        static TemControlDataManager()
        {
            // Initializing here creates the file and table before any call, and closing right
            // after means the next use of SqlConn opens a fresh connection.
            InitializeDatabase();
            ConnectionClose();
        }

        public static void InitializeDatabase()
        {
            if (!File.Exists(DBSource))
            {
                if (!Directory.Exists(PROFILES_PATH)) Directory.CreateDirectory(PROFILES_PATH);
                SQLiteConnection.CreateFile(DBSource);
            }

            // The new connection goes through the setter and so becomes the shared one; Open then
            // reads it back through the getter, which finds it non-null.
            SqlConn = new SQLiteConnection("Data Source=" + DBSource + ";Pooling=true;FailIfMissing=false");
            SqlConn.Open();

            SQLiteCommand sqliteCommand = new SQLiteCommand();
            sqliteCommand.Connection = SqlConn;
            // IF NOT EXISTS means repeated calls leave the existing table and rows untouched.
            sqliteCommand.CommandText = "CREATE TABLE IF NOT EXISTS DataLoggingInfo (Guid VARCHAR(30) PRIMARY KEY, Name VARCHAR(30), Operator VARCHAR(30),Notes VARCHAR(30), StartTime DATETIME, Path VARCHAR(30),ImagePath VARCHAR(30));";
            sqliteCommand.ExecuteNonQuery();
        }

        public static int GetCount()
        {
            return GetCount(SqlConn);
        }

        public static int GetCount(SQLiteConnection conn)
        {
            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(conn, "SELECT COUNT(*) FROM DataLoggingInfo"));
        }

        public static void AddTestInfo(TemControlDataLoggingInfo info)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(SqlConn))
                SQLiteHelper.Insert(cmd, "DataLoggingInfo", GetLoggerInfoKeyValues(info, false));
        }

        public static void UpdateTestInfo(TemControlDataLoggingInfo info)
        {
            // The row is found by Guid, and the Guid itself is left out of the updated columns, so
            // this call does not rewrite the key.
            Dictionary<string, object> whereParamters = new Dictionary<string, object>();
            whereParamters.Add("Guid", info.Guid);

            using (SQLiteCommand cmd = new SQLiteCommand(SqlConn))
                SQLiteHelper.Update(cmd, "DataLoggingInfo", GetLoggerInfoKeyValues(info, true), whereParamters);

        }

        private static Dictionary<string, object> GetLoggerInfoKeyValues(TemControlDataLoggingInfo info, bool isUpdate)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            if (!isUpdate)
            {
                result.Add("Guid", info.Guid);
            }
            result.Add("Name", info.Name);
            result.Add("Operator", info.Operator);
            result.Add("Notes", info.Note);
            // StartTime is written as text down to seconds, e.g. 14:05:09.750 is kept as 14:05:09.
            result.Add("StartTime", info.StartTime.ToString(@"yyyy-MM-dd HH:mm:ss"));
            result.Add("Path", info.DataFilePath);
            result.Add("ImagePath", info.DataImagePath);
            return result;
        }

        public static void DeleteInfo(string id)
        {
            DeleteInfo(SqlConn, id);
        }

        public static void DeleteInfo(SQLiteConnection conn, string id)
        {
            SQLiteCommand cmd = new SQLiteCommand();
            cmd.Connection = conn;
            cmd.CommandText = "DELETE FROM DataLoggingInfo WHERE Guid=@guid;";
            // A null id is bound as an empty string, so it deletes only rows whose Guid is empty;
            // an unknown id deletes nothing.
            cmd.Parameters.AddWithValue("@guid", id ?? string.Empty);
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }

        public static DataSet GetPage(SQLiteConnection conn, string tableName, string columns, int offset, int count)
        {
            StringBuilder strSql = new StringBuilder();
            // Rows are ordered newest first by rowid and cut with LIMIT and OFFSET; with rowids 1
            // to 25, an offset of 10 and a count of 10 return rowids 15 down to 6.
            strSql.AppendFormat(CultureInfo.InvariantCulture, "SELECT {0} FROM {1} order by rowid desc limit {2} offset {3}", columns, tableName, count, offset);
            DataSet ds = SQLiteHelper.ExecuteDataSet(conn, strSql.ToString(), null);
            return ds;
        }

        public static List<TemControlDataLoggingInfo> LoadInfos(int offsetIndex, int count)
        {
            return LoadInfos(SqlConn, offsetIndex, count);
        }

        public static List<TemControlDataLoggingInfo> LoadInfos(SQLiteConnection conn, int offsetIndex, int count)
        {
            DataSet ds = GetPage(conn, "DataLoggingInfo", "Guid, Name, Operator, Notes, StartTime, Path,ImagePath", offsetIndex, count);
            // Capacity comes from the page's row count; text columns holding NULL become empty
            // strings through Convert.ToString.
            List<TemControlDataLoggingInfo> result = new List<TemControlDataLoggingInfo>(ds.Tables[0].Rows.Count);
            foreach (DataRow dataRow in ds.Tables[0].Rows)
            {
                TemControlDataLoggingInfo item = new TemControlDataLoggingInfo();
                item.Guid = Convert.ToString(dataRow["Guid"]);
                item.Name = Convert.ToString(dataRow["Name"]);
                item.Operator = Convert.ToString(dataRow["Operator"]);
                item.Note = Convert.ToString(dataRow["Notes"]);
                item.StartTime = Convert.ToDateTime(dataRow["StartTime"]);
                item.DataFilePath = Convert.ToString(dataRow["Path"]);
                item.DataImagePath = Convert.ToString(dataRow["ImagePath"]);
                result.Add(item);
            }

            return result;
        }

        public static TemControlDataLoggingInfo LoadInfo(string guid)
        {
            return LoadInfo(SqlConn, guid);
        }

        public static TemControlDataLoggingInfo LoadInfo(SQLiteConnection conn, string guid)
        {
            // A new object is returned even when no row matches, with Guid left null, so callers
            // test Guid rather than null; Guid is the primary key, so the loop fills the object at
            // most once.
            TemControlDataLoggingInfo item = new TemControlDataLoggingInfo();
            SQLiteCommand cmd = new SQLiteCommand();
            cmd.Connection = conn;
            cmd.CommandText = "SELECT * FROM DataLoggingInfo WHERE Guid=@guid;";
            cmd.Parameters.AddWithValue("@guid", guid ?? string.Empty);
            SQLiteDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                item.Guid = (reader["Guid"]).ToString();
                item.StartTime = DateTime.Parse((reader["StartTime"]).ToString());
                item.Name = (reader["Name"]).ToString();
                item.Operator = (reader["Operator"]).ToString();
                item.Note = (reader["Notes"]).ToString();
                item.DataFilePath = (reader["Path"]).ToString();
                item.DataImagePath = (reader["ImagePath"]).ToString();
            }

            cmd.Dispose();
            return item;
        }

        public static void ConnectionClose()
        {
            ConnectionClose(SqlConn);
        }

        public static void ConnectionClose(SQLiteConnection conn)
        {
            // Errors from Dispose are ignored. Only closing the shared connection clears the
            // cache, so the next SqlConn access reopens it; closing a caller's own connection
            // leaves the shared one alone.
            try
            {
                conn.Dispose();
            }
            catch { }
            finally
            {
                if (ReferenceEquals(conn, _SqlConn)) _SqlConn = null;
                conn = null;
            }
        }

        public static void FactoryReset(Roles role)
        {
            // Only roles at or above OEM in the enum's order reset, and VACUUM then shrinks the
            // file. The table is not recreated here; InitializeDatabase brings it back when
            // SqlConn is next read after ConnectionClose.
            if (role >= Roles.OEM)
            {
                SQLiteHelper.DropTable(SqlConn, "DataLoggingInfo");
                SQLiteHelper.Execute(SqlConn, "VACUUM");
            }
        }

        // Properties
        public static SQLiteConnection SqlConn
        {
            get
            {
                // Every parameterless overload goes through here, so they keep working after
                // ConnectionClose without an explicit reinitialize.
                if (_SqlConn == null) InitializeDatabase();
                return _SqlConn;
            }
            set
            {
                // Only swaps the reference; a previous connection is not closed here.
                _SqlConn = value;
            }
        }
    }
}
