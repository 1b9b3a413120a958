using System.Drawing;
using System.Drawing.Imaging;
using DRADETO.Windows.Drawing;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// Drawing helpers the controls and their owner-drawn items share.
    /// </summary>
    public static class GraphicsHelper
    {
        /// <summary>
        /// Draws the source part of the image at its own size, placed in the destination by the
        /// alignment and clipped to it.
        /// </summary>
        public static void DrawImage(Graphics g, Image image, Rectangle dest, Rectangle src, Alignment alignment)
        {
            if (image == null) return;
            DrawImageCore(g, image, ContentPainter.Place(dest, src.Size, alignment), src, dest, null);
        }

        /// <summary>
        /// Draws the source part of the image stretched over the destination, its background
        /// key colour (the top left pixel) left transparent.
        /// </summary>
        public static void DrawImageWithDefaultColorKey(Graphics g, Image image, Rectangle dest, Rectangle src)
        {
            if (image == null) return;
            DrawImageCore(g, image, dest, src, dest, KeyAttributes(image));
        }

        /// <summary>
        /// Draws the whole image at its own size, placed in the destination by the alignment, its
        /// background key colour left transparent.
        /// </summary>
        public static void DrawImageWithDefaultColorKey(Graphics g, Image image, Rectangle dest, Alignment alignment)
        {
            if (image == null) return;
            DrawImageWithDefaultColorKey(g, image, dest, new Rectangle(Point.Empty, image.Size), alignment);
        }

        /// <summary>
        /// As DrawImage, with the image's background key colour left transparent.
        /// </summary>
        public static void DrawImageWithDefaultColorKey(Graphics g, Image image, Rectangle dest, Rectangle src, Alignment alignment)
        {
            if (image == null) return;
            DrawImageCore(g, image, ContentPainter.Place(dest, src.Size, alignment), src, dest, KeyAttributes(image));
        }

        /// <summary>
        /// Draws the text in the colour into the rectangle at the alignment; ellipsis ends text
        /// that is too long with "...".
        /// </summary>
        public static void DrawString(Graphics g, string text, Font font, Color color, Rectangle rect, Alignment alignment, bool ellipsis)
        {
            if (string.IsNullOrEmpty(text)) return;
            using (StringFormat sf = ContentPainter.Format(alignment, ellipsis, false))
            using (Brush brush = new SolidBrush(color))
            {
                g.DrawString(text, font, brush, rect, sf);
            }
        }

        /// <summary>
        /// Draws a vertical line at x from y1 to y2.
        /// </summary>
        public static void DrawVLine(Graphics g, Pen pen, int x, int y1, int y2)
        {
            g.DrawLine(pen, x, y1, x, y2);
        }

        private static ImageAttributes KeyAttributes(Image image)
        {
            Color key = ImageHelper.BackgroundKeyColor(image);
            if (key.IsEmpty) return null;
            ImageAttributes attributes = new ImageAttributes();
            attributes.SetColorKey(key, key);
            return attributes;
        }

        private static void DrawImageCore(Graphics g, Image image, Rectangle dest, Rectangle src, Rectangle clip, ImageAttributes attributes)
        {
            Region oldClip = g.Clip;
            g.SetClip(clip, System.Drawing.Drawing2D.CombineMode.Intersect);
            g.DrawImage(image, dest, src.X, src.Y, src.Width, src.Height, GraphicsUnit.Pixel, attributes);
            g.Clip = oldClip;
            if (attributes != null) attributes.Dispose();
        }
    }
}
