/*
 * Shows a power grid settings page with two fixed option lists, one for voltage and one for
 * frequency, and keeps them in step with SystemSettings. The constructor preselects both lists
 * from the stored indexes. A voltage change must pass a data-security password check and a
 * controller command before it is stored, and otherwise the list is put back. A frequency change
 * is stored at once. The frequency list starts hidden.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.UI.Components;
using SelreFen.Application.Core;
using DRADETO.Core.Settings;
using DRADETO.Module.Controller;
using DRADETO.Resources;

namespace DRADETO.UI.Setup
{
    public class PowerGridSettingsForm : DRADETO.Windows.Forms.ucForm
    {
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucListOptionsItem liPowerFrequency;
        private DRADETO.Windows.Forms.ucListOptionsItem liPowerVoltage;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer Generated Code        
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.liPowerFrequency = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liPowerVoltage = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            this.titleBar.HomeButtonVisible = true;
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // liPowerFrequency
            // 
            this.liPowerFrequency.Border = true;
            this.liPowerFrequency.HeadText = "Power Frequency (Hz)";
            this.liPowerFrequency.LocalizableHeadTextKeyword = "DRADETO_Setup_PowerGrid_PowerFrequency";
            this.liPowerFrequency.LocalizeableOptionsTextKeywords = null;
            this.liPowerFrequency.Location = new System.Drawing.Point(5, 115);
            this.liPowerFrequency.Name = "liPowerFrequency";
            this.liPowerFrequency.OptionsTexts = new string[] {
        "50",
        "60"};
            this.liPowerFrequency.Size = new System.Drawing.Size(530, 55);
            this.liPowerFrequency.TabIndex = 3;
            this.liPowerFrequency.Visible = false;
            this.liPowerFrequency.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liPowerFrequency_OnOptionsSelectedChanged);
            // 
            // liPowerVoltage
            // 
            this.liPowerVoltage.Border = true;
            this.liPowerVoltage.HeadText = "Power Voltage (V)";
            this.liPowerVoltage.LocalizableHeadTextKeyword = "DRADETO_Setup_PowerGrid_PowerVoltage";
            this.liPowerVoltage.LocalizeableOptionsTextKeywords = null;
            this.liPowerVoltage.Location = new System.Drawing.Point(5, 60);
            this.liPowerVoltage.Name = "liPowerVoltage";
            this.liPowerVoltage.OptionsTexts = new string[] {
        "220",
        "110"};
            this.liPowerVoltage.Size = new System.Drawing.Size(530, 55);
            this.liPowerVoltage.TabIndex = 5;
            this.liPowerVoltage.Text = "ucListOptionsItem1";
            this.liPowerVoltage.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liPowerVoltage_OnOptionsSelectedChanged);
            // 
            // PowerGridSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liPowerVoltage);
            this.Controls.Add(this.liPowerFrequency);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PowerGridSettingsForm";
            this.Text = "DRADETO_Setup_SafetyDataMgrForm";
            this.ResumeLayout(false);
        }
        #endregion

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Stored indexes map straight onto the OptionsTexts arrays: voltage index 0 selects "220"
        /// and 1 selects "110"; frequency index 0 selects "50" and 1 selects "60".
        /// </summary>
        public PowerGridSettingsForm(string title)
        {
            InitializeComponent();

            this.SuspendLayout();
            titleBar.Title = title;

            liPowerVoltage.SelectedIndex = SystemSettings.PowerGridVoltageMode;
            liPowerFrequency.SelectedIndex = SystemSettings.PowerGridFrequencyIndex;

            this.ResumeLayout(false);
        }

        private void liPowerVoltage_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            int selectedIndex = liPowerVoltage.SelectedIndex;
            // The && short-circuits, so the controller command is sent only after the password
            // check passes. The setting is saved only when both calls return true.
            if (AuthorityManagerHelper.CheckDataSecurityPassword(null) && Controller.Commands.SetPowerVoltage((byte)selectedIndex))
            {
                SystemSettings.PowerGridVoltageMode = selectedIndex;
            }
            else
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Msg_PowerVoltageSettingFailed"), liPowerVoltage.HeadText, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Putting back the stored index keeps the list showing the value that
                // SystemSettings still holds after a failed or refused change.
                liPowerVoltage.SelectedIndex = SystemSettings.PowerGridVoltageMode;
            }
        }

        private void liPowerFrequency_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // Unlike voltage, frequency is written to SystemSettings with no password check and no
            // controller command.
            SystemSettings.PowerGridFrequencyIndex = liPowerFrequency.SelectedIndex;
        }
    }
}
