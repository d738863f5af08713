using System;
using System.Text;

namespace ZALBEFEN.Utilities
{
    /// <summary>
    /// Encoding helpers for secrets sent in requests.
    /// </summary>
    public static class StringEncodingExtensions
    {
        /// <summary>
        /// The UTF-8 bytes of the text in base64; null stays null.
        /// </summary>
        public static string ToBase64Encoded(this string value)
        {
            if (value == null) return null;
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
        }
    }
}
