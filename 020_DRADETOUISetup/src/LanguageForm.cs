/*
 * Lists the languages named by the host as radio buttons, checks the current one, and handles a
 * change of language. On choosing a different language it asks for confirmation, stores the choice
 * and calls for a reboot. The constructor builds one button per language whose string resource
 * loads and stacks the buttons in the scrolling panel. The shared tap handler compares the tapped
 * button's Tag with the current language name. Cancelling, or tapping the language already in use,
 * just closes the form with OK.
 */
using System;
using System.Text;
using System.Windows.Forms;
using SelreFen.Resources.Strings;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using System.Threading;
using DRADETO.Core;
using DRADETO.Core.Settings;
using DRADETO.Resources;
using DRADETO.Core.Platform;
using SelreFen.IO.Log;
using SelreFen.OS;

namespace DRADETO.UI.Setup
{
    /// <summary>
    /// Class LanguageForm.
    /// </summary>
    public class LanguageForm : ucForm
    {
        #region fields.
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucPanel pnl;
        #endregion fields.

        #region construct.
        /// <summary>
        /// constructor.
        /// </summary>
        public LanguageForm()
        {
            InitializeComponent();
            this.SuspendLayout();

            // top_0 is the gap between buttons, top is the margin above the first button, and left
            // is the x offset inside the panel.
            int top_0 = 5;
            int left = 5;
            int top = 10;

            // DRADETOHost.Language is a comma-separated list of language names; each entry
            // becomes one radio button unless its string resource cannot be loaded.
            string[] langNames = DRADETOHost.Language.Split(',');
            // index counts only languages whose resource loaded, so skipped entries leave no hole
            // in the layout.
            int index = 0;
            for (int i = 0; i < langNames.Length; i++)
            {
                StringResource rc = StringResource.Empty;

                try
                {
                    rc = StringsManager.LoadStringResourceInfo(langNames[i]);
                    if (StringResource.IsNullOrEmpty(rc))
                        continue;
                    index++;

                }
                catch
                {
                    // A language whose resource lookup throws is skipped the same way as one that
                    // returns an empty resource.
                    continue;
                }
                ucRadioButton item = new ucRadioButton();
                item.TextAlignment = Alignment.RightCenter;
                item.Size = new System.Drawing.Size(525, 50);
                item.PaddingLeft = 10;
                item.PaddingRight = 10;
                item.TextImageRelationStyle = TextImageRelationStyle.Overlay;
                item.ImageAlignment = Alignment.LeftCenter;
                // Languages not flagged as systematic get the custom-language image, aligned to
                // the left.
                if (!rc.IsSystematic)
                {
                    item.Image = ImagesManager.Setup_CustomLanguage;
                }
                
                // The position comes from the loaded count. With a height of 50 and a gap of 5,
                // the second shown language lands at (2 - 1) * 55 + 10 = 65.
                item.Location = new System.Drawing.Point(left, (index - 1) * (item.Height + top_0) + top);
                item.Tag = langNames[i];
                item.Text = rc.NativeName + " ( " + rc.EnglishName + " )" ;
                // A case-insensitive match against the current language name sets the initial
                // check. If no entry matches, no button is checked.
                if (item.Tag.ToString().Equals(Helper.GetCurrentLanguageName(), StringComparison.OrdinalIgnoreCase))
                    item.Checked = true;
                else
                    item.Checked = false;

                item.Tapped += new EventHandler(languageItem_OnClick);
                item.Parent = pnl;

               
            }
            this.ResumeLayout(false);
        }
        #endregion construct.

        #region event handlers.
        private void languageItem_OnClick(object sender, EventArgs e)
        {
            ucRadioButton item = sender as ucRadioButton;
            if (item != null)
            {
                string langName = item.Tag.ToString();
                // Tapping the language already in use skips the prompt entirely.
                if (!string.Equals(Helper.GetCurrentLanguageName(), langName, StringComparison.OrdinalIgnoreCase))
                {
                    string msg = StringsManager.GetString("DRADETO_Setup_Language_ChangedMessage");
                    if (DialogResult.OK == IMessageBox.Show(msg, StringsManager.GetString("DRADETO_Setup_Language"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                    {
                        SelreFen.IO.Log.LogHelper.WriteInfo(this.GetType(), string.Format("Local: Set Language:{0}", langName));
                        Helper.SetCurrentLanguageName(langName);
                        // Half a second passes between storing the language and the reboot call.
                        Thread.Sleep(500);
                        PlatformHelper.ReBoot();
                    }
                }
            }
            // Reached on every tap, including after Cancel, so the form returns OK whether or not
            // the language changed.
            this.DialogResult = DialogResult.OK;
        }
        #endregion event handlers.

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Releases the unmanaged resources used by the form and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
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
            this.titleBar = new global::DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new global::DRADETO.UI.Components.ucToolBar();
            this.pnl = new global::DRADETO.Windows.Forms.ucPanel();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Setup_Language";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Language";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // pnl
            // 
            this.pnl.AutoScroll = true;
            this.pnl.Location = new System.Drawing.Point(0, 55);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(540, 425);
            // 
            // LanguageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "LanguageForm";
            this.Text = "DRADETO_Setup_LanguageForm";
            this.ResumeLayout(false);
        }
    }
}
