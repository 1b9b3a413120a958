using System.Drawing;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// Lays out and draws a control's text and image by Alignment and TextImageRelationStyle.
    /// </summary>
    internal static class ContentPainter
    {
        /// <summary>
        /// The string format placing text at the alignment.
        /// </summary>
        public static StringFormat Format(Alignment alignment, bool ellipsis, bool wrapped)
        {
            StringFormat sf = new StringFormat();
            sf.Alignment = Horizontal(alignment);
            sf.LineAlignment = Vertical(alignment);
            if (!wrapped) sf.FormatFlags |= StringFormatFlags.NoWrap;
            if (ellipsis) sf.Trimming = StringTrimming.EllipsisCharacter;
            return sf;
        }

        /// <summary>
        /// The horizontal part of the alignment (left when none is given).
        /// </summary>
        public static StringAlignment Horizontal(Alignment alignment)
        {
            if ((alignment & Alignment.HCenter) != 0) return StringAlignment.Center;
            if ((alignment & Alignment.Right) != 0) return StringAlignment.Far;
            return StringAlignment.Near;
        }

        /// <summary>
        /// The vertical part of the alignment (the middle when none is given).
        /// </summary>
        public static StringAlignment Vertical(Alignment alignment)
        {
            if ((alignment & Alignment.Top) != 0) return StringAlignment.Near;
            if ((alignment & Alignment.Bottom) != 0) return StringAlignment.Far;
            return StringAlignment.Center;
        }

        /// <summary>
        /// The place of a box of the given size inside the bounds, at the alignment.
        /// </summary>
        public static Rectangle Place(Rectangle bounds, Size size, Alignment alignment)
        {
            int x = bounds.X, y = bounds.Y;
            StringAlignment h = Horizontal(alignment), v = Vertical(alignment);
            if (h == StringAlignment.Center) x += (bounds.Width - size.Width) / 2;
            else if (h == StringAlignment.Far) x += bounds.Width - size.Width;
            if (v == StringAlignment.Center) y += (bounds.Height - size.Height) / 2;
            else if (v == StringAlignment.Far) y += bounds.Height - size.Height;
            return new Rectangle(x, y, size.Width, size.Height);
        }

        /// <summary>
        /// Draws the image and the text into the bounds. imageWidth, when above 0, is the width
        /// reserved for the image beside the text.
        /// </summary>
        public static void Draw(Graphics g, Rectangle bounds, string text, Font font, Color color, Image image,
            Alignment alignment, TextImageRelationStyle relation, bool ellipsis, bool wrapped, int imageWidth)
        {
            Rectangle textRect = bounds;
            if (image != null && relation != TextImageRelationStyle.HideImage)
            {
                Size imgSize = image.Size;
                int reserved = imageWidth > 0 ? imageWidth : imgSize.Width;
                Rectangle imgRect;
                switch (relation)
                {
                    case TextImageRelationStyle.ImageBeforeText:
                        imgRect = Place(new Rectangle(bounds.X, bounds.Y, reserved, bounds.Height), imgSize, Alignment.MiddleCenter);
                        textRect = new Rectangle(bounds.X + reserved, bounds.Y, bounds.Width - reserved, bounds.Height);
                        break;
                    case TextImageRelationStyle.TextBeforeImage:
                        imgRect = Place(new Rectangle(bounds.Right - reserved, bounds.Y, reserved, bounds.Height), imgSize, Alignment.MiddleCenter);
                        textRect = new Rectangle(bounds.X, bounds.Y, bounds.Width - reserved, bounds.Height);
                        break;
                    case TextImageRelationStyle.ImageAboveText:
                        imgRect = Place(new Rectangle(bounds.X, bounds.Y, bounds.Width, imgSize.Height), imgSize, Alignment.MiddleCenter);
                        textRect = new Rectangle(bounds.X, bounds.Y + imgSize.Height, bounds.Width, bounds.Height - imgSize.Height);
                        break;
                    case TextImageRelationStyle.TextAboveImage:
                        imgRect = Place(new Rectangle(bounds.X, bounds.Bottom - imgSize.Height, bounds.Width, imgSize.Height), imgSize, Alignment.MiddleCenter);
                        textRect = new Rectangle(bounds.X, bounds.Y, bounds.Width, bounds.Height - imgSize.Height);
                        break;
                    default:
                        imgRect = Place(bounds, imgSize, alignment);
                        break;
                }
                g.DrawImage(image, imgRect);
            }
            if (string.IsNullOrEmpty(text)) return;
            using (StringFormat sf = Format(alignment, ellipsis, wrapped))
            using (Brush brush = new SolidBrush(color))
            {
                g.DrawString(text, font, brush, textRect, sf);
            }
        }
    }
}
