namespace DRADETO.Module.Controller
{
    /// <summary>
    /// 控制器校准项: what telegram 550 restores (writes zeros to).
    /// </summary>
    public enum ControllerCalibrationItem : byte
    {
        /// <summary>示值校准</summary>
        Indication = 0,
        /// <summary>温度场校准</summary>
        TemperatureField = 1,
        /// <summary>AC电压校准</summary>
        ACVoltage = 2,
        /// <summary>全部</summary>
        All = 0xFF,
    }
}
