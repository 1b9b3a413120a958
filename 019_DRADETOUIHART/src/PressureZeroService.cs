/*
 * Shows a HART channel's primary variable on a full-screen form and lets the user send the
 * device's pressure-zero write command. The constructor binds the PV display to the channel,
 * OnLoad fills in the range caption and target label, and the button handler looks up the device
 * parameter, sends its write command and reports any error in a message box.
 */
using System;
using System.ComponentModel;
using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HARTDD.Parser.Common;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.UI.HART.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace DRADETO.UI.HART
{
    public class PressureZeroService : ucForm
    {
        private float _TargetValueLower = 0;
        private float _TargetValueUpper = 0;
        private ucToolBar toolBar;
        private ucButton btnFetch;
        private bool _EntryFlag = false;
        private Electricity _Electricity = Electricity.Entity;
        private Unit _pvUnit = null;
        private bool _HartUnitAvailable = false;
        private ucPanel ucPanel1;

        public double TargetValue {
            get {
                return this.targetValue;
            }
            set {
                this.targetValue = value;
            }
        }
        private double targetValue = 0;
        private ucHartPV tmPV;
        private Module.Electric.ElectricalHartChannel hartChannel = null;
        /// <summary>
        /// The channel must not be null, since its HART object is read here. InitializeComponent
        /// has to run first because it creates tmPV.
        /// </summary>
        public PressureZeroService(Module.Electric.ElectricalHartChannel channel)
        {
            InitializeComponent();

            this.hartChannel = channel;
            this.tmPV.HartChannel = channel;
            this.tmPV.Hart = channel.HART;
            this.tmPV.HartProcessName = "PV";
            this.tmPV.Decimal = 4;
            this.tmPV.DataBits = 6;
            tmPV.SwitchSize(true);
            this.Refresh();
            // The unit is captured once here and is not refreshed on later loads.
            this._pvUnit = this.hartChannel.PVUnit;
            this.SuspendLayout();
            this.ucPanel1.BackColor = Resources.ThemesManager.Theme.KeyPadBackColor;
            this.ResumeLayout(false);
        }

        protected override void OnLoad(EventArgs e)
        {
            // Any exception is swallowed, so the form still opens with whatever was set before the
            // failure.
            try {
                Unit unit = null;
                // Replaces the fixed 4 decimals set in the constructor with the channel's own PV
                // precision.
                this.tmPV.Decimal = this.hartChannel.PvDecimal;
                double min, max, decimals, step;
                this.hartChannel.GetHartRange(out min, out max, out decimals, out step, out unit);
                // With min 0 and max 10 this reads "HART-" plus the localized PV word, then "(0 ~
                // 10)".
                this.tmPV.btnRange.Text = string.Format("HART-{2}({0} ~ {1})", min, max, StringsManager.GetString("PV"));
                this.targetValue = 0;
                // The target label uses the controller-wide decimal count, not the PV precision.
                this.tmPV.lblTargetValue.Text = TextConverter.Format(this.targetValue, Controller.Entity.Decimals);
                this.tmPV.lblTargetValue.Visible = true;
            } catch {
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            ISplashingBox.CloseBox();
        }

        private void btnFetch_Click(object sender, EventArgs e)
        {   
            // The parameter is found by name on the online device description. If it is absent, an
            // information box is shown and nothing is sent.
            Param param = this.hartChannel.HART.OnlineHartDDDevice.FindParam("PressureZero");
            if (param ==null)
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_HART_Param_Null"),StringsManager.GetString("DRADETO_HART"),System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
            // The request payload comes from the parameter's own write command.
            HartError error = this.hartChannel.HART.OnlineHartDDDevice.SendCommand(param.WriteCommand, param.WriteCommand.GetRequestData());
            if (!error.IsNoError) {
                ResponseCode responseCode = this.hartChannel.HART.OnlineHartDDDevice.GetResponseCode(error, param.WriteCommand);
                // The localization key is built from the response description. When it has no
                // entry, the raw description is shown instead.
                string str = StringsManager.GetString("DRADETO_HART_Error_" + responseCode.Description);
                // Field-class responses get an information icon; every other class gets a warning
                // icon.
                IMessageBox.Show(string.IsNullOrEmpty(str) ? responseCode.Description : str, StringsManager.GetString("HPC_HART"), System.Windows.Forms.MessageBoxButtons.OK, (responseCode.CodeType == ResponseCodeClass.FIELD) ? System.Windows.Forms.MessageBoxIcon.Information : System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        #region Components Designer generated code
        private IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The null Hart and -1 Decimal set on tmPV here are replaced in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnFetch = new DRADETO.Windows.Forms.ucButton();
            this.ucPanel1 = new DRADETO.Windows.Forms.ucPanel();
            this.tmPV = new DRADETO.UI.HART.Components.ucHartPV();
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
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // btnFetch
            // 
            this.btnFetch.Border = true;
            this.btnFetch.Font = new System.Drawing.Font("Lucida Sans Unicode", 15F, System.Drawing.FontStyle.Regular);
            this.btnFetch.LocalizableTextKeyword = "DRADETO_Hart_Zero";
            this.btnFetch.Location = new System.Drawing.Point(158, 240);
            this.btnFetch.Name = "btnFetch";
            this.btnFetch.Size = new System.Drawing.Size(225, 50);
            this.btnFetch.TabIndex = 20;
            this.btnFetch.Text = "Fetch";
            this.btnFetch.TransParent = false;
            this.btnFetch.Tapped += new System.EventHandler(this.btnFetch_Click);
            // 
            // ucPanel1
            // 
            this.ucPanel1.AutoScroll = true;
            this.ucPanel1.Controls.Add(this.tmPV);
            this.ucPanel1.Controls.Add(this.btnFetch);
            this.ucPanel1.Location = new System.Drawing.Point(0, 0);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(540, 480);
            this.ucPanel1.TransParent = true;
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
            // PressureZeroService
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.ucPanel1);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PressureZeroService";
            this.Text = "SensorTrim";
            this.ucPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
