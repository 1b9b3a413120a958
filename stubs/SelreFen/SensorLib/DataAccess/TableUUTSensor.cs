// Replacement of the maker's framework SelreFen.SensorLib.DataAccess: TableUUTSensor, the sensor library
// table kept in an SQLite file (System.Data.SQLite): add, update, delete, search and get sensor records.
// The searchable fields are columns; the whole record of its kind is kept as JSON beside them.
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using Newtonsoft.Json;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;

namespace SelreFen.SensorLib.DataAccess
{
    /// <summary>
    /// The UUT sensor table of the sensor library.
    /// </summary>
    public static class TableUUTSensor
    {
        /// <summary>
        /// Stores temperature sensor records in one SQLite table, keeping each record's searchable
        /// fields as columns and the whole object as JSON in the Data column, next to its class
        /// name in the Class column. Each public call goes through the shared lock and a connection
        /// from Open, which first creates the database folder and the table when they are missing;
        /// the connection is disposed when the call ends. AddParameters fills the column values and
        /// the JSON for both insert and update. A search rebuilds records from the columns only,
        /// through ReadInfo. GetSensor instead reads the JSON back into the class named in Class,
        /// and falls back to the base record type for a name it does not know.
        /// </summary>
        private const string Columns = "Id, Type, Name, SN, IsReadOnly, CalibrateDate, IndateDays, Note, TemperatureUnitId, TMin, TMax, EMin, EMax";

        private static readonly object sync = new object();

        /// <summary>
        /// Path of the database file; the program's start points it at its profiles folder.
        /// </summary>
        public static string DataSource
        {
            get { return dataSource; }
            set { dataSource = value; }
        }
        private static string dataSource = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Profiles"), "UUTSensor.db");

        private static SQLiteConnection Open()
        {
            string dir = Path.GetDirectoryName(DataSource);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + DataSource + ";FailIfMissing=false");
            conn.Open();
            using (SQLiteCommand cmd = new SQLiteCommand(
                "CREATE TABLE IF NOT EXISTS UUTSensor (Id TEXT PRIMARY KEY, Type INTEGER NOT NULL, Name TEXT, SN TEXT, " +
                "IsReadOnly INTEGER NOT NULL DEFAULT 0, CalibrateDate TEXT, IndateDays INTEGER, Note TEXT, TemperatureUnitId INTEGER, " +
                "TMin REAL, TMax REAL, EMin REAL, EMax REAL, Class TEXT, Data TEXT)", conn))
            {
                cmd.ExecuteNonQuery();
            }
            return conn;
        }

        private static TemperatureSensorInfo ReadInfo(SQLiteDataReader r)
        {
            TemperatureSensorInfo info = new TemperatureSensorInfo();
            info.Id = new Guid(r.GetString(0));
            info.Type = (SensorType)Convert.ToInt32(r.GetValue(1));
            info.Name = r.IsDBNull(2) ? string.Empty : r.GetString(2);
            info.SN = r.IsDBNull(3) ? string.Empty : r.GetString(3);
            info.IsReadOnly = Convert.ToInt32(r.GetValue(4)) != 0;
            info.CalibrateDate = r.IsDBNull(5) ? DateTime.MinValue : DateTime.Parse(r.GetString(5), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind);
            info.IndateDays = r.IsDBNull(6) ? 0 : Convert.ToInt32(r.GetValue(6));
            info.Note = r.IsDBNull(7) ? string.Empty : r.GetString(7);
            info.TemperatureUnitId = r.IsDBNull(8) ? 0 : Convert.ToInt32(r.GetValue(8));
            info.TMin = r.IsDBNull(9) ? 0 : r.GetDouble(9);
            info.TMax = r.IsDBNull(10) ? 0 : r.GetDouble(10);
            info.eMin = r.IsDBNull(11) ? 0 : r.GetDouble(11);
            info.eMax = r.IsDBNull(12) ? 0 : r.GetDouble(12);
            return info;
        }

