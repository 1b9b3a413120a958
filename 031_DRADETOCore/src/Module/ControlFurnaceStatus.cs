namespace DRADETO.Core.Module
{
    /// <summary>
    /// The state of the block heating: switched off, or held in standby.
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
    }
}
