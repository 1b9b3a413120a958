/*
 * Stores step-test results in a SQLite file under the profiles folder, one row per result keyed by
 * Guid. A shared static connection is opened lazily by the SqlConn getter through
 * InitializeDatabase, which also creates the folder, file and table when missing. The static
 * constructor does this once and then closes the connection, so later calls reopen it on demand.
 * Header fields are stored as text, the configuration as a protobuf blob and the test data as
 * type-tagged JSON, and LoadInfo reverses both encodings. Counting, paging, deletion and factory
 * reset use the shared connection unless a connection is passed in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using ProtoBuf;
using DRADETO.Core;
using SelreFen.Application.Core;
using SelreFen.Data.SQLite;


namespace DRADETO.Apps.StepTest
{
    public class StepTestDataManager
    {
        internal static readonly string PROFILES_PATH = string.Format
        (
            "{0}",
            FilePath.Profiles
        );
        /// <summary>
        /// Database file path, built from the profiles folder with a backslash separator.
        /// </summary>
        internal static readonly string DBSource = string.Format
        (
            "{0}\\StepTest.db",
            PROFILES_PATH
        );
        /// <summary>
        /// Shared connection; null means closed. ConnectionClose resets it to null, so the next
        /// SqlConn read reopens it.
        /// </summary>
        static SQLiteConnection _SqlConn;
        public static SQLiteConnection SqlConn
        {
            get
            {
                // Lazy open: reading SqlConn after a close calls InitializeDatabase again, which
                // also reruns the table creation.
                if (_SqlConn == null)
                {
                    InitializeDatabase();
                }
                return _SqlConn;
            }
            set
            {
                _SqlConn = value;
            }
        }

        static StepTestDataManager()
        {
            // Running initialization at type load ensures the file and table exist. Closing
            // straight away leaves no connection open until first use.
            InitializeDatabase();
            ConnectionClose();
        }

        /// <summary>
        /// 初始化数据库
        /// </summary>
        public static void InitializeDatabase()
        {
            //判断文件是否存在
            if (!File.Exists(DBSource))
            {
                // The folder is created before the file, since CreateFile needs the directory;
                // CreateDirectory does nothing when the folder already exists.
                Directory.CreateDirectory(PROFILES_PATH);
                SQLiteConnection.CreateFile(DBSource);
            }
            //连接数据库
            _SqlConn = new SQLiteConnection("Data Source=" + DBSource + ";Pooling=true;FailIfMissing=false");
            _SqlConn.Open();

            //创建StepTestResult表
            SQLiteCommand cmd = new SQLiteCommand();
            cmd.Connection = _SqlConn;
            // IF NOT EXISTS lets this statement run on every open without error once the table
            // exists.
            cmd.CommandText = "CREATE TABLE IF NOT EXISTS StepTestResult (Guid VARCHAR(30) PRIMARY KEY, Operator VARCHAR(30), Notes VARCHAR(30), TestDate DATETIME, Configuration BLOB, TestData BLOB);";
            cmd.ExecuteNonQuery();
        }

        #region DB -- Common

        /// <summary>
        /// 得到条目数量.
        /// </summary>
        /// <returns>记录总数.</returns>
        public static int GetCount()
        {
            return GetCount(SqlConn);
        }
        /// <summary>
        /// 得到条目数量.
        /// </summary>
        /// <param name="conn"></param>
        /// <returns>记录总数.</returns>
        public static int GetCount(SQLiteConnection conn)
        {
            // SQLite returns COUNT(*) as a 64-bit integer, which is converted to int here.
            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(conn, "SELECT COUNT(*) FROM StepTestResult"));
        }

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="result"></param>
        public static void AddStepTestResult(StepTestResult result)
        {
            using (SQLiteCommand command = new SQLiteCommand(SqlConn))
            {
                // The insert key values include Guid, so a Guid already in the table violates the
                // primary key.
                SQLiteHelper.Insert(command, "StepTestResult", GetStepTestResultKeyValues(result, false));
            }

        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="result"></param>
        public static void UpdateStepTestResult(StepTestResult result)
        {
            Dictionary<string, object> where = new Dictionary<string, object>();
            where.Add("Guid", result.Guid);
            using (SQLiteCommand command = new SQLiteCommand(SqlConn))
            {
                // Only the row whose Guid matches is changed. The key values passed here exclude
                // Guid, so the key itself is never rewritten.
                SQLiteHelper.Update(command, "StepTestResult", GetStepTestResultKeyValues(result, true), where);
            }
        }

        /// <summary>
        /// 从StepTestResult获得keyValue
        /// </summary>
        /// <param name="result">代表数据库记录的对象</param>
        /// <param name="isUpdate">是否是更新.</param>
        /// <returns></returns>
        private static Dictionary<string, object> GetStepTestResultKeyValues(StepTestResult result, bool isUpdate)
        {
            Dictionary<string, object> kvs = new Dictionary<string, object>();
            // Guid is added only for inserts; updates use it as the WHERE key instead.
            if (!isUpdate)
            {
                kvs.Add("Guid", result.Guid);
            }
            kvs.Add("Operator", result.RecordOperator);
            kvs.Add("Notes", result.RecordNote);
            // Stored as year-month-day text with a 24-hour time. LoadInfo parses it back with
            // DateTime.Parse and LoadHeadPage with Convert.ToDateTime.
            kvs.Add("TestDate", result.RecordDate.ToString("yyyy-MM-dd HH:mm:ss"));

            //序列化
            MemoryStream ms = new MemoryStream();
            //ProtoBuf序列化
            Serializer.Serialize<ConfigurationInfo>(ms, result.ConfigInfo);
            // The configuration goes into the BLOB column as the raw protobuf bytes.
            kvs.Add("Configuration", ms.ToArray());
            ms.Close();
            ms.Dispose();

            //JSON序列化处理List<ViewData>无序列化问题
            JsonSerializerSettings jsetting = new JsonSerializerSettings();
            // TypeNameHandling.All writes .NET type names into the JSON so that list items come
            // back as their actual types. LoadInfo reads with the same setting.
            jsetting.TypeNameHandling = TypeNameHandling.All;
            string str = JsonConvert.SerializeObject(result.TestData, Newtonsoft.Json.Formatting.Indented, jsetting);
            kvs.Add("TestData", str);

            return kvs;
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="id">Profile ID</param>
        public static void DeleteInfo(String id)
        {
            DeleteInfo(SqlConn, id);
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="id">Profile ID</param>
        public static void DeleteInfo(SQLiteConnection conn, String id)
        {
            SQLiteCommand cmd = new SQLiteCommand();
            cmd.Connection = conn;
            cmd.CommandText = "DELETE FROM StepTestResult WHERE Guid=@Guid;";
            // The Guid is bound as a parameter rather than placed in the SQL text.
            cmd.Parameters.Add(new SQLiteParameter("@Guid", id));
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }

        /// <summary>
        /// 获取指定页数据
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="columns">列</param>
        /// <param name="offset">开始索引</param>
        /// <param name="count">数据数</param>
        /// <returns>返回数据集</returns>
        public static DataSet GetPage(string tableName, string columns, int offset, int count)
        {
            return GetPage(SqlConn, tableName, columns, offset, count);
        }
        public static DataSet GetPage(SQLiteConnection conn, string tableName, string columns, int offset, int count)
        {
            var sbuilder = new StringBuilder();
            // Rows come newest first by rowid, and offset skips that many rows; for example,
            // offset 20 with count 10 gives the 21st to 30th newest. InvariantCulture keeps the
            // numbers as plain digits.
            sbuilder.AppendFormat
            (
                CultureInfo.InvariantCulture,
                "SELECT {0} FROM {1} order by rowid desc limit {2} offset {3}",
                columns, tableName, count, offset
            );
            DataSet dataSet = SQLiteHelper.ExecuteDataSet(conn, sbuilder.ToString(), null);
            return dataSet;
        }
        public static List<StepTestResult> LoadHeadPage(int offsetIndex, int count)
        {
            return LoadHeadPage(SqlConn, offsetIndex, count);
        }
        public static List<StepTestResult> LoadHeadPage(SQLiteConnection conn, int offsetIndex, int count)
        {
            // Only the four header columns are read, so the returned results leave ConfigInfo and
            // TestData at their defaults; LoadInfo fills those.
            DataSet ds = GetPage(conn, "StepTestResult", "Guid, Operator, Notes, TestDate", offsetIndex, count);
            List<StepTestResult> list = new List<StepTestResult>(ds.Tables[0].Rows.Count);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                StepTestResult info = new StepTestResult();
                info.Guid = Convert.ToString(dr["Guid"]);
                info.RecordOperator = Convert.ToString(dr["Operator"]);
                info.RecordNote = Convert.ToString(dr["Notes"]);
                info.RecordDate = Convert.ToDateTime(dr["TestDate"]);
                list.Add(info);
            }

            return list;
        }

        /// <summary>
        /// 获得SQLiteDataReader的流
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="columnIndx"></param>
        /// <returns></returns>
        private static Stream GetStream(SQLiteDataReader reader, int columnIndx)
        {
            // The blob is copied in 256-byte chunks until GetBytes returns 0. A 600-byte blob
            // takes reads of 256, 256 and 88 bytes.
            byte[] byteData = new byte[256];
            long bytesRead;
            long fieldOffset = 0;
            MemoryStream stream = new MemoryStream();
            while ((bytesRead = reader.GetBytes(columnIndx, fieldOffset, byteData, 0, byteData.Length)) > 0)
            {
                stream.Write(byteData, 0, (int)bytesRead);
                fieldOffset += bytesRead;
            }
            // Rewinds the stream so the deserializer starts at the first byte.
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// 获取某一条数据的详细信息
        /// </summary>
        /// <param name="guid">Profile ID</param>
        /// <returns>StepTestResult: AutoStepView所需数据</returns>
        public static StepTestResult LoadInfo(String guid)
        {
            return LoadInfo(SqlConn, guid);
        }

        public static StepTestResult LoadInfo(SQLiteConnection conn, String guid)
        {
            // If no row matches the Guid, this empty result is returned with default fields.
            StepTestResult info = new StepTestResult();
            SQLiteCommand cmd = new SQLiteCommand();
            cmd.Connection = conn;
            cmd.CommandText = "SELECT * FROM StepTestResult WHERE Guid=@Guid;";
            cmd.Parameters.Add(new SQLiteParameter("@Guid", guid));
            SQLiteDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                info.Guid = reader["Guid"].ToString();
                info.RecordDate = DateTime.Parse(reader["TestDate"].ToString());
                info.RecordOperator = reader["Operator"].ToString();
                info.RecordNote = reader["Notes"].ToString();

                Stream ms = null;
                String json = null;
                // Decoding errors are caught here. A failure leaves ConfigInfo or TestData unset,
                // while the header fields read above stay filled.
                try
                {
                    int ordinal = reader.GetOrdinal("Configuration");
                    ms = GetStream(reader, ordinal);
                    info.ConfigInfo = Serializer.Deserialize<ConfigurationInfo>(ms);

                    ordinal = reader.GetOrdinal("TestData");
                    // TestData is read as text, matching the JSON string written by
                    // GetStepTestResultKeyValues.
                    json = reader.GetString(ordinal);
                    JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    jsetting.TypeNameHandling = TypeNameHandling.All;
                    info.TestData = JsonConvert.DeserializeObject(json, typeof(TestData), jsetting) as TestData;

                }
                catch { }
                finally
                {
                    if (ms != null)
                    {
                        ms.Close();
                        ms.Dispose();
                    }
                }
            }
            cmd.Dispose();
            return info;
        }

        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        public static void ConnectionClose()
        {
            // If the shared connection is already closed, reading SqlConn here first reopens it,
            // and it is then disposed.
            ConnectionClose(SqlConn);
        }

        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        /// <param name="conn"></param>
        public static void ConnectionClose(SQLiteConnection conn)
        {
            try
            {
                conn.Dispose();
            }
            catch { }
            finally
            {
                // The shared field is cleared only when that same instance was passed, so
                // disposing a caller-supplied connection leaves the shared one alone.
                if (ReferenceEquals(conn, _SqlConn))
                {
                    _SqlConn = null;
                }
                conn = null;
            }
        }

        /// <summary>
        /// 恢复出厂设置操作
        /// </summary>
        public static void FactoryReset(Roles role)
        {
            // Roles are compared by enum value, so Technician and any role with a higher value may
            // reset; lower roles do nothing.
            if (role >= Roles.Technician)        // >= Technician
            {
                SQLiteHelper.DropTable(SqlConn, "StepTestResult");
                // VACUUM rebuilds the file to reclaim the space freed by the dropped table. The
                // connection is then closed and reopened, which recreates an empty table.
                SQLiteHelper.Execute(SqlConn, "VACUUM");
                ConnectionClose();
                InitializeDatabase();
            }
        }
        #endregion DB
    }
}
