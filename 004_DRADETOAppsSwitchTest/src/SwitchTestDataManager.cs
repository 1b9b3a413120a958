using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;

using Newtonsoft.Json;

using DRADETO.Core;
using SelreFen.Application.Core;
using SelreFen.Data.SQLite;

namespace DRADETO.Apps.SwitchTest
{
    /// <summary>
    /// Static access to SwitchTest.db through one shared connection, or through a connection the
    /// caller opens. The configuration and the data of a result are kept as JSON.
    /// </summary>
    public class SwitchTestDataManager
    {
        internal static readonly string PROFILES_PATH = string.Format("{0}", FilePath.Profiles);
        internal static readonly string DBSource = string.Format("{0}\\SwitchTest.db", PROFILES_PATH);

        static SQLiteConnection _SqlConn;
        static SQLiteConnection SqlConn
        {
            get
            {
                if (_SqlConn == null)
                {
                    InitializeDatabase();
                }
                return _SqlConn;
            }
        }

        /// <summary>
        /// Makes sure the database file and the table exist on first use of the class.
        /// </summary>
        static SwitchTestDataManager()
        {
            InitializeDatabase();
            ConnectionClose();
        }

        /// <summary>
        /// Opens the shared connection, making the table where missing.
        /// </summary>
        public static void InitializeDatabase()
        {
            _SqlConn = OpenConnection();
            SQLiteHelper.Execute(_SqlConn, "CREATE TABLE IF NOT EXISTS SwitchInfo (Guid VARCHAR(40) PRIMARY KEY, Name VARCHAR(30), Operator VARCHAR(30), Notes VARCHAR(30), TestDate DATETIME, Configuration TEXT, TestData TEXT);");
        }

        /// <summary>
        /// A new open connection to the database; the folder and the file are made where missing.
        /// </summary>
        internal static SQLiteConnection OpenConnection()
        {
            Directory.CreateDirectory(PROFILES_PATH);
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + DBSource + ";Pooling=true;FailIfMissing=false");
            conn.Open();
            return conn;
        }

        /// <summary>
        /// Number of stored results.
        /// </summary>
        public static int GetCount()
        {
            return GetCount(SqlConn);
        }

        public static int GetCount(SQLiteConnection conn)
        {
            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(conn, "SELECT COUNT(*) FROM SwitchInfo"));
        }

        /// <summary>
        /// Stores a new result.
        /// </summary>
        public static void AddSwitchInfo(SwitchInfo info)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(SqlConn))
                SQLiteHelper.Insert(cmd, "SwitchInfo", GetValues(info));
        }

        /// <summary>
        /// Writes a stored result again (its setpoints and contact types may have been edited).
        /// </summary>
        public static void UpdateSwitchInfo(SwitchInfo info)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(SqlConn))
                SQLiteHelper.Update(cmd, "SwitchInfo", GetValues(info), new Dictionary<string, object> { { "Guid", info.Guid } });
        }

        private static Dictionary<string, object> GetValues(SwitchInfo info)
        {
            return new Dictionary<string, object>
            {
                { "Guid", info.Guid },
                { "Name", info.Name },
                { "Operator", info.Operator },
                { "Notes", info.Note },
                { "TestDate", info.StartTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) },
                { "Configuration", JsonConvert.SerializeObject(info.TestConfig) },
                { "TestData", JsonConvert.SerializeObject(info.TestData) },
            };
        }

        /// <summary>
        /// Deletes the result with the guid; an unknown guid changes nothing.
        /// </summary>
        public static void DeleteInfo(string guid)
        {
            DeleteInfo(SqlConn, guid);
        }

        public static void DeleteInfo(SQLiteConnection conn, string guid)
        {
            using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM SwitchInfo WHERE Guid=@Guid;", conn))
            {
                cmd.Parameters.AddWithValue("@Guid", guid);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A page of results, newest first: count results from the offset.
        /// </summary>
        public static List<SwitchInfo> LoadHeadPage(int offsetIndex, int count)
        {
            return LoadHeadPage(SqlConn, offsetIndex, count);
        }

        public static List<SwitchInfo> LoadHeadPage(SQLiteConnection conn, int offsetIndex, int count)
        {
            return Load(conn, "SELECT * FROM SwitchInfo ORDER BY rowid DESC LIMIT @Count OFFSET @Offset;",
                new SQLiteParameter("@Count", count), new SQLiteParameter("@Offset", offsetIndex));
        }

        /// <summary>
        /// The result with the guid, or null.
        /// </summary>
        public static SwitchInfo LoadInfo(string guid)
        {
            List<SwitchInfo> list = Load(SqlConn, "SELECT * FROM SwitchInfo WHERE Guid=@Guid;", new SQLiteParameter("@Guid", guid));
            return list.Count > 0 ? list[0] : null;
        }

        private static List<SwitchInfo> Load(SQLiteConnection conn, string sql, params SQLiteParameter[] parameters)
        {
            List<SwitchInfo> list = new List<SwitchInfo>();
            foreach (DataRow row in SQLiteHelper.ExecuteDataSet(conn, sql, parameters).Tables[0].Rows)
            {
                SwitchInfo info = new SwitchInfo();
                info.Guid = Convert.ToString(row["Guid"]);
                info.Name = Convert.ToString(row["Name"]);
                info.Operator = Convert.ToString(row["Operator"]);
                info.Note = Convert.ToString(row["Notes"]);
                info.StartTime = Convert.ToDateTime(row["TestDate"], CultureInfo.InvariantCulture);
                info.TestConfig = JsonConvert.DeserializeObject<SwitchTestConfig>(Convert.ToString(row["Configuration"])) ?? new SwitchTestConfig();
                info.TestData = JsonConvert.DeserializeObject<SwitchTestData>(Convert.ToString(row["TestData"])) ?? new SwitchTestData();
                list.Add(info);
            }
            return list;
        }

        /// <summary>
        /// Closes the shared connection.
        /// </summary>
        public static void ConnectionClose()
        {
            if (_SqlConn != null)
            {
                _SqlConn.Dispose();
            }
            _SqlConn = null;
        }

        /// <summary>
        /// Drops the table for Technician and above; the next InitializeDatabase makes it again.
        /// </summary>
        public static void FactoryReset(Roles role)
        {
            if (role >= Roles.Technician)
            {
                SQLiteHelper.DropTable(SqlConn, "SwitchInfo");
                SQLiteHelper.Execute(SqlConn, "VACUUM");
            }
        }
    }
}
