/*
 * Reads typed column values: ValueAs turns a database NULL into the caller's default and passes
 * anything else to Convert, which bridges the stored form and the requested type before the cast
 * to T.
 */
using System;
using System.Data.Common;
using System.Globalization;

namespace HAL.Database.Core
{
    public static class DBUtilities
    {
        /// <summary>
        /// Reads a column as T, converting from the value SQLite returns; NULL gives defaultValue.
        /// </summary>
        public static T ValueAs<T>(DbDataReader reader, int ordinal, T defaultValue)
        {
            if (reader.IsDBNull(ordinal))
            {
                return defaultValue;
            }
            return (T)Convert(reader.GetValue(ordinal), typeof(T));
        }

        private static object Convert(object value, Type type)
        {
            // A value already of the target type, or of a derived type, is returned untouched
            // before any special case applies.
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type == typeof(Guid))
            {
                // The Guid constructor needs a byte array of exactly 16 bytes; any other value is
                // parsed from its text, which throws on a malformed one.
                var bytes = value as byte[];
                return bytes != null ? new Guid(bytes) : new Guid(value.ToString());
            }
            if (type == typeof(byte[]) && value is Guid)
            {
                return ((Guid)value).ToByteArray();
            }
            if (type == typeof(DateTime))
            {
                var text = value as string;
                return text != null
                    ? DateTime.Parse(text, CultureInfo.InvariantCulture)
                    : System.Convert.ToDateTime(value, CultureInfo.InvariantCulture);
            }
            if (type == typeof(bool))
            {
                var text = value as string;
                if (text != null)
                {
                    // Text is true only for "1" or any casing of "true", so "yes" or "0" give
                    // false.
                    return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
                }
                return System.Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, System.Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
