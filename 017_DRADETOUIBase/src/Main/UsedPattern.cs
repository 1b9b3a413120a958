 
namespace DRADETO.UI.Base.Main
{
    /// <summary>
    /// P2T用法
    /// </summary>
    public enum UsedPattern
    { 
        /// <summary>
        /// Null
        /// </summary>
        None = -1,

        /// <summary>
        /// 普通
        /// </summary>
        Normal = 0,

        /// <summary>
        /// 校验仪
        /// </summary>
        CalibratorSource = 0xA,

        /// <summary>
        /// 校验仪 MEASUREMENT模式
        /// </summary>
        CalibratorMeasurement = 0xB,

        /// <summary>
        /// 校验仪 GAUGR SOURCE模式
        /// </summary>
        CalibratorGaugeSource = 0xC,

        /// <summary>
        /// 校验仪 SWITCH SOURCE模式
        /// </summary>
        CalibratorSwitchSource = 0xD,
    }
}
