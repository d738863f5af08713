using System.Collections.Generic;
using System.Text;

namespace TelroVan
{
    public static class StringExtensions
    {
        /// <summary>
        /// A registered agent entry is "url" or "url|apikey"; this gives the url part.
        /// </summary>
        public static string GetDataSyncUrl(this string agentEntry)
        {
            if (agentEntry == null) return null;
            int i = agentEntry.IndexOf('|');
            return i < 0 ? agentEntry : agentEntry.Substring(0, i);
        }

        /// <summary>
        /// Splits on the separator, except inside an open/close pair such as [my.table]; the
        /// brackets stay in the parts.
        /// </summary>
        public static string[] Split2(this string value, char separator, char open, char close)
        {
            List<string> parts = new List<string>();
            StringBuilder current = new StringBuilder();
            int depth = 0;
            foreach (char c in value ?? "")
            {
                if (c == open) depth++;
                else if (c == close && depth > 0) depth--;
                if (c == separator && depth == 0)
                {
                    parts.Add(current.ToString());
                    current.Clear();
                }
                else current.Append(c);
            }
            parts.Add(current.ToString());
            return parts.ToArray();
        }

        /// <summary>
        /// Short count for status bars: 950, 12.3K, 4.5M.
        /// </summary>
        public static string ToTerseString(this int value)
        {
            if (value >= 1000000) return (value / 1000000.0).ToString("0.#") + "M";
            if (value >= 1000) return (value / 1000.0).ToString("0.#") + "K";
            return value.ToString();
        }
    }
}
