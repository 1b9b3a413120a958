namespace DRADETO.Core.Module
{
    /// <summary>
    /// The range the setpoint is held to, when enabled.
    /// </summary>
    public class SetpointLimits
    {
        private bool _enabled;
        private double _lower;
        private double _upper;

        /// <summary>
        /// Gets or sets whether the limits apply.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>
        /// Gets or sets the lowest setpoint.
        /// </summary>
        public double Lower
        {
            get { return _lower; }
            set { _lower = value; }
        }

        /// <summary>
        /// Gets or sets the highest setpoint.
        /// </summary>
        public double Upper
        {
            get { return _upper; }
            set { _upper = value; }
        }
    }
}
