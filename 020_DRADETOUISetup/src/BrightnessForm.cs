/*
 * Adjusts screen backlight brightness on a 0–100 scale. The up and down buttons move the bar by
 * Delta, and each change to the bar is applied to the backlight at once through BackLight. The
 * value is written to SystemSettings.Brightness only when the top toolbar button is tapped, which
 * also closes the dialog with OK.
 */
using System;
using System.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Resources;
using DRADETO.Core;
using DRADETO.Core.Settings;
using DRADETO.Core.Platform;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Setup
{
    public class BrightnessForm : ucForm
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Step for each button tap: from 50, one tap up gives 60 and one tap down gives 40.
        /// </summary>
        public readonly uint Delta = 10;
        public BrightnessForm()
        {
            InitializeComponent();
            this.SuspendLayout();

            this.btnDown.Image = ImagesManager.BrightnessLow;
            this.btnUp.Image = ImagesManager.BrightnessHigh;

            // With no DialogResult of its own, this button does not close the form; Back_Click
            // saves first and then sets the result.
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += new EventHandler(Back_Click);
            this.progressBar.Minimum = 0;
            this.progressBar.Maximum = 100;

            this.progressBar.Value = SystemSettings.Brightness;

            this.progressBar.CanProgressBarClick = true;
            this.ResumeLayout(false);
        }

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
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.progressBar = new ucProgressBar();
            this.btnDown = new ucButton();
            this.btnUp = new ucButton();
            this.SuspendLayout();

            // titleBar
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Personalization_Brightness";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Brightness";

            // toolBar
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.None;

            // progressBar
            this.progressBar.DisplayFormat = DisplayFormat.Number;
            this.progressBar.Location = new System.Drawing.Point(90, 130);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(360, 30);
            this.progressBar.TabIndex = 1;
            this.progressBar.ProgressBarValueChanged += new ProgressBarValueChangedHandler(progressBar_ProgressBarValueChanged);

            // btnDown
            this.btnDown.Location = new System.Drawing.Point(5, 110);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(70, 70);
            this.btnDown.TabIndex = 3;
            this.btnDown.TransParent = true;
            this.btnDown.Tapped += new EventHandler(this.btnDown_Click);

            // btnUp
            this.btnUp.Location = new System.Drawing.Point(465, 110);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(70, 70);
            this.btnUp.TabIndex = 4;
            this.btnUp.TransParent = true;
            this.btnUp.Tapped += new EventHandler(this.btnUp_Click);

            // BrightnessForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "BrightnessForm";
            this.Text = "DRADETO_Setup_BrightnessForm";

            this.ResumeLayout(false);
        }

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucProgressBar progressBar;
        private ucButton btnDown;
        private ucButton btnUp;

        private void Back_Click(object sender, EventArgs e)
        {
            // Detached before saving so that later changes to the bar no longer drive the
            // backlight.
            progressBar.ProgressBarValueChanged -= new ProgressBarValueChangedHandler(progressBar_ProgressBarValueChanged);
            SystemSettings.Brightness = (uint)progressBar.Value;
            this.DialogResult = DialogResult.OK;
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            // At the lower limit a tap only plays the error sound and leaves the value unchanged;
            // btnUp_Click does the same at the upper limit.
            if (progressBar.Value <= progressBar.Minimum)
            {
                Sound.Error();
            }
            else
                progressBar.Value -= Delta;
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            if (progressBar.Value >= progressBar.Maximum)
            {
                Sound.Error();
            }
            else
                progressBar.Value += Delta;
        }

        private void progressBar_ProgressBarValueChanged(float value)
        {
            // Applies the value to the backlight immediately; saving it is left to Back_Click.
            BackLight.SetBackLightPercent((uint)value);
        }
    }
}
