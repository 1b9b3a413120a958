using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using ProtoBuf;

namespace DRADETO.Core.ControllerCalibration
{
    /// <summary>
    /// The controller calibration store: the history of calibration records, and the factory,
    /// user and original records kept under their fixed IDs. Each record is stored as its
    /// protobuf bytes beside the header columns the lists show.
    /// </summary>
    public static class TempCalibrationDataMgr
    {
        #region History

        /// <summary>
        /// Adds a record at the end of the history.
        /// </summary>
        public static void AddCalDataInfo(CalibrationDataInfo info)
        {
            lock (ControllerCalibrationSQLiteHelper.SyncObject)
            {
                using (SQLiteCommand cmd = new SQLiteCommand(ControllerCalibrationSQLiteHelper.Connection))
                {
                    cmd.CommandText = "INSERT INTO CalibrationData (Id, Name, CalibrateDate, Operator, Note, DataType, Data) VALUES (@Id, @Name, @CalibrateDate, @Operator, @Note, @DataType, @Data);";
                    cmd.Parameters.AddWithValue("@Id", info.Id.ToString());
                    cmd.Parameters.AddWithValue("@Name", info.Name);
                    cmd.Parameters.AddWithValue("@CalibrateDate", info.CalibrateDate);
                    cmd.Parameters.AddWithValue("@Operator", info.Operator);
                    cmd.Parameters.AddWithValue("@Note", info.Note);
                    cmd.Parameters.AddWithValue("@DataType", (int)info.DataType);
                    cmd.Parameters.AddWithValue("@Data", Serialize(info));
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The headers of all records of the history, oldest first.
        /// </summary>
        public static List<CalibrationHeader> GetCalibrationDataHeaders()
        {
            return ReadHeaders("SELECT Rowid, Id, Name, CalibrateDate, Operator, Note, DataType FROM CalibrationData ORDER BY Rowid;", null);
        }

        /// <summary>
        /// The headers of the records with the ID.
        /// </summary>
        public static List<CalibrationHeader> GetCalibrationDataHeader(Guid id)
        {
            return ReadHeaders("SELECT Rowid, Id, Name, CalibrateDate, Operator, Note, DataType FROM CalibrationData WHERE Id = @Id ORDER BY Rowid;", id.ToString());
        }

        /// <summary>
        /// The record of the history with the ID, or null.
        /// </summary>
        public static CalibrationDataInfo GetCalDataInfo(Guid id)
        {
            return ReadInfo("SELECT Data FROM CalibrationData WHERE Id = @Id ORDER BY Rowid DESC LIMIT 1;", id.ToString());
        }

        /// <summary>
        /// The count of records in the history.
        /// </summary>
        public static int GetTotalCount()
        {
            lock (ControllerCalibrationSQLiteHelper.SyncObject)
            {
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT COUNT(*) FROM CalibrationData;", ControllerCalibrationSQLiteHelper.Connection))
                {
                    return Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
        }

        /// <summary>
        /// Deletes the records with the IDs from the history.
        /// </summary>
        public static void DeleteCalDataInfos(string[] ids)
        {
            lock (ControllerCalibrationSQLiteHelper.SyncObject)
            {
                SQLiteConnection conn = ControllerCalibrationSQLiteHelper.Connection;
                using (SQLiteTransaction tran = conn.BeginTransaction())
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM CalibrationData WHERE Id = @Id;", conn, tran))
                {
                    SQLiteParameter param = cmd.Parameters.Add("@Id", System.Data.DbType.String);
                    foreach (string id in ids)
                    {
                        param.Value = id;
                        cmd.ExecuteNonQuery();
                    }
                    tran.Commit();
                }
            }
        }

        /// <summary>
        /// Deletes the records later than the one in use (row above usedRowid): they no longer
        /// apply once a new record is added after it.
        /// </summary>
        public static void DeleteIneffectiveDataInfos(long usedRowid)
        {
            lock (ControllerCalibrationSQLiteHelper.SyncObject)
            {
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM CalibrationData WHERE Rowid > @Rowid;", ControllerCalibrationSQLiteHelper.Connection))
                {
                    cmd.Parameters.AddWithValue("@Rowid", usedRowid);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Deletes the whole history.
        /// </summary>
        public static void DeleteAll()
        {
            lock (ControllerCalibrationSQLiteHelper.SyncObject)
            {
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM CalibrationData;", ControllerCalibrationSQLiteHelper.Connection))
                {
                    cmd.ExecuteNonQuery();
                }
            }
        }

        #endregion

        #region Factory, user and original records

        /// <summary>
        /// The record kept under the fixed ID (CalibrationDataInfo.FactoryGuid, UserGuid,
        /// OriginalGuid), or null.
        /// </summary>
        public static CalibrationDataInfo GetOtherCalDataInfo(Guid id)
        {
            return ReadInfo("SELECT Data FROM OtherCalibrationData WHERE Id = @Id;", id.ToString());
        }

        /// <summary>
        /// Stores the record under the fixed ID, replacing the one there.
        /// </summary>
        public static void UpdateOtherCalDataInfo(CalibrationDataInfo info, Guid id)
        {
            lock (ControllerCalibrationSQLiteHelper.SyncObject)
            {
                using (SQLiteCommand cmd = new SQLiteCommand("INSERT OR REPLACE INTO OtherCalibrationData (Id, Data) VALUES (@Id, @Data);", ControllerCalibrationSQLiteHelper.Connection))
                {
                    cmd.Parameters.AddWithValue("@Id", id.ToString());
                    cmd.Parameters.AddWithValue("@Data", Serialize(info));
                    cmd.ExecuteNonQuery();
                }
            }
        }

        #endregion

        #region Backup and restore

        /// <summary>
        /// Copies the base database to the file (its folder is created).
        /// </summary>
        /// <returns>Whether the copy was written.</returns>
        public static bool BackupCopy(string destFile)
        {
            lock (ControllerCalibrationSQLiteHelper.SyncObject)
            {
                try
                {
                    // The connection is closed so that the file holds every change; the next use
                    // opens the base database again.
                    ControllerCalibrationSQLiteHelper.Close();
                    string dir = Path.GetDirectoryName(destFile);
                    if (!string.IsNullOrEmpty(dir))
                        Directory.CreateDirectory(dir);
                    File.Copy(ControllerCalibrationSQLiteHelper.BaseDatabaseFile, destFile, true);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Replaces the base database with the backup file.
        /// </summary>
        /// <returns>Whether the base database was replaced.</returns>
        public static bool ReplaceCopy(string sourceFile)
        {
            lock (ControllerCalibrationSQLiteHelper.SyncObject)
            {
                try
                {
                    ControllerCalibrationSQLiteHelper.Close();
                    File.Copy(sourceFile, ControllerCalibrationSQLiteHelper.BaseDatabaseFile, true);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        #endregion

        #region Helpers

        internal static byte[] Serialize(CalibrationDataInfo info)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                Serializer.Serialize(ms, info);
                return ms.ToArray();
            }
        }

        internal static CalibrationDataInfo Deserialize(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                return Serializer.Deserialize<CalibrationDataInfo>(ms);
            }
        }

        private static List<CalibrationHeader> ReadHeaders(string sql, string id)
        {
            List<CalibrationHeader> headers = new List<CalibrationHeader>();
            lock (ControllerCalibrationSQLiteHelper.SyncObject)
            {
                using (SQLiteCommand cmd = new SQLiteCommand(sql, ControllerCalibrationSQLiteHelper.Connection))
                {
                    if (id != null)
                        cmd.Parameters.AddWithValue("@Id", id);
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            CalibrationHeader header = new CalibrationHeader();
                            header.Rowid = reader.GetInt64(0);
                            header.Id = new Guid(reader.GetString(1));
                            header.Name = reader.IsDBNull(2) ? string.Empty : reader.GetString(2);
                            header.CalibrateDate = reader.GetDateTime(3);
                            header.Operator = reader.IsDBNull(4) ? string.Empty : reader.GetString(4);
                            header.Note = reader.IsDBNull(5) ? string.Empty : reader.GetString(5);
                            header.DataType = (DataType)reader.GetInt32(6);
                            headers.Add(header);
                        }
                    }
                }
            }
            return headers;
        }

        private static CalibrationDataInfo ReadInfo(string sql, string id)
        {
            lock (ControllerCalibrationSQLiteHelper.SyncObject)
            {
                using (SQLiteCommand cmd = new SQLiteCommand(sql, ControllerCalibrationSQLiteHelper.Connection))
                {
                    cmd.Parameters.AddWithValue("@Id", id);
                    byte[] data = cmd.ExecuteScalar() as byte[];
                    return data != null ? Deserialize(data) : null;
                }
            }
        }

        #endregion
    }
}
