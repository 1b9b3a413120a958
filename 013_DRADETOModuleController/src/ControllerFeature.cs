namespace DRADETO.Module.Controller
{
    /// <summary>
    /// 控制器特性: what the fitted controller can do.
    /// </summary>
    public class ControllerFeature
    {
        /// <summary>
        /// 控制器类型
        /// </summary>
        public ControllerType ControllerType { get; set; }

        /// <summary>
        /// 最大升降温速率 (°C/min) the board allows.
        /// </summary>
        public double SlewRateLimit { get; set; } = 20;

        /// <summary>
        /// True when no slew rate is set, so the block runs at its maximum rate.
        /// </summary>
        public bool IsMaxControlRate
        {
            get { return Controller.Entity.CtrlOptions.SlewRatePerSeconds <= 0; }
        }
    }
}
