/*
 * Modal dialog for entering a setpoint target, and optionally a deviation, on an on-screen keypad.
 * Keypad presses go to whichever text box was tapped last, by swapping a single OnPadKeyPressed
 * handler. On load the boxes show Value and DiffValue formatted by Decimals. Enter on the keypad
 * or on the toolbar's bottom button parses the text and validates it, either with the Validating
 * callback or against LowLimit/HighLimit. On success it stores Value, may show a low-temperature
 * warning for DRADETO or Bath controllers, and closes with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Core;
using DRADETO.Core.Settings;
using SelreFen.Conversion;
using DRADETO.Module.Controller;
using SelreFen.Application.Core;

namespace DRADETO.UI.Base
{
    public partial class SetpointBox : ucForm
    {
        #region Event
        /// <summary>
        /// When this callback is non-null it alone decides acceptance, and the LowLimit/HighLimit
        /// check is skipped.
        /// </summary>
        public ValidatingHandle Validating = null;
        public ValidatedHandle Validated = null;
        #endregion

        #region Fields
        /// <summary>
        /// The defaults span the whole double range, so without explicit limits or a callback any
        /// parsed non-NaN number passes.
        /// </summary>
        private double lowLimit = double.MinValue;
        private double highLimit = double.MaxValue;
        /// <summary>
        /// Stays NaN until a caller assigns it; OnLoad displays it through ValueText.
        /// </summary>
        private double _Value = double.NaN;
        /// <summary>
        /// At 15 (the default) ValueText and DiffValueText use plain ToString; any smaller value
        /// formats through TextConverter with that many places.
        /// </summary>
        private int _Decimals = 15;
        private double _DiffValue = double.NaN;

        #endregion

        public SetpointBox()
        {
            InitializeComponent();
            this.SuspendLayout();

            // Keypad and target box get the same style so they agree on which input is allowed.
            this.Style = TextStyle.Number;
            // Hiding the deviation row also widens the target box to full width; callers that need
            // both values switch it on after construction.
            this.IsDeviVisible = false;

            lblTargetValue.Text = StringsManager.GetString("DRADETO_Controller_TargetTemperature");
            lblDevi.Text = StringsManager.GetString("DRADETO_Controller_DiffTemperature");

            // Keys go to the target box until the deviation box is tapped.
            this.numericKeyPad.OnPadKeyPressed += new OnKeyboardClickEventHander(txtBox_OnPadKeyPressed);
            this.textBox.Focused = true;
            this.textBox.TextSelected = true;

            // With DialogResult None the bottom button does not close the form by itself; its tap
            // runs the enter handler, which sets DialogResult only after validation passes.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(numericKeyPad_OnPadEnter);
            this.numericKeyPad.IsScientificNum = false;

            this.ResumeLayout(false);
        }

        void txtBox_OnPadKeyPressed(string value, Keys key)
        {
            this.textBox.InputChar(value);
        }

        #region Properties

        public double LowLimit
        {
            get { return lowLimit; }
            set
            {
                lowLimit = value;
            }
        }

        public double HighLimit
        {
            get { return highLimit; }
            set
            {
                highLimit = value;
            }
        }

        /// <summary>
        /// 取得設定標題文字
        /// </summary>
        public string Title
        {
            get { return this.titleBar.Title; }
            set
            {
                this.titleBar.Title = value;
                this.textBox.TextSelected = true;
            }
        }

        public string Message
        {
            get { return this.lblTitle.Text; }
            set { this.lblTitle.Text = value; }
        }

        /// <summary>
        /// 取得設定值
        /// </summary>
        public double Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        /// <summary>
        /// 取得設定值
        /// </summary>
        public string ValueText
        {
            get { return Decimals >= 15 ? Value.ToString() : TextConverter.Format(Value, Decimals, false); }
        }

        /// <summary>
        /// 取得或設定小數點
        /// </summary>
        public int Decimals
        {
            get { return _Decimals; }
            set
            {
                // Values outside 0..15 are ignored silently and the previous setting stays; for
                // example, assigning 20 leaves 15.
                if (value >= 0 && value <= 15)
                    _Decimals = value;
            }
        }

        /// <summary>
        /// 取得或設定樣式
        /// </summary>
        public TextStyle Style
        {
            get { return this.numericKeyPad.Style; }
            set
            {
                this.numericKeyPad.Style = value;
                this.textBox.Style = value;
            }
        }

        public bool IsDeviVisible
        {
            get
            {
                return this.textBoxDevi.Visible;
            }
            set
            {
                // The deviation box, its label and the target label all share one visibility flag.
                this.textBoxDevi.Visible = value;
                this.lblDevi.Visible = value;
                this.lblTargetValue.Visible = value;

                // Both layouts end at x=512: 90+422 with the labels shown, and 11+501 when the
                // target box also covers the label column.
                if (value)
                {
                    this.textBox.Location = new Point(90, 102);
                    this.textBox.Size = new Size(422, 50);
                }
                else
                {
                    this.textBox.Location = new Point(11, 102);
                    this.textBox.Size = new Size(501, 50);
                }
            }
        }

        public double DiffValue
        {
            get
            {
                return _DiffValue;
            }
            set
            {
                _DiffValue = value;
            }
        }

        public string DiffValueText
        {
            get { return Decimals >= 15 ? DiffValue.ToString() : TextConverter.Format(DiffValue, Decimals, false); }
        }
        #endregion

        /// <summary>
        /// Fills the boxes from the properties when the form loads, so Value, DiffValue and
        /// Decimals must be set before the dialog is shown.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.textBox.Text = this.ValueText;
            this.textBox.TextSelected = true;
            // The deviation text is written only when the deviation box is really visible.
            if (this.textBoxDevi.VisibleReal)
                this.textBoxDevi.Text = this.DiffValueText;
        }

        #region Private Events

        /// <summary>
        /// Runs both for the keypad's enter key and for the toolbar bottom button.
        /// </summary>
        private void numericKeyPad_OnPadEnter(object sender, EventArgs e)
        {
            double textValue = double.NaN;
            double textValueDevi = double.NaN;
            bool isValidated = false;

            // Unparsable text and NaN leave isValidated false, which sends control to the error
            // branch at the end.
            if (TextConverter.TryParse(this.textBox.Text, out textValue) && !double.IsNaN(textValue))
            {
                // 取得 Devi 值
                if (this.textBoxDevi.VisibleReal && TextConverter.TryParse(this.textBoxDevi.Text, out textValueDevi))
                {
                    // DiffValue is stored as soon as the target parses, before any validation; if
                    // the deviation text does not parse, DiffValue keeps its old value.
                    DiffValue = textValueDevi;
                }

                // 若已有設定檢查函式
                if (Validating != null)
                {
                    // The callback receives no arguments and is called before Value is assigned.
                    if (Validating())
                    {
                        isValidated = true;
                    }
                }
                // 利用上下限檢查
                else
                {
                    // Both bounds are inclusive: with limits 1 and 100, entries of 1 and 100 pass
                    // and 100.5 fails.
                    if (textValue >= LowLimit && textValue <= HighLimit)
                    {
                        isValidated = true;
                    }
                }
            }

            if (isValidated)
            {
                // Value changes only here, after validation, so a rejected entry leaves the
                // previous Value in place.
                Value = textValue;

                #region for DRADETO Setting Target Temp Checking
                // Localized template; the crossed bound is substituted for {xx} when that
                // placeholder is found.
                string strMsg = StringsManager.GetString("DRADETO_SetPoint_OutCalibratedRange_Msg");
                // For DRADETO units the warning fires below -40 °C or below ambient minus 66 °C, both
                // converted to the display unit and rounded to one place; e.g. at 25 °C ambient
                // the second bound is -41 °C.
                if (Controller.Entity.CtrlFeature.ControllerType == ControllerType.DRADETO
                     && (Value < Math.Round(TemperatureUnit.ConvertFromCelsius(-40f, Controller.Entity.TemperatureUnit), 1)
                    || Value < (Math.Round(TemperatureUnit.ConvertFromCelsius(Controller.Entity.Livedata.EnvironmentTemperatureForSetPoint - 26f - 40f, Controller.Entity.TemperatureUnit), 1))))
                {
                    // An exception while building the text falls back to the same "<bound unit"
                    // form as the branch without a placeholder.
                    try
                    {
                        // IndexOf > 0 needs the placeholder after position 0; a template that
                        // lacks it or starts with it takes the else branch.
                        if (strMsg.IndexOf("{xx}") > 0)
                        {
                            // The fixed -40 °C bound is checked first. For example, with 30 °C
                            // ambient, -38 °C passes that bound but is below -36 °C, so -36 is
                            // named.
                            if (Value < Math.Round(TemperatureUnit.ConvertFromCelsius(-40f, Controller.Entity.TemperatureUnit), 1))
                                strMsg = strMsg.Replace("{xx}", string.Format("{0}{1}", Math.Round(TemperatureUnit.ConvertFromCelsius(-40f, Controller.Entity.TemperatureUnit), 1), Controller.Entity.TemperatureUnit));
                            else
                                strMsg = strMsg.Replace("{xx}", string.Format("{0}{1}", Math.Round(TemperatureUnit.ConvertFromCelsius(Controller.Entity.Livedata.EnvironmentTemperatureForSetPoint - 26f - 40f, Controller.Entity.TemperatureUnit), 1), Controller.Entity.TemperatureUnit));
                        }
                        else
                        {
                            // Without a usable placeholder the message becomes "<" followed by
                            // DRADETOHost.RangeLow, converted to the display unit and rounded to
                            // one place.
                            strMsg = string.Format("<{0}{1}", Math.Round(TemperatureUnit.ConvertFromCelsius(DRADETOHost.RangeLow, Controller.Entity.TemperatureUnit), 1), Controller.Entity.TemperatureUnit);
                        }
                    }
                    catch
                    {
                        strMsg = string.Format("<{0}{1}", Math.Round(TemperatureUnit.ConvertFromCelsius(DRADETOHost.RangeLow, Controller.Entity.TemperatureUnit), 1), Controller.Entity.TemperatureUnit);
                    }
                    // The warning is informational: the value is still accepted and the dialog
                    // still closes with OK afterwards.
                    IMessageBox.Show(strMsg, StringsManager.GetString("DRADETO_SetPoint"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (Controller.Entity.CtrlFeature.ControllerType == ControllerType.Bath
                    && Value < Math.Round(TemperatureUnit.ConvertFromCelsius(Controller.Entity.Livedata.EnvironmentTemperatureForSetPoint + 10f, Controller.Entity.TemperatureUnit), 1))
                {
                    // Bath controllers warn below ambient plus 10 °C, in display units rounded to
                    // one place; for example, 22 °C ambient warns for any setpoint below 32 °C.
                    try
                    {
                        if (strMsg.IndexOf("{xx}") > 0)
                        {
                            strMsg = strMsg.Replace("{xx}", string.Format("{0}{1}", Math.Round(TemperatureUnit.ConvertFromCelsius(Controller.Entity.Livedata.EnvironmentTemperatureForSetPoint + 10f, Controller.Entity.TemperatureUnit), 1), Controller.Entity.TemperatureUnit));
                        }
                        else
                        {
                            // In this branch the fallback and the exception path report the same
                            // ambient-based bound as the substituted text.
                            strMsg = string.Format("<{0}{1}", Math.Round(TemperatureUnit.ConvertFromCelsius(Controller.Entity.Livedata.EnvironmentTemperatureForSetPoint + 10f, Controller.Entity.TemperatureUnit), 1), Controller.Entity.TemperatureUnit);
                        }
                    }
                    catch
                    {
                        strMsg = string.Format("<{0}{1}", Math.Round(TemperatureUnit.ConvertFromCelsius(Controller.Entity.Livedata.EnvironmentTemperatureForSetPoint + 10f, Controller.Entity.TemperatureUnit), 1), Controller.Entity.TemperatureUnit);
                    }
                    IMessageBox.Show(strMsg, StringsManager.GetString("DRADETO_SetPoint"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                #endregion

                // Reached for every validated entry, including after a warning, so the caller
                // reads the new Value once ShowDialog returns OK.
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                // A failed entry keeps the dialog open: an error sound plays, the target box is
                // marked in error, and its text is reselected for retyping.
                Sound.Error();
                this.textBox.SetError();
                this.textBox.TextSelected = true;
            }
        }

        private void textBox_Click(object sender, EventArgs e)
        {
            // transfer to Target Box: textBox
            this.textBoxDevi.Focused = false;
            this.textBoxDevi.TextSelected = false;

            // Removing both handlers before adding one leaves a single subscription, so repeated
            // taps never send a key to both boxes or twice to one box.
            this.numericKeyPad.OnPadKeyPressed -= new OnKeyboardClickEventHander(txtBoxDevi_OnPadKeyPressed);
            this.numericKeyPad.OnPadKeyPressed -= new OnKeyboardClickEventHander(txtBox_OnPadKeyPressed);
            this.numericKeyPad.OnPadKeyPressed += new OnKeyboardClickEventHander(txtBox_OnPadKeyPressed);
        }

        private void textBoxDevi_Click(object sender, EventArgs e)
        {
            // transfer to  Devi Box:  textBoxDevi
            this.textBox.Focused = false;
            this.textBox.TextSelected = false;

            // Mirror of textBox_Click: moves keypad input to the deviation box, again with one
            // handler left subscribed.
            this.numericKeyPad.OnPadKeyPressed -= new OnKeyboardClickEventHander(txtBox_OnPadKeyPressed);
            this.numericKeyPad.OnPadKeyPressed -= new OnKeyboardClickEventHander(txtBoxDevi_OnPadKeyPressed);
            this.numericKeyPad.OnPadKeyPressed += new OnKeyboardClickEventHander(txtBoxDevi_OnPadKeyPressed);
        }

        void txtBoxDevi_OnPadKeyPressed(string value, Keys key)
        {
            this.textBoxDevi.InputChar(value);
        }
        #endregion
    }
}
