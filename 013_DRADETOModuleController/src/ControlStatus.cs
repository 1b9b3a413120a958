namespace DRADETO.Module.Controller
{
    /// <summary>
    /// 控制状态: the control status byte the controller board takes and reports.
    /// </summary>
    public enum ControlStatus : byte
    {
        /// <summary>
        /// 测量 (control off, the block is only measured)
        /// </summary>
        Measure = 0,
        /// <summary>
        /// 关闭 (same as measure)
        /// </summary>
        Off = Measure,
        /// <summary>
        /// 无控制 (same as measure)
        /// </summary>
        None = Measure,
        /// <summary>
        /// 自动控制
        /// </summary>
        Control = 1,
        /// <summary>
        /// 半自动控制 (control with a given deviation)
        /// </summary>
        SemiAutoControl = 2,
        /// <summary>
        /// 半自动控制
        /// </summary>
        SemiControl = SemiAutoControl,
        /// <summary>
        /// 半自动控制
        /// </summary>
        SemiAuto = SemiAutoControl,
        /// <summary>
        /// 手动控制 (heater outputs given directly)
        /// </summary>
        Manual = 3,
        /// <summary>
        /// 全局温差控制 (temperature field calibration)
        /// </summary>
        GlobalDiff = 4,
        /// <summary>
        /// 控制异常 (the board left control on a fault)
        /// </summary>
        Unstable = 0x0E,
        /// <summary>
        /// 未知
        /// </summary>
        Unkown = 0xFF,
    }
}
