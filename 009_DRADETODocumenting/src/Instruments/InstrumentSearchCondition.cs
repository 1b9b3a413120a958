using System;

namespace DRADETO.Documenting.Instruments
{
    /// <summary>
    /// What the instrument list is filtered by; with SearchAll set, or a field null or empty,
    /// that field does not filter. Category is the InstrumentCategory value.
    /// </summary>
    public class InstrumentSearchCondition
    {
        public bool SearchAll { get; set; }

        public string Name { get; set; }

        public string Sn { get; set; }

        public int? Category { get; set; }

        public bool? IsExecuted { get; set; }

        public DateTime? CreateStartTime { get; set; }

        public DateTime? CreateEndTime { get; set; }

        public InstrumentSearchCondition()
        {
            SearchAll = true;
        }
    }
}
