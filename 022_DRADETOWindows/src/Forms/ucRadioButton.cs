using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// A touch radio button: a tap checks it and unchecks the other radio buttons of the same
    /// parent; the checked one is drawn highlighted. Text and image are placed separately
    /// (TextAlignment, ImageAlignment) inside the left and right paddings.
    /// </summary>
    public class ucRadioButton : ucBaseControl
    {
        private bool isChecked;
        private Image image;
        private Alignment imageAlignment = Alignment.MiddleLeft;
        private Alignment textAlignment = Alignment.MiddleLeft;
        private TextImageRelationStyle textImageRelationStyle = TextImageRelationStyle.Overlay;
        private bool isImageTransparent = true;
        private int paddingLeft;
        private int paddingRight;
        private string localizableTextKeyword;

        /// <summary>
        /// Raised when Checked changes.
        /// </summary>
        public event EventHandler CheckedChanged;

        [DefaultValue(false)]
        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                if (value && Parent != null)
                {
                    foreach (Control c in Parent.Controls)
                    {
                        ucRadioButton other = c as ucRadioButton;
                        if (other != null && other != this) other.Checked = false;
                    }
                }
                Invalidate();
                if (CheckedChanged != null) CheckedChanged(this, EventArgs.Empty);
            }
        }

        [DefaultValue(null)]
        public Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
        }

        [DefaultValue(Alignment.MiddleLeft)]
        public Alignment ImageAlignment
        {
            get { return imageAlignment; }
            set { imageAlignment = value; Invalidate(); }
        }

        [DefaultValue(Alignment.MiddleLeft)]
        public Alignment TextAlignment
        {
            get { return textAlignment; }
            set { textAlignment = value; Invalidate(); }
        }

        [DefaultValue(TextImageRelationStyle.Overlay)]
        public TextImageRelationStyle TextImageRelationStyle
        {
            get { return textImageRelationStyle; }
            set { textImageRelationStyle = value; Invalidate(); }
        }

        /// <summary>
        /// Draws the image with its background key colour left transparent.
        /// </summary>
        [DefaultValue(true)]
        public bool IsImageTransparent
        {
            get { return isImageTransparent; }
            set { isImageTransparent = value; Invalidate(); }
        }

        [DefaultValue(0)]
        public int PaddingLeft
        {
            get { return paddingLeft; }
            set { paddingLeft = value; Invalidate(); }
        }

        [DefaultValue(0)]
        public int PaddingRight
        {
            get { return paddingRight; }
            set { paddingRight = value; Invalidate(); }
        }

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

        protected override void OnTapped(EventArgs e)
        {
            Checked = true;
            base.OnTapped(e);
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

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (isChecked || Pressed)
            {
                using (Brush brush = new SolidBrush(ThemesManager.Theme.ListItemActivedBackClr))
                {
                    e.Graphics.FillRectangle(brush, ClientRectangle);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle bounds = new Rectangle(paddingLeft, 0, Width - paddingLeft - paddingRight, Height);
            Color color = !Enabled ? ThemesManager.Theme.DisabledTextClr : (isChecked || Pressed) ? ThemesManager.Theme.HighlightTextClr : ForeColor;
            if (textImageRelationStyle == TextImageRelationStyle.Overlay)
            {
                if (image != null)
                {
                    Rectangle src = new Rectangle(Point.Empty, image.Size);
                    if (isImageTransparent) GraphicsHelper.DrawImageWithDefaultColorKey(e.Graphics, image, bounds, src, imageAlignment);
                    else GraphicsHelper.DrawImage(e.Graphics, image, bounds, src, imageAlignment);
                }
                GraphicsHelper.DrawString(e.Graphics, Text, Font, color, bounds, textAlignment, true);
            }
            else
            {
                ContentPainter.Draw(e.Graphics, bounds, Text, Font, color, image, textAlignment, textImageRelationStyle, true, false, 0);
            }
            DrawBorder(e.Graphics);
        }
    }
}
