/*
 * Gives a fixed "± value unit" tolerance that is the same at every temperature and full scale.
 */
namespace DRADETO.Documenting.Errors
{
    /// <summary>
    /// A fixed tolerance: "± a unit".
    /// </summary>
    public class TAbsoluteError : TBaseError
    {
        public TAbsoluteError(double fixedError, string unitText)
            : base(fixedError, unitText)
        {
        }

        /// <summary>
        /// Ignores t and fullScale and returns the stored value's magnitude, so -0.5 gives 0.5.
        /// </summary>
        public override double GetTolerance(double t, double fullScale)
        {
            return System.Math.Abs(Tolerance.Value);
        }

        public override string ToString()
        {
            return string.Format("± {0} {1}", Tolerance.Value, UnitText);
        }
    }
}
