// Replacement of the maker's framework SelreFen.Conversion: the extension methods the framework
// adds to numbers and byte arrays (display text with decimals, float conversion, bytes).
using System;

namespace SelreFen.Conversion
{
    /// <summary>
    /// Extension methods of the framework's conversion.
    /// </summary>
    public static class ConversionExtensions
    {
        /// <summary>
        /// The value with the given count of decimals (see <see cref="TextConverter.Format(double, int)"/>).
        /// </summary>
        public static string Format(this double value, int decimals)
        {
            return TextConverter.Format(value, decimals);
        }

        public static string Format(this double value, int decimals, bool trimZeros)
        {
            return TextConverter.Format(value, decimals, trimZeros);
        }

        public static string Format(this float value, int decimals)
        {
            return TextConverter.Format(value, decimals);
        }

        public static string Format(this float value, int decimals, bool trimZeros)
        {
            return TextConverter.Format(value, decimals, trimZeros);
        }

        /// <summary>
        /// See <see cref="NumericConverter.DoubleToFloat"/>.
        /// </summary>
        public static float DoubleToFloat(this double value)
        {
            return NumericConverter.DoubleToFloat(value);
        }

        /// <summary>
        /// The four bytes of the float, in big-endian order when newBig is true.
        /// </summary>
        public static byte[] GetBytes(this float value, bool newBig)
        {
            return IBitConverter.GetBytes(value, newBig);
        }

        /// <summary>
        /// The float of the first four bytes (little-endian).
        /// </summary>
        public static float ToSingle(this byte[] bytes)
        {
            return IBitConverter.ToSingle(bytes, 0, false);
        }
    }
}
