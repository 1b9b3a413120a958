/*
 * Shows the personalization menu as a column of list items, each of which opens its own setting
 * dialog modally and disposes it after it closes. The screen saver and temperature unit items show
 * their current value as tail text. The screen saver text is refreshed after its dialog returns
 * OK. The temperature unit text follows the SystemSettings unit change event, which the form
 * subscribes to in its constructor and handles through UIHelper.UIThread.
 */
using System;
using System.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Resources;
using DRADETO.Core;
using DRADETO.Core.Settings;
using DRADETO.Windows.Forms;
using DRADETO.Core.Platform;
using DRADETO.UI.Base.Main;
using SelreFen.OS;

namespace DRADETO.UI.Setup
{
    public class PersonalizationForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucListItem liDateTime;
        private ucListItem liLanguages;
        private ucListItem liSounds;
        private ucToolBar toolBar;
        private ucListItem liTheme;
        private ucListItem liBrightness;
        private ucListItem liScreenSaver;
        private ucListItem liTemperatureUnit;
        private System.ComponentModel.IContainer components = null;
        public PersonalizationForm()
        {
            InitializeComponent();
            this.SuspendLayout();
            this.liTemperatureUnit.HeadImage = ImagesManager.Setup_TemperatureUnit;
            liDateTime.HeadImage = ImagesManager.Setup_DateTime;
            liLanguages.HeadImage = ImagesManager.Setup_Language;
            liSounds.HeadImage = ImagesManager.Setup_Sound;
            liBrightness.HeadImage = ImagesManager.Setup_Brightness;
            liTheme.HeadImage = ImagesManager.Setup_Theme;
            liScreenSaver.HeadImage = ImagesManager.Setup_ScreenSaver;
            // Computed once here; after this, only liScreenSaver_Click updates it.
            liScreenSaver.TailText = ScreenSaverSettingForm.GetTimeoutText(SystemSettings.ScreenSaverTimeroutMinutes);
            // Removing before adding means this form's handler is attached once, never twice.
            SystemSettings.OnSystemTemperatureUnitChanged -= new SystemSettings.SystemSettingTemperatureUnitChangedEventHandler(SystemSettings_OnSystemTemperatureUnitChanged);
            SystemSettings.OnSystemTemperatureUnitChanged += new SystemSettings.SystemSettingTemperatureUnitChangedEventHandler(SystemSettings_OnSystemTemperatureUnitChanged);
            // Called directly so the tail text shows the current unit before any change event
            // arrives.
            SystemSettings_OnSystemTemperatureUnitChanged(SystemSettings.SystemTemperatureUnit);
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

        /// <summary>
        /// The items form 55-pixel rows starting at y=55: temperature unit at 55, date and time at
        /// 110, language at 165, sound at 220, brightness at 275, screen saver at 330 and display
        /// mode at 385.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.liDateTime = new ucListItem();
            this.liLanguages = new ucListItem();
            this.liSounds = new ucListItem();
            this.toolBar = new ucToolBar();
            this.liTheme = new ucListItem();
            this.liBrightness = new ucListItem();
            this.liScreenSaver = new ucListItem();
            this.liTemperatureUnit = new ucListItem();
            this.SuspendLayout();

            // titleBar
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Setup_Personalization";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Personalization";
            this.titleBar.HomeButtonVisible = true;

            // liDateTime
            this.liDateTime.HeadImageVisible = true;
            this.liDateTime.HeadText = "Date & Time";
            this.liDateTime.LocalizableHeadTextKeyword = "DRADETO_Setup_DateTime";
            this.liDateTime.Location = new System.Drawing.Point(5, 110);
            this.liDateTime.Name = "liDateTime";
            this.liDateTime.Size = new System.Drawing.Size(530, 55);
            this.liDateTime.TabIndex = 8;
            this.liDateTime.Tapped += new EventHandler(this.liDateTime_Click);

            // liLanguages
            this.liLanguages.HeadImageVisible = true;
            this.liLanguages.HeadText = "Language";
            this.liLanguages.LocalizableHeadTextKeyword = "DRADETO_Setup_Language";
            this.liLanguages.Location = new System.Drawing.Point(5, 165);
            this.liLanguages.Name = "liLanguages";
            this.liLanguages.Size = new System.Drawing.Size(530, 55);
            this.liLanguages.TabIndex = 9;
            this.liLanguages.Tapped += new EventHandler(this.liLanguages_Click);

            // liSounds
            this.liSounds.HeadImageVisible = true;
            this.liSounds.HeadText = "Sound";
            this.liSounds.LocalizableHeadTextKeyword = "DRADETO_Setup_Sounds";
            this.liSounds.Location = new System.Drawing.Point(5, 220);
            this.liSounds.Name = "liSounds";
            this.liSounds.Size = new System.Drawing.Size(530, 55);
            this.liSounds.TabIndex = 10;
            this.liSounds.Tapped += new EventHandler(this.liSounds_Click);

            // toolBar
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.None;

            // liTheme
            this.liTheme.HeadImageVisible = true;
            this.liTheme.HeadText = "Display Mode";
            this.liTheme.LocalizableHeadTextKeyword = "DRADETO_Setup_Theme";
            this.liTheme.Location = new System.Drawing.Point(5, 385);
            this.liTheme.Name = "liTheme";
            this.liTheme.Size = new System.Drawing.Size(530, 55);
            this.liTheme.TabIndex = 13;
            this.liTheme.Tapped += new EventHandler(this.liTheme_Click);

            // liBrightness
            this.liBrightness.HeadImageVisible = true;
            this.liBrightness.HeadText = "Brightness";
            this.liBrightness.LocalizableHeadTextKeyword = "DRADETO_Personalization_Brightness";
            this.liBrightness.Location = new System.Drawing.Point(5, 275);
            this.liBrightness.Name = "liBrightness";
            this.liBrightness.Size = new System.Drawing.Size(530, 55);
            this.liBrightness.TabIndex = 15;
            this.liBrightness.Tapped += new EventHandler(this.liBrightness_Click);

            // liScreenSaver
            this.liScreenSaver.HeadImageVisible = true;
            this.liScreenSaver.HeadText = "Screen Saver";
            this.liScreenSaver.LocalizableHeadTextKeyword = "DRADETO_Setup_ScreenSaver";
            this.liScreenSaver.Location = new System.Drawing.Point(5, 330);
            this.liScreenSaver.Name = "liScreenSaver";
            this.liScreenSaver.Size = new System.Drawing.Size(530, 55);
            this.liScreenSaver.TabIndex = 13;
            this.liScreenSaver.Tapped += new EventHandler(this.liScreenSaver_Click);

            // liTemperatureUnit
            this.liTemperatureUnit.HeadImageVisible = true;
            this.liTemperatureUnit.LocalizableHeadTextKeyword = "DRADETO_Setup_TemperatureUnit";
            this.liTemperatureUnit.Location = new System.Drawing.Point(5, 55);
            this.liTemperatureUnit.Name = "liTemperatureUnit";
            this.liTemperatureUnit.Size = new System.Drawing.Size(530, 55);
            this.liTemperatureUnit.TabIndex = 8;
            this.liTemperatureUnit.Tapped += new EventHandler(this.liTemperatureUnit_Click);

            // PersonalizationForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liBrightness);
            this.Controls.Add(this.liScreenSaver);
            this.Controls.Add(this.liTheme);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.liTemperatureUnit);
            this.Controls.Add(this.liDateTime);
            this.Controls.Add(this.liLanguages);
            this.Controls.Add(this.liSounds);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "PersonalizationForm";
            this.Text = "DRADETO_Setup_Personalization";

