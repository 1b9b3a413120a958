/*
 * Builds a screen-saver timeout picker. The constructor lays out one radio button per preset and
 * stores its minute count in Tag. A tap writes that count straight into the system settings and
 * sets the form's DialogResult to OK. GetTimeoutText is public and static, and turns a minute
 * count into a localized label.
 */
using System.Drawing;
using System;

using DRADETO.Resources;
using DRADETO.Resources.Themes;

using DRADETO.UI.Components;
using DRADETO.Windows.Forms;



namespace DRADETO.UI.Setup 
{
   public class ScreenSaverSettingForm : ucForm
    {
        #region Variable.

        private ucTitleBar titleBar;

        private ucToolBar toolBar;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructor
        public ScreenSaverSettingForm()
        {
            InitializeComponent();
            SuspendLayout();

            // Minute presets in display order, where -1 is the never-time-out entry that
            // GetTimeoutText labels through its negative branch.
            int[] timeouts = new int[] { 1, 5, 10, 30, 60, -1 };
            int itemWidth = 530;
            int itemHeight = 65;
            // Centers the column in the 420 pixels below the 65-pixel title band: six items of 65
            // take 390, so the first starts at 65 + 15 = 80 and the last ends at 470.
            int itemY = 65 + (420 - timeouts.Length * itemHeight) / 2;
            foreach (int timeout in timeouts)
            {
                ucRadioButton radio = new ucRadioButton();
                radio.Size = new Size(itemWidth, itemHeight);
                radio.Location = new Point(5, itemY);
                radio.Tag = timeout;
                radio.Text = GetTimeoutText(timeout);
                radio.Tapped += new EventHandler(btnRadio_Click);
                radio.Parent = this;
                itemY += itemHeight;
            }


            ResumeLayout(false);
        }

        #endregion

        #region btnRadio
        private void btnRadio_Click(object sender, EventArgs e)
        {
            ucRadioButton radio = sender as ucRadioButton;
            if (radio != null)
            {

                // Unboxes the minute count the constructor put in Tag; -1 is stored unchanged as
                // the never value.
                int timeoutMinutes =(int) radio.Tag;
                DRADETO.Core.Settings.SystemSettings.ScreenSaverTimeroutMinutes = timeoutMinutes;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        #endregion

        public static string GetTimeoutText(int timeout)
        {
            // Any negative count reads as never; 1 takes the singular unit key and every other
            // count, 0 included, the plural, so 5 gives "5" followed by the plural word.
            if (timeout < 0)
                return StringsManager.GetString("DRADETO_Setup_Timeout_Never");
            return string.Format("{0} {1}", timeout, StringsManager.GetString(timeout == 1 ? "DRADETO_Setup_Timeout_Mintute_Singular" : "DRADETO_Setup_Timeout_Mintute_Plural"));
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
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Setup_ScreenSaver";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Screen Saver";
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // ScreenSaverSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ScreenSaverSettingForm";
            this.Text = "DRADETO_Setup_ScreenSaverSettingForm";
            this.ResumeLayout(false);

        }

    }
}
