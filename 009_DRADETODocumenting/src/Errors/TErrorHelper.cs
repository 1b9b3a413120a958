using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace DRADETO.Documenting.Errors
{
    /// <summary>
    /// Reads tolerance formulas written as "± a unit", "± (a+b*|t|) unit", "± (b*|t|) unit",
    /// "± (a) unit" and "± p%*FS unit".
    /// </summary>
    public static class TErrorHelper
    {
        private const string Number = @"([-+]?\d+(?:\.\d+)?(?:[eE][-+]?\d+)?)";

        private static readonly Regex FullScale = new Regex(@"^" + Number + @"\s*%\s*\*\s*FS\s*(.*)$");
        private static readonly Regex Reading = new Regex(@"^\(\s*(?:" + Number + @"\s*\+\s*)?" + Number + @"\s*\*\s*\|t\|\s*\)\s*(.*)$");
        private static readonly Regex Absolute = new Regex(@"^\(?\s*" + Number + @"\s*\)?\s*(.*)$");

        /// <summary>
        /// The error of each formula; a null array gives an empty list.
        /// </summary>
        public static List<TBaseError> ConvertErrorStrToBaseError(string[] errorStrs)
        {
            List<TBaseError> result = new List<TBaseError>();
            if (errorStrs != null)
            {
                foreach (string text in errorStrs)
                    result.Add(Parse(text));
            }
            return result;
        }

        /// <summary>
        /// The error the formula describes; throws a FormatException for any other text.
        /// </summary>
        public static TBaseError Parse(string text)
        {
            string body = (text ?? string.Empty).Trim().TrimStart('±', '\u00B1').Trim();
            Match m = FullScale.Match(body);
            if (m.Success)
                return new TFullScaleError(ToDouble(m.Groups[1].Value), m.Groups[2].Value.Trim());
            m = Reading.Match(body);
            if (m.Success)
            {
                double fixedError = m.Groups[1].Success ? ToDouble(m.Groups[1].Value) : 0;
                return new TReadingError(ToDouble(m.Groups[2].Value), fixedError, m.Groups[3].Value.Trim());
            }
            m = Absolute.Match(body);
            if (m.Success)
                return new TAbsoluteError(ToDouble(m.Groups[1].Value), m.Groups[2].Value.Trim());
            throw new FormatException("Unknown tolerance formula: " + text);
        }

        private static double ToDouble(string text)
        {
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
