/*
 * Lets the user pick the light or dark display theme from two image buttons whose Tag holds the
 * theme name. Tapping a theme other than the active one first checks that its resource assembly
 * exists next to the executable. It then asks for confirmation, stores the name in SystemSettings
 * and restarts the device through PlatformHelper. Tapping the active theme, or declining the
 * prompt, just closes the dialog with OK. The two preview images are loaded by theme name in the
 * constructor.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Resources.Themes;
using DRADETO.Resources;
using DRADETO.Core;
using DRADETO.Core.Settings;
using System.Drawing;
using DRADETO.Core.Platform;
using DRADETO.Windows.Forms;
using SelreFen.IO.Log;
using SelreFen.OS;

namespace DRADETO.UI.Setup
{
    public class ThemeSettingForm : ucForm
    {
        private ucTitleBar ucTitleBar1;
        private ucRadioButton btnLight;
        private ucRadioButton btnDark;
        private ucToolBar toolBar;
        /// <summary>
        /// Preview images fetched from ThemeResourceManager and shown on the two buttons.
        /// </summary>
        private System.Drawing.Image lightThemeBmp = null;
        private System.Drawing.Image darkThemeBmp = null;
        private System.ComponentModel.IContainer components = null;

        public ThemeSettingForm()
        {
            InitializeComponent();
            
            lightThemeBmp = ThemeResourceManager.GetThemeAssembleInfoImage("Light");
            darkThemeBmp = ThemeResourceManager.GetThemeAssembleInfoImage("Dark");
            this.SuspendLayout();

            // These values replace the designer's size and location. The result is two 240x280
            // tiles side by side at y=110, one at x=25 (ending at 265) and one at x=285 (ending at
            // 525).
            btnLight.Height = btnDark.Height = 280;
            btnLight.Width = btnDark.Width = 240;

            btnLight.Location = new Point(25, 110);
            btnLight.Image = lightThemeBmp;
            // The Tag is the theme name that btnTheme_Click compares, saves and builds the
            // assembly file name from.
            btnLight.Tag = "Light";
            btnLight.IsImageTransparent = false;
            btnLight.TextAlignment = Alignment.TopCenter;
            btnLight.TextImageRelationStyle = TextImageRelationStyle.TextOverlayImage;

            btnDark.Location = new Point(285, 110);
            btnDark.Image = darkThemeBmp;
            btnDark.Tag = "Dark";
            btnDark.IsImageTransparent = false;
            btnDark.TextAlignment = Alignment.TopCenter;
            btnDark.TextImageRelationStyle = TextImageRelationStyle.TextOverlayImage;

            string themeName = SystemSettings.SelectedThemeName;
            // A stored name equal to "Light" in any case checks the light button. Any other
            // non-empty name checks the dark one, and a null or empty name leaves both unchecked.
            if (!string.IsNullOrEmpty(themeName))
            {
                if (themeName.Equals(btnLight.Tag as string, StringComparison.OrdinalIgnoreCase))
                {
                    btnLight.Checked = true;
                }
                else btnDark.Checked = true;
            }

            this.ResumeLayout(false);
        }

        private void btnTheme_Click(object sender, EventArgs e)
        {
            ucRadioButton radioBtn = sender as ucRadioButton;

            string themeName = radioBtn.Tag as string;
            // The comparison ignores case, so tapping "dark" while "Dark" is active counts as no
            // change and goes straight to closing with OK.
            if (radioBtn != null && !ThemesManager.Theme.Name.Equals(themeName,StringComparison.OrdinalIgnoreCase))
            {
                // For example, "Dark" gives "<startup path>\DRADETO.Resources.Themes.Dark.dll". A
                // theme is only applied if its file is present.
                string themeFileName = string.Format(@"{0}\DRADETO.Resources.Themes.{1}.dll", Utility.StartupPath, themeName);
                if (System.IO.File.Exists(themeFileName))
                {
                    string strPrompt = StringsManager.GetString("DRADETO_Setup_Themes_ChangeThemeMsg");
                    // Choosing Cancel falls through to the DialogResult below, closing the dialog
                    // with the theme unchanged.
                    if (DialogResult.OK == IMessageBox.Show(strPrompt, StringsManager.GetString("DRADETO_Setup_Theme"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                    {
                        LogHelper.WriteInfo(GetType(), string.Format("Local: Set Theme:{0}", radioBtn.Tag));
                        // Choosing Light also stores a new brightness before the theme name is
                        // saved; a dark choice leaves the brightness as it is.
                        if ("Light".Equals(radioBtn.Tag as string, StringComparison.OrdinalIgnoreCase))
                        {
                            SystemSettings.Brightness = 200;
                        }
                        SystemSettings.SelectedThemeName = radioBtn.Tag as string;
                        PlatformHelper.ReBoot();
                    }
                }
                else
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Setup_ThemeFileNotFound"), StringsManager.GetString("DRADETO_Setup_Theme"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, 5000);
                    // Returning here keeps the dialog open so the user can pick the other theme.
                    return;
                }
            }
            this.DialogResult = DialogResult.OK;
        }

        private void ThemeSettingForm_Closing(object sender, CancelEventArgs e)
        {
            lightThemeBmp = null;
            darkThemeBmp = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            { 
                if (lightThemeBmp != null)
                {
                    lightThemeBmp.Dispose();
                    lightThemeBmp = null;
                }

                if (darkThemeBmp != null)
                {
                    darkThemeBmp.Dispose();
                    darkThemeBmp = null;
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// This is the designer layout; the constructor then overrides the buttons' size, location
        /// and images. Both buttons share btnTheme_Click, and Closing is hooked to
        /// ThemeSettingForm_Closing.
        /// </summary>
        private void InitializeComponent()
        {
            this.ucTitleBar1 = new ucTitleBar();
            this.btnLight = new ucRadioButton();
            this.btnDark = new ucRadioButton();
            this.toolBar = new ucToolBar();
            this.SuspendLayout();

            // ucTitleBar1
            this.ucTitleBar1.Image = null;
            this.ucTitleBar1.LocalizableTitleKeyword = "DRADETO_Setup_Theme";
            this.ucTitleBar1.Location = new System.Drawing.Point(0, 0);
            this.ucTitleBar1.Name = "ucTitleBar1";
            this.ucTitleBar1.TabIndex = 0;
            this.ucTitleBar1.Title = "Display Mode";

            // btnLight
            this.btnLight.Image = null;
            this.btnLight.LocalizableTextKeyword = "DRADETO_Setup_Themes_Light";
            this.btnLight.Location = new System.Drawing.Point(5, 175);
            this.btnLight.Name = "btnLight";
            this.btnLight.Size = new System.Drawing.Size(530, 65);
            this.btnLight.TabIndex = 1;
            this.btnLight.Text = "Highlight";
            this.btnLight.Tapped += new EventHandler(btnTheme_Click);

            // btnDark
            this.btnDark.Image = null;
            this.btnDark.LocalizableTextKeyword = "DRADETO_Setup_Themes_Dark";
            this.btnDark.Location = new System.Drawing.Point(5, 240);
            this.btnDark.Name = "btnDark";
            this.btnDark.Size = new System.Drawing.Size(530, 65);
            this.btnDark.TabIndex = 2;
            this.btnDark.Text = "Normal";
            this.btnDark.Tapped += new EventHandler(btnTheme_Click);

            // toolBar
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.None;

            // ThemeSettingForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.btnLight);
            this.Controls.Add(this.ucTitleBar1);
            this.Controls.Add(this.btnDark);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ThemeSettingForm";
            this.Text = "DRADETO_Setup_ThemeSetting";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ThemeSettingForm_Closing);
            
            this.ResumeLayout(false);
        }
    }
}
