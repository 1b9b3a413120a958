/*
 * Pairs a contact running point with the action recorded there and grades that action. The second
 * constructor records the switch state, action value, repeat and direction as a
 * TContactResultPoint and grades the action with the running point's own error info. The first
 * constructor takes repeat and direction from the running point. When it is given an error info,
 * it grades again with that one, and that result replaces the first.
 */
using SelreFen.Application.Core;
using DRADETO.Core.Module;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Results;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Runtime
{
    /// <summary>
    /// A contact action recorded at a contact point, judged against the setpoint with the
    /// instrument's tolerance.
    /// </summary>
    public class TRunningContactResultPoint
    {
        public TContactRunningPoint RunningPoint { get; private set; }

        public TContactResultPoint ContactResultPoint { get; private set; }

        public ErrorResult ErrorResult { get; set; }

        /// <summary>
        /// runningPoint must not be null, because its repeat index and direction are read before
        /// this body runs.
        /// </summary>
        public TRunningContactResultPoint(TContactRunningPoint runningPoint, SwitchStatus swState, TValue actionValue, TErrorInfo errorInfo)
            : this(runningPoint, swState, actionValue, runningPoint.RepeatIndex, runningPoint.ProcessDirection)
        {
            if (errorInfo != null)
                ErrorResult = errorInfo.CalculateError(runningPoint.SetValue, runningPoint.SetValue, actionValue);
        }

        public TRunningContactResultPoint(TContactRunningPoint runningPoint, SwitchStatus swState, TValue actionValue, int repeatIndex, ProcessDirection direction)
        {
            RunningPoint = runningPoint;
            ContactResultPoint = new TContactResultPoint(swState, actionValue, repeatIndex, direction);
            // Stays Undefined when the running point has no error info.
            ErrorResult = ErrorResult.Undefined;
            if (runningPoint.ErrorInfo != null)
                ErrorResult = runningPoint.ErrorInfo.CalculateError(runningPoint.SetValue, runningPoint.SetValue, actionValue);
        }
    }
}
