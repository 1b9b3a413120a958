using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace DRADETO.UI.Components
{
    /// <summary>
    /// Asks for a range (lower and upper number) on the numeric key pad, with its unit. The box
    /// tapped receives the keys. Enter (or the bottom button) closes with OK only when both are
    /// numbers inside LowLimit..HighLimit (and, with IsLRVLessThanURV, lower is below upper).
    /// </summary>
    public class NumericRangeBox : ucForm
    {
        private readonly ucTitleBar titleBar;
        private readonly ucLabel lblMessage;
        private readonly ucTextBox txtLower;
        private readonly ucTextBox txtUpper;
        private readonly ucLabel lblTo;
        private readonly ucButton btnUnit;
        private readonly ucNumericKeyPad keyPad;
        private readonly ucToolBar toolBar;
        private ucTextBox current;
        private Unit unit;
        private double lower = double.NaN;
        private double upper = double.NaN;
        private int decimals = -1;

        public NumericRangeBox()
        {
            SuspendLayout();
            FormBorderStyle = FormBorderStyle.None;
            ClientSize = new Size(640, 480);
            BackColor = ThemesManager.Theme.BackColor;
            Name = "NumericRangeBox";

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

            txtLower = CreateTextBox("txtLower", new Point(10, 110));
            lblTo = new ucLabel();
            lblTo.Location = new Point(190, 110);
            lblTo.Size = new Size(30, 60);
            lblTo.Text = "~";
            lblTo.Alignment = Alignment.MiddleCenter;
            lblTo.ForeColor = ThemesManager.Theme.HighlightTextClr;
            lblTo.TransParent = true;
            txtUpper = CreateTextBox("txtUpper", new Point(220, 110));

            btnUnit = new ucButton();
            btnUnit.Name = "btnUnit";
            btnUnit.Location = new Point(410, 110);
            btnUnit.Size = new Size(120, 60);
            btnUnit.Border = true;
            btnUnit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            btnUnit.Font = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold);
            btnUnit.Tapped += new EventHandler(btnUnit_Tapped);

            keyPad = new ucNumericKeyPad();
            keyPad.Location = new Point(0, 217);
            keyPad.Size = new Size(540, 263);
            keyPad.Name = "keyPad";
            keyPad.BackColor = ThemesManager.Theme.KeyPadBackColor;
            keyPad.ForeColor = ThemesManager.Theme.HighlightTextClr;
            keyPad.Font = new Font(FontFamily.GenericSansSerif, 18f, FontStyle.Bold);
            keyPad.OnPadKeyPressed += new OnKeyboardClickEventHander(keyPad_OnPadKeyPressed);
            keyPad.OnPadEnter += new OnPadEnterEventHandler(keyPad_OnPadEnter);

            toolBar = new ucToolBar();
            toolBar.Location = new Point(540, 0);
            toolBar.Name = "toolBar";
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(keyPad_OnPadEnter);

            Controls.Add(titleBar);
            Controls.Add(lblMessage);
            Controls.Add(txtLower);
            Controls.Add(lblTo);
            Controls.Add(txtUpper);
            Controls.Add(btnUnit);
            Controls.Add(keyPad);
            Controls.Add(toolBar);
            Select(txtLower);
            ResumeLayout(false);
        }

        private ucTextBox CreateTextBox(string name, Point location)
        {
            ucTextBox box = new ucTextBox();
            box.Name = name;
            box.Location = location;
            box.Size = new Size(180, 60);
            box.Font = new Font(FontFamily.GenericSansSerif, 18f, FontStyle.Bold);
            box.Style = TextStyle.Number;
            box.MaxLength = 16;
            box.Tapped += new EventHandler(textBox_Tapped);
            return box;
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
        /// Lowest value accepted for either end; NaN for no limit.
        /// </summary>
        public double LowLimit { get; set; } = double.NaN;

        /// <summary>
        /// Highest value accepted for either end; NaN for no limit.
        /// </summary>
        public double HighLimit { get; set; } = double.NaN;

        /// <summary>
        /// Requires the lower end to be below the upper end.
        /// </summary>
        public bool IsLRVLessThanURV { get; set; }

        /// <summary>
        /// Decimals the ends are shown and kept with; -1 keeps them as typed.
        /// </summary>
        public int Decimals
        {
            get { return decimals; }
            set { decimals = value; ShowValues(); }
        }

        /// <summary>
        /// The lower end shown at the start, and the one accepted once the box closed with OK.
        /// </summary>
        public double Lower
        {
            get { return lower; }
            set { lower = value; ShowValues(); }
        }

        /// <summary>
        /// The upper end shown at the start, and the one accepted once the box closed with OK.
        /// </summary>
        public double Upper
        {
            get { return upper; }
            set { upper = value; ShowValues(); }
        }

        /// <summary>
        /// Both ends as { lower, upper }.
        /// </summary>
        [Browsable(false)]
        public double[] Values
        {
            get { return new double[] { lower, upper }; }
            set
            {
                lower = value[0];
                upper = value[1];
                ShowValues();
            }
        }

        /// <summary>
        /// The unit shown on the unit button.
        /// </summary>
        [Browsable(false)]
        public Unit Unit
        {
            get { return unit; }
            set
            {
                unit = value;
                btnUnit.Text = unit != null ? unit.Name : string.Empty;
            }
        }

        /// <summary>
        /// Shows the unit button.
        /// </summary>
        public bool UnitVisible
        {
            get { return btnUnit.Visible; }
            set { btnUnit.Visible = value; }
        }

        /// <summary>
        /// Called when the unit button is tapped.
        /// </summary>
        [Browsable(false)]
        public NumericRangeBoxUnitHandler UnitClickHandle { get; set; }

        private void ShowValues()
        {
            txtLower.Text = Format(lower);
            txtUpper.Text = Format(upper);
        }

        private string Format(double value)
        {
            if (double.IsNaN(value))
                return string.Empty;
            return decimals >= 0 ? TextConverter.Format(value, decimals) : value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        private void Select(ucTextBox box)
        {
            current = box;
            txtLower.Focused = box == txtLower;
            txtUpper.Focused = box == txtUpper;
            box.TextSelected = true;
        }

        private void textBox_Tapped(object sender, EventArgs e)
        {
            Select((ucTextBox)sender);
        }

        private void btnUnit_Tapped(object sender, EventArgs e)
        {
            if (UnitClickHandle != null)
                UnitClickHandle(this, btnUnit, unit);
        }

        private void keyPad_OnPadKeyPressed(string key, Keys keyCode)
        {
            current.InputChar(key);
        }

        private void keyPad_OnPadEnter(object sender, EventArgs e)
        {
            double low, high;
            bool lowOk = Parse(txtLower, out low);
            bool highOk = Parse(txtUpper, out high);
            if (lowOk && highOk && IsLRVLessThanURV && !(low < high))
            {
                highOk = false;
            }
            if (lowOk && highOk)
            {
                lower = low;
                upper = high;
                DialogResult = DialogResult.OK;
                return;
            }
            Sound.Error();
            ucTextBox wrong = lowOk ? txtUpper : txtLower;
            wrong.SetError();
            Select(wrong);
        }

        /// <summary>
        /// The number of the box, rounded to Decimals; false when it is no number or out of limits.
        /// </summary>
        private bool Parse(ucTextBox box, out double value)
        {
            if (!TextConverter.TryParse(box.Text, out value) || double.IsNaN(value) || double.IsInfinity(value))
                return false;
            if (decimals >= 0)
                value = Math.Round(value, Math.Min(decimals, 15), MidpointRounding.AwayFromZero);
            return !((!double.IsNaN(LowLimit) && value < LowLimit) || (!double.IsNaN(HighLimit) && value > HighLimit));
        }
    }
}
