using SelreFen.Application.Core;
using DRADETO.Core.Module;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Results
{
    /// <summary>
    /// One contact action: the state the switch went to, and the temperature it did so at.
    /// </summary>
    public class TContactResultPoint
    {
        public SwitchStatus SWState { get; set; }

        public TValue ActionValue { get; set; }

        public int RepeatIndex { get; set; }

        public ProcessDirection Direction { get; set; }

        public TContactResultPoint(SwitchStatus swState, TValue actionValue, int repeatIndex, ProcessDirection direction)
        {
            SWState = swState;
            ActionValue = actionValue;
            RepeatIndex = repeatIndex;
            Direction = direction;
        }
    }
}
