using DRADETO.Documenting.Serialization.DITasks;

namespace DRADETO.Documenting.Types
{
    /// <summary>
    /// The standard (temperature source) settings of a task: which reference controls the block,
    /// its stability criteria, target deviation and slew rate, which channel carries the first
    /// unit under test, and the unit under test's own stability criteria. Temperatures are in
    /// Celsius.
    /// </summary>
    public class TStandardSettings
    {
        /// <summary>
        /// 0 internal reference, 1 and 2 the external references.
        /// </summary>
        public byte ControllerRefType { get; set; }

        public float ControllerStabilityTolerance { get; set; }

        public ushort ControllerStabilityTimeSeconds { get; set; }

        public float ControllerTargetDeviation { get; set; }

        public float ControllerSlewRateCelsius { get; set; }

        public bool IsDUTCh1 { get; set; }

        /// <summary>
        /// The spelling is the one the callers use.
        /// </summary>
        public float DUTStatbilityTolerance { get; set; }

        public ushort DUTStabilityTimeSeconds { get; set; }

        public TStandardSettings(byte controllerRefType, float controllerStabilityTolerance, ushort controllerStabilityTimeSeconds,
            float controllerTargetDeviation, float controllerSlewRateCelsius, bool isDUTCh1,
            float dutStabilityTolerance, ushort dutStabilityTimeSeconds)
        {
            ControllerRefType = controllerRefType;
            ControllerStabilityTolerance = controllerStabilityTolerance;
            ControllerStabilityTimeSeconds = controllerStabilityTimeSeconds;
            ControllerTargetDeviation = controllerTargetDeviation;
            ControllerSlewRateCelsius = controllerSlewRateCelsius;
            IsDUTCh1 = isDUTCh1;
            DUTStatbilityTolerance = dutStabilityTolerance;
            DUTStabilityTimeSeconds = dutStabilityTimeSeconds;
        }

        public static implicit operator DIStandardSettings(TStandardSettings settings)
        {
            return settings == null ? null : new DIStandardSettings(settings);
        }

        public static implicit operator TStandardSettings(DIStandardSettings di)
        {
            return di == null ? null : new TStandardSettings(di.ControllerRefType, di.ControllerStabilityTolerance,
                di.ControllerStabilityTimeSeconds, di.ControllerTargetDeviation, di.ControllerSlewRateCelsius,
                di.IsDUTCh1, di.DUTStabilityTolerance, di.DUTStabilityTimeSeconds);
        }
    }
}
