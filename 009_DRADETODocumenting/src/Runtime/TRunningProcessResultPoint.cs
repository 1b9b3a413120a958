using SelreFen.Application.Core;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Results;

namespace DRADETO.Documenting.Runtime
{
    /// <summary>
    /// The result being recorded at a running point, with its error judged by the instrument's
    /// tolerance.
    /// </summary>
    public class TRunningProcessResultPoint
    {
        public TProcessRunningPoint RunningPoint { get; private set; }

        public TProcessResultPoint ProcessResultPoint { get; private set; }

        public ErrorResult ErrorResult { get; set; }

        /// <summary>
        /// A result restored from a saved point.
        /// </summary>
        public TRunningProcessResultPoint(TProcessRunningPoint runningPoint, TProcessResultPoint processResultPoint, TErrorInfo errorInfo)
        {
            RunningPoint = runningPoint;
            ProcessResultPoint = processResultPoint;
            ErrorResult = errorInfo == null ? ErrorResult.Undefined : processResultPoint.GetErrorResult(errorInfo);
        }

        /// <summary>
        /// A result of the first reading at the running point.
        /// </summary>
        public TRunningProcessResultPoint(TProcessRunningPoint runningPoint, TErrorInfo errorInfo, TValue input, params TValue[] outputs)
            : this(runningPoint, new TProcessResultPoint(runningPoint, input, outputs), errorInfo)
        {
        }

        /// <summary>
        /// The unit under test's value of the reading; NaN when there is none.
        /// </summary>
        public static double GetRunningResultValue(TRunningProcessResultPoint resultPoint, int readingIndex)
        {
            if (resultPoint == null || resultPoint.ProcessResultPoint == null) return double.NaN;
            var values = resultPoint.ProcessResultPoint.OutputProcessValues;
            if (readingIndex < 0 || readingIndex >= values.Count || values[readingIndex] == null) return double.NaN;
            return values[readingIndex].Value;
        }
    }
}
