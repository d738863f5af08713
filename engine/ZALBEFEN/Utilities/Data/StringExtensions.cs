using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALBEFEN.Utilities.Data
{
    /// <summary>
    /// String helpers for object names and paths that may hold quoted parts.
    /// </summary>
    public static class StringExtensions
    {
        private static readonly char[] _selfQuotes = new[] { '\'', '"', '`' };

        /// <summary>
        /// Splits on the separator except inside quotes, keeping the quotes and empty parts:
        /// "[a.b].c".Split2('.', '[', ']') gives "[a.b]" and "c". Two different quote characters
        /// whose first is not a quote sign (' " `) are a left and right pair; otherwise every quote
        /// character closes itself.
        /// </summary>
        public static string[] Split2(this string value, char separator, params char[] quoteChars)
        {
            if (value == null) return new string[0];
            quoteChars = quoteChars ?? new char[0];
            bool isPair = quoteChars.Length == 2 && quoteChars[0] != quoteChars[1] && !_selfQuotes.Contains(quoteChars[0]);

            var parts = new List<string>();
            var current = new StringBuilder();
            char? closing = null;
            foreach (char c in value)
            {
                if (closing.HasValue)
                {
                    if (c == closing.Value) closing = null;
                    current.Append(c);
                }
                else if (c == separator)
                {
                    parts.Add(current.ToString());
                    current.Clear();
                }
                else
                {
                    if (isPair ? c == quoteChars[0] : quoteChars.Contains(c))
                        closing = isPair ? quoteChars[1] : c;
                    current.Append(c);
                }
            }
            parts.Add(current.ToString());
            return parts.ToArray();
        }

        /// <summary>
        /// Removes one leading left and one trailing right character when both are there:
        /// "[name]" gives "name"; "[name" stays as it is.
        /// </summary>
        public static string RemoveSurrounding(this string value, char left, char right)
        {
            return RemoveSurrounding(value, left.ToString(), right.ToString());
        }

        public static string RemoveSurrounding(this string value, char mark)
        {
            return RemoveSurrounding(value, mark, mark);
        }

        public static string RemoveSurrounding(this string value, string left, string right)
        {
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(left) || string.IsNullOrEmpty(right)) return value;
            if (value.Length >= left.Length + right.Length && value.StartsWith(left) && value.EndsWith(right))
                return value.Substring(left.Length, value.Length - left.Length - right.Length);
            return value;
        }
    }
}
