/*
 * Holds one tolerance segment as four plain doubles: the span from Low to High, a fixed error, and
 * a tolerance. Every property reads and writes its backing field directly, with no validation.
 */
using DRADETO.Documenting.Types;
namespace DRADETO.UI.Documenting.Instrument.Creation
{
    public class ToleranceSegmentInfo
    {
        private double _fixed = 0;
        private double _tolerance = 0;

        public double Low
        {
            get { return _low; }
            set { _low = value; }
        }

        public double High
        {
            get { return _high; }
            set { _high = value; }
        }

        public double FixedError
        {
            get { return _fixed; }
            set { _fixed = value; }
        }

        public double Tolerance
        {
            get { return _tolerance; }
            set { _tolerance = value; }
        }

        private double _low = 0d;
        private double _high = 100d;


        /// <summary>
        /// The arguments are stored as given. Nothing checks that low is below high or that the
        /// error values are non-negative.
        /// </summary>
        public ToleranceSegmentInfo(double low, double high, double fix, double tolerance)
        {
            Low = low;
            High = high;
            FixedError = fix;
            Tolerance = tolerance;
        }

    }
}