            this.ResumeLayout(false);
        }

        // only for thread safe
        private void SystemSettings_OnSystemTemperatureUnitChanged(SelreFen.Application.Core.TemperatureUnit unit)
        {
            // The first delegate sets the tail text to the unit name. The second detaches this
            // handler from the settings event, after which the form receives no more unit updates.
            UIHelper.UIThread(this, () => { liTemperatureUnit.TailText = unit.Name; },
            () => { Core.Settings.SystemSettings.OnSystemTemperatureUnitChanged -= new Core.Settings.SystemSettings.SystemSettingTemperatureUnitChangedEventHandler(SystemSettings_OnSystemTemperatureUnitChanged); });
        }

        private void liLanguages_Click(object sender, EventArgs e)
        {
            // The using block disposes the dialog once ShowDialog returns; the other item handlers
            // follow the same pattern.
            using (LanguageForm languageForm = new LanguageForm())
            { 
                languageForm.ShowDialog();
            }
        }

        private void liTheme_Click(object sender, EventArgs e)
        {
            using (ThemeSettingForm themeSettingForm = new ThemeSettingForm())
            {
                themeSettingForm.ShowDialog();
            }
        }

        private void liDateTime_Click(object sender, EventArgs e)
        {
            using (DateTimeForm dateTimeForm = new DateTimeForm())
            {
                dateTimeForm.ShowDialog();
            }
        }

        private void liSounds_Click(object sender, EventArgs e)
        {
            using (SoundSettingForm soundSettingForm = new SoundSettingForm())
            {
                soundSettingForm.ShowDialog();
            }
        }

        private void liBrightness_Click(object sender, EventArgs e)
        {
            using (BrightnessForm screenBrightForm = new BrightnessForm())
            {
                screenBrightForm.ShowDialog();
            }
        }

        private void liScreenSaver_Click(object sender, EventArgs e)
        {
            using (ScreenSaverSettingForm screenSaverForm = new ScreenSaverSettingForm())
            {
                // Cancelling leaves the tail text as it was, since the setting is read again only
                // on OK.
                if (screenSaverForm.ShowDialog() == DialogResult.OK)
                    liScreenSaver.TailText = ScreenSaverSettingForm.GetTimeoutText(SystemSettings.ScreenSaverTimeroutMinutes);
            }
        }

        private void liTemperatureUnit_Click(object sender, EventArgs e)
        {
            // There is no refresh here: the tail text changes only through
            // SystemSettings_OnSystemTemperatureUnitChanged.
            TemperatureUnitsEditor.EditSystemTemperatureUnit();
        }
    }
}
