using SelreFen.Application.Core;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Runtime;
using DRADETO.Documenting.Serialization.DIResults;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Results
{
    /// <summary>
    /// The recorded values of one test point: its setpoint and place in the run (repeat,
    /// direction, index of the setpoint).
    /// </summary>
    public abstract class TResultPoint
    {
        public TValue SetValue { get; set; }

        public int RepeatIndex { get; set; }

        public int ProcessIndex { get; set; }

        public ProcessDirection ProcessDirection { get; set; }

        protected TResultPoint(TRunningPoint runningPoint)
        {
            SetValue = runningPoint.SetValue;
            RepeatIndex = runningPoint.RepeatIndex;
            ProcessIndex = runningPoint.ProcessIndex;
            ProcessDirection = runningPoint.ProcessDirection;
        }

        protected TResultPoint(DIResultPoint resultPoint)
        {
            SetValue = new TValue(resultPoint.SetValue, resultPoint.SetValueDecimals);
            RepeatIndex = resultPoint.RepeatIndex;
            ProcessIndex = resultPoint.ProcessIndex;
            ProcessDirection = resultPoint.ProcessDirection;
        }

        /// <summary>
        /// True when no value was recorded.
        /// </summary>
        protected abstract bool IsEmpty { get; }

        /// <summary>
        /// The error of this point judged by the error.
        /// </summary>
        public abstract ErrorResult GetErrorResult(IError iError);

        protected abstract DIResultPoint ConverToDIResultPoint();

        public static implicit operator DIResultPoint(TResultPoint point)
        {
            return point == null ? null : point.ConverToDIResultPoint();
        }
    }
}
