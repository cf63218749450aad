using System;
using System.Collections.Generic;
using System.Data.Common;

namespace HAL.Database.Core
{
    /// <summary>
    /// Maps the bare column names of one prefix to the reader's ordinals. The select list names
    /// each result column "prefix.name", so two prefixes over one reader stay apart.
    /// </summary>
    public class DatabaseOrdinalMapping
    {
        private readonly Dictionary<string, int> mOrdinals = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        public DatabaseOrdinalMapping(DbDataReader reader, string prefix, string[] columns)
        {
            var names = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < reader.FieldCount; i++)
            {
                names[reader.GetName(i)] = i;
            }
            foreach (var column in columns)
            {
                int ordinal;
                if (names.TryGetValue(prefix + "." + column, out ordinal))
                {
                    mOrdinals[column] = ordinal;
                }
            }
        }

        public int this[string name]
        {
            get
            {
                int ordinal;
                if (!mOrdinals.TryGetValue(name, out ordinal))
                {
                    throw new IndexOutOfRangeException("Column not in result: " + name);
                }
                return ordinal;
            }
        }
    }
}
