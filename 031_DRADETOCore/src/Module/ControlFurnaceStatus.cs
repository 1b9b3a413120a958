namespace DRADETO.Core.Module
{
    /// <summary>
    /// The state of the block heating: switched off, held in standby, or controlling (its heating
    /// output and fan then shown).
    /// </summary>
    public enum ControlFurnaceStatus
    {
        /// <summary>
        /// 关闭
        /// </summary>
        Off,
        /// <summary>
        /// 待机
        /// </summary>
        Standby,
        /// <summary>
        /// 控制中
        /// </summary>
        Controlling,
    }
}
