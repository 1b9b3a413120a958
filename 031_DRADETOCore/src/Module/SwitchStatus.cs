namespace DRADETO.Core.Module
{
    /// <summary>
    /// 开关状态
    /// </summary>
    public enum SwitchStatus
    {
        /// <summary>
        /// 断开
        /// </summary>
        Open,
        /// <summary>
        /// 闭合
        /// </summary>
        Close,
    }
}
