/*
 * Gives every configuration source the same boolean parsing on top of three abstract members that
 * subclasses supply. GetBoolean converts whatever raw object GetProperty returns, so a subclass
 * only has to store and return values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace HAL.Configuration
{
    /// <summary>
    /// Reads booleans from stored values such as true, "true", "1", "Y" or "yes".
    /// </summary>
    public abstract class AbstractConfiguration : IConfiguration
    {
        public bool GetBoolean(string key)
        {
            return GetBoolean(key, false);
        }

        public bool GetBoolean(string key, bool defaultValue)
        {
            var value = GetProperty(key);
            if (value == null || value is DBNull)
            {
                return defaultValue;
            }
            if (value is bool)
            {
                return (bool)value;
            }
            var text = value as string;
            if (text == null)
            {
                // Other non-string values, such as int or long, go through Convert.ToInt64, so any
                // nonzero number is true; a type Convert cannot handle throws instead of giving
                // the default.
                return Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
            }
            switch (text.Trim().ToLowerInvariant())
            {
                case "true":
                case "1":
                case "y":
                case "yes":
                    return true;
                case "false":
                case "0":
                case "n":
                case "no":
                    return false;
                // Text is trimmed and lower-cased first, so " Yes " is true, but unrecognised text
                // such as "maybe" gives the caller's default.
                default:
                    return defaultValue;
            }
        }

        public abstract object GetProperty(string key);

        public abstract void SetProperty(string key, object value);

        public abstract IEnumerable<string> GetKeys();
    }
}
