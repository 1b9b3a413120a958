using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Components
{
    /// <summary>
    /// The bar across the top of a screen: an image, the title, and a home button that closes the
    /// screen when shown.
    /// </summary>
    public class ucTitleBar : ucBaseControl
    {
        private string title = string.Empty;
        private string localizableTitleKeyword = string.Empty;
        private Image image;
        private readonly ucButton btnHome;

        public ucTitleBar()
        {
            btnHome = new ucButton();
            btnHome.Size = new Size(60, 60);
            btnHome.Image = ImagesManager.Home;
            btnHome.TransParent = true;
            btnHome.Visible = false;
            btnHome.Tapped += new EventHandler(btnHome_Tapped);
            Controls.Add(btnHome);
            Size = new Size(540, 60);
            BackColor = ThemesManager.Theme.TitleBackClr;
            ForeColor = ThemesManager.Theme.HighlightTextClr;
            Font = new Font(FontFamily.GenericSansSerif, 16f, FontStyle.Bold);
        }

        /// <summary>
        /// The text shown. Setting it empty, or before the bar is placed on its form (the Designer's
        /// own text, set after the key), keeps the text of LocalizableTitleKeyword.
        /// </summary>
        [DefaultValue("")]
        public string Title
        {
            get { return title; }
            set
            {
                if ((string.IsNullOrEmpty(value) || Parent == null) && !string.IsNullOrEmpty(localizableTitleKeyword))
                    return;
                title = value ?? string.Empty;
                Invalidate();
            }
        }

        /// <summary>
        /// The string key of the title; setting it shows the key's text in the current language.
        /// </summary>
        [DefaultValue("")]
        public string LocalizableTitleKeyword
        {
            get { return localizableTitleKeyword; }
            set
            {
                localizableTitleKeyword = value ?? string.Empty;
                if (localizableTitleKeyword.Length > 0)
                {
                    title = StringsManager.GetString(localizableTitleKeyword);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The image left of the title, or null.
        /// </summary>
        [DefaultValue(null)]
        public Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
        }

        /// <summary>
        /// Shows the home button at the right end of the bar.
        /// </summary>
        [DefaultValue(false)]
        public bool HomeButtonVisible
        {
            get { return btnHome.Visible; }
            set { btnHome.Visible = value; }
        }

        private void btnHome_Tapped(object sender, EventArgs e)
        {
            Form form = FindForm();
            if (form != null)
            {
                form.DialogResult = DialogResult.Cancel;
                form.Close();
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            btnHome.Location = new Point(Width - btnHome.Width, (Height - btnHome.Height) / 2);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int x = 10;
            if (image != null)
            {
                e.Graphics.DrawImage(image, x, (Height - image.Height) / 2, image.Width, image.Height);
                x += image.Width + 10;
            }
            int right = btnHome.Visible ? btnHome.Left : Width;
            Rectangle bounds = new Rectangle(x, 0, Math.Max(0, right - x), Height);
            TextRenderer.DrawText(e.Graphics, title, Font, bounds, ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.WordBreak);
            base.OnPaint(e);
        }
    }
}
