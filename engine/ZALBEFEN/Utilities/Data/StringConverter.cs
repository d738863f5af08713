using System;
using System.Globalization;

namespace ZALBEFEN.Utilities.Data
{
    /// <summary>
    /// Guesses the type of a text value (as read from a flat file): the narrowest integer, then
    /// double, then bool and date. Text that is none of these is not converted.
    /// </summary>
    public class StringConverter
    {
        public static StringConverter Default { get; } = new StringConverter();

        public CultureInfo Culture { get; set; } = CultureInfo.InvariantCulture;

        public bool TryConvert(string value, out object result)
        {
            result = null;
            if (string.IsNullOrWhiteSpace(value)) return false;
            string s = value.Trim();

            if (short.TryParse(s, NumberStyles.Integer, Culture, out short sh)) { result = sh; return true; }
            if (int.TryParse(s, NumberStyles.Integer, Culture, out int i)) { result = i; return true; }
            if (long.TryParse(s, NumberStyles.Integer, Culture, out long l)) { result = l; return true; }
            // Decimals are double: the CSV parser widens short, int and long columns to double.
            if (double.TryParse(s, NumberStyles.Float, Culture, out double d)) { result = d; return true; }
            if (bool.TryParse(s, out bool b)) { result = b; return true; }
            if (DateTime.TryParse(s, Culture, DateTimeStyles.None, out DateTime dt)) { result = dt; return true; }
            return false;
        }
    }
}
