using System.Drawing;
using System.Drawing.Drawing2D;
using DRADETO.Resources;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// A label for a measured or set value; its text is the value as the caller formatted it
    /// (NumericLabel.NULLText when there is none), right-aligned by default.
    /// </summary>
    public class ucNumericLabel : ucLabel
    {
        public ucNumericLabel()
        {
            Alignment = Alignment.MiddleRight;
            ForeColor = ThemesManager.Theme.NumericLabelForeClr;
        }

        /// <summary>
        /// The value fonts are shared by labels of different heights, so a font whose digits,
        /// placed at the alignment, would reach past the label's top or bottom is made smaller
        /// until they fit.
        /// </summary>
        protected override Font FitHeight(Graphics g, Font font, Rectangle bounds)
        {
            while (font.Size > 6f && !GlyphsFit(g, font, bounds))
            {
                Font smaller = new Font(font.FontFamily, font.Size - 1f, font.Style);
                if (!ReferenceEquals(font, Font)) font.Dispose();
                font = smaller;
            }
            return font;
        }

        private bool GlyphsFit(Graphics g, Font font, Rectangle bounds)
        {
            if (string.IsNullOrEmpty(Text)) return true;
            using (GraphicsPath path = new GraphicsPath())
            using (StringFormat sf = ContentPainter.Format(Alignment, false, false))
            {
                path.AddString(Text, font.FontFamily, (int)font.Style, font.SizeInPoints * g.DpiY / 72f, bounds, sf);
                RectangleF glyphs = path.GetBounds();
                return glyphs.Top >= bounds.Top && glyphs.Bottom <= bounds.Bottom;
            }
        }
    }
}
