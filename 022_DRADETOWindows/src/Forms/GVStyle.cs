namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// How a ucGridView draws its items.
    /// </summary>
    public enum GVStyle
    {
        /// <summary>Each item's text in a framed box.</summary>
        Box,
        /// <summary>Each item as a tile with its text, highlighted when selected.</summary>
        Icon,
        /// <summary>As Icon, over the parent's background.</summary>
        Images,
    }
}
