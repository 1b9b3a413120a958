using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// A touch button: text and an optional image; it shows pressed (or active) in the active
    /// colour. A tap raises Tapped and, when DialogResult is set, closes the form with it.
    /// </summary>
    public class ucButton : ucBaseControl
    {
        /// <summary>
        /// Background of a pressed or active button.
        /// </summary>
        public static Color activedBackColor = ThemesManager.Theme.ButtonActivedBackColor;

        private Alignment alignment = Alignment.MiddleCenter;
        private Image image;
        private TextImageRelationStyle textImageRelationStyle = TextImageRelationStyle.Overlay;
        private string localizableTextKeyword;
        private bool active;

        [DefaultValue(Alignment.MiddleCenter)]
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

        /// <summary>
        /// Shows the button highlighted, as while pressed.
        /// </summary>
        [DefaultValue(false)]
        public bool Active
        {
            get { return active; }
            set { active = value; Invalidate(); }
        }

        /// <summary>
        /// Whether the button shows as the chosen one of its group (the pressed look).
        /// </summary>
        public new bool Focused
        {
            get { return Active; }
            set { Active = value; }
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

        /// <summary>
        /// The result the form gets when the button is tapped (None: the form stays open).
        /// </summary>
        [DefaultValue(DialogResult.None)]
        public DialogResult DialogResult { get; set; }

        /// <summary>
        /// As a Windows Forms button: the form gets the result first, so a Tapped handler may
        /// still keep it open by setting the form's DialogResult to None.
        /// </summary>
        protected override void OnTapped(System.EventArgs e)
        {
            if (DialogResult != DialogResult.None)
            {
                Form form = FindForm();
                if (form != null) form.DialogResult = DialogResult;
            }
            base.OnTapped(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (Pressed || active)
            {
                using (Brush brush = new SolidBrush(activedBackColor))
                {
                    e.Graphics.FillRectangle(brush, ClientRectangle);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle bounds = new Rectangle(Padding.Left, Padding.Top,
                Width - Padding.Horizontal, Height - Padding.Vertical);
            Color color = !Enabled ? ThemesManager.Theme.DisabledTextClr : (Pressed || active) ? ThemesManager.Theme.ButtonActivedForeColor : ForeColor;
            Font font = FitFont(e.Graphics, Text, bounds.Width);
            ContentPainter.Draw(e.Graphics, bounds, Text, font, color, image, alignment, textImageRelationStyle, true, true, 0);
            if (!ReferenceEquals(font, Font)) font.Dispose();
            DrawBorder(e.Graphics);
        }
    }
}
