/*
 * Extension lookups on string-keyed dictionaries that return null (text) or 0 (number) when the
 * key is absent, instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace ZALBEFEN.DataSync.Sources.Messaging
{
    public static class ExtensionHelpers
    {
        /// <summary>
        /// Present values come back through ToString, so the object overload yields the same text
        /// form for any stored type.
        /// </summary>
        public static string TryGet(this Dictionary<string, string> entry, string key)
        {
            if(entry.ContainsKey(key))
            {
                return entry[key].ToString();
            }
            return null;
        }

        public static string TryGet(this Dictionary<string, object> entry, string key)
        {
            if (entry.ContainsKey(key))
            {
                return entry[key].ToString();
            }
            return null;
        }

        /// <summary>
        /// An absent key returns 0, the same result as a stored "0"; present text is parsed by
        /// Int64.Parse, so "42" gives 42, while non-numeric or out-of-range text throws.
        /// </summary>
        public static long TryGetLong(this Dictionary<string, string> entry, string key)
        {
            if (entry.ContainsKey(key))
            {
                return Int64.Parse(entry[key].ToString());
            }
            return 0;
        }

        public static long TryGetLong(this Dictionary<string, object> entry, string key)
        {
            if (entry.ContainsKey(key))
            {
                return Int64.Parse(entry[key].ToString());
            }
            return 0;
        }
    }
}
