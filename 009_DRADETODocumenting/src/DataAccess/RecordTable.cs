using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Text;

namespace DRADETO.Documenting.DataAccess
{
    /// <summary>
    /// Rows of one documenting table: a record's search columns and its protobuf bytes, written,
    /// counted, paged and deleted with parameterised statements.
    /// </summary>
    public class RecordTable<T>
    {
        private readonly string _table;
        private readonly string _orderBy;

        /// <summary>
        /// A filter of a query: the WHERE text (without WHERE, empty for all rows) and its
        /// parameter values by name.
        /// </summary>
        public class Filter
        {
            private readonly List<string> _terms = new List<string>();

            public Dictionary<string, object> Parameters { get; private set; }

            public Filter()
            {
                Parameters = new Dictionary<string, object>();
            }

            /// <summary>
            /// Adds a term such as "Name LIKE @name" with its value.
            /// </summary>
            public Filter Add(string term, string parameter, object value)
            {
                _terms.Add(term);
                Parameters[parameter] = value;
                return this;
            }

            public string Where
            {
                get { return _terms.Count == 0 ? string.Empty : " WHERE " + string.Join(" AND ", _terms.ToArray()); }
            }
        }

        public RecordTable(string table, string orderBy)
        {
            _table = table;
            _orderBy = orderBy;
        }

        /// <summary>
        /// Inserts or replaces the row of the id.
        /// </summary>
        public void Save(Guid id, Dictionary<string, object> columns, T record)
        {
            Dictionary<string, object> values = new Dictionary<string, object>(columns);
            values["Id"] = id.ToString();
            values["Data"] = Serialize(record);
            StringBuilder names = new StringBuilder();
            StringBuilder parameters = new StringBuilder();
            foreach (string name in values.Keys)
            {
                if (names.Length > 0) { names.Append(", "); parameters.Append(", "); }
                names.Append(name);
                parameters.Append("@").Append(name);
            }
            string sql = "INSERT OR REPLACE INTO " + _table + " (" + names + ") VALUES (" + parameters + ")";
            DocumentingDB.Execute(conn =>
            {
                using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                {
                    foreach (KeyValuePair<string, object> pair in values)
                        cmd.Parameters.AddWithValue("@" + pair.Key, pair.Value);
                    return cmd.ExecuteNonQuery();
                }
            });
        }

        /// <summary>
        /// The record of the id; default when there is none.
        /// </summary>
        public T Load(Guid id)
        {
            List<T> found = Query(new Filter().Add("Id = @id", "@id", id.ToString()), 0, 1);
            return found.Count > 0 ? found[0] : default(T);
        }

        public bool Exists(Guid id)
        {
            return Count(new Filter().Add("Id = @id", "@id", id.ToString())) > 0;
        }

        public int Count(Filter filter)
        {
            string sql = "SELECT COUNT(*) FROM " + _table + filter.Where;
            return DocumentingDB.Execute(conn =>
            {
                using (SQLiteCommand cmd = Command(conn, sql, filter))
                    return Convert.ToInt32(cmd.ExecuteScalar());
            });
        }

        /// <summary>
        /// The records from index on (count of them, all when count is negative), in the
        /// table's order.
        /// </summary>
        public List<T> Query(Filter filter, int index, int count)
        {
            string sql = "SELECT Data FROM " + _table + filter.Where + " ORDER BY " + _orderBy + " LIMIT @limit OFFSET @offset";
            return DocumentingDB.Execute(conn =>
            {
                List<T> result = new List<T>();
                using (SQLiteCommand cmd = Command(conn, sql, filter))
                {
                    cmd.Parameters.AddWithValue("@limit", count < 0 ? -1 : count);
                    cmd.Parameters.AddWithValue("@offset", Math.Max(index, 0));
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                            result.Add(Deserialize((byte[])reader[0]));
                    }
                }
                return result;
            });
        }

        /// <summary>
        /// Deletes the rows the filter selects; the count deleted.
        /// </summary>
        public int Delete(Filter filter)
        {
            string sql = "DELETE FROM " + _table + filter.Where;
            return DocumentingDB.Execute(conn =>
            {
                using (SQLiteCommand cmd = Command(conn, sql, filter))
                    return cmd.ExecuteNonQuery();
            });
        }

        public int Delete(Guid id)
        {
            return Delete(new Filter().Add("Id = @id", "@id", id.ToString()));
        }

        private static SQLiteCommand Command(SQLiteConnection conn, string sql, Filter filter)
        {
            SQLiteCommand cmd = new SQLiteCommand(sql, conn);
            foreach (KeyValuePair<string, object> pair in filter.Parameters)
                cmd.Parameters.AddWithValue(pair.Key, pair.Value);
            return cmd;
        }

        private static byte[] Serialize(T record)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                ProtoBuf.Serializer.Serialize(stream, record);
                return stream.ToArray();
            }
        }

        private static T Deserialize(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
                return ProtoBuf.Serializer.Deserialize<T>(stream);
        }
    }
}
