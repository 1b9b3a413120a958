/*
 * Shows a message in a themed, borderless modal form. The private constructor lays out a caption
 * strip, the message with an optional system icon, and a centred row of answer buttons. All public
 * Show overloads go through one private Show, which builds the box, shows it modally and disposes
 * it. The buttons come from the MessageBoxButtons value in a fixed order, and the last one also
 * becomes the answer used when a time limit runs out. A limit above zero creates a Windows Forms
 * timer that starts only in OnShown and stops on its first tick, so the countdown runs from the
 * moment the box appears and fires at most once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Components
{
    /// <summary>
    /// The touch message box: a caption, an icon, the message and one button per answer. Show
    /// returns the answer tapped; a box given a time limit closes itself when it runs out and then
    /// answers its last button (Cancel where it has one, OK on a box with OK alone).
    /// </summary>
    public class IMessageBox : ucForm
    {
        private readonly ucLabel lblCaption;
        private readonly ucLabel lblMessage;
        private readonly Timer timer;
        private readonly DialogResult timeoutResult;

        private IMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, int timeout)
        {
            SuspendLayout();
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(440, 260);
            BackColor = ThemesManager.Theme.BackColor;
            ForeColor = ThemesManager.Theme.HighlightTextClr;
            Border = true;
            Name = "IMessageBox";
            Text = caption;

            lblCaption = new ucLabel();
            lblCaption.Name = "lblCaption";
            lblCaption.Location = new Point(2, 2);
            // The caption strip sits 2 pixels inside each edge, so its width is 440 − 2 × 2 = 436.
            lblCaption.Size = new Size(436, 44);
            lblCaption.Padding = new Padding(10, 0, 10, 0);
            lblCaption.BackColor = ThemesManager.Theme.LableTitleBackColor;
            lblCaption.ForeColor = ThemesManager.Theme.LableTitleForeColor;
            lblCaption.Font = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold);
            lblCaption.Text = caption ?? string.Empty;

            lblMessage = new ucLabel();
            lblMessage.Name = "lblMessage";
            lblMessage.Location = new Point(10, 54);
            lblMessage.Size = new Size(420, 130);
            lblMessage.Font = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Regular);
            lblMessage.ForeColor = ThemesManager.Theme.HighlightTextClr;
            lblMessage.Wrapped = true;
            lblMessage.TransParent = true;
            lblMessage.Image = IconImage(icon);
            lblMessage.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;
            lblMessage.Text = text ?? string.Empty;

            Controls.Add(lblCaption);
            Controls.Add(lblMessage);

            List<ucButton> answers = new List<ucButton>();
            foreach (DialogResult result in Answers(buttons))
            {
                answers.Add(CreateButton(result));
                // This is overwritten on every pass, so the last answer in Answers' order wins.
                // That gives Cancel for OKCancel, RetryCancel and YesNoCancel, No for YesNo,
                // Ignore for AbortRetryIgnore, and OK when only OK is shown.
                timeoutResult = result;
            }
            const int buttonWidth = 120, gap = 15;
            // Centres the row. With three buttons, (440 − 3 × 120 − 2 × 15) / 2 = 25, so they
            // start at x = 25, 160 and 295; a single button starts at 160.
            int left = (ClientSize.Width - answers.Count * buttonWidth - (answers.Count - 1) * gap) / 2;
            foreach (ucButton btn in answers)
            {
                btn.Location = new Point(left, 196);
                Controls.Add(btn);
                left += buttonWidth + gap;
            }

            // A timeout of zero or below creates no timer, so timer stays null and the box waits
            // for a tap.
            if (timeout > 0)
            {
                timer = new Timer();
                timer.Interval = timeout;
                timer.Tick += new EventHandler(timer_Tick);
            }
            ResumeLayout(false);
        }

        /// <summary>
        /// Shows the message with the given answers and icon and returns the answer tapped.
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(text, caption, buttons, icon, 0, false);
        }

        /// <summary>
        /// As Show, but the box closes itself after timeout milliseconds (0: never) and then
        /// answers its last button.
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, int timeout)
        {
            return Show(text, caption, buttons, icon, timeout, false);
        }

        /// <summary>
        /// As Show, with topMost keeping the box above every other window.
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, bool topMost)
        {
            return Show(text, caption, buttons, icon, 0, topMost);
        }

        private static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, int timeout, bool topMost)
        {
            using (IMessageBox box = new IMessageBox(text, caption, buttons, icon, timeout))
            {
                // TopMost is set after construction and before ShowDialog. The using block
                // disposes the box, and with it the timer, once the answer is returned.
                box.TopMost = topMost;
                return box.ShowDialog();
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Starting the timer here, not in the constructor, keeps the limit from running while
            // the form is still being built or not yet on screen.
            if (timer != null)
                timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so it cannot tick again. The Windows Forms timer ticks on
            // the UI thread, and setting DialogResult on a modal form closes it and makes
            // ShowDialog return that value.
            timer.Stop();
            DialogResult = timeoutResult;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && timer != null)
                timer.Dispose();
            base.Dispose(disposing);
        }

        private static DialogResult[] Answers(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                // Any other value, OK included, falls back to a single OK button.
                default: return new[] { DialogResult.OK };
            }
        }

        /// <summary>
        /// A button answering result, named "btn" + the answer (btnOK, btnYes, ...).
        /// </summary>
        private static ucButton CreateButton(DialogResult result)
        {
            ucButton btn = new ucButton();
            btn.Name = "btn" + result;
            btn.Size = new Size(120, 50);
            btn.Border = true;
            btn.BackColor = ThemesManager.Theme.ListDarkBackClr;
            btn.ForeColor = ThemesManager.Theme.HighlightTextClr;
            btn.Font = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold);
            // The button text is read from the string key "DRADETO_" plus the answer's name, for
            // example "DRADETO_Yes".
            btn.Text = StringsManager.GetString("DRADETO_" + result);
            btn.DialogResult = result;
            return btn;
        }

        private static Image IconImage(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Question: return SystemIcons.Question.ToBitmap();
                case MessageBoxIcon.Warning: return SystemIcons.Warning.ToBitmap();
                case MessageBoxIcon.Error: return SystemIcons.Error.ToBitmap();
                case MessageBoxIcon.Information: return SystemIcons.Information.ToBitmap();
                // Hand and Stop share Error's enum value, and Asterisk and Exclamation share those
                // of Information and Warning, so they get the same icons. None and any other value
                // give no image.
                default: return null;
            }
        }
    }
}
