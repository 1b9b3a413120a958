using System;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using DRADETO.Documenting.Serialization;

namespace DRADETO.Documenting.Types
{
    /// <summary>
    /// A measuring range: its kind (input or output), lower and upper range values, unit,
    /// resolution, decimals and count of significant digits.
    /// </summary>
    public class TRange
    {
        public IOType IOType { get; set; }

        /// <summary>
        /// The smallest step of the values.
        /// </summary>
        public TValue Resolution { get; set; }

        /// <summary>
        /// Lower range value.
        /// </summary>
        public TValue Lrv { get; set; }

        /// <summary>
        /// Upper range value.
        /// </summary>
        public TValue Urv { get; set; }

        public Unit Unit { get; set; }

        /// <summary>
        /// Decimals of the values in this range.
        /// </summary>
        public int Decimals { get; set; }

        /// <summary>
        /// Significant digits of the values in this range.
        /// </summary>
        public int Digits { get; set; }

        public string UnitText
        {
            get { return Unit == null ? string.Empty : Unit.Name; }
        }

        /// <summary>
        /// Upper range value minus lower range value.
        /// </summary>
        public double Span
        {
            get { return Urv.Value - Lrv.Value; }
        }

        public TRange(IOType ioType, TValue resolution, double lrv, double urv, int decimals, int digits, Unit unit)
        {
            IOType = ioType;
            Resolution = resolution;
            Decimals = decimals;
            Digits = digits;
            Lrv = new TValue(lrv, decimals);
            Urv = new TValue(urv, decimals);
            Unit = unit;
        }

        /// <summary>
        /// Decimals follow the resolution; the digits are the integer digits of the larger limit
        /// plus those decimals.
        /// </summary>
        public TRange(IOType ioType, TValue resolution, double lrv, double urv, Unit unit)
            : this(ioType, resolution, lrv, urv, resolution.Decimals,
                   resolution.Decimals + IntegerDigits(lrv, urv), unit)
        {
        }

        /// <summary>
        /// The resolution's decimals are those of its shortest text (0.01 gives 2).
        /// </summary>
        public TRange(IOType ioType, double resolution, double lrv, double urv, Unit unit)
            : this(ioType, (TValue)resolution, lrv, urv, unit)
        {
        }

        /// <summary>
        /// A range without a kind; decimals are the larger of both limits' decimals.
        /// </summary>
        public TRange(TValue lrv, TValue urv, Unit unit)
            : this(IOType.None, new TValue(Math.Pow(10, -Math.Max(lrv.Decimals, urv.Decimals)), Math.Max(lrv.Decimals, urv.Decimals)),
                   lrv.Value, urv.Value, unit)
        {
        }

        internal TRange(DIRange diRange)
            : this(diRange.IOType, new TValue(diRange.Resolution, diRange.ResolutionDecimals), diRange.Lrv, diRange.Urv,
                   diRange.Decimals, diRange.Digits, UndefinedUnit.GetUnit(diRange.UnitId))
        {
        }

        /// <summary>
        /// Decimals that leave the given count of significant digits for values up to the larger
        /// limit, e.g. 6 digits and 0 to 100 give 3.
        /// </summary>
        public static int GetDecimals(int digits, double lower, double upper)
        {
            return Math.Max(0, digits - IntegerDigits(lower, upper));
        }

        private static int IntegerDigits(double lower, double upper)
        {
            double max = Math.Max(Math.Abs(lower), Math.Abs(upper));
            if (double.IsNaN(max) || double.IsInfinity(max) || max < 1) return 1;
            return (int)Math.Floor(Math.Log10(max)) + 1;
        }

        /// <summary>
        /// "lower~upper" with the range's decimals.
        /// </summary>
        public string ToLowerUpperString()
        {
            return string.Format("{0}~{1}", TextConverter.Format(Lrv.Value, Decimals), TextConverter.Format(Urv.Value, Decimals));
        }

        public override string ToString()
        {
            return string.Format("{0} {1}", ToLowerUpperString(), UnitText);
        }

        public static implicit operator DIRange(TRange range)
        {
            return range == null ? null : new DIRange(range);
        }

        public static implicit operator TRange(DIRange diRange)
        {
            return diRange == null ? null : new TRange(diRange);
        }
    }
}
