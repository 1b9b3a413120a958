/*
 * Shows three on/off beep switches and a volume entry. Each switch writes its SystemSettings flag
 * as soon as its selection changes, and there is no OK step. The volume row opens a separate modal
 * form.
 */
using System;
using DRADETO.Core;
using DRADETO.Core.Settings;

using DRADETO.Resources;
using DRADETO.Resources.Themes;
using DRADETO.UI.Setup;
using DRADETO.UI.Setup.Personalization;
using DRADETO.UI.Components;
using DRADETO.Windows;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Setup
{
   public class SoundSettingForm : ucForm
    {
       private ucTitleBar titleBar;
       private ucListOptionsItem liTouchBeep;
       private ucListOptionsItem liPromptBeep;
       private ucToolBar toolBar;
       private ucListOptionsItem liOverRangeBeep;
       private ucListItem liVolume;

       private System.ComponentModel.IContainer components = null;
        
        #region Constructor
        public SoundSettingForm()
        {
            InitializeComponent();
            SuspendLayout();

            // Index 0 is ON and 1 is OFF, matching OptionsTexts, so a true flag selects 0.
            liTouchBeep.SelectedIndex = SystemSettings.TouchBeepEnable ? 0 : 1;
            liPromptBeep.SelectedIndex = SystemSettings.PromptBeepEnable ? 0 : 1;
            liOverRangeBeep.SelectedIndex = SystemSettings.OverRangeBeepEnable ? 0 : 1;
            ResumeLayout(false);
        }
        #endregion

        #region liTouchBeep
        private void liTouchBeep_SelectedChanged(object sender, EventArgs e)
        {
          // Only index 0 enables the beep; any other index stores false.
          SystemSettings.TouchBeepEnable = (liTouchBeep.SelectedIndex == 0 ? true : false);

        }

        #endregion

        #region liPromptBeep
        private void liPromptBeep_SelectedChanged(object sender, EventArgs e)
        {
            // Uses the same mapping as the touch beep: index 0 stores true, any other index false.
            SystemSettings.PromptBeepEnable = (liPromptBeep.SelectedIndex == 0 ? true : false);

        }


        #endregion

        #region liOverRangeBeep
        private void liOverRangeBeep_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            SystemSettings.OverRangeBeepEnable = (liOverRangeBeep.SelectedIndex == 0 ? true : false);

        }
        #endregion

        #region liVolume
        private void liVolume_Tapped(object sender, EventArgs e)
        {

            // The using block disposes the volume form once its modal dialog returns.
            using (VolumeForm volume = new VolumeForm())
            {
                volume.ShowDialog();
            }

        }
        #endregion





        #region Common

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SoundSettingForm));
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.liTouchBeep = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liPromptBeep = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.liOverRangeBeep = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liVolume = new DRADETO.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Setup_Sounds";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Sound";
            // 
            // liTouchBeep
            // 
            this.liTouchBeep.Border = true;
            this.liTouchBeep.HeadText = "Touch beep";
            this.liTouchBeep.LocalizableHeadTextKeyword = "DRADETO_Sound_TouchBeep";
            this.liTouchBeep.LocalizeableOptionsTextKeywords =new string[] { "DRADETO_On", "DRADETO_Off" }; 
            this.liTouchBeep.Location = new System.Drawing.Point(5, 55);
            this.liTouchBeep.Name = "liTouchBeep";
            this.liTouchBeep.OptionsTexts = new string[] { "ON", "OFF" };
            this.liTouchBeep.Size = new System.Drawing.Size(530, 55);
            this.liTouchBeep.TabIndex = 1;
            this.liTouchBeep.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liTouchBeep_SelectedChanged);
            // 
            // liPromptBeep
            // 
            this.liPromptBeep.Border = true;
            this.liPromptBeep.HeadText = "Prompt beep";
            this.liPromptBeep.LocalizableHeadTextKeyword = "DRADETO_Sound_PromptBeep";
            this.liPromptBeep.LocalizeableOptionsTextKeywords = new string[] { "DRADETO_On", "DRADETO_Off" }; ;
            this.liPromptBeep.Location = new System.Drawing.Point(5, 110);
            this.liPromptBeep.Name = "liPromptBeep";
            this.liPromptBeep.OptionsTexts = new string[] { "ON", "OFF" };
            this.liPromptBeep.Size = new System.Drawing.Size(530, 55);
            this.liPromptBeep.TabIndex = 0;
            this.liPromptBeep.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liPromptBeep_SelectedChanged);
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // liOverRangeBeep
            // 
            this.liOverRangeBeep.Border = true;
            this.liOverRangeBeep.HeadText = "Over Range Beep";
            this.liOverRangeBeep.LocalizableHeadTextKeyword = "DRADETO_Sound_OverRangeBeep";
            this.liOverRangeBeep.LocalizeableOptionsTextKeywords = new string[] { "DRADETO_On", "DRADETO_Off" }; ;
            this.liOverRangeBeep.Location = new System.Drawing.Point(5, 165);
            this.liOverRangeBeep.Name = "liOverRangeBeep";
            this.liOverRangeBeep.OptionsTexts = new string[] { "ON", "OFF" };
            this.liOverRangeBeep.Size = new System.Drawing.Size(530, 55);
            this.liOverRangeBeep.TabIndex = 2;
            this.liOverRangeBeep.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liOverRangeBeep_OnOptionsSelectedChanged);
            // 
            // liVolume
            // 
            this.liVolume.LocalizableHeadTextKeyword = "DRADETO_Setup_Volume";
            this.liVolume.Location = new System.Drawing.Point(5, 220);
            this.liVolume.Name = "liVolume";
            this.liVolume.Size = new System.Drawing.Size(530, 55);
            this.liVolume.TabIndex = 14;
            this.liVolume.Tapped += new System.EventHandler(this.liVolume_Tapped);
            // 
            // SoundSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liVolume);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.liPromptBeep);
            this.Controls.Add(this.liTouchBeep);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.liOverRangeBeep);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SoundSettingForm";
            this.Text = "DRADETO_Setup_Sound";
            this.ResumeLayout(false);

        }
        #endregion

    }
}
