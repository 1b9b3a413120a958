/*
 * Keeps power quality records in the PowerInfo table of PowerQuality.db under the profiles folder.
 * The static constructor opens the database once so the folder, file and table exist, then closes
 * it again; the SqlConn property reopens the shared connection on first use after that, or after
 * any ConnectionClose. Each method without a connection parameter goes through that shared
 * connection, while its overload works on a connection the caller owns. AddPowerInfo writes dates
 * as invariant text, and Load parses them back the same way into new PowerInfo objects.
 */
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

        /// <summary>
        /// Null while closed; set only by InitializeDatabase and cleared only by ConnectionClose.
        /// </summary>
        static SQLiteConnection _SqlConn;
        static SQLiteConnection SqlConn
        {
            get
            {
                // Lets callers use the methods without opening anything first, even after
                // ConnectionClose.
                if (_SqlConn == null)
                {
                    InitializeDatabase();
                }
                return _SqlConn;
            }
        }

        static PowerQualityDataManager()
        {
            // Makes the table ready before any other call; the following ConnectionClose keeps no
            // connection open until one is needed.
            InitializeDatabase();
            ConnectionClose();
        }

        /// <summary>
        /// Opens the shared connection; the folder, the file and the table are made where missing.
        /// </summary>
        public static void InitializeDatabase()
        {
            Directory.CreateDirectory(PROFILES_PATH);
            // FailIfMissing=false lets Open create the file on the first run.
            _SqlConn = new SQLiteConnection("Data Source=" + DBSource + ";Pooling=true;FailIfMissing=false");
            _SqlConn.Open();
            // IF NOT EXISTS keeps this harmless on every reopen; Guid is the primary key, so each
            // record needs its own.
            SQLiteHelper.Execute(_SqlConn, "CREATE TABLE IF NOT EXISTS PowerInfo (Guid VARCHAR(40) PRIMARY KEY, RecordDate DATETIME, SupplyVoltage REAL, SupplyCurrent REAL, ACFrequency REAL);");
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
            Dictionary<string, object> values = new Dictionary<string, object>
            {
                { "Guid", info.Guid },
                { "RecordDate", info.RecordDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) },
                { "SupplyVoltage", info.SupplyVoltage },
                { "SupplyCurrent", info.SupplyCurrent },
                { "ACFrequency", info.ACFrequency },
            };
            using (SQLiteCommand cmd = new SQLiteCommand(SqlConn))
                SQLiteHelper.Insert(cmd, "PowerInfo", values);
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
            using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM PowerInfo WHERE Guid=@Guid;", conn))
            {
                cmd.Parameters.AddWithValue("@Guid", guid);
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
            // Ordered by rowid, the order rows were stored, not by RecordDate; offset 20 and count
            // 10 give the 21st to 30th newest rows.
            return Load(conn, "SELECT * FROM PowerInfo ORDER BY rowid DESC LIMIT @Count OFFSET @Offset;",
                new SQLiteParameter("@Count", count), new SQLiteParameter("@Offset", offsetIndex));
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
            List<PowerInfo> list = Load(conn, "SELECT * FROM PowerInfo WHERE Guid=@Guid;", new SQLiteParameter("@Guid", guid));
            // The primary key allows at most one row; an unknown guid gives an empty list and so
            // null.
            return list.Count > 0 ? list[0] : null;
        }

        private static List<PowerInfo> Load(SQLiteConnection conn, string sql, params SQLiteParameter[] parameters)
        {
            List<PowerInfo> list = new List<PowerInfo>();
            // Tables[0] holds the rows of the single SELECT; no rows give an empty list.
            foreach (DataRow row in SQLiteHelper.ExecuteDataSet(conn, sql, parameters).Tables[0].Rows)
            {
                PowerInfo info = new PowerInfo();
                info.Guid = Convert.ToString(row["Guid"]);
                // Parses the invariant text written by AddPowerInfo.
                info.RecordDate = Convert.ToDateTime(row["RecordDate"], CultureInfo.InvariantCulture);
                info.SupplyVoltage = Convert.ToSingle(row["SupplyVoltage"]);
                info.SupplyCurrent = Convert.ToSingle(row["SupplyCurrent"]);
                info.ACFrequency = Convert.ToSingle(row["ACFrequency"]);
                list.Add(info);
            }
            return list;
        }

        /// <summary>
        /// Closes the shared connection.
        /// </summary>
        public static void ConnectionClose()
        {
            ConnectionClose(_SqlConn);
            // Clearing the field makes SqlConn reopen on next use; a second call passes null,
            // which the overload skips.
            _SqlConn = null;
        }

        public static void ConnectionClose(SQLiteConnection conn)
        {
            if (conn != null)
            {
                conn.Dispose();
            }
        }

        /// <summary>
        /// Drops the table for Technician and above; the next InitializeDatabase makes it again.
        /// </summary>
        public static void FactoryReset(Roles role)
        {
            // Roles are compared by order, so every role from Technician up passes; lower roles
            // change nothing.
            if (role >= Roles.Technician)
            {
                SQLiteHelper.DropTable(SqlConn, "PowerInfo");
                // Shrinks the file after the drop; the table is back only once InitializeDatabase
                // runs again.
                SQLiteHelper.Execute(SqlConn, "VACUUM");
            }
        }
    }
}
