using System.Collections.Generic;

namespace HAL.Configuration
{
    /// <summary>
    /// A section of key/value settings.
    /// </summary>
    public interface IConfiguration
    {
        /// <summary>
        /// False when the key is missing.
        /// </summary>
        bool GetBoolean(string key);

        bool GetBoolean(string key, bool defaultValue);

        /// <summary>
        /// Null when the key is missing.
        /// </summary>
        object GetProperty(string key);

        void SetProperty(string key, object value);

        IEnumerable<string> GetKeys();
    }
}
