namespace HAL.Database.Comparator.Core
{
    /// <summary>
    /// A column; XType is the SQL Server type code (e.g. 56 int, 104 bit, 165 varbinary, 231 nvarchar).
    /// </summary>
    public class DbColumn
    {
        public DbColumn(string columnName, int xType, bool isPrimaryKey)
        {
            ColumnName = columnName;
            XType = xType;
            IsPrimaryKey = isPrimaryKey;
        }

        public string ColumnName { get; private set; }

        public int XType { get; private set; }

        public bool IsPrimaryKey { get; private set; }
    }
}
