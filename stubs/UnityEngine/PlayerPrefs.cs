// Stand-in for Unity's PlayerPrefs: kept in memory; the host loads and saves them.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Values live only in this map; Host.Reset clears it and Host.Prefs exposes it.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static readonly SortedDictionary<string, string> values = new SortedDictionary<string, string>();

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        internal static void DeleteAll()
        {
            values.Clear();
        }
    }
}
