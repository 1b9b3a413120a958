using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using SelreFen.Conversion;

namespace DRADETO.UI.Components
{
    /// <summary>
    /// Asks for one number on the numeric key pad. Enter (or the tool bar's bottom button) closes
    /// with OK only when the text is a number inside LowLimit..HighLimit; otherwise it beeps, marks
    /// the text and stays open. Built with a password check, it asks for a password instead and
    /// closes with OK only when the check accepts it.
    /// </summary>
    public class NumericBox : ucForm
    {
        private readonly ucTitleBar titleBar;
        private readonly ucLabel lblMessage;
        private readonly ucTextBox textBox;
        private readonly ucNumericKeyPad keyPad;
        private readonly ucToolBar toolBar;
        private readonly Func<string, string, string[], bool> passwordCheck;
        private readonly string dataPassword;
        private readonly string[] engPasswords;
        private double value = double.NaN;
        private bool valueSet;
        private int decimals = -1;

        public NumericBox()
        {
            SuspendLayout();
            FormBorderStyle = FormBorderStyle.None;
            ClientSize = new Size(640, 480);
            BackColor = ThemesManager.Theme.BackColor;
            Name = "NumericBox";

            titleBar = new ucTitleBar();
            titleBar.Location = new Point(0, 0);
            titleBar.Name = "titleBar";

            lblMessage = new ucLabel();
            lblMessage.Location = new Point(10, 65);
            lblMessage.Size = new Size(520, 40);
            lblMessage.Name = "lblMessage";
            lblMessage.ForeColor = ThemesManager.Theme.InfoTextClr;
            lblMessage.Font = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Regular);
            lblMessage.TransParent = true;

            textBox = new ucTextBox();
            textBox.Location = new Point(10, 110);
            textBox.Size = new Size(520, 60);
            textBox.Name = "textBox";
            textBox.Font = new Font(FontFamily.GenericSansSerif, 20f, FontStyle.Bold);
            textBox.Style = TextStyle.Number;
            textBox.MaxLength = 20;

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
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(keyPad_OnPadEnter);

            Controls.Add(titleBar);
            Controls.Add(lblMessage);
            Controls.Add(textBox);
            Controls.Add(keyPad);
            Controls.Add(toolBar);
            ResumeLayout(false);
        }

        /// <summary>
        /// Asks for a password, accepted when passwordCheck(text, dataPassword, engPasswords) is true.
        /// </summary>
        public NumericBox(Func<string, string, string[], bool> passwordCheck, string dataPassword, string[] engPasswords)
            : this()
        {
            this.passwordCheck = passwordCheck;
            this.dataPassword = dataPassword;
            this.engPasswords = engPasswords;
            Style = TextStyle.PASSWORD;
            Title = StringsManager.GetString("DRADETO_Password");
        }

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// The hint under the title, usually the allowed range.
        /// </summary>
        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        /// <summary>
        /// What may be typed: Number, Integer or PASSWORD (digits shown as stars).
        /// </summary>
        public TextStyle Style
        {
            get { return textBox.Style; }
            set
            {
                textBox.Style = value;
                keyPad.Style = value == TextStyle.Integer || value == TextStyle.PASSWORD ? TextStyle.Integer : TextStyle.Number;
            }
        }

        /// <summary>
        /// Lets the key pad type an exponent ("E").
        /// </summary>
        public bool IsScientificNum
        {
            get { return keyPad.IsScientificNum; }
            set { keyPad.IsScientificNum = value; }
        }

        /// <summary>
        /// The text starts selected, so the first key replaces it.
        /// </summary>
        public bool TextSelected
        {
            get { return textBox.TextSelected; }
            set { textBox.TextSelected = value; }
        }

        /// <summary>
        /// Lowest value accepted; NaN for no limit.
        /// </summary>
        public double LowLimit { get; set; } = double.NaN;

        /// <summary>
        /// Highest value accepted; NaN for no limit.
        /// </summary>
        public double HighLimit { get; set; } = double.NaN;

        /// <summary>
        /// Decimals the value is shown and kept with; -1 keeps it as typed.
        /// </summary>
        public int Decimals
        {
            get { return decimals; }
            set { decimals = value; ShowValue(); }
        }

        /// <summary>
        /// The number shown at the start, and the number accepted once the box closed with OK.
        /// </summary>
        public double Value
        {
            get { return value; }
            set { this.value = value; valueSet = true; ShowValue(); }
        }

        /// <summary>
        /// Value as a float.
        /// </summary>
        [Browsable(false)]
        public float ValueF
        {
            get { return (float)value; }
        }

        /// <summary>
        /// Value as text with Decimals (as typed when Decimals is -1).
        /// </summary>
        [Browsable(false)]
        public string ValueText
        {
            get { return decimals >= 0 ? TextConverter.Format(value, decimals) : textBox.Text; }
        }

        private void ShowValue()
        {
            if (valueSet)
                textBox.Text = decimals >= 0 ? TextConverter.Format(value, decimals) : value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        private void keyPad_OnPadKeyPressed(string key, Keys keyCode)
        {
            textBox.InputChar(key);
        }

        private void keyPad_OnPadEnter(object sender, EventArgs e)
        {
            if (Accept())
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                Sound.Error();
                textBox.SetError();
                textBox.TextSelected = true;
            }
        }

        /// <summary>
        /// Checks the typed text and keeps it as the value when it is right.
        /// </summary>
        private bool Accept()
        {
            if (passwordCheck != null)
                return passwordCheck(textBox.Text, dataPassword, engPasswords);
            double typed;
            if (!TextConverter.TryParse(textBox.Text, out typed) || double.IsNaN(typed) || double.IsInfinity(typed))
                return false;
            if (decimals >= 0)
                typed = Math.Round(typed, Math.Min(decimals, 15), MidpointRounding.AwayFromZero);
            if ((!double.IsNaN(LowLimit) && typed < LowLimit) || (!double.IsNaN(HighLimit) && typed > HighLimit))
                return false;
            value = typed;
            return true;
        }
    }
}
