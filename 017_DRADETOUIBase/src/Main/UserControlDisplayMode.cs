namespace DRADETO.UI.Base.Main
{
    /// <summary>
    /// UserControl显示模式
    /// </summary>
    public enum UserControlDisplayMode
    { 
        /// <summary>
        /// 展开
        /// </summary>
        Expand = 0x0,

        /// <summary>
        /// 合成
        /// </summary>
        Collapse = 0x1
    }
}
