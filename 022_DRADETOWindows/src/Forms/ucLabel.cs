using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// A touch label: text and an optional image, placed by Alignment and TextImageRelationStyle.
    /// </summary>
    public class ucLabel : ucBaseControl
    {
        private Alignment alignment = Alignment.MiddleLeft;
        private Image image;
        private TextImageRelationStyle textImageRelationStyle = TextImageRelationStyle.Overlay;
        private bool isEllipsis;
        private bool wrapped;
        private int widthInImageText;
        private string localizableTextKeyword;

        [DefaultValue(Alignment.MiddleLeft)]
        public Alignment Alignment
        {
            get { return alignment; }
            set { alignment = value; Invalidate(); }
        }

        [DefaultValue(null)]
        public Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
        }

        [DefaultValue(TextImageRelationStyle.Overlay)]
        public TextImageRelationStyle TextImageRelationStyle
        {
            get { return textImageRelationStyle; }
            set { textImageRelationStyle = value; Invalidate(); }
        }

        /// <summary>
        /// The parent's background shows through (the label's name for TransParent).
        /// </summary>
        [DefaultValue(false)]
        public bool Transparent
        {
            get { return TransParent; }
            set { TransParent = value; }
        }

        /// <summary>
        /// Text too long for the label ends in "...".
        /// </summary>
        [DefaultValue(false)]
        public bool IsEllipsis
        {
            get { return isEllipsis; }
            set { isEllipsis = value; Invalidate(); }
        }

        /// <summary>
        /// Text wraps onto further lines.
        /// </summary>
        [DefaultValue(false)]
        public bool Wrapped
        {
            get { return wrapped; }
            set { wrapped = value; Invalidate(); }
        }

        /// <summary>
        /// Width kept for the image beside the text (0: the image's own width).
        /// </summary>
        [DefaultValue(0)]
        public int WidthInImageText
        {
            get { return widthInImageText; }
            set { widthInImageText = value; Invalidate(); }
        }

        /// <summary>
        /// Keyword of the text in the language file; setting it shows that text.
        /// </summary>
        [DefaultValue(null)]
        public string LocalizableTextKeyword
        {
            get { return localizableTextKeyword; }
            set
            {
                localizableTextKeyword = value;
                if (!string.IsNullOrEmpty(value)) Text = LocalizedText.Get(value, Text);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle bounds = new Rectangle(Padding.Left, Padding.Top,
                Width - Padding.Horizontal, Height - Padding.Vertical);
            Font font = FitHeight(e.Graphics, FitFont(e.Graphics, Text, bounds.Width - (image != null ? image.Width : 0)), bounds);
            ContentPainter.Draw(e.Graphics, bounds, Text, font, Enabled ? ForeColor : ThemesManager.Theme.DisabledTextClr, image,
                alignment, textImageRelationStyle, isEllipsis, wrapped, widthInImageText);
            if (!ReferenceEquals(font, Font)) font.Dispose();
            DrawBorder(e.Graphics);
        }

        /// <summary>
        /// The font to draw with after the width fit; a plain label keeps it as it is.
        /// </summary>
        protected virtual Font FitHeight(Graphics g, Font font, Rectangle bounds)
        {
            return font;
        }

        /// <summary>
        /// The designer sets the plain text after the keyword, so the keyword's text is applied
        /// again when the control is created.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (!string.IsNullOrEmpty(localizableTextKeyword)) Text = LocalizedText.Get(localizableTextKeyword, Text);
        }
    }
}
