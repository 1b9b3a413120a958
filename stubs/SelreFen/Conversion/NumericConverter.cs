// Replacement of the maker's framework SelreFen.Conversion: NumericConverter, a double turned into
// the float nearest to its decimal text (so 0.1 stays 0.1 and not a neighbour).
using System;
using System.Globalization;

namespace SelreFen.Conversion
{
    public static class NumericConverter
    {
        /// <summary>
        /// The float of the double's shortest decimal text; NaN and the infinities stay as they are.
        /// </summary>
        public static float DoubleToFloat(double value)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
                return (float)value;
            return float.Parse(value.ToString("R", CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
