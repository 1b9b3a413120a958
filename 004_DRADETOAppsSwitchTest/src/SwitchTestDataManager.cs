using System;
using System.Collections.Generic;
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
        /// Opens the shared connection, creating the file and the table where missing.
        /// </summary>
        public static void InitializeDatabase()
        {
            if (!File.Exists(DBSource))
            {
                Directory.CreateDirectory(PROFILES_PATH);
                SQLiteConnection.CreateFile(DBSource);
            }
            _SqlConn = new SQLiteConnection("Data Source=" + DBSource + ";Pooling=true;FailIfMissing=false");
            _SqlConn.Open();
            using (SQLiteCommand cmd = new SQLiteCommand(_SqlConn))
            {
                cmd.CommandText = "CREATE TABLE IF NOT EXISTS SwitchInfo (Guid VARCHAR(40) PRIMARY KEY, Name VARCHAR(30), Operator VARCHAR(30), Notes VARCHAR(30), TestDate DATETIME, Configuration TEXT, TestData TEXT);";
                cmd.ExecuteNonQuery();
            }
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
            {
                cmd.CommandText = "INSERT INTO SwitchInfo (Guid, Name, Operator, Notes, TestDate, Configuration, TestData) VALUES (@Guid, @Name, @Operator, @Notes, @TestDate, @Configuration, @TestData);";
                AddParameters(cmd, info);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Writes a stored result again (its setpoints and contact types may have been edited).
        /// </summary>
        public static void UpdateSwitchInfo(SwitchInfo info)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(SqlConn))
            {
                cmd.CommandText = "UPDATE SwitchInfo SET Name=@Name, Operator=@Operator, Notes=@Notes, TestDate=@TestDate, Configuration=@Configuration, TestData=@TestData WHERE Guid=@Guid;";
                AddParameters(cmd, info);
                cmd.ExecuteNonQuery();
            }
        }

        private static void AddParameters(SQLiteCommand cmd, SwitchInfo info)
        {
            cmd.Parameters.Add(new SQLiteParameter("@Guid", info.Guid));
            cmd.Parameters.Add(new SQLiteParameter("@Name", info.Name));
            cmd.Parameters.Add(new SQLiteParameter("@Operator", info.Operator));
            cmd.Parameters.Add(new SQLiteParameter("@Notes", info.Note));
            cmd.Parameters.Add(new SQLiteParameter("@TestDate", info.StartTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)));
            cmd.Parameters.Add(new SQLiteParameter("@Configuration", JsonConvert.SerializeObject(info.TestConfig)));
            cmd.Parameters.Add(new SQLiteParameter("@TestData", JsonConvert.SerializeObject(info.TestData)));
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
            using (SQLiteCommand cmd = new SQLiteCommand(conn))
            {
                cmd.CommandText = "DELETE FROM SwitchInfo WHERE Guid=@Guid;";
                cmd.Parameters.Add(new SQLiteParameter("@Guid", guid));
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
            List<SwitchInfo> list = new List<SwitchInfo>();
            using (SQLiteCommand cmd = new SQLiteCommand(conn))
            {
                cmd.CommandText = "SELECT * FROM SwitchInfo ORDER BY rowid DESC LIMIT @Count OFFSET @Offset;";
                cmd.Parameters.Add(new SQLiteParameter("@Count", count));
                cmd.Parameters.Add(new SQLiteParameter("@Offset", offsetIndex));
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        list.Add(Read(reader));
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// The result with the guid, or null.
        /// </summary>
        public static SwitchInfo LoadInfo(string guid)
        {
            return LoadInfo(SqlConn, guid);
        }

        public static SwitchInfo LoadInfo(SQLiteConnection conn, string guid)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(conn))
            {
                cmd.CommandText = "SELECT * FROM SwitchInfo WHERE Guid=@Guid;";
                cmd.Parameters.Add(new SQLiteParameter("@Guid", guid));
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    return reader.Read() ? Read(reader) : null;
                }
            }
        }

        private static SwitchInfo Read(SQLiteDataReader reader)
        {
            SwitchInfo info = new SwitchInfo();
            info.Guid = Convert.ToString(reader["Guid"]);
            info.Name = Convert.ToString(reader["Name"]);
            info.Operator = Convert.ToString(reader["Operator"]);
            info.Note = Convert.ToString(reader["Notes"]);
            info.StartTime = DateTime.Parse(Convert.ToString(reader["TestDate"]), CultureInfo.InvariantCulture);
            info.TestConfig = JsonConvert.DeserializeObject<SwitchTestConfig>(Convert.ToString(reader["Configuration"])) ?? new SwitchTestConfig();
            info.TestData = JsonConvert.DeserializeObject<SwitchTestData>(Convert.ToString(reader["TestData"])) ?? new SwitchTestData();
            return info;
        }

        /// <summary>
        /// Closes the shared connection.
        /// </summary>
        public static void ConnectionClose()
        {
            ConnectionClose(_SqlConn);
            _SqlConn = null;
        }

        public static void ConnectionClose(SQLiteConnection conn)
        {
            try
            {
                if (conn != null)
                {
                    conn.Dispose();
                }
            }
            catch { }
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
