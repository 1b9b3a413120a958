// Replacement of the maker's framework SelreFen.Data.SQLite: SQLiteHelper, the helper over the
// System.Data.SQLite package: run a statement, read a scalar or a DataSet, insert and update rows
// from column/value maps (values always as parameters), drop a table.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Text;

namespace SelreFen.Data.SQLite
{
    /// <summary>
    /// Statements on an open SQLite connection.
    /// </summary>
    public static class SQLiteHelper
    {
        /// <summary>
        /// Runs the statement; the count of rows changed.
        /// </summary>
        public static int Execute(SQLiteConnection conn, string sql)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                return cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// The first column of the first row of the query.
        /// </summary>
        public static object ExecuteScalar(SQLiteConnection conn, string sql)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                return cmd.ExecuteScalar();
        }

        /// <summary>
        /// The rows of the query, with the parameters given (or none).
        /// </summary>
        public static DataSet ExecuteDataSet(SQLiteConnection conn, string sql, SQLiteParameter[] parameters)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
            {
                if (parameters != null)
                    cmd.Parameters.AddRange(parameters);
                DataSet ds = new DataSet();
                using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd))
                    adapter.Fill(ds);
                return ds;
            }
        }

        /// <summary>
        /// Drops the table if it exists.
        /// </summary>
        public static void DropTable(SQLiteConnection conn, string tableName)
        {
            Execute(conn, "DROP TABLE IF EXISTS " + Quote(tableName));
        }

        /// <summary>
        /// Inserts a row of the columns and values; the count of rows inserted.
        /// </summary>
        public static int Insert(SQLiteCommand cmd, string tableName, Dictionary<string, object> values)
        {
            StringBuilder columns = new StringBuilder();
            StringBuilder names = new StringBuilder();
            cmd.Parameters.Clear();
            int i = 0;
            foreach (KeyValuePair<string, object> kv in values)
            {
                if (i > 0)
                {
                    columns.Append(", ");
                    names.Append(", ");
                }
                string name = "@v" + i++;
                columns.Append(Quote(kv.Key));
                names.Append(name);
                cmd.Parameters.Add(new SQLiteParameter(name, kv.Value ?? DBNull.Value));
            }
            cmd.CommandText = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", Quote(tableName), columns, names);
            return cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Sets the columns to the values in the rows whose where-columns equal the where-values; the count of rows changed.
        /// </summary>
        public static int Update(SQLiteCommand cmd, string tableName, Dictionary<string, object> values, Dictionary<string, object> where)
        {
            StringBuilder set = new StringBuilder();
            StringBuilder condition = new StringBuilder();
            cmd.Parameters.Clear();
            int i = 0;
            foreach (KeyValuePair<string, object> kv in values)
            {
                if (set.Length > 0) set.Append(", ");
                string name = "@v" + i++;
                set.Append(Quote(kv.Key)).Append(" = ").Append(name);
                cmd.Parameters.Add(new SQLiteParameter(name, kv.Value ?? DBNull.Value));
            }
            if (where != null)
            {
                foreach (KeyValuePair<string, object> kv in where)
                {
                    if (condition.Length > 0) condition.Append(" AND ");
                    string name = "@w" + i++;
                    condition.Append(Quote(kv.Key)).Append(" = ").Append(name);
                    cmd.Parameters.Add(new SQLiteParameter(name, kv.Value ?? DBNull.Value));
                }
            }
            cmd.CommandText = string.Format("UPDATE {0} SET {1}{2}", Quote(tableName), set, condition.Length > 0 ? " WHERE " + condition : string.Empty);
            return cmd.ExecuteNonQuery();
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }
}
