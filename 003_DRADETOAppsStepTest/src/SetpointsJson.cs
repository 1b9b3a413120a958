using System.Collections.Generic;

using DRADETO.UI.Base.Application.StepTest;

namespace DRADETO.Apps.StepTest
{
    /// <summary>
    /// The stored step test configurations (StepTests.config), kept as one JSON document.
    /// </summary>
    public class SetpointsJson
    {
        public SetpointsJson()
        {
            this.StepConfigs = new List<AutoStepConfig>();
        }

        public List<AutoStepConfig> StepConfigs { get; set; }
    }
}
