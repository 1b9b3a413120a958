// Replacement of the maker's framework SelreFen.Application.Core: TValue, a measured or set value
// with the count of decimals it is shown with.
using System;
using SelreFen.Conversion;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// A value and its decimals. NaN is an undefined value; NaN and the infinities (over range) are illegal values.
    /// </summary>
    public class TValue : IComparable
    {
        /// <summary>
        /// No value.
        /// </summary>
        public static readonly TValue Undefined = new TValue(double.NaN, 0);

        public TValue(double value, int decimals)
        {
            this.Value = value;
            this.Decimals = decimals;
        }

        public double Value { get; private set; }

        public int Decimals { get; private set; }

        /// <summary>
        /// True when the value is undefined.
        /// </summary>
        public bool IsNaN
        {
            get { return double.IsNaN(Value); }
        }

        /// <summary>
        /// True when the value is undefined or over range (infinite).
        /// </summary>
        public bool IsIllegalValue
        {
            get { return double.IsNaN(Value) || double.IsInfinity(Value); }
        }

        /// <summary>
        /// The value as a double.
        /// </summary>
        public double ToDouble()
        {
            return Value;
        }

        /// <summary>
        /// Orders by the value (set points sorted by their set value).
        /// </summary>
        public int CompareTo(object obj)
        {
            TValue other = obj as TValue;
            return other == null ? 1 : Value.CompareTo(other.Value);
        }

        public static implicit operator double(TValue value)
        {
            return value.Value;
        }

        /// <summary>
        /// A value with as many decimals as its shortest text has (at most 15).
        /// </summary>
        public static explicit operator TValue(double value)
        {
            int decimals = 0;
            if (!double.IsNaN(value) && !double.IsInfinity(value))
            {
                string text = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
                int point = text.IndexOf('.');
                if (point >= 0 && text.IndexOf('E') < 0)
                    decimals = Math.Min(15, text.Length - point - 1);
            }
            return new TValue(value, decimals);
        }

        /// <summary>
        /// The value with its decimals.
        /// </summary>
        public override string ToString()
        {
            return TextConverter.Format(Value, Decimals);
        }
    }
}
