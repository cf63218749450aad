/*
 * Creates SQLite tables in a database file from a schema object. BuildDatabase walks the schema's
 * ordered table list. CreateNewTableSql turns each table into one CREATE TABLE IF NOT EXISTS
 * statement, using GetColumnType for column types, and ExecuteSql runs it. Because of IF NOT
 * EXISTS, running it again on the same file leaves tables that already exist unchanged.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SQLite;
using HAL.Database.Comparator.Core;

namespace QuaveNo.Database
{
    public class SQLiteDatabaseBuilder
    {
        #region Helpers

        /// <summary>
        /// Maps the column's numeric XType code to a SQLite type name. For example, code 52 gives
        /// INT and code 231 gives VARCHAR. Codes not listed return string.Empty, so no type name
        /// follows that column's name in the statement.
        /// </summary>
        private static string GetColumnType(DbColumn column)
        {
            if (column.XType == 104)
            {
                return "BOOLEAN";
            }
            else if (column.XType == 48 || column.XType == 52 || column.XType == 56 || column.XType == 127)
            {
                return "INT";
            }
            else if (column.XType == 61)
            {
                return "DATETIME";
            }
            else if (column.XType == 167 || column.XType == 231)
            {
                return "VARCHAR";
            }
            else if (column.XType == 165 || column.XType == 34)
            {
                return "BLOB";
            }
            else if (column.XType == 58 || column.XType == 61)
            {
                return "DATETIME";
            }
            else if (column.XType == 60 || column.XType == 108 || column.XType == 59 || column.XType == 122)
            {
                return "NUMERIC";
            }
            else
            {
                return string.Empty;
            }
        }

        private static string CreateNewTableSql(DbTable table)
        {
            var columns = new List<string>();
            var primaryKeys = new List<string>();
            foreach (DbColumn column in table.Columns)
            {
                // Column definitions keep the order of table.Columns.
                columns.Add(column.ColumnName + " " + GetColumnType(column));
                if (column.IsPrimaryKey) primaryKeys.Add(column.ColumnName);
            }
            var sb = new StringBuilder();
            sb.AppendFormat("CREATE TABLE IF NOT EXISTS {0}", table.TableName);
            sb.AppendFormat("({0}", string.Join(", ", columns));
            // Several key columns form one composite key in column order. For example, columns Id
            // (code 56) and Name (code 231) with key Id give "CREATE TABLE IF NOT EXISTS T(Id INT,
            // Name VARCHAR, PRIMARY KEY(Id))". A table with no key column gets no key clause.
            if (primaryKeys.Count > 0) sb.AppendFormat(", PRIMARY KEY({0})", string.Join(", ", primaryKeys));
            sb.AppendFormat(")", new object[0]);
            return sb.ToString();
        }

        private static void ExecuteSql(string filename, string sql)
        {
            // Each statement opens and closes its own connection to the file, so no transaction
            // spans several tables.
            string connectionString = string.Format("Data Source={0};Version=3;", filename);
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                connection.Open();
                try
                {
                    using (SQLiteCommand command = connection.CreateCommand())
                    {
                        command.CommandText = sql;
                        command.ExecuteNonQuery();
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        #endregion

        public void BuildDatabase(string fileName, HAL.Database.Comparator.Core.Database schema)
        {
            // Tables are created in the order OrderedTableList gives. An exception from any
            // statement ends the loop, and tables created before it stay in the file.
            var tables = schema.OrderedTableList;
            foreach (DbTable table in tables)
            {
                ExecuteSql(fileName, CreateNewTableSql(table));
            }
        }
    }
}