        private static void AddParameters(SQLiteCommand cmd, TemperatureSensorInfo info)
        {
            cmd.Parameters.AddWithValue("@Id", info.Id.ToString());
            cmd.Parameters.AddWithValue("@Type", (int)info.Type);
            cmd.Parameters.AddWithValue("@Name", info.Name ?? string.Empty);
            cmd.Parameters.AddWithValue("@SN", info.SN ?? string.Empty);
            cmd.Parameters.AddWithValue("@IsReadOnly", info.IsReadOnly ? 1 : 0);
            cmd.Parameters.AddWithValue("@CalibrateDate", info.CalibrateDate.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
            cmd.Parameters.AddWithValue("@IndateDays", info.IndateDays);
            cmd.Parameters.AddWithValue("@Note", info.Note ?? string.Empty);
            cmd.Parameters.AddWithValue("@TemperatureUnitId", info.TemperatureUnitId);
            cmd.Parameters.AddWithValue("@TMin", info.TMin);
            cmd.Parameters.AddWithValue("@TMax", info.TMax);
            cmd.Parameters.AddWithValue("@EMin", info.eMin);
            cmd.Parameters.AddWithValue("@EMax", info.eMax);
            cmd.Parameters.AddWithValue("@Class", info.GetType().Name);
            cmd.Parameters.AddWithValue("@Data", JsonConvert.SerializeObject(info));
        }

        /// <summary>
        /// Every record, in the order they were added.
        /// </summary>
        public static List<TemperatureSensorInfo> GetSensorInfo()
        {
            return GetSensorInfo(new SearchCondition());
        }

        /// <summary>
        /// The records matching the condition (their common fields only), in the order they were added.
        /// </summary>
        public static List<TemperatureSensorInfo> GetSensorInfo(SearchCondition condition)
        {
            List<TemperatureSensorInfo> list = new List<TemperatureSensorInfo>();
            lock (sync)
            {
                using (SQLiteConnection conn = Open())
                using (SQLiteCommand cmd = new SQLiteCommand(conn))
                {
                    string where = string.Empty;
                    if (condition != null && !condition.SearchAll)
                    {
                        List<string> parts = new List<string>();
                        if (condition.Types != null && condition.Types.Count > 0)
                        {
                            List<string> names = new List<string>();
                            for (int i = 0; i < condition.Types.Count; i++)
                            {
                                names.Add("@T" + i);
                                cmd.Parameters.AddWithValue("@T" + i, (int)condition.Types[i]);
                            }
                            parts.Add("Type IN (" + string.Join(", ", names.ToArray()) + ")");
                        }
                        if (condition.IsReadOnlyEnable)
                        {
                            parts.Add("IsReadOnly = @IsReadOnly");
                            cmd.Parameters.AddWithValue("@IsReadOnly", condition.IsReadOnly ? 1 : 0);
                        }
                        if (!string.IsNullOrEmpty(condition.SensorString))
                        {
                            List<string> texts = new List<string>();
                            foreach (string text in condition.SensorString.Split(','))
                            {
                                if (text.Trim().Length == 0)
                                    continue;
                                string p = "@S" + texts.Count;
                                texts.Add("Name LIKE " + p + " OR SN LIKE " + p);
                                cmd.Parameters.AddWithValue(p, "%" + text.Trim() + "%");
                            }
                            if (texts.Count > 0)
                                parts.Add("(" + string.Join(" OR ", texts.ToArray()) + ")");
                        }
                        if (parts.Count > 0)
                            where = " WHERE " + string.Join(" AND ", parts.ToArray());
                    }
                    cmd.CommandText = "SELECT " + Columns + " FROM UUTSensor" + where + " ORDER BY rowid";
                    using (SQLiteDataReader r = cmd.ExecuteReader())
                    {
                        while (r.Read())
                            list.Add(ReadInfo(r));
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// The full record of its kind (RTDSensor, SPRTSensor, ...) with that id, or null.
        /// </summary>
        public static TemperatureSensorInfo GetSensor(Guid id)
        {
            return GetFirst("Id = @Id", cmd => cmd.Parameters.AddWithValue("@Id", id.ToString()));
        }

        /// <summary>
        /// The first full record with that name, serial number (both ignoring case), kind (any kind for
        /// SensorType.Temperature) and read-only flag, or null.
        /// </summary>
        public static TemperatureSensorInfo GetSensor(string name, string sn, SensorType type, bool isReadOnly)
        {
            string where = "Name = @Name COLLATE NOCASE AND SN = @SN COLLATE NOCASE AND IsReadOnly = @IsReadOnly";
            if (type != SensorType.Temperature)
                where += " AND Type = @Type";
            return GetFirst(where, cmd =>
            {
                cmd.Parameters.AddWithValue("@Name", name ?? string.Empty);
                cmd.Parameters.AddWithValue("@SN", sn ?? string.Empty);
                cmd.Parameters.AddWithValue("@IsReadOnly", isReadOnly ? 1 : 0);
                cmd.Parameters.AddWithValue("@Type", (int)type);
            });
        }

        private static TemperatureSensorInfo GetFirst(string where, Action<SQLiteCommand> addParameters)
        {
            lock (sync)
            {
                using (SQLiteConnection conn = Open())
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT Class, Data FROM UUTSensor WHERE " + where + " ORDER BY rowid LIMIT 1", conn))
                {
                    addParameters(cmd);
                    using (SQLiteDataReader r = cmd.ExecuteReader())
                    {
                        if (!r.Read())
                            return null;
                        Type type = GetRecordType(r.IsDBNull(0) ? string.Empty : r.GetString(0));
                        return (TemperatureSensorInfo)JsonConvert.DeserializeObject(r.GetString(1), type);
                    }
                }
            }
        }

        private static Type GetRecordType(string className)
        {
            switch (className)
            {
                case "RTDSensor": return typeof(RTDSensor);
                case "RTDCVDSensor": return typeof(RTDCVDSensor);
                case "SPRTSensor": return typeof(SPRTSensor);
                case "NTCSensor": return typeof(NTCSensor);
                case "NTC_SH2Sensor": return typeof(NTC_SH2Sensor);
                case "TCStandardSensor": return typeof(TCStandardSensor);
                default: return typeof(TemperatureSensorInfo);
            }
        }

        /// <summary>
        /// Adds the record; false when a record with its id exists.
        /// </summary>
        public static bool AddSensor(TemperatureSensorInfo info)
        {
            lock (sync)
            {
                using (SQLiteConnection conn = Open())
                using (SQLiteCommand cmd = new SQLiteCommand(
                    "INSERT OR IGNORE INTO UUTSensor (" + Columns + ", Class, Data) VALUES (@Id, @Type, @Name, @SN, @IsReadOnly, @CalibrateDate, " +
                    "@IndateDays, @Note, @TemperatureUnitId, @TMin, @TMax, @EMin, @EMax, @Class, @Data)", conn))
                {
                    AddParameters(cmd, info);
                    return cmd.ExecuteNonQuery() > 0;
                }
            }
        }

        /// <summary>
        /// Writes the record over the one with its id; false when there is none.
        /// </summary>
        public static bool UpdateSensor(TemperatureSensorInfo info)
        {
            lock (sync)
            {
                using (SQLiteConnection conn = Open())
                using (SQLiteCommand cmd = new SQLiteCommand(
                    "UPDATE UUTSensor SET Type = @Type, Name = @Name, SN = @SN, IsReadOnly = @IsReadOnly, CalibrateDate = @CalibrateDate, " +
                    "IndateDays = @IndateDays, Note = @Note, TemperatureUnitId = @TemperatureUnitId, TMin = @TMin, TMax = @TMax, " +
                    "EMin = @EMin, EMax = @EMax, Class = @Class, Data = @Data WHERE Id = @Id", conn))
                {
                    AddParameters(cmd, info);
                    return cmd.ExecuteNonQuery() > 0;
                }
            }
        }

        /// <summary>
        /// Deletes the record with that id; false when there is none.
        /// </summary>
        public static bool DeleteSensor(Guid id)
        {
            return DeleteSensors(new string[] { id.ToString() }) > 0;
        }

        /// <summary>
        /// Deletes the records with those ids; returns how many were deleted.
        /// </summary>
        public static int DeleteSensors(string[] ids)
        {
            int count = 0;
            lock (sync)
            {
                using (SQLiteConnection conn = Open())
                using (SQLiteTransaction tr = conn.BeginTransaction())
                {
                    foreach (string id in ids)
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM UUTSensor WHERE Id = @Id", conn, tr))
                        {
                            cmd.Parameters.AddWithValue("@Id", new Guid(id).ToString());
                            count += cmd.ExecuteNonQuery();
                        }
                    }
                    tr.Commit();
                }
            }
            return count;
        }

        /// <summary>
        /// Empties the table (factory state).
        /// </summary>
        public static void FactoryReset()
        {
            lock (sync)
            {
                using (SQLiteConnection conn = Open())
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM UUTSensor", conn))
                {
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
