using System;

namespace DRADETO.UI.Base.Main.ControllerViews
{
    /// <summary>
    /// 控制器视图模式
    /// </summary>
    internal enum ControllerViewMode
    { 
        /// <summary>
        /// 无
        /// </summary>
        None = 0,

        /// <summary>
        /// 单控制器
        /// </summary>
        Single= 1,

        /// <summary>
        /// 双控制器
        /// </summary>
        Dual = 0x2,
    }
}
