namespace DRADETO.UI.Base.Block
{
    /// <summary>
    /// 标准通道定义
    /// </summary>
    internal enum StandardChannel
    {
        /// <summary>
        /// 通道1
        /// </summary>
        CH1 = 0x0,

        /// <summary>
        /// 通道2
        /// </summary>
        CH2 = 0x1
    }
}
