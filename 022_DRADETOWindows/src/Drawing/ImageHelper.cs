using System.Drawing;

namespace DRADETO.Windows.Drawing
{
    /// <summary>
    /// Helpers for the program's images.
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// The colour key of an image: the colour of its top left pixel, which the image's
        /// background is painted in and which is drawn transparent.
        /// </summary>
        public static Color BackgroundKeyColor(Image image)
        {
            Bitmap bitmap = image as Bitmap;
            if (bitmap == null || bitmap.Width == 0 || bitmap.Height == 0) return Color.Empty;
            return bitmap.GetPixel(0, 0);
        }
    }
}
