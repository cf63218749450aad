using System;
using System.Data.Common;

namespace HAL.Configuration
{
    /// <summary>
    /// A connection string and the ADO.NET connection type that opens it.
    /// </summary>
    public class DataSource
    {
        private readonly string mConnectionString;
        private readonly Type mConnectionType;

        public DataSource(string connectionString, Type connectionType)
        {
            mConnectionString = connectionString;
            mConnectionType = connectionType;
        }

        /// <summary>
        /// A new, closed connection.
        /// </summary>
        public DbConnection CreateConnection()
        {
            var connection = (DbConnection)Activator.CreateInstance(mConnectionType);
            connection.ConnectionString = mConnectionString;
            return connection;
        }
    }
}
