namespace DRADETO.UI.Base.Block
{
    /// <summary>
    /// 通道类型
    /// </summary>
    internal enum ChannelType
    {
        /// <summary>
        /// RTD
        /// </summary>
        RTD = 0x0,

        /// <summary>
        /// TC
        /// </summary>
        TC = 0x1
    }
}
