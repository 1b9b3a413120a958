namespace DRADETO.UI.Base.Main
{
    /// <summary>
    /// The factory defaults of the control and stability parameters that "restore defaults" on
    /// the controller settings puts back: tolerances (±, controller unit) for high-temperature and
    /// other blocks, and the stabilization time in minutes.
    /// </summary>
    public static class DefaultConfig
    {
        /// <summary>
        /// Stability tolerance of a high-temperature block.
        /// </summary>
        public const double H_DefaultStable = 0.05;

        /// <summary>
        /// Setpoint tolerance of a high-temperature block.
        /// </summary>
        public const double H_DefaultTargetTolerance = 0.2;

        /// <summary>
        /// Stability tolerance of the other blocks.
        /// </summary>
        public const double L_DefaultStable = 0.02;

        /// <summary>
        /// Setpoint tolerance of the other blocks.
        /// </summary>
        public const double L_DefaultTargetTolerance = 0.1;

        /// <summary>
        /// Stabilization time in minutes.
        /// </summary>
        public const int DwellTime = 5;
    }
}
