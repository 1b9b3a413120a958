namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// How a ucPictureView fits its image.
    /// </summary>
    public enum ImageDrawingMode
    {
        /// <summary>The image at its own size (or PictureSize), scrolled under a dragged finger.</summary>
        None,
    }
}
