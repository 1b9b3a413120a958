using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Components
{
    /// <summary>
    /// The bar down the right side of a screen (100x480). Its top button closes the screen with
    /// Cancel and its bottom button with OK, unless a form changes their DialogResult; a form may
    /// put buttons of its own between them.
    /// </summary>
    public class ucToolBar : ucUserControl
    {
        private readonly ucToolButton topButton;
        private readonly ucToolButton bottomButton;
        private string localizableTitleKeyword = string.Empty;
        private string title = string.Empty;

        public ucToolBar()
        {
            Size = new Size(100, 480);
            BackColor = ThemesManager.Theme.BackColor;
            ForeColor = ThemesManager.Theme.HighlightTextClr;

            topButton = new ucToolButton();
            topButton.Name = "TopButton";
            topButton.Location = new Point(10, 0);
            topButton.Size = new Size(80, 80);
            topButton.Image = ImagesManager.Back;
            topButton.IsDownBorder = true;
            topButton.TransParent = true;
            topButton.DialogResult = DialogResult.Cancel;

            bottomButton = new ucToolButton();
            bottomButton.Name = "BottomButton";
            bottomButton.Location = new Point(10, 400);
            bottomButton.Size = new Size(80, 80);
            bottomButton.Image = ImagesManager.Ok;
            bottomButton.IsUpBorder = true;
            bottomButton.TransParent = true;
            bottomButton.DialogResult = DialogResult.OK;

            Controls.Add(topButton);
            Controls.Add(bottomButton);
        }

        /// <summary>
        /// The back button at the top; by default it closes the form with Cancel.
        /// </summary>
        [Browsable(false)]
        public ucToolButton TopButton
        {
            get { return topButton; }
        }

        /// <summary>
        /// The confirm button at the bottom; by default it closes the form with OK.
        /// </summary>
        [Browsable(false)]
        public ucToolButton BottomButton
        {
            get { return bottomButton; }
        }

        /// <summary>
        /// The standard buttons the form names as its own.
        /// </summary>
        [DefaultValue(TitleButtons.None)]
        public TitleButtons TitleButtons { get; set; }

        /// <summary>
        /// The string key of a title written in the middle of the bar (for screens without a
        /// title bar).
        /// </summary>
        [DefaultValue("")]
        public string LocalizableTitleKeyword
        {
            get { return localizableTitleKeyword; }
            set
            {
                localizableTitleKeyword = value ?? string.Empty;
                title = localizableTitleKeyword.Length > 0 ? StringsManager.GetString(localizableTitleKeyword) : string.Empty;
                Invalidate();
            }
        }

        /// <summary>
        /// Buttons a form adds lie in front of the standard ones they may cover.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control != topButton && e.Control != bottomButton)
                e.Control.BringToFront();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen = new Pen(ThemesManager.Theme.LineClr))
            {
                e.Graphics.DrawLine(pen, 0, 0, 0, Height);
            }
            if (title.Length > 0)
            {
                Rectangle bounds = new Rectangle(0, topButton.Bottom, Width, bottomButton.Top - topButton.Bottom);
                TextRenderer.DrawText(e.Graphics, title, Font, bounds, ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            }
        }
    }
}
