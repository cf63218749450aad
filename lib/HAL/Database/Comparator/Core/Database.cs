using System.Collections.Generic;
using System.Xml;

namespace HAL.Database.Comparator.Core
{
    /// <summary>
    /// A database schema: tables in the order they are to be created.
    /// </summary>
    public class Database
    {
        private readonly List<DbTable> mTables = new List<DbTable>();

        public IEnumerable<DbTable> OrderedTableList
        {
            get { return mTables; }
        }

        /// <summary>
        /// Reads a schema file of the form
        /// &lt;Database&gt;&lt;Table Name="T"&gt;&lt;Column Name="Id" XType="165" PrimaryKey="true" /&gt;&lt;/Table&gt;&lt;/Database&gt;.
        /// PrimaryKey may be left out (false).
        /// </summary>
        public static Database Load(string fileName)
        {
            var document = new XmlDocument();
            document.Load(fileName);
            var database = new Database();
            foreach (XmlElement tableElement in document.DocumentElement.SelectNodes("Table"))
            {
                var table = new DbTable(tableElement.GetAttribute("Name"));
                foreach (XmlElement columnElement in tableElement.SelectNodes("Column"))
                {
                    var primaryKey = columnElement.GetAttribute("PrimaryKey");
                    table.AddColumn(new DbColumn(
                        columnElement.GetAttribute("Name"),
                        XmlConvert.ToInt32(columnElement.GetAttribute("XType")),
                        primaryKey.Length > 0 && XmlConvert.ToBoolean(primaryKey)));
                }
                database.mTables.Add(table);
            }
            return database;
        }
    }
}
