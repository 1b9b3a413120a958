/*
 * Runs a HART loop-current screen. The constructor switches the channel's process item to PVAO so
 * the panels show live output, and on load every mode except Loop_Test pins the current through
 * the FixedCurrent parameter. An accepted keypad entry is written on a one-shot timer tick to
 * LoopCurrentZero, LoopCurrentGain or FixedCurrent, depending on the mode. The top button queues a
 * write of 0 to FixedCurrent, and its callback closes the form. Closing puts back the process item
 * that was active before the form opened.
 */
using System;
using System.Windows.Forms;

using DRADETO.Windows.Forms;
using DRADETO.UI.HART.Components;
using DRADETO.Resources;
using DRADETO.Core;
using DRADETO.Module.Electric;
using DRADETO.UI.Components;
using SelreFen.Conversion;
using SelreFen.OS.Async;

namespace DRADETO.UI.HART
{
    public class DAService : ucForm
    {
        #region UI
        /// <summary>
        /// Also releases the write timer created in the constructor, because that timer is not held
        /// in the components container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }


            if (disposing)
            {
                if (t !=null) {
                    t.Dispose();
                    t = null;
                }
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.numericKeyPad = new DRADETO.Windows.Forms.ucNumericKeyPad();
            this.textBox = new DRADETO.Windows.Forms.ucTextBox();
            this.btnFetch = new DRADETO.Windows.Forms.ucButton();
            this.ucPanel1 = new DRADETO.Windows.Forms.ucPanel();
            this.tmCurrent = new DRADETO.UI.HART.Components.ucTestModule();
            this.tmPV = new DRADETO.UI.HART.Components.ucHartPV();
            this.ucPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.RightButton;
            // 
            // numericKeyPad
            // 
            this.numericKeyPad.IsScientificNum = false;
            this.numericKeyPad.Location = new System.Drawing.Point(0, 217);
            this.numericKeyPad.Name = "numericKeyPad";
            this.numericKeyPad.Size = new System.Drawing.Size(540, 263);
            this.numericKeyPad.TabIndex = 14;
            // 
            // textBox
            // 
            this.textBox.InputIndex = -1;
            this.textBox.Location = new System.Drawing.Point(50, 160);
            this.textBox.MaxLength = 20;
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(238, 50);
            this.textBox.TabIndex = 15;
            // 
            // btnFetch
            // 
            this.btnFetch.Border = true;
            this.btnFetch.Font = new System.Drawing.Font("Lucida Sans Unicode", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.btnFetch.LocalizableTextKeyword = "DRADETO_HART_Fetch";
            this.btnFetch.Location = new System.Drawing.Point(295, 160);
            this.btnFetch.Name = "btnFetch";
            this.btnFetch.Size = new System.Drawing.Size(160, 50);
            this.btnFetch.TabIndex = 16;
            this.btnFetch.Text = "Fetch";
            this.btnFetch.TransParent = false;
            this.btnFetch.Tapped += new System.EventHandler(this.btnFetch_Click);
            // 
            // ucPanel1
            // 
            this.ucPanel1.AutoScroll = true;
            this.ucPanel1.Border = true;
            this.ucPanel1.Controls.Add(this.textBox);
            this.ucPanel1.Controls.Add(this.btnFetch);
            this.ucPanel1.Controls.Add(this.tmCurrent);
            this.ucPanel1.Controls.Add(this.numericKeyPad);
            this.ucPanel1.Controls.Add(this.tmPV);
            this.ucPanel1.Location = new System.Drawing.Point(0, 0);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(540, 480);
            this.ucPanel1.TransParent = true;
            // 
            // tmCurrent
            // 
            this.tmCurrent.DisplayUnit = null;
            this.tmCurrent.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.tmCurrent.Location = new System.Drawing.Point(270, 0);
            this.tmCurrent.Name = "tmCurrent";
            this.tmCurrent.Size = new System.Drawing.Size(270, 155);
            this.tmCurrent.TabIndex = 13;
            // 
            // tmPV
            // 
            this.tmPV.DataBits = 6;
            this.tmPV.Decimal = -1;
            this.tmPV.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.tmPV.Hart = null;
            this.tmPV.HartProcessName = null;
            this.tmPV.Location = new System.Drawing.Point(0, 0);
            this.tmPV.Name = "tmPV";
            this.tmPV.Size = new System.Drawing.Size(270, 155);
            this.tmPV.TabIndex = 12;
            // 
            // DAService
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.ucPanel1);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DAService";
            this.Text = "LoopTestForm";
            this.ucPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private ucToolBar toolBar;
        private ucTestModule tmCurrent;
        private ucHartPV tmPV;
        protected ucNumericKeyPad numericKeyPad;
        protected ucTextBox textBox;
        private ucButton btnFetch;
        private ucPanel ucPanel1;
        private Timer t;
        #endregion

        /// <summary>
        /// Mode of the screen: it picks the parameter t_Tick writes, decides whether OnLoad pins
        /// the current, and builds the title key.
        /// </summary>
        private DAType _DAType = DAType.Loop_Test;
        private Electricity _Electricity = Electricity.Entity;
        /// <summary>
        /// Process item that was active before the constructor switched to PVAO; OnClosing restores
        /// it.
        /// </summary>
        private HartProcessItem _LastProccessItem = HartProcessItem.PV;
        private ElectricalHartChannel hartChannel = null;
        /// <summary>
        /// Counts ExitDACallBack runs since the last top-button press; the failure prompt appears
        /// only from the third run on.
        /// </summary>
        private int callBackCount = 0;

        public DAService(DAType daType, ElectricalHartChannel channel) {
            InitializeComponent();

            _DAType = daType;
            hartChannel = channel;
            tmPV.HartChannel = hartChannel;

            this.SuspendLayout();
            this.toolBar.BottomButton.Image = ImagesManager.Send;
            this.toolBar.BottomButton.Tapped += new System.EventHandler(this.RightButton_Click);
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += new System.EventHandler(this.LeftButton_Click);

            // The PV panel reads the PVAO value from the device and shows it with 4 decimals.
            this.tmPV.Hart = channel.HART;
            this.tmPV.HartProcessName = "PVAO";
            this.tmPV.Decimal = 4;
            this.tmPV.DataBits = 6;

            // Saved before any switch, so the original item is kept even when the channel is
            // changed to PVAO below.
            _LastProccessItem = channel.ProccessItem;
            if (channel.ProccessItem != HartProcessItem.PVAO) {
                channel.SetProccessItem(HartProcessItem.PVAO, false);
            }
            tmCurrent.Channel = channel;
            tmCurrent.RegisterEvents();

            numericKeyPad.OnPadKeyPressed += new OnKeyboardClickEventHander(numericKeyPad_OnPadKeyPressed);
            numericKeyPad.OnPadEnter += new OnPadEnterEventHandler(numericKeyPad_OnPadEnter);
            ucPanel1.BackColor = ThemesManager.Theme.KeyPadBackColor;

            // One-shot timer: an accepted entry enables it, and t_Tick disables it first, so each
            // entry produces one write about 100 ms later.
            t = new Timer();
            t.Tick += new System.EventHandler(t_Tick);
            t.Interval = 100;

            this.ResumeLayout(false);
        }

        #region input

        private void numericKeyPad_OnPadKeyPressed(string value, Keys key)
        {
            textBox.InputChar(value);
        }
        #endregion

        protected override void OnLoad(EventArgs e)
        {
            // Every mode except Loop_Test first pins the output through FixedCurrent: DA_Zero
            // sends 4 and any other mode sends 20, as a big-endian float.
            if (_DAType != DAType.Loop_Test)
            {
                DRADETO.FieldBus.HARTDD.Parser.Common.Param param = DRADETO.FieldBus.HARTDD.Parser.Common.Param.Find(
                    hartChannel.HART.OnlineHartDDDevice.ParamList, "FixedCurrent");
                if (param != null && param.WriteCommand != null)
                {
                    byte[] currentData = null;
                    float current = 0;
                    if (_DAType == DAType.DA_Zero)
                        current = 4;
                    else
                        current = 20;
                    currentData = IBitConverter.GetBytes((float)current, true);
                    // 在线更改
                    DRADETO.FieldBus.HART.HartError err = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                        param.WriteCommand, currentData);
                    if (!err.IsNoError)
                    {
                        // A failed write is only reported; the form stays open.
                        IMessageBox.Show(err.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_HART_Param_Null"), StringsManager.GetString("DRADETO_HART"),
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            // The title key is built from the enum name, for example "DRADETO_HART_DA_Zero".
            toolBar.LocalizableTitleKeyword = string.Format("DRADETO_HART_{0}", _DAType);
        }

        /// <summary>
        /// Stops any pending write and the live PVAO read and puts back the process item that was
        /// active before the form opened. It does not call base.OnClosing, so Closing handlers are
        /// not raised from here.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            t.Enabled = false;
            ISplashingBox.CloseBox();
            // Empties the worker's A list, which is the list LeftButton_Click adds the exit call
            // to.
            AsyncHartWorker.Entity.ClearListA();
            if (hartChannel.ProccessItem != _LastProccessItem)
                hartChannel.SetProccessItem(_LastProccessItem, false);
        }

        public double Value
        {
            get
            {
                double val = double.NaN;
                // The result is the out value written by TextConverter.TryParse; an out argument
                // is always assigned by the callee, so the NaN seed is replaced whatever the parse
                // outcome.
                TextConverter.TryParse(textBox.Text, out val);
                return val;
            }
            set { textBox.Text = value.ToString(); }
        }

        public float ValueF
        {
            get
            {
                float val = float.NaN;
                TextConverter.TryParse(textBox.Text, out val);
                return val;
            }
            set { textBox.Text = value.ToString(); }
        }

        private void numericKeyPad_OnPadEnter(object sender, EventArgs e)
        {
            float val = this.ValueF;
            // Accepts 0 to 30 inclusive. For example, 12.5 passes, while 31 or a NaN gets an error
            // sound and a marked text box.
            if (!float.IsNaN(val) && val>=0 && val<=30)
            {
                // The keypad stays disabled until t_Tick finishes, so it cannot start a second
                // write meanwhile.
                this.numericKeyPad.Enabled = false;
                ISplashingBox.ShowBox(this, StringsManager.GetString("DRADETO_HART_Apply_Setting"),
                    StringsManager.GetString("DRADETO_HART"));
                // Deferring the write to the tick lets this handler return first, so the splash
                // box can be drawn before the send runs.
                t.Enabled = true;
            }
            else
            {
                Sound.Error();
                textBox.SetError();
            }
            // Applied on both the accepted and the rejected path.
            textBox.TextSelected = true;
        }

        private void t_Tick(object sender, EventArgs e)
        {
            // Disabled before anything else so the tick fires only once per accepted entry.
            t.Enabled = false;
            float val = this.ValueF;

            string sParam = string.Empty;
            // DA_Zero maps to LoopCurrentZero and DA_Gain to LoopCurrentGain; Loop_Test and any
            // other mode fall through to FixedCurrent.
            if (_DAType == DAType.DA_Zero)
            {
                sParam = "LoopCurrentZero";
            }
            else if (_DAType == DAType.DA_Gain)
            {
                sParam = "LoopCurrentGain";
            }
            else
            {
                sParam = "FixedCurrent";
            }
            DRADETO.FieldBus.HARTDD.Parser.Common.Param param = DRADETO.FieldBus.HARTDD.Parser.Common.Param.Find(hartChannel.HART.OnlineHartDDDevice.ParamList, sParam);
            if (param != null && param.WriteCommand != null)
            {
                byte[] valData = null;
                // Sends the entered value as a big-endian float (HART order), for example 12.5 mA.
                valData = IBitConverter.GetBytes((float)val, true);
                // 在线更改
                DRADETO.FieldBus.HART.HartError err = hartChannel.HART.OnlineHartDDDevice.SendCommand(param.WriteCommand, valData);
                if (!err.IsNoError)
                {
                    // Turns the error into the device description's response code for this write
                    // command.
                    DRADETO.FieldBus.HARTDD.Parser.Common.ResponseCode responseCode = hartChannel.HART.OnlineHartDDDevice.GetResponseCode(err, param.WriteCommand);
                    // Builds the localized key from the code's description, DRADETO_HART_Error_
                    // plus the description; an empty lookup falls back to the raw description
                    // below.
                    string sResponseCode = StringsManager.GetString("DRADETO_HART_Error_" + responseCode.Description);
                    ISplashingBox.CloseBox();
                    // Warning-class codes are shown with the Information icon, and every other
                    // class with the Warning icon.
                    IMessageBox.Show(string.IsNullOrEmpty(sResponseCode) ? responseCode.Description : sResponseCode, StringsManager.GetString("DRADETO_HART"),
                        MessageBoxButtons.OK,
                        responseCode.CodeType == DRADETO.FieldBus.HARTDD.Parser.Common.ResponseCodeClass.Warning ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
                }
            }
            else
            {
                ISplashingBox.CloseBox();
                IMessageBox.Show(StringsManager.GetString("DRADETO_HART_Param_Null"), StringsManager.GetString("DRADETO_HART"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // Runs on every path, including success, which shows no message, and then re-enables
            // the keypad.
            ISplashingBox.CloseBox();
            this.numericKeyPad.Enabled = true;
        }

        private void btnFetch_Click(object sender, EventArgs e)
        {
            if (this.tmCurrent.Channel != null) {
                this.textBox.Text = this.tmCurrent.Channel.PVText;
                // Places the input index on the last character; for example, "12.345" has length
                // 6, so the index becomes 5.
                this.textBox.InputIndex = this.tmCurrent.Channel.PVText.Length - 1;
            }
        }

        private void RightButton_Click(object sender, EventArgs e)
        {
            // The bottom toolbar button goes through the same range check and write as the
            // keypad's Enter.
            this.numericKeyPad_OnPadEnter(sender, e);
        }

        private void LeftButton_Click(object sender, EventArgs e)
        {
            ISplashingBox.CloseBox();
            ISplashingBox.ShowBox(this, StringsManager.GetString("DRADETO_HART_DA_Exit"),
                StringsManager.GetString("DRADETO_HART"));
            // Pumps pending messages so the exit splash is painted before the lookup and queuing
            // run on the UI thread.
            Application.DoEvents();
            DRADETO.FieldBus.HARTDD.Parser.Common.Param param = DRADETO.FieldBus.HARTDD.Parser.Common.Param.Find(hartChannel.HART.OnlineHartDDDevice.ParamList, "FixedCurrent");
            if (param != null && param.WriteCommand != null)
            {
                callBackCount = 0;

                // ExitDACallBack receives this call and reads the parameter back from call.Param.
                XAsyncCall call = new XAsyncCall(param, new XAsyncCallBack(ExitDACallBack), 1, 3, null);
                // The call is queued only on HART4 channels. On any other channel nothing is sent
                // and the form is closed with Cancel.
                if (hartChannel.ChannelCode == ElectricalChannelCode.HART4)
                {
                    AsyncHartWorker.Entity.AddA(call);
                }
                else
                {
                    this.DialogResult = DialogResult.Cancel;
                }
            }
            else
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_HART_Param_Null"), StringsManager.GetString("DRADETO_HART"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Writes 0 to FixedCurrent for the queued exit call. It marshals onto the UI thread to set
        /// DialogResult, which closes a modally shown form.
        /// </summary>
        public void ExitDACallBack(XAsyncCall call, out XAsyncCallResult callResult) {
            callBackCount++;
            DRADETO.FieldBus.HARTDD.Parser.Common.Param param = (DRADETO.FieldBus.HARTDD.Parser.Common.Param)call.Param;
            // Stays Unknown unless the write succeeds.
            callResult = XAsyncCallResult.Unknown;
            // Any exception is swallowed, leaving callResult as it was last set.
            try
            {
                byte[] currentData = null;
                float current = 0;
                currentData = IBitConverter.GetBytes((float)current, true);
                DRADETO.FieldBus.HART.HartError err = hartChannel.HART.OnlineHartDDDevice.SendCommand(
                        param.WriteCommand, currentData);
                if (err.IsNoError)
                {
                    callResult = XAsyncCallResult.Succeeded;
                    // Success closes the form with OK.
                    SelreFen.OS.UIHelper.UIThread(this, delegate
                    {
                        this.DialogResult = DialogResult.OK;
                    });
                }
                else
                {
                    // On the third or any later failing run, the user is asked whether to leave
                    // anyway.
                    if (callBackCount >= 3)
                    {
                        SelreFen.OS.UIHelper.UIThread(this, delegate
                        {
                            ISplashingBox.CloseBox();
                            if (IMessageBox.Show(StringsManager.GetString("DRADETO_HART_DA_ExitFailed"), StringsManager.GetString("DRADETO_HART"),
                                MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                            {
                                // Yes closes the form with Cancel; No leaves it open with the
                                // splash box already closed.
                                this.DialogResult = DialogResult.Cancel;
                            }
                        });

                    }
                }
            }
            catch { }
        }
    }
}
