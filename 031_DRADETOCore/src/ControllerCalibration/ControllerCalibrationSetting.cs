using System;
using System.Data.SQLite;

namespace DRADETO.Core.ControllerCalibration
{
    /// <summary>
    /// Which controller calibration is in use, kept in the calibration database: the row of the
    /// history record in use (0 for the factory data), whether user calibration data applies, and
    /// that user calibration record with the row it was made on.
    /// </summary>
    public static class ControllerCalibrationSetting
    {
        private const string UsedRowidName = "UsedCalibrationRowid";
        private const string UserCalibratedName = "UserCalibrated";
        private const string UserDataName = "UserData";

        /// <summary>
        /// Gets or sets the row of the history record in use; 0 is the factory data.
        /// </summary>
        public static long UsedCalibrationRowid
        {
            get { return ReadValue(UsedRowidName); }
            set { WriteValue(UsedRowidName, value, null); }
        }

        /// <summary>
        /// Gets or sets whether the user calibration data is in use.
        /// </summary>
        public static bool UserCalibrated
        {
            get { return ReadValue(UserCalibratedName) != 0; }
            set { WriteValue(UserCalibratedName, value ? 1 : 0, null); }
        }

        /// <summary>
        /// Reads the user calibration record and the row it was made on.
        /// </summary>
        /// <returns>False when no user calibration record is stored.</returns>
        public static bool UserDataLoad(out CalibrationDataInfo info, out long rowid)
        {
            info = null;
            rowid = 0;
            lock (ControllerCalibrationSQLiteHelper.SyncObject)
            {
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT Value, Data FROM CalibrationSetting WHERE Name = @Name;", ControllerCalibrationSQLiteHelper.Connection))
                {
                    cmd.Parameters.AddWithValue("@Name", UserDataName);
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        if (!reader.Read() || reader.IsDBNull(1))
                            return false;
                        rowid = reader.GetInt64(0);
                        info = TempCalibrationDataMgr.Deserialize((byte[])reader.GetValue(1));
                        return true;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the user calibration record with the row it was made on.
        /// </summary>
        public static void UserDataSave(CalibrationDataInfo info, long rowid)
        {
            WriteValue(UserDataName, rowid, TempCalibrationDataMgr.Serialize(info));
        }

        private static long ReadValue(string name)
        {
            lock (ControllerCalibrationSQLiteHelper.SyncObject)
            {
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT Value FROM CalibrationSetting WHERE Name = @Name;", ControllerCalibrationSQLiteHelper.Connection))
                {
                    cmd.Parameters.AddWithValue("@Name", name);
                    object value = cmd.ExecuteScalar();
                    return value == null || value is DBNull ? 0 : Convert.ToInt64(value);
                }
            }
        }

        private static void WriteValue(string name, long value, byte[] data)
        {
            lock (ControllerCalibrationSQLiteHelper.SyncObject)
            {
                using (SQLiteCommand cmd = new SQLiteCommand("INSERT OR REPLACE INTO CalibrationSetting (Name, Value, Data) VALUES (@Name, @Value, @Data);", ControllerCalibrationSQLiteHelper.Connection))
                {
                    cmd.Parameters.AddWithValue("@Name", name);
                    cmd.Parameters.AddWithValue("@Value", value);
                    cmd.Parameters.AddWithValue("@Data", data);
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
