using System;

namespace DRADETO.Documenting.Errors
{
    /// <summary>
    /// A tolerance in percent of the full scale: "± p%*FS unit".
    /// </summary>
    public class TFullScaleError : TBaseError
    {
        public TFullScaleError(double percent, string unitText)
            : base(percent, unitText)
        {
        }

        public override double GetTolerance(double t, double fullScale)
        {
            return Math.Abs(Tolerance.Value * fullScale / 100.0);
        }

        public override string ToString()
        {
            return string.Format("± {0}%*FS {1}", Tolerance.Value, UnitText);
        }
    }
}
