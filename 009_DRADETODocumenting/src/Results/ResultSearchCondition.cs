using System;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Results
{
    /// <summary>
    /// What the result list is filtered by; with SearchAll set, or a field null or empty, that
    /// field does not filter. DeviceCategory is the InstrumentCategory value.
    /// </summary>
    public class ResultSearchCondition
    {
        public bool SearchAll { get; set; }

        public string TestName { get; set; }

        public string DeviceName { get; set; }

        public string DeviceSN { get; set; }

        public int? DeviceCategory { get; set; }

        public string Operator { get; set; }

        public bool? IsPassed { get; set; }

        public TResultType? ResultType { get; set; }

        public DateTime? ExecutedStartTime { get; set; }

        public DateTime? ExecutedEndTime { get; set; }

        public ResultSearchCondition()
        {
            SearchAll = true;
        }
    }
}
