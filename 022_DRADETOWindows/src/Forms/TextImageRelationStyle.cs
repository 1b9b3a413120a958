namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// How a label or button places its text against its image.
    /// </summary>
    public enum TextImageRelationStyle
    {
        /// <summary>Image drawn at its alignment, the text over it.</summary>
        Overlay,
        /// <summary>Image on the left, the text right of it.</summary>
        ImageBeforeText,
        /// <summary>Text on the left, the image right of it.</summary>
        TextBeforeImage,
        /// <summary>Image above, the text below.</summary>
        ImageAboveText,
        /// <summary>Text above, the image below.</summary>
        TextAboveImage,
        /// <summary>Only the text is drawn.</summary>
        HideImage,

        Default = Overlay,
        None = Overlay,
        Auto = Overlay,
        TextOverlayImage = Overlay,
        TextOverImage = Overlay,
        TextCenterImageCenter = Overlay,
        Top = Overlay,
        Right_Left_Vertical_Horizontal = Overlay,
        ImageLeft = ImageBeforeText,
        ImageLeftTextRight = ImageBeforeText,
        Beside_Left = ImageBeforeText,
        ImageBesideATextVCenter = ImageBeforeText,
        ImageAfterText = TextBeforeImage,
        TextImage = TextBeforeImage,
        TextLeft = TextBeforeImage,
        TextDirectLeft = TextBeforeImage,
        Beside_Right = TextBeforeImage,
        ImageBottomAligenTextCenter = TextAboveImage,
        TextOnly = HideImage,
    }
}
