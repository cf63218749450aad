using System.Linq;

namespace Workforce.CEdge.Core
{
    public static class StringUtilities
    {
        /// <summary>
        /// The columns as a SELECT list under the table alias, each result column named "prefix.column":
        /// ("P", {"Id", "Name"}) gives <c>P.Id AS "P.Id", P.Name AS "P.Name"</c>.
        /// </summary>
        public static string ColumnSelectList(string prefix, string[] columns)
        {
            return string.Join(", ", columns.Select(c => string.Format("{0}.{1} AS \"{0}.{1}\"", prefix, c)));
        }

        /// <summary>
        /// The text without any of the given characters.
        /// </summary>
        public static string StripChars(string text, char[] chars)
        {
            return new string(text.Where(c => !chars.Contains(c)).ToArray());
        }
    }
}
