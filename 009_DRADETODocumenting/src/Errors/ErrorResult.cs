using SelreFen.Application.Core;

namespace DRADETO.Documenting.Errors
{
    /// <summary>
    /// The error of one test point, the tolerance it was judged against, and the verdict.
    /// </summary>
    public class ErrorResult
    {
        /// <summary>
        /// An undefined error that did not pass (a point without valid values).
        /// </summary>
        public static readonly ErrorResult Undefined = new ErrorResult(TValue.Undefined, TValue.Undefined, double.NaN, false);

        /// <summary>
        /// The unit under test's value minus the expected value, in the tolerance's unit.
        /// </summary>
        public TValue Error { get; private set; }

        /// <summary>
        /// The allowed error at this point (half width of the band).
        /// </summary>
        public TValue Tolerance { get; private set; }

        /// <summary>
        /// The error in parts of the tolerance: 1 is at the limit.
        /// </summary>
        public double Deviation { get; private set; }

        public bool IsPassed { get; private set; }

        public ErrorResult(TValue error, TValue tolerance, double deviation, bool isPassed)
        {
            Error = error;
            Tolerance = tolerance;
            Deviation = deviation;
            IsPassed = isPassed;
        }
    }
}
