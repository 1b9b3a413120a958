/*
 * Offers the .bmp files in the Logo folder under Utility.StartupPath as tappable image buttons and
 * copies the chosen one to FlashDisk\Logo.bmp. The constructor loads each bitmap into a fixed
 * 220x165 image, held in logoDics and keyed by full path, then builds one button per entry.
 * btn_Click copies the file named by the button's Tag and closes the form with OK. The Closed
 * handler detaches the images from the buttons, then disposes them and clears logoDics.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using DRADETO.Windows.Forms;
using SelreFen.OS;

namespace DRADETO.UI.Setup.Service.Update.Diagnosis
{
    public class UpdateLogoForm : ucForm
    {
        string LogoPath;
        Dictionary<string, Bitmap> logoDics;

        private System.ComponentModel.IContainer components = null;
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;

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
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Services_UpdateLogo";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Update Logo";
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "UpdateLogoForm";
            this.Text = "UpdateLogoForm";
            this.Closed += new System.EventHandler(this.UpdateLogoForm_Closed);
            this.ResumeLayout(false);

        }

        public UpdateLogoForm()
        {
            components = null;
            LogoPath = string.Format(@"{0}\Logo", Utility.StartupPath);
            // Keyed by full file path; the capacity of 2 is only an initial size.
            logoDics = new Dictionary<string, Bitmap>(2);

            this.InitializeComponent();

            string[] bmps;
            try
            {
                // A missing folder or a failed load ends loading; images already added still get
                // buttons.
                bmps = Directory.GetFiles(LogoPath, "*.bmp");
                foreach (string logo in bmps)
                {
                    // Native.LoadBitmapFromFile draws each file into a new 220x165 bitmap at the
                    // origin.
                    Bitmap bitmap = new Bitmap(220, 165);
                    Graphics g = Graphics.FromImage(bitmap);
                    Native.LoadBitmapFromFile(g, 0, 0, bitmap.Width, bitmap.Height, logo);
                    logoDics[logo] = bitmap;
                    g.Dispose();
                }
            }
            catch { }

            this.SuspendLayout();

            int y = 0;
            int x = 110;
            int index = 1;
            foreach (KeyValuePair<string, Bitmap> logo in logoDics)
            {
                // Here y is the horizontal position: entries 1, 3, ... sit at 285 and entries 2,
                // 4, ... at 25, while x = 110 is the vertical position for every button.
                if (index % 2 == 0)
                    y = 25;
                else
                    y = 285;
                ucRadioButton btn = new ucRadioButton();
                btn.Location = new Point(y, x);
                // Leaves room around the image for the caption: 220x165 becomes 240x195.
                btn.Size = new Size(logo.Value.Width + 20, logo.Value.Height + 30);
                btn.Image = logo.Value;
                btn.IsImageTransparent = false;
                btn.TextAlignment = Alignment.BottomCenter;
                btn.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Overlay;
                btn.Tapped += new EventHandler(btn_Click);
                btn.Tag = logo.Key;
                string n = Path.GetFileName(logo.Key);
                // The caption is the file name without its extension, e.g. "Blue.bmp" gives
                // "Blue".
                int k = n.LastIndexOf('.');
                if (k != -1)
                    btn.Text = n.Substring(0, k);
                btn.Parent = this;

                index++;
            }

            this.ResumeLayout(false);
        }

        void btn_Click(object sender, EventArgs e)
        {
            ucRadioButton btn = sender as ucRadioButton;
            if (btn != null)
            {
                string logo = btn.Tag as string;
                if (!string.IsNullOrEmpty(logo))
                {
                    // Overwrites any existing FlashDisk\Logo.bmp; the form closes with OK whether
                    // or not a file was copied.
                    if (logo.LastIndexOf(".bmp") != -1)
                    {
                        File.Copy(logo, @"FlashDisk\Logo.bmp", true);
                    }
                }
            }

            this.DialogResult = DialogResult.OK;
        }

        private void UpdateLogoForm_Closed(object sender, EventArgs e)
        {
            // Images are unlinked before disposal so no button keeps a disposed bitmap.
            foreach (Control control in this.Controls)
            {
                if (control is ucRadioButton)
                {
                    ucRadioButton btn = control as ucRadioButton;
                    btn.Image = null;
                }
            }
            foreach (Bitmap bmp in logoDics.Values)
            {
                if (bmp != null)
                {
                    bmp.Dispose();
                }
            }
            logoDics.Clear();
        }
    }
}
