/*
 * Lets the user set a volume level from 0 to 100 in steps of Delta and keeps it in a profile file.
 * The constructor loads the kept level into the bar, and the minus and plus buttons change only
 * the bar. Only the top toolbar button writes the level back through Volume before closing with
 * OK, so any other way of leaving discards the change. Volume opens the profile anew on every get
 * and set, and clamps the level to 100 in both directions.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.IO.Profile;

namespace DRADETO.UI.Setup.Personalization
{
    /// <summary>
    /// Volume screen, built like the brightness screen: a 0..100 bar with down and up buttons.
    /// The level is kept (section "Sound" of Sound.config in the config profiles) when the top
    /// toolbar button is tapped; this machine has no speaker driver to set.
    /// </summary>
    public class VolumeForm : ucForm
    {
        private const string Section = "Sound";

        /// <summary>
        /// Step for the up/down buttons, e.g. 50 goes to 60.
        /// </summary>
        public readonly uint Delta = 10;

        private System.ComponentModel.IContainer components = null;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucProgressBar progressBar;
        private ucButton btnDown;
        private ucButton btnUp;

        public VolumeForm()
        {
            InitializeComponent();
            // Layout is suspended around the changes made after the designer code so they apply in
            // one pass.
            this.SuspendLayout();
            this.btnDown.Text = "-";
            this.btnUp.Text = "+";
            // None keeps the tap from closing the form by itself, so Back_Click can save first.
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += new EventHandler(Back_Click);
            // Minimum and Maximum are set before Value so the kept level falls inside 0 to 100.
            this.progressBar.Minimum = 0;
            this.progressBar.Maximum = 100;
            // Reads the profile file here, so a missing or unreadable level shows as 50.
            this.progressBar.Value = Volume;
            this.progressBar.CanProgressBarClick = true;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The kept volume, 0..100 (50 while none is kept).
        /// </summary>
        public static uint Volume
        {
            get
            {
                uint value;
                // A missing key or text that is not an unsigned integer gives 50: "-5" fails to
                // parse and gives 50, while "250" parses and is clamped to 100.
                return uint.TryParse(new iProfile(ProfileName).GetValue(Section, "Volume", null), NumberStyles.Integer,
                    CultureInfo.InvariantCulture, out value) ? Math.Min(value, 100u) : 50u;
            }
            // The setter clamps as well, so 130 is stored as 100.
            set { new iProfile(ProfileName).SetValue(Section, "Volume", Math.Min(value, 100u)); }
        }

        private static string ProfileName
        {
            get { return Path.Combine(FilePath.Profiles_Config, "Sound.config"); }
        }

        private void Back_Click(object sender, EventArgs e)
        {
            // Saves the bar's current value, then setting DialogResult closes the form with OK.
            Volume = (uint)progressBar.Value;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// One tap lowers 50 to 40.
        /// </summary>
        private void btnDown_Click(object sender, EventArgs e)
        {
            // At a limit, an error sound plays instead of a step.
            if (progressBar.Value <= progressBar.Minimum)
                Sound.Error();
            else
                progressBar.Value = Math.Max(progressBar.Minimum, progressBar.Value - Delta);
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            // A level that is not a multiple of Delta stops at the limit: at 95 a tap gives
            // Min(100, 105) = 100, and the next tap plays the error sound.
            if (progressBar.Value >= progressBar.Maximum)
                Sound.Error();
            else
                progressBar.Value = Math.Min(progressBar.Maximum, progressBar.Value + Delta);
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
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Setup_Volume";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Volume";
            // 
            // toolBar
            // 
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.None;
            // 
            // btnDown
            // 
            this.btnDown.Location = new Point(20, 200);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new Size(60, 60);
            this.btnDown.TabIndex = 1;
            this.btnDown.Tapped += new EventHandler(this.btnDown_Click);
            // 
            // progressBar
            // 
            this.progressBar.Location = new Point(90, 215);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(350, 30);
            this.progressBar.TabIndex = 2;
            // 
            // btnUp
            // 
            this.btnUp.Location = new Point(450, 200);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new Size(60, 60);
            this.btnUp.TabIndex = 3;
            this.btnUp.Tapped += new EventHandler(this.btnUp_Click);
            // 
            // VolumeForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "VolumeForm";
            this.Text = "VolumeForm";
            this.ResumeLayout(false);
        }
    }
}
