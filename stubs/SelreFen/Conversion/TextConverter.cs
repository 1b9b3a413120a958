// Replacement of the maker's framework SelreFen.Conversion: TextConverter, numbers to display text
// with a fixed count of decimals and back.
using System;
using System.Globalization;

namespace SelreFen.Conversion
{
    /// <summary>
    /// Formatting and parsing of numeric display texts.
    /// </summary>
    public static class TextConverter
    {
        /// <summary>
        /// The value with the given count of decimals.
        /// </summary>
        public static string Format(double value, int decimals)
        {
            return Format(value, decimals, false);
        }

        /// <summary>
        /// The value with the given count of decimals; with trimZeros the trailing zeros of the
        /// decimals are dropped.
        /// </summary>
        public static string Format(double value, int decimals, bool trimZeros)
        {
            if (decimals < 0) decimals = 0;
            if (double.IsNaN(value) || double.IsInfinity(value))
                return value.ToString(CultureInfo.InvariantCulture);
            string text = Math.Round(value, Math.Min(decimals, 15), MidpointRounding.AwayFromZero).ToString("F" + decimals, CultureInfo.InvariantCulture);
            if (trimZeros && text.IndexOf('.') >= 0)
                text = text.TrimEnd('0').TrimEnd('.');
            return text;
        }

        /// <summary>
        /// The value with the given count of decimals; a value that is not a number is shown as
        /// the placeholder character in each of the digits places (e.g. "---.--").
        /// </summary>
        public static string FormatEx(double value, int digits, int decimals, char placeholder)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                int integers = Math.Max(1, digits - decimals);
                string text = new string(placeholder, integers);
                if (decimals > 0)
                    text += "." + new string(placeholder, decimals);
                return text;
            }
            return Format(value, decimals);
        }

        /// <summary>
        /// Parses a number typed by the user (a decimal point or a comma).
        /// </summary>
        public static bool TryParse(string text, out double value)
        {
            value = double.NaN;
            if (string.IsNullOrEmpty(text))
                return false;
            text = text.Trim().Replace(',', '.');
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Parses a number typed by the user into a float.
        /// </summary>
        public static bool TryParse(string text, out float value)
        {
            double d;
            bool ok = TryParse(text, out d);
            value = (float)d;
            return ok;
        }

        /// <summary>
        /// The count of digits of the integer (at least 1).
        /// </summary>
        public static int Integerbits(long value)
        {
            value = Math.Abs(value);
            int bits = 1;
            while (value >= 10)
            {
                value /= 10;
                bits++;
            }
            return bits;
        }
    }
}
