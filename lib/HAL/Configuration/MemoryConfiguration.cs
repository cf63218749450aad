/*
 * Pairs a dictionary for lookup with a list that records each key once, when it is first set.
 */
using System.Collections.Generic;

namespace HAL.Configuration
{
    /// <summary>
    /// Settings held in memory, in the order they were first set.
    /// </summary>
    public class MemoryConfiguration : AbstractConfiguration
    {
        private readonly List<string> mKeys = new List<string>();
        private readonly Dictionary<string, object> mValues = new Dictionary<string, object>();

        public override object GetProperty(string key)
        {
            object value;
            return mValues.TryGetValue(key, out value) ? value : null;
        }

        public override void SetProperty(string key, object value)
        {
            // Setting an existing key replaces its value but keeps its place: setting A, B, then A
            // again still lists A, B.
            if (!mValues.ContainsKey(key))
            {
                mKeys.Add(key);
            }
            mValues[key] = value;
        }

        public override IEnumerable<string> GetKeys()
        {
            // Returns a copy, so a caller iterating the keys can call SetProperty during the loop.
            return mKeys.ToArray();
        }
    }
}
