using DRADETO.Core.Module;

namespace DRADETO.Apps.SwitchTest
{
    /// <summary>
    /// One recorded switch action: the status the switch went to and the temperature at that moment.
    /// </summary>
    public class SwitchPoint
    {
        public SwitchPoint()
        {
        }

        public SwitchPoint(SwitchStatus status, float switchValue)
        {
            this.Status = status;
            this.SwitchValue = switchValue;
        }

        public SwitchStatus Status { get; set; }

        /// <summary>
        /// Temperature at the action, in the unit of the test.
        /// </summary>
        public float SwitchValue { get; set; }
    }
}
