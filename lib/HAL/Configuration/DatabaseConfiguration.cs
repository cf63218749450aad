/*
 * Backs one configuration section with a table of (name, key, value) rows, where configName
 * selects this section's rows. Reads come from a MemoryConfiguration filled by a single SELECT and
 * kept afterwards, so rows changed directly in the table later are not seen. A write tries an
 * UPDATE and falls back to an INSERT when no row matched. Each database call opens and disposes
 * its own connection from the DataSource.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace HAL.Configuration
{
    /// <summary>
    /// One section (configName) of a name/key/value table. The section is read on first use and
    /// every SetProperty is written through at once. Table and column names go into the SQL as
    /// given; names and values are parameters.
    /// </summary>
    public class DatabaseConfiguration : AbstractConfiguration
    {
        private readonly DataSource mSource;
        private readonly string mTable;
        private readonly string mNameColumn;
        private readonly string mKeyColumn;
        private readonly string mValueColumn;
        private readonly string mConfigName;
        /// <summary>
        /// Null until first read; Load fills it, and Clear replaces it with an empty set.
        /// </summary>
        private MemoryConfiguration mValues;

        public DatabaseConfiguration(DataSource source, string table, string nameColumn, string keyColumn, string valueColumn, string configName)
        {
            mSource = source;
            mTable = table;
            mNameColumn = nameColumn;
            mKeyColumn = keyColumn;
            mValueColumn = valueColumn;
            mConfigName = configName;
        }

        public override object GetProperty(string key)
        {
            return Values.GetProperty(key);
        }

        public override IEnumerable<string> GetKeys()
        {
            return Values.GetKeys();
        }

        public override void SetProperty(string key, object value)
        {
            Execute(string.Format("UPDATE {0} SET {1}=@Value WHERE {2}=@Name AND {3}=@Key", mTable, mValueColumn, mNameColumn, mKeyColumn), key, value,
                    string.Format("INSERT INTO {0} ({1}, {2}, {3}) VALUES (@Name, @Key, @Value)", mTable, mNameColumn, mKeyColumn, mValueColumn));
            // Skipped while nothing has been read yet, because the first read loads the whole
            // section, this write included, from the table.
            if (mValues != null)
            {
                mValues.SetProperty(key, value);
            }
        }

        /// <summary>
        /// Deletes every key of this section.
        /// </summary>
        public void Clear()
        {
            Execute(string.Format("DELETE FROM {0} WHERE {1}=@Name", mTable, mNameColumn), null, null, null);
            // Set to an empty cache rather than null, so reads after Clear return nothing without
            // querying again.
            mValues = new MemoryConfiguration();
        }

        private MemoryConfiguration Values
        {
            get
            {
                if (mValues == null)
                {
                    mValues = Load();
                }
                return mValues;
            }
        }

        private MemoryConfiguration Load()
        {
            var values = new MemoryConfiguration();
            using (var connection = mSource.CreateConnection())
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = string.Format("SELECT {0}, {1} FROM {2} WHERE {3}=@Name", mKeyColumn, mValueColumn, mTable, mNameColumn);
                    AddParameter(command, "@Name", mConfigName);
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Keys are read as text and null values are kept as null, so
                            // GetProperty cannot tell a null value from a missing key; a repeated
                            // key keeps its last row's value but its first position.
                            values.SetProperty(reader.GetValue(0).ToString(), reader.IsDBNull(1) ? null : reader.GetValue(1));
                        }
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// Runs sql; when it changes no row and fallbackSql is given, runs that instead.
        /// </summary>
        private void Execute(string sql, string key, object value, string fallbackSql)
        {
            using (var connection = mSource.CreateConnection())
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    AddParameter(command, "@Name", mConfigName);
                    // Only a non-null key adds @Key and @Value; Clear passes null, so its DELETE
                    // carries only @Name.
                    if (key != null)
                    {
                        AddParameter(command, "@Key", key);
                        AddParameter(command, "@Value", value);
                    }
                    // The fallback reuses the same command and parameters: the first SetProperty
                    // of key "A" updates no row, so the INSERT adds (section, "A", value), and a
                    // later call updates that row.
                    if (command.ExecuteNonQuery() == 0 && fallbackSql != null)
                    {
                        command.CommandText = fallbackSql;
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        private static void AddParameter(DbCommand command, string name, object value)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = name;
            // Null becomes DBNull.Value, the form ADO.NET providers take for SQL NULL.
            parameter.Value = value ?? System.DBNull.Value;
            command.Parameters.Add(parameter);
        }
    }
}
