/*
 * Puts the given title in the title bar and the text in a wrapped label inside a scrollable panel
 * beside the tool bar; null text shows as empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Components
{
    /// <summary>
    /// Shows a title and a long text (a log entry, an error description) that can be scrolled;
    /// the tool bar's top button closes it.
    /// </summary>
    public class ShowContentForm : ucForm
    {
        public ShowContentForm(string title, string content)
        {
            SuspendLayout();
            FormBorderStyle = FormBorderStyle.None;
            ClientSize = new Size(640, 480);
            BackColor = ThemesManager.Theme.BackColor;
            Name = "ShowContentForm";

            ucTitleBar titleBar = new ucTitleBar();
            titleBar.Location = new Point(0, 0);
            titleBar.Name = "titleBar";
            titleBar.Title = title;

            ucPanel panel = new ucPanel();
            panel.Location = new Point(0, 60);
            panel.Size = new Size(540, 420);
            panel.Name = "panel";
            panel.TransParent = true;

            ucLabel lblContent = new ucLabel();
            lblContent.Name = "lblContent";
            lblContent.Font = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Regular);
            lblContent.ForeColor = ThemesManager.Theme.HighlightTextClr;
            lblContent.Alignment = Alignment.TopLeft;
            lblContent.Wrapped = true;
            lblContent.TransParent = true;
            lblContent.IsForwardingClickToParent = true;
            lblContent.Text = content ?? string.Empty;
            // Measures the wrapped height at 510 pixels, so the label can be as tall as its text
            // and the panel scrolls over it.
            Size size = TextRenderer.MeasureText(lblContent.Text, lblContent.Font, new Size(510, int.MaxValue), TextFormatFlags.WordBreak);
            // The label is never shorter than 410, so a short text still fills the panel: a
            // 40-pixel text gets 410, and a 900-pixel one gets 910.
            lblContent.Bounds = new Rectangle(10, 5, 520, Math.Max(size.Height + 10, 410));
            panel.Controls.Add(lblContent);

            ucToolBar toolBar = new ucToolBar();
            toolBar.Location = new Point(540, 0);
            toolBar.Name = "toolBar";
            // Only the top button stays, so the form has no confirm step.
            toolBar.BottomButton.Visible = false;

            Controls.Add(titleBar);
            Controls.Add(panel);
            Controls.Add(toolBar);
            // Called once the label is in the panel at its final height.
            panel.InitializeScrollBar();
            ResumeLayout(false);
        }
    }
}
