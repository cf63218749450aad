/*
 * Holds one table's name and its columns, kept in the order AddColumn adds them.
 */
using System.Collections.Generic;

namespace HAL.Database.Comparator.Core
{
    public class DbTable
    {
        private readonly List<DbColumn> mColumns = new List<DbColumn>();

        public DbTable(string tableName)
        {
            TableName = tableName;
        }

        public string TableName { get; private set; }

        public IEnumerable<DbColumn> Columns
        {
            get { return mColumns; }
        }

        /// <summary>
        /// Appends without checking for duplicates or null, and Columns exposes this same list.
        /// </summary>
        public void AddColumn(DbColumn column)
        {
            mColumns.Add(column);
        }
    }
}
