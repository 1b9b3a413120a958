/*
 * Runs one sensor trim step for a HART channel: the user types a reference value, and the form
 * writes it to the device's trim parameter. The constructor binds the channel to the PV display,
 * stores the trim type and hooks the keypad and the toolbar send button. OnLoad works out the
 * target value and its limits from the HART range and, for temperature units, can show a button
 * that drives the controller to that target. Pressing enter on the keypad, or the send button,
 * checks the entry, shows a splash box and starts a one-shot timer. The timer callback picks the
 * DD parameter and sends ResetPVBias when the device defines it, then hands the write back to the
 * UI thread. OnClosing returns the controller to measuring and removes the event handlers.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Threading;

using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Resources;
using DRADETO.Core;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Core.Module;
using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HARTDD.Parser.Common;
using SelreFen.Application.Core;

namespace DRADETO.UI.HART
{
    public class SensorTrimService : ucForm
    {
        private ucToolBar toolBar;
        private System.ComponentModel.IContainer components = null;
        protected ucNumericKeyPad numericKeyPad;
        private bool _EntryFlag = false;
        private Electricity _Electricity = Electricity.Entity;
        private Controller _Controller = Controller.Entity;
        /// <summary>
        /// The constructor always overwrites this default with the trim type it is given.
        /// </summary>
        private TrimType _TrimType = TrimType.Low_Trim;
        protected ucTextBox textBox;
        private ucButton btnFetch;

        private Unit _pvUnit = null;
        /// <summary>
        /// True when the controller unit equals the channel's PV unit, so HART range values can be
        /// used without Unit.Convert.
        /// </summary>
        private bool _HartUnitAvailable = false;
        /// <summary>
        /// Target value in the controller unit, set in OnLoad or from the set-point dialog;
        /// single-point trims subtract it from the entered value.
        /// </summary>
        private double _targetValue = 0d;
        /// <summary>
        /// Clamped target bounds in the controller unit, filled in OnLoad only for trims other than
        /// Single_Trim; they stay 0 until then.
        /// </summary>
        private float _TargetValueLower;
        private float _TargetValueUpper;
        private ElectricalHartChannel hartChannel = null;

        private Components.ucTestModule tmCurrent;
        private Components.ucHartPV tmPV;

        private ucPanel ucPanel1;
        public ucLabel refLabel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 540-wide panel on the left with the PV and current modules on top, the
        /// reference label, the entry box and the Fetch button in the middle and the keypad below;
        /// the toolbar is docked to the right at x=540.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.numericKeyPad = new DRADETO.Windows.Forms.ucNumericKeyPad();
            this.btnFetch = new DRADETO.Windows.Forms.ucButton();
            this.textBox = new DRADETO.Windows.Forms.ucTextBox();
            this.ucPanel1 = new DRADETO.Windows.Forms.ucPanel();
            this.tmCurrent = new DRADETO.UI.HART.Components.ucTestModule();
            this.tmPV = new DRADETO.UI.HART.Components.ucHartPV();
            this.refLabel = new ucLabel();
            this.ucPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            // toolBar
            //
            this.toolBar.AutoScroll = true;
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.LocalizableTitleKeyword = "DRADETO_HART_Sensor_Trim";
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.LeftRight;
            //
            // numericKeyPad
            //
            this.numericKeyPad.IsScientificNum = false;
            this.numericKeyPad.Location = new System.Drawing.Point(0, 217);
            this.numericKeyPad.Name = "numericKeyPad";
            this.numericKeyPad.Size = new System.Drawing.Size(540, 263);
            this.numericKeyPad.TabIndex = 18;
            //
            // btnFetch
            //
            this.btnFetch.Border = true;
            this.btnFetch.Font = new System.Drawing.Font("Lucida Sans Unicode", 15F);
            this.btnFetch.LocalizableTextKeyword = "DRADETO_HART_Fetch";
            this.btnFetch.Location = new System.Drawing.Point(400, 160);
            this.btnFetch.Name = "btnFetch";
            this.btnFetch.Size = new System.Drawing.Size(135, 50);
            this.btnFetch.Text = "Fetch";
            this.btnFetch.TransParent = false;
            this.btnFetch.TabIndex = 20;
            this.btnFetch.Tapped += new System.EventHandler(this.btnFetch_Click);
            //
            // textBox
            //
            this.textBox.InputIndex = -1;
            this.textBox.Location = new System.Drawing.Point(150, 160);
            this.textBox.MaxLength = 20;
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(238, 50);
            this.textBox.TabIndex = 19;
            //
            // ucPanel1
            //
            this.ucPanel1.AutoScroll = true;
            this.ucPanel1.Controls.Add(this.tmCurrent);
            this.ucPanel1.Controls.Add(this.tmPV);
            this.ucPanel1.Controls.Add(this.textBox);
            this.ucPanel1.Controls.Add(this.btnFetch);
            this.ucPanel1.Controls.Add(this.numericKeyPad);
            this.ucPanel1.Location = new System.Drawing.Point(0, 0);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(540, 480);
            this.ucPanel1.TransParent = true;
            //
            // tmcurrent
            //
            this.tmCurrent.DisplayUnit = null;
            this.tmCurrent.Location = new System.Drawing.Point(270, 0);
            this.tmCurrent.Name = "tmCurrent";
            this.tmCurrent.Size = new System.Drawing.Size(270, 155);
            this.tmCurrent.TabIndex = 22;
            //
            // tmPV
            //
            this.tmPV.DataBits = 6;
            this.tmPV.Decimal = -1;
            this.tmPV.Hart = null;
            this.tmPV.HartProcessName = null;
            this.tmPV.Location = new System.Drawing.Point(0, 0);
            this.tmPV.Name = "tmPV";
            this.tmPV.Size = new System.Drawing.Size(270, 155);
            this.tmPV.TabIndex = 21;
            //
            // refLabel
            //
            this.refLabel.Location = new System.Drawing.Point(5, 160);
            this.refLabel.Name = "refLabel";
            this.refLabel.Size = new System.Drawing.Size(135, 50);
            this.refLabel.TabIndex = 7;
            this.refLabel.LocalizableTextKeyword = "DRADETO_Calibration_StandardValue";
            this.refLabel.TextImageRelationStyle = TextImageRelationStyle.ImageBesideATextVCenter;
            //
            // SensorTrim
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.refLabel);
            this.Controls.Add(this.ucPanel1);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SensorTrimService";
            this.Text = "SensorTrim";
            this.ucPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The channel must not be null, because its HART object and PV unit are read here straight
        /// away.
        /// </summary>
        public SensorTrimService(TrimType type, ElectricalHartChannel channel)
        {
            InitializeComponent();
            refLabel.Font = new System.Drawing.Font("Lucida Sans Unicode", 15F);
            hartChannel = channel;

            _TrimType = type;

            this.tmPV.HartChannel = channel;
            this.tmPV.Hart = channel.HART;
            this.tmPV.HartProcessName = "PV";
            // OnLoad replaces these 4 decimals with the channel's PvDecimal.
            this.tmPV.Decimal = 4;
            this.tmPV.DataBits = 6;

            this.tmCurrent.Channel = channel;
            tmCurrent.RegisterEvents();
            // The current module is given the channel and its events are registered, but it stays
            // hidden, as does the Fetch button.
            this.tmCurrent.Visible = false;
            this.btnFetch.Visible = false;

            tmPV.SwitchSize(true);
            this.Refresh();

            _pvUnit = hartChannel.PVUnit;
            if (_Controller.Unit == _pvUnit)
                _HartUnitAvailable = true;

            SuspendLayout();
            toolBar.BottomButton.Image = DRADETO.Resources.ImagesManager.Send;
            // The title key is built from the enum name; for example, TrimType.High_Trim gives
            // "DRADETO_HART_High_Trim".
            toolBar.LocalizableTitleKeyword = string.Format("DRADETO_HART_{0}", _TrimType);
            toolBar.BottomButton.Tapped += new EventHandler(RightButton_Click);
            numericKeyPad.OnPadKeyPressed += new OnKeyboardClickEventHander(numericKeyPad_OnPadKeyPressed);
            numericKeyPad.OnPadEnter += new OnPadEnterEventHandler(numericKeyPad_OnPadEnter);
            ucPanel1.BackColor = ThemesManager.Theme.KeyPadBackColor;
            ResumeLayout(false);
        }

        private void numericKeyPad_OnPadKeyPressed(string value, Keys key)
        {
            textBox.InputChar(value);
        }
        /// <summary>
        /// Created in OnLoad with an infinite due time, so it does nothing until
        /// numericKeyPad_OnPadEnter arms it.
        /// </summary>
        private System.Threading.Timer timer = null;

        protected override void OnLoad(EventArgs e)
        {
            double pvLower, pvUpper, targetLower, targetUpper;
            try
            {
                // Both times are -1, so the timer is created stopped and the callback only runs
                // after Change.
                timer = new System.Threading.Timer(OnPadEnter, null, -1, -1);

                Unit hartUnit = null;
                tmPV.Decimal = hartChannel.PvDecimal;
                hartChannel.GetHartRange(out pvLower, out pvUpper, out targetLower, out targetUpper, out hartUnit);
                // With a PV range of 0 and 100 the button reads "HART-" plus the localized PV
                // string, then "(0 ~ 100)".
                this.tmPV.btnRange.Text = string.Format("HART-{2}({0} ~ {1})", pvLower, pvUpper, StringsManager.GetString("PV"));

                if (_TrimType == TrimType.Single_Trim)
                {
                    // For a single trim the target is the current PV raised to at least LRV; for
                    // example, PV 12.3 and LRV 0 give 12.3.
                    _targetValue = Math.Max(Controller.Entity.PV, Controller.Entity.LRV);
                }
                else
                {
                    if (_TrimType == TrimType.Low_Trim)
                        _targetValue = pvLower;
                    else
                        _targetValue = pvUpper;
                    // The range came in the HART unit, so the target is converted to the
                    // controller unit unless the two units match.
                    if (!_HartUnitAvailable)
                        _targetValue = Unit.Convert(_targetValue, hartUnit, _Controller.Unit);
                }

                if (_TrimType != TrimType.Single_Trim)
                {
                    if (!_HartUnitAvailable)
                    {
                        // Each bound is the tighter of the controller's unlimited set-point bound
                        // and the converted HART bound; for example, a limit of -50 and a HART
                        // lower bound of -200 give -50.
                        _TargetValueLower = (float)Math.Max(_Controller.SetpointLowerNoLimit, Unit.Convert(targetLower, hartUnit, _Controller.Unit));

                        _TargetValueUpper = (float)Math.Min(_Controller.SetpointUpperNoLimit, Unit.Convert(targetUpper, hartUnit, _Controller.Unit));
                    }
                    else
                    {
                        _TargetValueLower = (float)Math.Max(_Controller.SetpointLowerNoLimit, targetLower);

                        _TargetValueUpper = (float)Math.Min(_Controller.SetpointUpperNoLimit, targetUpper);
                    }

                    this.tmPV.lblTargetValue.Text = SelreFen.Conversion.TextConverter.Format(_targetValue, _Controller.Decimals);
                    this.tmPV.lblTargetValue.Visible = true;

                    if (_Controller != null &&
                        hartChannel.Unit is TemperatureUnit)
                    {
                        // The control button appears only when the target lies within LRV..URV;
                        // with LRV 0 and URV 100, a target of 150 leaves it hidden.
                        if (_targetValue <= Controller.Entity.URV &&
                            _targetValue >= Controller.Entity.LRV)
                        {
                            this.tmPV.btnControl.Tapped += new EventHandler(btnControl_Click);
                            Controller.Entity.OnControllingStatusChanged += new OnControllingStatusChangedEventHandler(Entity_OnControllingStatusChanged);
                            this.tmPV.btnControl.Visible = true;
                            if (_TrimType == TrimType.SinglePoint_Sensor01 || _TrimType == TrimType.SinglePoint_Sensor02)
                            {
                                this.tmPV.lblTargetValue.Tapped += new EventHandler(lblTargetValue_Click);
                            }
                        }
                    }
                }
                // This handler is attached for every trim type, and OnClosing removes it.
                _Controller.OnControllingStatusChanged += new OnControllingStatusChangedEventHandler(_Controller_OnControllingStatusChanged);
            }
            catch
            { }
        }

        /// <summary>
        /// Lets the user choose a new target within the controller's set-point limits, shows it on
        /// the PV module and asks the controller to move to it; an error sound plays if the
        /// controller refuses.
        /// </summary>
        void lblTargetValue_Click(object sender, EventArgs e)
        {
            using (NumericBox nb = new NumericBox())
            {
                nb.Title = StringsManager.GetString("DRADETO_SetPoint");
                nb.Decimals = _Controller.Decimals;
                // The limits are rounded to the controller's decimals, so the message shows the
                // same bounds the box enforces.
                nb.LowLimit = Math.Round(Controller.Entity.SetpointLower, Controller.Entity.Decimals);
                nb.HighLimit = Math.Round(Controller.Entity.SetpointUpper, Controller.Entity.Decimals);
                nb.Message = string.Format("({0} ~ {1}) {2}", SelreFen.Conversion.TextConverter.Format(nb.LowLimit, Controller.Entity.Decimals), SelreFen.Conversion.TextConverter.Format(nb.HighLimit, Controller.Entity.Decimals), Controller.Entity.UnitName);
                if (nb.ShowDialog() == DialogResult.OK)
                {
                    _targetValue = nb.ValueF;
                    this.tmPV.lblTargetValue.Text = SelreFen.Conversion.TextConverter.Format(_targetValue, _Controller.Decimals);
                    if (!Controller.Entity.SetTargetValue(_targetValue))
                        DRADETO.Core.Sound.Error();
                }
            }
        }

        /// <summary>
        /// Fires off the UI thread, so the image change is marshalled; ControlStatus.None shows the
        /// Start image and any other status shows Stop.
        /// </summary>
        void Entity_OnControllingStatusChanged(Controller sender, ControlStatus status)
        {
            SelreFen.OS.UIHelper.UIThread(this, delegate
            {
                tmPV.btnControl.Image = status == ControlStatus.None ? DRADETO.Resources.ImagesManager.Start : DRADETO.Resources.ImagesManager.Stop;

            });
        }

        public double TargetValue { get { return _targetValue; } set { _targetValue = value; } }

        /// <summary>
        /// Toggles control: while controlling it switches the controller back to measuring,
        /// otherwise it starts control toward TargetValue.
        /// </summary>
        void btnControl_Click(object sender, EventArgs e)
        {
            if (Controller.Entity.IsControlling)
            {
                Controller.Entity.SetMeasure();
            }
            else
            {
                if (!_Controller.SetTargetValue(TargetValue))
                    DRADETO.Core.Sound.Error();
            }
        }

        /// <summary>
        /// Closes any open splash box first, then puts the controller back into measure mode (with
        /// an error sound if that fails) and removes both status handlers.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            ISplashingBox.CloseBox();

            if (_Controller != null)
            {
                if (!_Controller.SetMeasure())
                {
                    Sound.Error();
                }
                _Controller.OnControllingStatusChanged -= new OnControllingStatusChangedEventHandler(_Controller_OnControllingStatusChanged);
                Controller.Entity.OnControllingStatusChanged -= new OnControllingStatusChangedEventHandler(Entity_OnControllingStatusChanged);
            }
        }


        /// <summary>
        /// Limits are the OnLoad bounds converted from the controller unit into the PV unit; the
        /// entered number is cast to float and passed to the controller as the new target.
        /// </summary>
        private void tmTemperature_Click(object sender, EventArgs e)
        {
            NumericBox nb = new NumericBox();
            nb.Value = 0;
            nb.LowLimit = Unit.Convert(_TargetValueLower, _Controller.Unit, _pvUnit);
            nb.HighLimit = Unit.Convert(_TargetValueUpper, _Controller.Unit, _pvUnit);
            int digits = _Controller.Decimals;
            nb.Decimals = digits;
            nb.Title = string.Format("{0}", StringsManager.GetString("DRADETO_Setpoint"));
            nb.Message = string.Format("({0} ~ {1}) {2}", SelreFen.Conversion.TextConverter.Format(nb.LowLimit, digits), SelreFen.Conversion.TextConverter.Format(nb.HighLimit, digits), _pvUnit.Name);
            if (nb.ShowDialog() == DialogResult.OK)
            {
                float aa = (float)nb.Value;
                if (_Controller != null &&
                    !_Controller.SetTargetValue(aa))
                {
                    Sound.Error();
                }
            }
            nb.Dispose();
        }

        /// <summary>
        /// Copies the controller's PV text into the entry box and sets the input index to the last
        /// character.
        /// </summary>
        private void btnFetch_Click(object sender, EventArgs e)
        {
            if (_Controller != null)
            {
                textBox.Text = _Controller.PVText;
                textBox.InputIndex = _Controller.PVText.Length - 1;
            }
        }

        /// <summary>
        /// The toolbar's send button takes the same path as pressing enter on the keypad.
        /// </summary>
        private void RightButton_Click(object sender, EventArgs e)
        {
            numericKeyPad_OnPadEnter(sender, e);
        }

        void _Controller_OnControllingStatusChanged(Controller sender, ControlStatus status)
        {
            SelreFen.OS.UIHelper.UIThreadSafe(this, delegate
            {
            });
        }

        #region Value
        public double Value
        {
            get
            {
                double rv = double.NaN;
                SelreFen.Conversion.TextConverter.TryParse(textBox.Text, out rv);
                return rv;
            }
            set
            {
                textBox.Text = value.ToString();
            }
        }

        public float ValueF
        {
            get
            {
                float rv = float.NaN;
                SelreFen.Conversion.TextConverter.TryParse(textBox.Text, out rv);
                return rv;
            }
            set
            {
                textBox.Text = value.ToString();
            }
        }        
        #endregion

        /// <summary>
        /// An entry that parses disables the keypad until WriteTrimPoint re-enables it, so a second
        /// write cannot start while one is pending. DoEvents lets the splash box paint before the
        /// timer fires once, at once, on a thread-pool thread.
        /// </summary>
        void numericKeyPad_OnPadEnter(object sender, EventArgs e)
        {
            if (!float.IsNaN(ValueF))
            {
                this.numericKeyPad.Enabled = false;
                ISplashingBox.ShowBox(this, StringsManager.GetString("DRADETO_HART_Apply_Setting"), StringsManager.GetString("DRADETO_HART"));
                Application.DoEvents();

                timer.Change(0, -1);
            }
            else
            {
                DRADETO.Core.Sound.Error();
                textBox.SetError();
            }

            // Selecting the text on either path means the next key press replaces the whole entry.
            textBox.TextSelected = true;
        }

        /// <summary>
        /// Timer callback: maps the trim type to the DD parameter name, with sensor-specific names
        /// for temperature devices and Low/High/Single names for others; any other trim type on a
        /// non-temperature device gets "SingleTrimPoint".
        /// </summary>
        private void OnPadEnter(object state)
        {
            float value = ValueF;
            string paramName = string.Empty;

            if (hartChannel.HART.OnlineHartDDDevice.IsTemperatureHart)
                switch (_TrimType)
                {
                    case TrimType.High_Trim:
                        paramName = "HighTrimSensor01Point";
                        break;
                    case TrimType.Low_Trim:
                        paramName = "LowTrimSensor01Point";
                        break;
                    case TrimType.High_Sensor02Trim:
                        paramName = "HighTrimSensor02Point";
                        break;
                    case TrimType.Low_Sensor02Trim:
                        paramName = "LowTrimSensor02Point";
                        break;
                    case TrimType.SinglePoint_Sensor01:
                        paramName = "SingleTrimSensor01Point";
                        // A single-point trim writes the offset from the target; for example, an
                        // entry of 100.25 with a target of 100 writes 0.25.
                        value = value - (float)_targetValue;
                        break;
                    case TrimType.SinglePoint_Sensor02:
                        paramName = "SingleTrimSensor02Point";
                        value = value - (float)_targetValue;
                        break;
                }
            else
            {
                if (_TrimType == TrimType.Low_Trim)
                    paramName = "LowTrimPoint";
                else if (_TrimType == TrimType.High_Trim)
                    paramName = "HighTrimPoint";
                else
                    paramName = "SingleTrimPoint";
            }

            // ResetPVBias is sent with no request data before the trim write, and only when the
            // device's DD defines that command.
            var ddCmd = hartChannel.HART.OnlineHartDDDevice.FindCommand("ResetPVBias");
            if (ddCmd != null)
                hartChannel.HART.OnlineHartDDDevice.SendCommand((byte)ddCmd.Number, (byte[])null);

            // The parameter write and its message boxes run on the UI thread.
            SelreFen.OS.UIHelper.UIThread(this, delegate
            {
                WriteTrimPoint(paramName, value);
            });
        }

        /// <summary>
        /// Clones the device parameter so the device's parameter list itself is not changed, sets
        /// the value on the clone and sends its write command. If the parameter or its write
        /// command is missing, an information box is shown. If the value cannot be set, nothing is
        /// sent and no message appears.
        /// </summary>
        private void WriteTrimPoint(string paramName, float value)
        {
            Param trimParam = Param.Find(hartChannel.HART.OnlineHartDDDevice.ParamList, paramName);
            if (trimParam != null && trimParam.WriteCommand != null)
            {
                Param writeParam = trimParam.Clone();
                // PropertyParam takes the value as an object; other parameters take its big-endian
                // bytes at offset 0; a return of -1 means the value was rejected.
                bool valueSet = writeParam is PropertyParam
                    ? writeParam.SetValue((object)value) != -1
                    : writeParam.SetValue(writeParam.ToBigEndianBytes((object)value), 0) != -1;
                if (valueSet)
                {
                    HartError error = hartChannel.HART.OnlineHartDDDevice.SendCommand(writeParam.WriteCommand, writeParam.WriteCommand.GetRequestData());
                    if (!error.IsNoError)
                    {
                        ResponseCode code = hartChannel.HART.OnlineHartDDDevice.GetResponseCode(error, trimParam.WriteCommand);
                        // The localized text is looked up by response description, and the raw
                        // description is used when the lookup returns nothing; warning-class codes
                        // get the Information icon.
                        string message = StringsManager.GetString("DRADETO_HART_Error_" + code.Description);
                        ISplashingBox.CloseBox();
                        IMessageBox.Show(string.IsNullOrEmpty(message) ? code.Description : message, StringsManager.GetString("DRADETO_HART"), MessageBoxButtons.OK,
                            code.CodeType == ResponseCodeClass.Warning ? MessageBoxIcon.Information : MessageBoxIcon.Exclamation);
                    }
                }
            }
            else
            {
                ISplashingBox.CloseBox();
                IMessageBox.Show(StringsManager.GetString("DRADETO_HART_Param_Null"), StringsManager.GetString("DRADETO_HART"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // Runs on every path, closing the splash box and re-enabling the keypad that
            // numericKeyPad_OnPadEnter disabled.
            ISplashingBox.CloseBox();
            this.numericKeyPad.Enabled = true;
        }

        #region Validation
        private bool IsAValidUnit(Unit unit, ElectricalChannel channel)
        {
            // Uses the larger magnitude of URV and LRV; for example, LRV -200 and URV 50 give 200.
            double max = Math.Abs(channel.URV) > Math.Abs(channel.LRV) ? Math.Abs(channel.URV) : Math.Abs(channel.LRV);
            return IsAValidUnit(unit, channel.Unit, max, channel.Digits);
        }

        private bool IsAValidUnit(Unit value, Unit refUnit, double refMaximum, int refDigits)
        {
            // The channel's largest magnitude is converted into the candidate unit and must show
            // usefully within the channel's digit count.
            double v = Unit.Convert(refMaximum, refUnit, value);

            // The value must be at least 0.1^(digits-1); with 3 digits that is 0.01, so 0.005
            // fails.
            if (v < Math.Pow(0.1, refDigits - 1))
                return false;

            // The integer part, counted by TextConverter.Integerbits, may not have more digits
            // than refDigits.
            int bits = SelreFen.Conversion.TextConverter.Integerbits((long)v);
            if (bits > refDigits) return false;

            return true;
        }

        /// <summary>
        /// A target must satisfy both the OnLoad bounds and the controller's set-point limits;
        /// bounds of -50..150 with set points of 0..120 accept only 0..120. A null controller
        /// rejects every value.
        /// </summary>
        private bool IsAValidTargetValue(double targetValue)
        {
            if (_Controller == null)
                return false;

            return (targetValue >= _TargetValueLower &&
                   targetValue <= _TargetValueUpper &&
                   targetValue >= _Controller.SetpointLower &&
                   targetValue <= _Controller.SetpointUpper);
        }
        #endregion
    }
}
