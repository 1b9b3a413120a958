using System;

namespace DRADETO.UI.Base.Main.ElectricityViews
{
    /// <summary>
    /// 电气模块视图模式
    /// </summary>
    [FlagsAttribute]
    public enum ElectricityViewMode
    {
        /// <summary>
        /// Null
        /// </summary>
        None = 0x0,

        /// <summary>
        /// 单通道CHA
        /// </summary>
        SingleA = 0x1,

        /// <summary>
        /// 单通道CHB
        /// </summary>
        SingleB = 0x2,

        /// <summary>
        /// 双通道CHA/CHB
        /// </summary>
        Dual = 0x3,

        /// <summary>
        /// 叠加双通道
        /// </summary>
        Combine = 0x8,

        /// <summary>
        /// HART
        /// </summary>
        HART = 0x10
    }
}
