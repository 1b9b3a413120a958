using System.Collections.Generic;
using DRADETO.Core.Module;
using DRADETO.Documenting.Instruments;

namespace DRADETO.Documenting.Results
{
    /// <summary>
    /// The contact results of one contact: per repeat, the action of each switch state.
    /// </summary>
    public class TContactResultPointList : List<Dictionary<SwitchStatus, TContactResultPoint>>
    {
        public TInstrument Instrument { get; set; }

        public TContactResultPointList(TInstrument instrument)
        {
            Instrument = instrument;
        }
    }
}
