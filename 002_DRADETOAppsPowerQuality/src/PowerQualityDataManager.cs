using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;

using DRADETO.Core;
using SelreFen.Application.Core;
using SelreFen.Data.SQLite;

namespace DRADETO.Apps.PowerQuality
{
    /// <summary>
    /// Static access to PowerQuality.db through one shared connection, or through a connection the
    /// caller opens.
    /// </summary>
    public class PowerQualityDataManager
    {
        internal static readonly string PROFILES_PATH = string.Format("{0}", FilePath.Profiles);
        internal static readonly string DBSource = string.Format("{0}\\PowerQuality.db", PROFILES_PATH);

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
        static PowerQualityDataManager()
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
                cmd.CommandText = "CREATE TABLE IF NOT EXISTS PowerInfo (Guid VARCHAR(40) PRIMARY KEY, RecordDate DATETIME, SupplyVoltage REAL, SupplyCurrent REAL, ACFrequency REAL);";
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Number of records.
        /// </summary>
        public static int GetCount()
        {
            return GetCount(SqlConn);
        }

        public static int GetCount(SQLiteConnection conn)
        {
            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(conn, "SELECT COUNT(*) FROM PowerInfo"));
        }

        /// <summary>
        /// Stores a new record.
        /// </summary>
        public static void AddPowerInfo(PowerInfo info)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(SqlConn))
            {
                cmd.CommandText = "INSERT INTO PowerInfo (Guid, RecordDate, SupplyVoltage, SupplyCurrent, ACFrequency) VALUES (@Guid, @RecordDate, @SupplyVoltage, @SupplyCurrent, @ACFrequency);";
                cmd.Parameters.Add(new SQLiteParameter("@Guid", info.Guid));
                cmd.Parameters.Add(new SQLiteParameter("@RecordDate", info.RecordDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)));
                cmd.Parameters.Add(new SQLiteParameter("@SupplyVoltage", info.SupplyVoltage));
                cmd.Parameters.Add(new SQLiteParameter("@SupplyCurrent", info.SupplyCurrent));
                cmd.Parameters.Add(new SQLiteParameter("@ACFrequency", info.ACFrequency));
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes the record with the guid; an unknown guid changes nothing.
        /// </summary>
        public static void DeleteInfo(string guid)
        {
            DeleteInfo(SqlConn, guid);
        }

        public static void DeleteInfo(SQLiteConnection conn, string guid)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(conn))
            {
                cmd.CommandText = "DELETE FROM PowerInfo WHERE Guid=@Guid;";
                cmd.Parameters.Add(new SQLiteParameter("@Guid", guid));
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A page of records, newest first: count records from the offset.
        /// </summary>
        public static List<PowerInfo> LoadHeadPage(int offsetIndex, int count)
        {
            return LoadHeadPage(SqlConn, offsetIndex, count);
        }

        public static List<PowerInfo> LoadHeadPage(SQLiteConnection conn, int offsetIndex, int count)
        {
            List<PowerInfo> list = new List<PowerInfo>();
            using (SQLiteCommand cmd = new SQLiteCommand(conn))
            {
                cmd.CommandText = "SELECT * FROM PowerInfo ORDER BY rowid DESC LIMIT @Count OFFSET @Offset;";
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
        /// The record with the guid, or null.
        /// </summary>
        public static PowerInfo LoadInfo(string guid)
        {
            return LoadInfo(SqlConn, guid);
        }

        public static PowerInfo LoadInfo(SQLiteConnection conn, string guid)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(conn))
            {
                cmd.CommandText = "SELECT * FROM PowerInfo WHERE Guid=@Guid;";
                cmd.Parameters.Add(new SQLiteParameter("@Guid", guid));
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    return reader.Read() ? Read(reader) : null;
                }
            }
        }

        private static PowerInfo Read(SQLiteDataReader reader)
        {
            PowerInfo info = new PowerInfo();
            info.Guid = Convert.ToString(reader["Guid"]);
            info.RecordDate = DateTime.Parse(Convert.ToString(reader["RecordDate"]), CultureInfo.InvariantCulture);
            info.SupplyVoltage = Convert.ToSingle(reader["SupplyVoltage"]);
            info.SupplyCurrent = Convert.ToSingle(reader["SupplyCurrent"]);
            info.ACFrequency = Convert.ToSingle(reader["ACFrequency"]);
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
                SQLiteHelper.DropTable(SqlConn, "PowerInfo");
                SQLiteHelper.Execute(SqlConn, "VACUUM");
            }
        }
    }
}
