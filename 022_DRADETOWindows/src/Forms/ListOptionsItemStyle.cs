namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// How a list options item shows its options: as tappable option buttons (text or image),
    /// or only the selected option as text (read-only).
    /// </summary>
    public enum ListOptionsItemStyle
    {
        /// <summary>Option buttons with texts; tapping one selects it.</summary>
        Options,
        /// <summary>Option buttons with images; tapping one selects it.</summary>
        ImageOptions,
        /// <summary>Only the selected option's text, read-only.</summary>
        Text,
        /// <summary>Option buttons with images; tapping one selects it.</summary>
        Image,

        Detail = Options,
        BESIDE_HEAD_TEXT = Options,
        OneOptionPerLine = Options,
    }
}
