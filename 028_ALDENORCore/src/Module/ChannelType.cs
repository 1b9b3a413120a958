using SelreFen.Application.Core;

namespace DRADETO.Core.Module
{
    /// <summary>
    /// 通道类型
    /// </summary>
    public enum ChannelType
    {
        /// <summary>
        /// 输入输出
        /// </summary>
        Normal,
        /// <summary>
        /// 只读
        /// </summary>
        Indication,
        /// <summary>
        /// 虚拟参考
        /// </summary>
        VirtualReference,
    }
}
