/*
 * Shows the communication setup menu with Ethernet, WLAN and Bluetooth entries, and opens the
 * matching settings dialog when an entry is tapped. The constructor keeps the designer layout,
 * then hides WLAN when the host disables it. It hides Bluetooth when neither classic nor
 * low-energy Bluetooth is available, and moves Bluetooth up into any slot WLAN freed. Each tap
 * handler creates its settings form, shows it modally and disposes it through a using block.
 */
using System;
using System.Text;

namespace DRADETO.UI.Setup.Communication
{
    using System.Windows.Forms;
    using DRADETO.UI.Components;
    using DRADETO.Windows.Forms;
    using DRADETO.Resources;
    using DRADETO.Core.Platform;
    using DRADETO.Core;
    using DRADETO.Core.Settings;
    using DRADETO.Communication.Comm;
    using System.ComponentModel;
    using DRADETO.BTLE;
    /// <summary>
    /// Class CommunicationForm.
    /// </summary>
    public class CommunicationForm : ucForm
    {
        #region fields.

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListItem liEthernet;
        private ucListItem liBluetooth;
        private ucListItem liWlan;


        #endregion fields.

        protected override void Dispose(bool disposing)
        {
            // components stays null unless the designer adds container-owned components, so only a
            // non-null container is disposed, and only on an explicit Dispose call.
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
            this.liEthernet = new global::DRADETO.Windows.Forms.ucListItem();
            this.liBluetooth = new global::DRADETO.Windows.Forms.ucListItem();
            this.liWlan = new global::DRADETO.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.HomeButtonVisible = true;
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Setup_CommunicationSettings";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Communication";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // liEthernet
            // 
            this.liEthernet.HeadImageVisible = true;
            this.liEthernet.HeadText = "Ethernet";
            this.liEthernet.LocalizableHeadTextKeyword = "DRADETO_Communication_Ethernet";
            this.liEthernet.Location = new System.Drawing.Point(5, 55);
            this.liEthernet.Name = "liEthernet";
            this.liEthernet.Size = new System.Drawing.Size(530, 55);
            this.liEthernet.TabIndex = 2;
            this.liEthernet.Tapped += new System.EventHandler(this.liEthernet_Click);
            // 
            // liBluetooth
            // 
            this.liBluetooth.HeadImageVisible = true;
            this.liBluetooth.HeadText = "Bluetooth";
            this.liBluetooth.LocalizableHeadTextKeyword = "DRADETO_Bluetooth";
            this.liBluetooth.Location = new System.Drawing.Point(5, 165);
            this.liBluetooth.Name = "liBluetooth";
            this.liBluetooth.Size = new System.Drawing.Size(530, 55);
            this.liBluetooth.TabIndex = 2;
            this.liBluetooth.Text = "ucListItem1";
            this.liBluetooth.Tapped += new System.EventHandler(this.liBluetooth_Click);
            // 
            // liWlan
            // 
            this.liWlan.HeadImageVisible = true;
            this.liWlan.HeadText = "WLAN";
            this.liWlan.LocalizableHeadTextKeyword = "DRADETO_Communication_Wlan";
            this.liWlan.Location = new System.Drawing.Point(5, 110);
            this.liWlan.Name = "liWlan";
            this.liWlan.Size = new System.Drawing.Size(530, 55);
            this.liWlan.TabIndex = 2;
            this.liWlan.Text = "ucListItem1";
            this.liWlan.Tapped += new System.EventHandler(this.liWlan_Click);
            // 
            // CommunicationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liWlan);
            this.Controls.Add(this.liBluetooth);
            this.Controls.Add(this.liEthernet);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CommunicationForm";
            this.Text = "DRADETO_Setup_CommunicationForm";
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components = null;

        #region construct.
        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationForm"/> class.
        /// </summary>
        public CommunicationForm()
        {
            InitializeComponent();
            // Bluetooth starts just below WLAN (110 + 55 = 165). If WLAN is hidden, Bluetooth
            // takes WLAN's top of 110 instead, so no gap is left in the list.
            int newTop = liWlan.Bottom;
            if (!DRADETOHost.WLANEnable)
            {
                liWlan.Visible = false;
                newTop = liWlan.Top;
            }
            liBluetooth.Top = newTop;
            newTop = liBluetooth.Bottom;

            // If BT is not supported, hide BT item.
            if (!CommClients.BTAvaliable && !CommClients.BLEAvaliable)
            {
                liBluetooth.Visible = false;
                newTop = liBluetooth.Top;
            }

            liEthernet.HeadImage = ImagesManager.NetworkIcon;
            liWlan.HeadImage = ImagesManager.WifiIcon;
            liBluetooth.HeadImage = ImagesManager.BlueToothIcon;
        }
        #endregion construct.

        #region event handlers.
        private void liEthernet_Click(object sender, EventArgs e)
        {
            using (EthernetSettingsForm f = new EthernetSettingsForm())
            {
                f.ShowDialog();
            }
        }

        private void liBluetooth_Click(object sender, EventArgs e)
        {
            // Classic Bluetooth opens its own settings form. Any other type goes to the low-energy
            // form, which opens only once the BLE entity reports it is initialized. Otherwise an
            // information box tells the user that initialization is still under way.
            if (CommClients.BtTypes == BluetoothTypes.BT)
            {
                using (BluetoothSettingsForm f = new BluetoothSettingsForm())
                {
                    f.ShowDialog();
                }
            }
            else
            {
                if (BTLE.BLE.Entity.IsInitialize)
                {
                    using (BLESettingsForm f = new BLESettingsForm())
                    {
                        f.ShowDialog();
                    }
                }
                else
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_BT_Msg_InitializingStatus"), StringsManager.GetString("DRADETO_Bluetooth"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }                
            }
        }

        private void liWlan_Click(object sender, EventArgs e)
        {
            using (WlanInfoForm f = new WlanInfoForm())
            {
                if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {

                }
            }
        }

        private void liLinkToServer_Click(object sender, EventArgs e)
        {
        }
        #endregion event handlers.
    }
}
