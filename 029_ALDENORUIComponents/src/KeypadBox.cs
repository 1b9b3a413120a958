/*
 * Builds a form with an on-screen keyboard: forty character keys from Rows plus Shift, Space,
 * Backspace and OK. Each key is a ucButton whose Tag holds the key it sends. Every key goes
 * through key_Tapped, which ends entry, toggles shift or types into the text box. OK and the tool
 * bar's bottom button both end in Enter, which refuses an empty text unless IsEmptyable is set.
 * Callers set Title, PadText and MaxLength before showing the form and read PadText once it has
 * closed with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Resources;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Components
{
    /// <summary>
    /// Asks for a text on a touch keyboard (digits, letters with shift, a few signs, space).
    /// Enter closes with OK; an empty text is refused unless IsEmptyable.
    /// </summary>
    public class KeypadBox : ucForm
    {
        /// <summary>
        /// Each string is one row of keys, left to right. Letters are kept in lower case here and
        /// are shifted only when typed.
        /// </summary>
        private static readonly string[] Rows =
        {
            "1234567890",
            "qwertyuiop",
            "asdfghjkl-",
            "zxcvbnm._@",
        };

        private readonly ucTitleBar titleBar;
        private readonly ucTextBox textBox;
        private readonly ucPanel keyPanel;
        private readonly ucToolBar toolBar;
        private bool shift;

        public KeypadBox()
            : this(false, false)
        {
        }

        /// <param name="isEmptyable">An empty text may be entered.</param>
        /// <param name="isPassword">The text is shown as stars.</param>
        public KeypadBox(bool isEmptyable, bool isPassword)
        {
            SuspendLayout();
            FormBorderStyle = FormBorderStyle.None;
            ClientSize = new Size(640, 480);
            BackColor = ThemesManager.Theme.BackColor;
            Name = "KeypadBox";
            IsEmptyable = isEmptyable;

            titleBar = new ucTitleBar();
            titleBar.Location = new Point(0, 0);
            titleBar.Name = "titleBar";

            textBox = new ucTextBox();
            textBox.Location = new Point(10, 100);
            textBox.Size = new Size(520, 60);
            textBox.Name = "textBox";
            textBox.Font = new Font(FontFamily.GenericSansSerif, 18f, FontStyle.Bold);
            textBox.Style = isPassword ? TextStyle.PASSWORD : TextStyle.Normal;

            keyPanel = new ucPanel();
            keyPanel.Location = new Point(0, 217);
            keyPanel.Size = new Size(540, 263);
            keyPanel.Name = "keyPanel";
            keyPanel.BackColor = ThemesManager.Theme.KeyPadBackColor;
            // Ten keys of 54 pixels fill the 540-pixel panel width, and four rows of 52 end at
            // 208, where the last row starts.
            const int keyWidth = 54, keyHeight = 52;
            for (int row = 0; row < Rows.Length; row++)
            {
                for (int col = 0; col < Rows[row].Length; col++)
                {
                    AddKey(Rows[row][col].ToString(), new Rectangle(col * keyWidth, row * keyHeight, keyWidth, keyHeight));
                }
            }
            int last = Rows.Length * keyHeight;
            // The bottom row's widths, 108 + 216 + 108 + 108, add up to the same 540 pixels.
            AddKey("Shift", new Rectangle(0, last, 108, keyHeight));
            AddKey(" ", new Rectangle(108, last, 216, keyHeight));
            AddKey(ucTextBox.BackSpace, new Rectangle(324, last, 108, keyHeight));
            AddKey("OK", new Rectangle(432, last, 108, keyHeight));

            toolBar = new ucToolBar();
            toolBar.Location = new Point(540, 0);
            toolBar.Name = "toolBar";
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(Enter);

            Controls.Add(titleBar);
            Controls.Add(textBox);
            Controls.Add(keyPanel);
            Controls.Add(toolBar);
            ResumeLayout(false);
        }

        private void AddKey(string key, Rectangle bounds)
        {
            ucButton btn = new ucButton();
            btn.Name = "key" + key;
            // Tag keeps the key as added, lower case for letters, so relabelling a key for Shift
            // never changes what it sends.
            btn.Tag = key;
            btn.Bounds = bounds;
            btn.Border = true;
            btn.ForeColor = ThemesManager.Theme.HighlightTextClr;
            btn.Font = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold);
            // Only the Backspace and Space keys get labels different from their key.
            btn.Text = key == ucTextBox.BackSpace ? "\u2190" : key == " " ? "Space" : key;
            btn.Tapped += new EventHandler(key_Tapped);
            keyPanel.Controls.Add(btn);
        }

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// The text shown at the start, and the text entered once the box closed with OK.
        /// </summary>
        public string PadText
        {
            get { return textBox.Text; }
            set
            {
                textBox.Text = value ?? string.Empty;
                textBox.TextSelected = textBox.Text.Length > 0;
            }
        }

        /// <summary>
        /// The same as PadText.
        /// </summary>
        [Browsable(false)]
        public override string Text
        {
            // The textBox check covers calls made before the constructor has created it; those
            // calls read and write the form's own text.
            get { return textBox != null ? PadText : base.Text; }
            set
            {
                if (textBox != null) PadText = value;
                else base.Text = value;
            }
        }

        /// <summary>
        /// The longest text that can be typed.
        /// </summary>
        public int MaxLength
        {
            get { return textBox.MaxLength; }
            set { textBox.MaxLength = value; }
        }

        /// <summary>
        /// An empty text may be entered.
        /// </summary>
        public bool IsEmptyable { get; set; }

        private void key_Tapped(object sender, EventArgs e)
        {
            string key = (string)((ucButton)sender).Tag;
            if (key == "OK")
            {
                Enter(sender, e);
            }
            else if (key == "Shift")
            {
                // Shift is a toggle rather than a one-key latch: it stays on for every letter
                // typed until it is tapped again.
                shift = !shift;
                foreach (Control c in keyPanel.Controls)
                {
                    // The cast holds because AddKey gives every button on the panel a string Tag.
                    // Only single letters are relabelled, so Shift, Space and the signs keep their
                    // text.
                    string k = (string)c.Tag;
                    if (k.Length == 1 && char.IsLetter(k[0]))
                        c.Text = shift ? k.ToUpperInvariant() : k;
                }
            }
            else if (key.Length == 1 && char.IsLetter(key[0]) && shift)
            {
                textBox.InputChar(key.ToUpperInvariant());
            }
            else
            {
                // Digits, signs, space and the Backspace key all go to InputChar unchanged.
                textBox.InputChar(key);
            }
        }

        private void Enter(object sender, EventArgs e)
        {
            // With IsEmptyable off, an empty text keeps the box open, sounds an error and marks
            // the text box; any other text closes the box with OK.
            if (!IsEmptyable && string.IsNullOrEmpty(textBox.Text))
            {
                Sound.Error();
                textBox.SetError();
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
