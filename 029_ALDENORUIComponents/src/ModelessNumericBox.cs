/*
 * Keeps at most one floating numeric pad in the static field entity. Show creates the pad on first
 * use or after it was disposed; otherwise it moves and refills the open one and swaps in the new
 * handler. The pad is modeless and TopMost, so the screen underneath stays usable while numbers
 * are typed. Each valid Enter passes the parsed double to the current handler and leaves the pad
 * open. Only the close button ends it, and OnClosed clears entity so the next Show builds a fresh
 * pad.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using SelreFen.Conversion;

namespace DRADETO.UI.Components
{
    /// <summary>
    /// A numeric key pad that stays open beside a test screen (one at a time): each Enter of a
    /// number hands it to the caller's handler, so readings can be typed one after another.
    /// </summary>
    public class ModelessNumericBox : ucForm
    {
        /// <summary>
        /// Shared by all callers. A later Show takes over the open pad, so only the most recent
        /// handler receives values.
        /// </summary>
        private static ModelessNumericBox entity;
        private readonly ucLabel lblTitle;
        private readonly ucTextBox textBox;
        private readonly ucNumericKeyPad keyPad;
        private readonly ucButton btnClose;
        private OnNumericBoxPadEnterEventHandler handler;

        private ModelessNumericBox()
        {
            SuspendLayout();
            FormBorderStyle = FormBorderStyle.None;
            // With a manual start position, the Location set in Show decides where the pad
            // appears.
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            ClientSize = new Size(264, 478);
            BackColor = ThemesManager.Theme.KeyPadBackColor;
            Border = true;
            Name = "ModelessNumericBox";

            lblTitle = new ucLabel();
            lblTitle.Name = "lblTitle";
            lblTitle.Location = new Point(4, 4);
            lblTitle.Size = new Size(196, 60);
            lblTitle.ForeColor = ThemesManager.Theme.HighlightTextClr;
            lblTitle.Wrapped = true;
            lblTitle.TransParent = true;
            lblTitle.TextImageRelationStyle = TextImageRelationStyle.ImageBeforeText;

            btnClose = new ucButton();
            btnClose.Name = "btnClose";
            btnClose.Location = new Point(204, 4);
            btnClose.Size = new Size(56, 56);
            btnClose.Image = ImagesManager.Candidate_Close;
            btnClose.TransParent = true;
            btnClose.Tapped += new EventHandler(btnClose_Tapped);

            textBox = new ucTextBox();
            textBox.Name = "textBox";
            textBox.Location = new Point(4, 70);
            textBox.Size = new Size(256, 56);
            textBox.Font = new Font(FontFamily.GenericSansSerif, 18f, FontStyle.Bold);
            textBox.Style = TextStyle.Number;
            textBox.MaxLength = 16;

            keyPad = new ucNumericKeyPad();
            keyPad.Name = "keyPad";
            keyPad.Location = new Point(0, 134);
            keyPad.Size = new Size(264, 344);
            keyPad.ForeColor = ThemesManager.Theme.HighlightTextClr;
            keyPad.Font = new Font(FontFamily.GenericSansSerif, 16f, FontStyle.Bold);
            keyPad.OnPadKeyPressed += new OnKeyboardClickEventHander(keyPad_OnPadKeyPressed);
            keyPad.OnPadEnter += new OnPadEnterEventHandler(keyPad_OnPadEnter);

            Controls.Add(lblTitle);
            Controls.Add(btnClose);
            Controls.Add(textBox);
            Controls.Add(keyPad);
            ResumeLayout(false);
        }

        /// <summary>
        /// Opens the pad at (x, y), or reuses the open one, showing the title, image and value;
        /// each number entered goes to handler.
        /// </summary>
        public static void Show(int x, int y, string title, Image image, double value, OnNumericBoxPadEnterEventHandler handler)
        {
            // IsDisposed is checked as well, so a reference to a disposed pad left in entity is
            // never reused.
            if (entity == null || entity.IsDisposed)
                entity = new ModelessNumericBox();
            entity.Location = new Point(x, y);
            entity.lblTitle.Text = title;
            entity.lblTitle.Image = image;
            // A NaN value shows an empty field; any other value is formatted by
            // TextConverter.Format.
            entity.textBox.Text = double.IsNaN(value) ? string.Empty : TextConverter.Format(value, 6, true);
            entity.textBox.TextSelected = true;
            entity.handler = handler;
            // The pad is shown only when hidden; an open pad is just moved, refilled and brought
            // to the front.
            if (!entity.Visible)
                entity.Show(Form.ActiveForm);
            entity.BringToFront();
        }

        private void keyPad_OnPadKeyPressed(string key, Keys keyCode)
        {
            textBox.InputChar(key);
        }

        private void keyPad_OnPadEnter(object sender, EventArgs e)
        {
            double value;
            // Text that does not parse, or that parses to NaN or an infinity, is refused with an
            // error sound and a marked text box, and the handler is not called.
            if (!TextConverter.TryParse(textBox.Text, out value) || double.IsNaN(value) || double.IsInfinity(value))
            {
                Sound.Error();
                textBox.SetError();
                return;
            }
            // Selects the text again, as Show does, and the pad stays open for the next number.
            textBox.TextSelected = true;
            if (handler != null)
                handler(value);
        }

        private void btnClose_Tapped(object sender, EventArgs e)
        {
            Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Cleared only while entity still points at this pad, so closing an older instance
            // cannot drop a newer one.
            if (entity == this)
                entity = null;
        }
    }
}
