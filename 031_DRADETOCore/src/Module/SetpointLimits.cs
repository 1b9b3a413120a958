using SelreFen.IO.Profile;

namespace DRADETO.Core.Module
{
    /// <summary>
    /// The range the setpoint is held to, when enabled.
    /// </summary>
    [iProfileContract]
    public class SetpointLimits
    {
        private bool _enabled;
        private double _lower;
        private double _upper;

        /// <summary>
        /// Gets or sets whether the limits apply.
        /// </summary>
        [iProfileKey]
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>
        /// Gets or sets the lowest setpoint.
        /// </summary>
        [iProfileKey]
        public double Lower
        {
            get { return _lower; }
            set { _lower = value; }
        }

        /// <summary>
        /// Gets or sets the highest setpoint.
        /// </summary>
        [iProfileKey]
        public double Upper
        {
            get { return _upper; }
            set { _upper = value; }
        }
    }
}
