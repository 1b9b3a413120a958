/*
 * Lets the user pick where the start temperature comes from: the controller's current process
 * value or a custom number. The constructor stores the incoming choice and value, builds both
 * radio labels once and checks the matching option. Tapping the current-value option closes with
 * OK at once. Tapping the custom option opens a NumericBox bounded by the controller's range and
 * closes with OK only if that box is confirmed. The caller then reads IsUseCurrent and StartTem.
 */
using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Core.Settings;
using DRADETO.Module.Controller;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using System;
using System.Windows.Forms;
using SelreFen.Conversion;

namespace DRADETO.Apps.TemperatureControlDataLogging
{
    public class StartTemperatureEditForm : ucForm
    {
        #region Fields
        private bool _isUseCurrent;
        private double _startTem;

        private ucToolBar toolBar;
        private ucTitleBar titleBar;
        private ucRadioButton radioCurrntTem;
        private ucRadioButton radioCustom;

        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Constructors
        public StartTemperatureEditForm(bool isUseCurrentValue, double startTem)
        {
            InitializeComponent();
            this.SuspendLayout();
            IsUseCurrent = isUseCurrentValue;
            StartTem = startTem;

            // Both labels are built once, so the current value shown is the one read when the form
            // opened; the custom value is formatted to the control resolution.
            radioCurrntTem.Text = string.Format("{0}:{1}{2}", StringsManager.GetString("DRADETO_Apps_TemperatureControlDataLogging_CurrentTem"), Controller.Entity.PVText, SystemSettings.SystemTemperatureUnit.Name);
            radioCustom.Text = string.Format("{0}:{1}{2}", StringsManager.GetString("DRADETO_Custom"), TextConverter.Format(StartTem, ControlConfigSettings.ControlResolution, false), SystemSettings.SystemTemperatureUnit.Name);

            if (IsUseCurrent) radioCurrntTem.Checked = true;
            else radioCustom.Checked = true;

            this.ResumeLayout(false);
        }

        #endregion

        #region Public Properties

        public bool IsUseCurrent
        {
            get { return _isUseCurrent; }
            set { _isUseCurrent = value; }
        }

        public double StartTem
        {
            get { return _startTem; }
            set { _startTem = value; }
        }

        #endregion

        #region Events
        private void radioCurrntTem_Click(object sender, EventArgs e)
        {
            // StartTem is left as it was, so the last custom value survives choosing the current
            // value.
            IsUseCurrent = true;
            DialogResult = DialogResult.OK;
        }

        private void radioCustom_Click(object sender, EventArgs e)
        {
            bool isOk = false;
            NumericBox numericBox = new NumericBox();
            numericBox.Value = StartTem;
            numericBox.Decimals = Controller.Entity.Decimals;
            // Limits are the controller's range rounded to its decimals, e.g. an LRV of -20.456
            // with 1 decimal gives -20.5, and the Message then reads like (-20.5~300) followed by
            // the unit name.
            numericBox.LowLimit = Math.Round(Controller.Entity.LRV, Controller.Entity.Decimals);
            numericBox.HighLimit = Math.Round(Controller.Entity.URV, Controller.Entity.Decimals);
            numericBox.Style = TextStyle.Normal;
            numericBox.Title = StringsManager.GetString("DRADETO_Custom");
            numericBox.Message = string.Format("({0}~{1}){2}", numericBox.LowLimit, numericBox.HighLimit, SystemSettings.SystemTemperatureUnit.Name);
            if (numericBox.ShowDialog() == DialogResult.OK)
            {
                IsUseCurrent = false;
                StartTem = numericBox.Value;
                isOk = true;
            }
            // The box is disposed before the form's result is set; cancelling it leaves the form
            // open with the earlier choice and value untouched.
            numericBox.Dispose();

            if (isOk) DialogResult = DialogResult.OK;
        }
        #endregion

        #region Private Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.radioCurrntTem = new DRADETO.Windows.Forms.ucRadioButton();
            this.radioCustom = new DRADETO.Windows.Forms.ucRadioButton();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.RightOnly;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Apps_TemperatureControlDataLogging_StartTem";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "Start Temperature";
            // 
            // radioCurrntTem
            // 
            this.radioCurrntTem.Image = null;
            this.radioCurrntTem.Location = new System.Drawing.Point(5, 80);
            this.radioCurrntTem.Name = "radioCurrntTem";
            this.radioCurrntTem.Size = new System.Drawing.Size(530, 60);
            this.radioCurrntTem.TabIndex = 2;
            this.radioCurrntTem.Tapped += new System.EventHandler(this.radioCurrntTem_Click);
            // 
            // radioCustom
            // 
            this.radioCustom.Image = null;
            this.radioCustom.Location = new System.Drawing.Point(5, 150);
            this.radioCustom.Name = "radioCustom";
            this.radioCustom.Size = new System.Drawing.Size(530, 60);
            this.radioCustom.TabIndex = 3;
            this.radioCustom.Tapped += new System.EventHandler(this.radioCustom_Click);
            // 
            // StartTemperatureEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.radioCurrntTem);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.radioCustom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "StartTemperatureEditForm";
            this.Text = "StartTemperatureEditForm";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
