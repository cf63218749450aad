using HAL.Configuration;
using System.Data.SQLite;

namespace QuaveNo.Database
{
    /// <summary>
    /// Where the kiosk's local database is, and the kiosk's own settings section in it.
    /// </summary>
    public static class DatabaseInitilisation
    {
        public const string FileName = "kiosk.db";
        public static readonly string ConnectionString = "Data Source=" + FileName + ";Version=3;";

        public static IConfiguration GetConfig()
        {
            return new DatabaseConfiguration(new DataSource(ConnectionString, typeof(SQLiteConnection)), "Config", "ConfigName", "ConfigKey", "ConfigValue", "KIOSK");
        }
    }
}
