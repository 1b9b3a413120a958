using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// A row of a touch list: head image and head text (with an optional second row) on the left,
    /// tail text with its additional text (a unit) and the tail image or arrow on the right. The
    /// tappable styles raise Tapped; the text styles only show. A caller may draw the item itself
    /// through OnDrawItem, reusing OnDrawListHead and DrawListTail.
    /// </summary>
    public class ucListItem : ucBaseControl
    {
        /// <summary>
        /// Draws the item in place of the built-in drawing (the background is already cleared).
        /// </summary>
        public delegate void OnDrawItemHandler(ucListItem listItem, Graphics g);

        private const int Margin = 8;

        private string headText;
        private string headSecondRowText;
        private Image headImage;
        private bool headImageVisible = true;
        private VerticalAlignment headTextAlign = VerticalAlignment.Center;
        private string tailText;
        private string tailAdditionalText;
        private Image tailImage = ImagesManager.DetailArrow;
        private Color tailTextColor = ThemesManager.Theme.InfoTextClr;
        private Font textFont;
        private ListItemStyle itemStyle = ListItemStyle.Normal;
        private bool isChecked;
        private bool active;
        private bool topBorder;
        private string localizableHeadTextKeyword;
        private OnDrawItemHandler onDrawItem;

        public ucListItem()
        {
            BorderColor = ThemesManager.Theme.LineClr;
        }

        [DefaultValue(null)]
        public string HeadText
        {
            get { return headText; }
            set { headText = value; Invalidate(); }
        }

        /// <summary>
        /// A second, smaller line under the head text.
        /// </summary>
        [DefaultValue(null)]
        public string HeadSecondRowText
        {
            get { return headSecondRowText; }
            set { headSecondRowText = value; Invalidate(); }
        }

        [DefaultValue(null)]
        public Image HeadImage
        {
            get { return headImage; }
            set { headImage = value; Invalidate(); }
        }

        [DefaultValue(true)]
        public bool HeadImageVisible
        {
            get { return headImageVisible; }
            set { headImageVisible = value; Invalidate(); }
        }

        [DefaultValue(VerticalAlignment.Center)]
        public VerticalAlignment HeadTextAlign
        {
            get { return headTextAlign; }
            set { headTextAlign = value; Invalidate(); }
        }

        /// <summary>
        /// Keyword of the head text in the language file; setting it shows that text.
        /// </summary>
        [DefaultValue(null)]
        public string LocalizableHeadTextKeyword
        {
            get { return localizableHeadTextKeyword; }
            set
            {
                localizableHeadTextKeyword = value;
                if (!string.IsNullOrEmpty(value)) HeadText = LocalizedText.Get(value, headText);
            }
        }

        [DefaultValue(null)]
        public string TailText
        {
            get { return tailText; }
            set { tailText = value; Invalidate(); }
        }

        /// <summary>
        /// The designer sets the plain text after the keyword, so the keyword's text is applied
        /// again when the control is created.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (!string.IsNullOrEmpty(localizableHeadTextKeyword)) HeadText = LocalizedText.Get(localizableHeadTextKeyword, headText);
        }

        /// <summary>
        /// Smaller text after the tail text, usually its unit.
        /// </summary>
        [DefaultValue(null)]
        public string TailAdditionalText
        {
            get { return tailAdditionalText; }
            set { tailAdditionalText = value; Invalidate(); }
        }

        /// <summary>
        /// Image at the right end: the row arrow (ImagesManager.DetailArrow) unless set; for the
        /// arrow or no image, the tappable styles draw the arrow or the check box.
        /// </summary>
        public Image TailImage
        {
            get { return tailImage; }
            set { tailImage = value; Invalidate(); }
        }

        public Color TailTextColor
        {
            get { return tailTextColor; }
            set { tailTextColor = value; Invalidate(); }
        }

        /// <summary>
        /// Font of the head and tail text (the control's Font when not set).
        /// </summary>
        public Font TextFont
        {
            get { return textFont ?? Font; }
            set { textFont = value; Invalidate(); }
        }

        [DefaultValue(ListItemStyle.Normal)]
        public ListItemStyle ItemStyle
        {
            get { return itemStyle; }
            set { itemStyle = value; Invalidate(); }
        }

        /// <summary>
        /// The check mark shown by the CheckBox style.
        /// </summary>
        [DefaultValue(false)]
        public bool Checked
        {
            get { return isChecked; }
            set { isChecked = value; Invalidate(); }
        }

        /// <summary>
        /// Shows the item highlighted, as the current choice.
        /// </summary>
        [DefaultValue(false)]
        public bool Active
        {
            get { return active; }
            set { active = value; Invalidate(); }
        }

        /// <summary>
        /// With Border, also draws the line at the top (the bottom line is always drawn).
        /// </summary>
        [DefaultValue(false)]
        public bool TopBorder
        {
            get { return topBorder; }
            set { topBorder = value; Invalidate(); }
        }

        [DefaultValue(false)]
        public bool IsSpecial { get; set; }

        /// <summary>
        /// Any object the caller ties to the item.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object BindingObject { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public OnDrawItemHandler OnDrawItem
        {
            get { return onDrawItem; }
            set { onDrawItem = value; Invalidate(); }
        }

        /// <summary>
        /// True for the styles that answer a tap.
        /// </summary>
        protected bool IsTappable
        {
            get { return itemStyle != ListItemStyle.Text; }
        }

        protected override void OnTapped(EventArgs e)
        {
            if (!IsTappable) return;
            base.OnTapped(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!IsTappable) return;
            base.OnMouseDown(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (active || Pressed)
            {
                using (Brush brush = new SolidBrush(ThemesManager.Theme.ListItemActivedBackClr))
                {
                    e.Graphics.FillRectangle(brush, ClientRectangle);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (onDrawItem != null)
            {
                onDrawItem(this, e.Graphics);
                return;
            }
            OnDrawListHead(e.Graphics);
            DrawListTail(e.Graphics);
            DrawBorder(e.Graphics);
        }

        protected override void DrawBorder(Graphics g)
        {
            if (!Border) return;
            using (Pen pen = new Pen(BorderColor, BorderWidth))
            {
                int half = (BorderWidth + 1) / 2;
                if (topBorder) g.DrawLine(pen, 0, half, Width, half);
                g.DrawLine(pen, 0, Height - half, Width, Height - half);
            }
        }

        /// <summary>
        /// The colour of the item's texts for its state.
        /// </summary>
        protected Color TextColor(Color normal)
        {
            if (!Enabled) return ThemesManager.Theme.DisabledTextClr;
            return (active || Pressed) ? ThemesManager.Theme.HighlightTextClr : normal;
        }

        /// <summary>
        /// Width kept free at the right end (for the tail).
        /// </summary>
        protected virtual int TailReserve
        {
            get { return 0; }
        }

        /// <summary>
        /// Draws the head: the head image and the head text with its second row.
        /// </summary>
        public void OnDrawListHead(Graphics g)
        {
            int x = Margin;
            if (headImage != null && headImageVisible)
            {
                g.DrawImage(headImage, x, (Height - headImage.Height) / 2, headImage.Width, headImage.Height);
                x += headImage.Width + Margin;
            }
            if (string.IsNullOrEmpty(headText)) return;
            Font font = TextFont;
            Rectangle rect = new Rectangle(x, 0, Width - x - Margin, Height);
            Alignment alignment = headTextAlign == VerticalAlignment.Top ? Alignment.TopLeft : Alignment.MiddleLeft;
            if (!string.IsNullOrEmpty(headSecondRowText))
            {
                rect.Height = Height / 2;
                alignment = Alignment.BottomLeft;
                using (Font small = new Font(font.FontFamily, font.Size * 0.75f, font.Style))
                {
                    GraphicsHelper.DrawString(g, headSecondRowText, small, TextColor(tailTextColor),
                        new Rectangle(x, Height / 2, rect.Width, Height / 2), Alignment.TopLeft, true);
                }
            }
            GraphicsHelper.DrawString(g, headText, font, TextColor(ForeColor), rect, alignment, false);
        }

        /// <summary>
        /// Draws the tail: the tail image (or the arrow, or the check box), the tail text and its
        /// additional text, right-aligned.
        /// </summary>
        public void DrawListTail(Graphics g)
        {
            int right = Width - Margin - TailReserve;
            if (tailImage != null && tailImage != ImagesManager.DetailArrow)
            {
                GraphicsHelper.DrawImageWithDefaultColorKey(g, tailImage,
                    new Rectangle(right - tailImage.Width, (Height - tailImage.Height) / 2, tailImage.Width, tailImage.Height),
                    new Rectangle(0, 0, tailImage.Width, tailImage.Height));
                right -= tailImage.Width + Margin;
            }
            else if (itemStyle == ListItemStyle.CheckBox)
            {
                right -= DrawCheckBox(g, right, isChecked) + Margin;
            }
            else if (itemStyle == ListItemStyle.Normal)
            {
                using (Pen pen = new Pen(TextColor(tailTextColor), 2))
                {
                    int cy = Height / 2;
                    g.DrawLines(pen, new[] { new Point(right - 8, cy - 8), new Point(right, cy), new Point(right - 8, cy + 8) });
                }
                right -= 8 + Margin;
            }
            Font font = TextFont;
            if (!string.IsNullOrEmpty(tailAdditionalText))
            {
                using (Font small = new Font(font.FontFamily, font.Size * 0.75f, font.Style))
                {
                    int w = (int)Math.Ceiling(g.MeasureString(tailAdditionalText, small).Width);
                    GraphicsHelper.DrawString(g, tailAdditionalText, small, TextColor(tailTextColor),
                        new Rectangle(right - w, 0, w, Height), Alignment.MiddleRight, false);
                    right -= w;
                }
            }
            if (!string.IsNullOrEmpty(tailText))
            {
                int w = Math.Max(0, right - Width / 3);
                GraphicsHelper.DrawString(g, tailText, font, TextColor(tailTextColor),
                    new Rectangle(right - w, 0, w, Height), Alignment.MiddleRight, true);
            }
        }

        /// <summary>
        /// Draws a check box ending at x right, checked or not; returns its width.
        /// </summary>
        protected int DrawCheckBox(Graphics g, int right, bool check)
        {
            int size = Math.Min(24, Height - 8);
            Rectangle box = new Rectangle(right - size, (Height - size) / 2, size, size);
            using (Pen pen = new Pen(TextColor(ForeColor), 2))
            {
                g.DrawRectangle(pen, box);
                if (check)
                {
                    g.DrawLines(pen, new[] { new Point(box.X + size / 5, box.Y + size / 2),
                        new Point(box.X + size * 2 / 5, box.Bottom - size / 5), new Point(box.Right - size / 5, box.Y + size / 5) });
                }
            }
            return size;
        }
    }
}
