using System;

namespace DRADETO.Documenting.Errors
{
    /// <summary>
    /// A tolerance growing with the value: "± (a+b*|t|) unit", or "± (b*|t|) unit" without a
    /// fixed part. Tolerance is b, FixValue is a.
    /// </summary>
    public class TReadingError : TBaseError
    {
        public double FixValue { get; private set; }

        public TReadingError(double tolerance, double fixedError, string unitText)
            : base(tolerance, unitText)
        {
            FixValue = fixedError;
        }

        public override double GetTolerance(double t, double fullScale)
        {
            return Math.Abs(FixValue + Tolerance.Value * Math.Abs(t));
        }

        public override string ToString()
        {
            if (FixValue == 0)
                return string.Format("± ({0}*|t|) {1}", Tolerance.Value, UnitText);
            return string.Format("± ({0}+{1}*|t|) {2}", FixValue, Tolerance.Value, UnitText);
        }
    }
}
