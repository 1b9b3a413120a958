/*
 * Lets the user type an IPv4 address on a numeric key pad and checks it only on Enter, from either
 * the pad or the tool bar's bottom button. A valid address is written back in its parsed form and
 * closes the form with OK. Any other text sounds an error and marks the text box, and the form
 * stays open. Callers read the result from IPAddressText after OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Resources;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Components
{
    /// <summary>
    /// Asks for an IPv4 address (four numbers 0-255 with dots) on the numeric key pad; Enter
    /// closes with OK only for a valid address.
    /// </summary>
    public class IPEditBoxForm : ucForm
    {
        private readonly ucTitleBar titleBar;
        private readonly ucTextBox textBox;
        private readonly ucNumericKeyPad keyPad;
        private readonly ucToolBar toolBar;

        public IPEditBoxForm(string title, string ipAddress)
        {
            SuspendLayout();
            FormBorderStyle = FormBorderStyle.None;
            ClientSize = new Size(640, 480);
            BackColor = ThemesManager.Theme.BackColor;
            Name = "IPEditBoxForm";

            titleBar = new ucTitleBar();
            titleBar.Location = new Point(0, 0);
            titleBar.Name = "titleBar";
            titleBar.Title = title;

            textBox = new ucTextBox();
            textBox.Location = new Point(10, 110);
            textBox.Size = new Size(520, 60);
            textBox.Name = "textBox";
            textBox.Font = new Font(FontFamily.GenericSansSerif, 20f, FontStyle.Bold);
            // 15 characters fit four three-digit numbers and three dots: 4 × 3 + 3.
            textBox.MaxLength = 15;
            textBox.Text = ipAddress ?? string.Empty;
            textBox.TextSelected = true;

            keyPad = new ucNumericKeyPad();
            keyPad.Location = new Point(0, 217);
            keyPad.Size = new Size(540, 263);
            keyPad.Name = "keyPad";
            keyPad.BackColor = ThemesManager.Theme.KeyPadBackColor;
            keyPad.ForeColor = ThemesManager.Theme.HighlightTextClr;
            keyPad.Font = new Font(FontFamily.GenericSansSerif, 18f, FontStyle.Bold);
            keyPad.Style = TextStyle.Number;
            keyPad.OnPadKeyPressed += new OnKeyboardClickEventHander(keyPad_OnPadKeyPressed);
            keyPad.OnPadEnter += new OnPadEnterEventHandler(keyPad_OnPadEnter);

            toolBar = new ucToolBar();
            toolBar.Location = new Point(540, 0);
            toolBar.Name = "toolBar";
            // Cleared so the bottom button gives no answer of its own; its tap runs the same check
            // as the pad's Enter instead.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(keyPad_OnPadEnter);

            Controls.Add(titleBar);
            Controls.Add(textBox);
            Controls.Add(keyPad);
            Controls.Add(toolBar);
            ResumeLayout(false);
        }

        /// <summary>
        /// The address entered.
        /// </summary>
        [Browsable(false)]
        public string IPAddressText
        {
            get { return textBox.Text; }
        }

        private void keyPad_OnPadKeyPressed(string key, Keys keyCode)
        {
            // The pad's minus key is dropped because an address has no sign; every other key goes
            // to the text box.
            if (key != "-")
                textBox.InputChar(key);
        }

        private void keyPad_OnPadEnter(object sender, EventArgs e)
        {
            string[] parts = textBox.Text.Split('.');
            IPAddress address;
            // The count of four parts is checked as well because IPAddress.TryParse also accepts
            // shorter forms, such as a single number, which it reads as a whole address.
            if (parts.Length == 4 && IPAddress.TryParse(textBox.Text, out address))
            {
                // Writes back the address as IPAddress prints it, so the caller gets the parsed
                // form rather than the raw typing.
                textBox.Text = address.ToString();
                DialogResult = DialogResult.OK;
                return;
            }
            Sound.Error();
            textBox.SetError();
        }
    }
}
