/*
 * Shows the Bluetooth module's firmware and hardware versions and offers to clear its stored
 * pairings. The versions are copied into the list items once, in the constructor, so they do not
 * refresh while the screen is open. Tapping the third item asks for confirmation, and only OK
 * clears the stored information for Roles.User.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;

namespace DRADETO.UI.Setup.Communication
{
    /// <summary>
    /// The Bluetooth low energy module: shows its firmware and hardware versions and forgets the
    /// phones bonded with it.
    /// </summary>
    public class BLESettingsForm : ucForm
    {
        private System.ComponentModel.IContainer components = null;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListItem liFwVersion;
        private ucListItem liHwVersion;
        private ucListItem liDeleteDevices;

        public BLESettingsForm()
        {
            InitializeComponent();
            // Read once here, so a later version change shows only when the form is built again.
            this.liFwVersion.TailText = BTLE.BLE.Entity.FwVersion;
            this.liHwVersion.TailText = BTLE.BLE.Entity.HwVersion;
        }

        private void liDeleteDevices_Tapped(object sender, EventArgs e)
        {
            // Cancel leaves the stored information untouched.
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_BT_Msg_AskDeleteDevice"), StringsManager.GetString("DRADETO_Bluetooth"),
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                BTLE.BLE.Entity.ClearRegistryInfo(Roles.User);
            }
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
            this.liFwVersion = new ucListItem();
            this.liHwVersion = new ucListItem();
            this.liDeleteDevices = new ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Bluetooth";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Bluetooth";
            // 
            // toolBar
            // 
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.None;
            // 
            // liFwVersion
            // 
            this.liFwVersion.HeadText = "Firmware";
            this.liFwVersion.Location = new Point(5, 60);
            this.liFwVersion.Name = "liFwVersion";
            this.liFwVersion.Size = new Size(530, 55);
            this.liFwVersion.TabIndex = 1;
            // 
            // liHwVersion
            // 
            this.liHwVersion.HeadText = "Hardware";
            this.liHwVersion.Location = new Point(5, 115);
            this.liHwVersion.Name = "liHwVersion";
            this.liHwVersion.Size = new Size(530, 55);
            this.liHwVersion.TabIndex = 2;
            // 
            // liDeleteDevices
            // 
            this.liDeleteDevices.HeadText = "Available Devices";
            this.liDeleteDevices.LocalizableHeadTextKeyword = "DRADETO_BT_AvailableDevices";
            this.liDeleteDevices.Location = new Point(5, 170);
            this.liDeleteDevices.Name = "liDeleteDevices";
            this.liDeleteDevices.Size = new Size(530, 55);
            this.liDeleteDevices.TabIndex = 3;
            this.liDeleteDevices.Tapped += new EventHandler(this.liDeleteDevices_Tapped);
            // 
            // BLESettingsForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.liDeleteDevices);
            this.Controls.Add(this.liHwVersion);
            this.Controls.Add(this.liFwVersion);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "BLESettingsForm";
            this.Text = "BLESettingsForm";
            this.ResumeLayout(false);
        }
    }
}
