using DRADETO.Core.Module;
using SelreFen.Application.Core;
using SelreFen.IO.Profile;

namespace DRADETO.Module.Controller
{
    /// <summary>
    /// 控制选项: set point limits, tolerances, dwell time and slew rate of the control, in the
    /// controller's temperature unit; the Celsius members give the values the board and the
    /// stability check use. The user's options are kept in the controller's profile.
    /// </summary>
    [iProfileContract]
    public class ControlOptions
    {
        public ControlOptions()
        {
        }

        /// <summary>
        /// Copies the given options (the limits as a new object).
        /// </summary>
        public ControlOptions(ControlOptions src)
        {
            AutoCtrlMode = src.AutoCtrlMode;
            SetpointLimits = new SetpointLimits();
            SetpointLimits.Enabled = src.SetpointLimits.Enabled;
            SetpointLimits.Lower = src.SetpointLimits.Lower;
            SetpointLimits.Upper = src.SetpointLimits.Upper;
            SlewRatePerSeconds = src.SlewRatePerSeconds;
            StabilizationDwellMinutes = src.StabilizationDwellMinutes;
            StabilityTolerance = src.StabilityTolerance;
            TargetTolerance = src.TargetTolerance;
            WindBreakEnabled = src.WindBreakEnabled;
            ControlDifferentialCelsius = src.ControlDifferentialCelsius;
            IsSemiAutoControlOpen = src.IsSemiAutoControlOpen;
        }

        /// <summary>
        /// 自动控制模式
        /// </summary>
        [iProfileKey]
        public bool AutoCtrlMode { get; set; } = true;

        /// <summary>
        /// 设定点限制
        /// </summary>
        public SetpointLimits SetpointLimits { get; set; } = new SetpointLimits();

        /// <summary>
        /// 升降温速率 per second (0 = as fast as the block can).
        /// </summary>
        [iProfileKey]
        public double SlewRatePerSeconds { get; set; }

        /// <summary>
        /// 升降温速率 per minute.
        /// </summary>
        public double SlewRatePerMintue
        {
            get { return SlewRatePerSeconds * 60; }
            set { SlewRatePerSeconds = value / 60; }
        }

        /// <summary>
        /// 升降温速率 in °C per second.
        /// </summary>
        public double SlewRateCelsiusPerSeconds
        {
            get { return TemperatureUnit.ConvertDiffToCelsius(SlewRatePerSeconds, Unit); }
            set { SlewRatePerSeconds = TemperatureUnit.ConvertDiffFromCelsius(value, Unit); }
        }

        /// <summary>
        /// 稳定时间 (min)
        /// </summary>
        [iProfileKey]
        public double StabilizationDwellMinutes { get; set; } = 5;

        /// <summary>
        /// 稳定时间 (s)
        /// </summary>
        public int StabilizationDwellSecond
        {
            get { return (int)(StabilizationDwellMinutes * 60); }
        }

        /// <summary>
        /// 稳定度 (±, controller unit)
        /// </summary>
        [iProfileKey]
        public double StabilityTolerance { get; set; } = 0.02;

        /// <summary>
        /// 稳定度 in °C
        /// </summary>
        public double StabilityToleranceCelsius
        {
            get { return TemperatureUnit.ConvertDiffToCelsius(StabilityTolerance, Unit); }
            set { StabilityTolerance = TemperatureUnit.ConvertDiffFromCelsius(value, Unit); }
        }

        /// <summary>
        /// 到达范围 (±, controller unit)
        /// </summary>
        [iProfileKey]
        public double TargetTolerance { get; set; } = 0.1;

        /// <summary>
        /// 到达范围 in °C
        /// </summary>
        public double TargetToleranceCelsius
        {
            get { return TemperatureUnit.ConvertDiffToCelsius(TargetTolerance, Unit); }
            set { TargetTolerance = TemperatureUnit.ConvertDiffFromCelsius(value, Unit); }
        }

        /// <summary>
        /// 防风罩
        /// </summary>
        [iProfileKey]
        public bool WindBreakEnabled { get; set; }

        /// <summary>
        /// 半自动控制的偏差 in °C
        /// </summary>
        [iProfileKey]
        public double ControlDifferentialCelsius { get; set; }

        /// <summary>
        /// 半自动控制是否开启
        /// </summary>
        [iProfileKey]
        public bool IsSemiAutoControlOpen { get; set; }

        /// <summary>
        /// Unit of the values: the controller's temperature unit.
        /// </summary>
        private static TemperatureUnit Unit
        {
            get { return Controller.Entity.TemperatureUnit ?? TemperatureUnit.C; }
        }
    }
}
