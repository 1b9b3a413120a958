/*
 * Shows and edits the local Bluetooth settings: the device name stored under
 * SOFTWARE\Microsoft\Bluetooth\sys, the radio on/off state, the MAC address and, on a hidden row,
 * the pairing IO capability; it also opens the available-devices list. The constructor subscribes
 * to BT.Entity's connection-status event and calls the handler once with the saved profile state,
 * so the radio row and MAC are filled before any event arrives. Row taps and option changes call
 * BT directly. The registry key and the event subscription are both released in the Closing
 * handler.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using DRADETO.UI.Components;
using DRADETO.Wlan.BT.Lrd;
using DRADETO.Communication.Comm;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using SelreFen.OS;

namespace DRADETO.UI.Setup.Communication
{
    public class BluetoothSettingsForm : ucForm
    {
        private System.ComponentModel.IContainer components = null;

        private ucTitleBar ucTitleBar1;

        private ucToolBar toolBar;
        private ucListItem liMac;
        private ucListOptionsItem liPeerMode;
        private BluetoothAdapter adapter = BluetoothAdapter.Entity;
        /// <summary>
        /// Kept between peer-mode changes; each change writes it and then reads it back.
        /// </summary>
        private BTSSPConfigurationInfo pInfo = new BTSSPConfigurationInfo();
        private ucListItem liName;
        private ucListOptionsItem liRadioMode;
        private ucListItem liAvailableDevices;
        /// <summary>
        /// Writable key, opened or created in the constructor and held open until Closing so
        /// liName_Click can write the name.
        /// </summary>
        private RegistryKey regDeviceName;

        public BluetoothSettingsForm()
        {
            this.InitializeComponent();

            this.SuspendLayout();

            this.regDeviceName = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Bluetooth\sys");
            object deviceName = this.regDeviceName.GetValue("DeviceName");
            // Falls back to "Compact" when no DeviceName value exists.
            this.liName.TailText = (deviceName == null) ? "Compact" : deviceName.ToString();

            // The bottom button does not close the form by itself; Ok_Click sets the form's
            // DialogResult instead.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(Ok_Click);

            BT.Entity.OnBTConnectionStatusChanged+=new OnBTConnectionStatusChangedEventHandler(Entity_OnBTConnectionStatusChanged);

            // The initial sync comes from the saved setting, not from a live event.
            this.Entity_OnBTConnectionStatusChanged(BT.Entity, Core.Configs.Settings.BTSettingProfile.IsOpened);    

            this.ResumeLayout(false);
        }

        private void Entity_OnBTConnectionStatusChanged(object sender, bool isOpen)
        {
            // Runs the update through UIHelper.UIThreadSafe, since this handler is called both
            // from the constructor and from BT.Entity's event. Index 0 is On and 1 is Off,
            // matching OptionsTexts.
            UIHelper.UIThreadSafe(this, delegate
            {
                this.liRadioMode.SelectedIndex = isOpen ? 0 : 1;
                this.liMac.TailText = adapter.PhysicalAddress;             
            });
        }
        void Ok_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        void liPeerMode_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            if (liPeerMode.SelectedIndex == 0)
            {
                pInfo.IOCapability = BTSSPIOCapability.KEYBOARD_DISPLAY;
            }
            else
            {
                pInfo.IOCapability = BTSSPIOCapability.SERIAL_CABLE;
            }

            // The value is written and then read back, and the selection is reset from what was
            // read, so the row shows the capability in effect: KEYBOARD_DISPLAY maps to index 0
            // and anything else to 1.
            BT.BthSSPSetConfigurationInfo(ref pInfo);
            BT.BthSSPGetConfigurationInfo(ref pInfo);

            liPeerMode.SelectedIndex = (pInfo.IOCapability == BTSSPIOCapability.KEYBOARD_DISPLAY) ? 0 : 1;
        }

        void liRadioMode_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // The row is disabled while Open or Close runs. Meanwhile the MAC row shows a progress
            // message, which the status-change handler later replaces with the adapter address.
            liRadioMode.Enabled = false;

            if (liRadioMode.SelectedIndex == 0)
            {
                liMac.TailText = StringsManager.GetString("DRADETO_BT_Msg_OpeningBT");
                BT.Entity.Open();
            }
            else if (liRadioMode.SelectedIndex == 1)
            {
                liMac.TailText = StringsManager.GetString("DRADETO_BT_Msg_ClosingBT");
                BT.Entity.Close();
            }

            liRadioMode.Enabled = true;
        }

        void liAvailableDevices_Click(object sender, EventArgs e)
        {
            // Shown modally, and disposed once it closes.
            using (AvailableDevicesForm form = new AvailableDevicesForm())
            {
                form.ShowDialog();
            }
        }

        void liName_Click(object sender, EventArgs e)
        {
            using (KeypadBox form = new KeypadBox())
            {
                form.Title = StringsManager.GetString("DRADETO_BT_Name");
                form.PadText = liName.TailText;
                // Limits the keypad entry to 14 characters.
                form.MaxLength = 14;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    this.regDeviceName.SetValue("DeviceName", form.PadText);

                    // Reads the value back so the row shows what the registry holds.
                    object deviceName = this.regDeviceName.GetValue("DeviceName");
                    this.liName.TailText = (deviceName == null) ? "Compact" : deviceName.ToString();

                    // Open is called again only when the radio is already on; a closed radio is
                    // left closed.
                    if (BT.Entity.IsOpen)
                    {
                        BT.Entity.Open();
                    }
                }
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
            this.ucTitleBar1 = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.liMac = new DRADETO.Windows.Forms.ucListItem();
            this.liPeerMode = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liName = new DRADETO.Windows.Forms.ucListItem();
            this.liRadioMode = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liAvailableDevices = new DRADETO.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // ucTitleBar1
            // 
            this.ucTitleBar1.Image = null;
            this.ucTitleBar1.LocalizableTitleKeyword = "DRADETO_Bluetooth";
            this.ucTitleBar1.Location = new System.Drawing.Point(0, 0);
            this.ucTitleBar1.Name = "ucTitleBar1";
            this.ucTitleBar1.TabIndex = 0;
            this.ucTitleBar1.Title = "Bluetooth";
            this.ucTitleBar1.HomeButtonVisible = true;
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;

            // 
            // liMac
            // 
            this.liMac.HeadText = "MAC";
            this.liMac.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Normal;
            this.liMac.LocalizableHeadTextKeyword = "";
            this.liMac.Location = new System.Drawing.Point(5, 165);
            this.liMac.Name = "liMac";
            this.liMac.Size = new System.Drawing.Size(530, 55);
            this.liMac.TabIndex = 9;
            // 
            // liPeerMode
            // 
            this.liPeerMode.Border = true;
            this.liPeerMode.HeadText = "Peer Mode";
            this.liPeerMode.LocalizableHeadTextKeyword = "DRADETO_BT_PeerMode";
            this.liPeerMode.LocalizeableOptionsTextKeywords = null;
            this.liPeerMode.Location = new System.Drawing.Point(5, 275);
            this.liPeerMode.Name = "liPeerMode";
            this.liPeerMode.OptionsTexts = new string[] {
        "CONFIRMATION",
        "PIN"};
            this.liPeerMode.Size = new System.Drawing.Size(530, 55);
            this.liPeerMode.TabIndex = 10;
            this.liPeerMode.Visible = false;
            this.liPeerMode.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liPeerMode_OnOptionsSelectedChanged);
            // 
            // liName
            // 
            this.liName.HeadText = "BT Name";
            this.liName.LocalizableHeadTextKeyword = "DRADETO_BT_Name";
            this.liName.Location = new System.Drawing.Point(5, 55);
            this.liName.Name = "liName";
            this.liName.Size = new System.Drawing.Size(530, 55);
            this.liName.TabIndex = 13;
            this.liName.Tapped += new System.EventHandler(this.liName_Click);
            // 
            // liRadioMode
            // 
            this.liRadioMode.Border = true;
            this.liRadioMode.HeadText = "Radio Mode";
            this.liRadioMode.LocalizableHeadTextKeyword = "DRADETO_BT_RadioMode";
            this.liRadioMode.LocalizeableOptionsTextKeywords = new string[] {
        "DRADETO_BT_On",
        "DRADETO_BT_Off"};
            this.liRadioMode.Location = new System.Drawing.Point(5, 110);
            this.liRadioMode.Name = "liRadioMode";
            this.liRadioMode.OptionsTexts = new string[] {
        "On",
        "Off"};
            this.liRadioMode.Size = new System.Drawing.Size(530, 55);
            this.liRadioMode.TabIndex = 15;
            this.liRadioMode.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liRadioMode_OnOptionsSelectedChanged);
            // 
            // liAvailableDevices
            // 
            this.liAvailableDevices.HeadText = "Available Devices";
            this.liAvailableDevices.LocalizableHeadTextKeyword = "DRADETO_BT_AvailableDevices";
            this.liAvailableDevices.Location = new System.Drawing.Point(5, 220);
            this.liAvailableDevices.Name = "liAvailableDevices";
            this.liAvailableDevices.Size = new System.Drawing.Size(530, 55);
            this.liAvailableDevices.TabIndex = 16;
            this.liAvailableDevices.Tapped += new System.EventHandler(this.liAvailableDevices_Click);
            // 
            // BluetoothSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liAvailableDevices);
            this.Controls.Add(this.liName);
            this.Controls.Add(this.liPeerMode);
            this.Controls.Add(this.liMac);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.ucTitleBar1);
            this.Controls.Add(this.liRadioMode);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "BluetoothSettingsForm";
            this.Text = "DRADETO_Setup_BluetoothSettingsForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.BluetoothSettingsForm_Closing);
            this.ResumeLayout(false);

        }

        private void BluetoothSettingsForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A new delegate for the same method and target compares equal, so this removes the
            // subscription made in the constructor.
            BT.Entity.OnBTConnectionStatusChanged -= new OnBTConnectionStatusChangedEventHandler(Entity_OnBTConnectionStatusChanged);
            this.regDeviceName.Close();
        }
    }
}
