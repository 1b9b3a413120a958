/*
 * Shows the WLAN on/off switch, SSID status, network port, MAC address and addressing mode, and
 * keeps them in step with the shared WLAN.Entity and WIFIAdapter.Entity objects. The constructor
 * fills the items from the current state, subscribes to the connection-status and IP-change
 * events, and then replays the current status once through the status handler. That handler maps
 * each WLANConnectionStatus to whether the switch is enabled, what the SSID item shows and whether
 * it is Selectable. The SSID tap handler also calls it to redraw after a cancelled dialog. Moving
 * the switch starts an asynchronous open (then connect) or close, whose results come back as
 * status events. Closing detaches both subscriptions made in the constructor.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using SelreFen.OS;
using SelreFen.OS.Net;
using DRADETO.Resources;
using DRADETO.Wlan.WIFI.Lrd;
using DRADETO.UI.Components;

namespace DRADETO.UI.Setup.Communication
{
    public partial class WlanInfoForm : ucForm
    {
        /// <summary>
        /// Shared adapter instance; it supplies the MAC address, DHCP flag, adapter name and static
        /// IP, and is applied after an access point is chosen.
        /// </summary>
        private WIFIAdapter adapter = WIFIAdapter.Entity;

        public WlanInfoForm()
        {
            InitializeComponent();

            this.SuspendLayout();

            // Index 0 is ON and 1 is OFF, in the order of the designer's option texts.
            liWLANOnOff.SelectedIndex = WLANOnOffSelectedIndex;

            // The SSID item is Selectable only while the radio is open.
            if (WLANOnOffSelectedIndex == 1)
            {
                liSSID.ItemStyle = ListItemStyle.Simple;
            }
            else
            {
                liSSID.ItemStyle = ListItemStyle.Selectable;
            }

            liSSID.TailAdditionalText = WLAN.Entity.SSID;

            liSSID.Update();

            WLAN.Entity.OnWLanConnectionStatusChanged += WLAN_OnWLanConnectionStatusChanged;
            // Calls the handler directly with the current status so the items are right before any
            // change arrives; it subscribes first, so a change raised in between is still handled.
            this.WLAN_OnWLanConnectionStatusChanged(WLAN.Entity, (WLAN.Entity.ConnectionStatus));

            // The port is fixed text and is not read from the adapter.
            liPort.TailText = "8000";
            liMAC.TailText = adapter.PhysicalAddress;

            liWLANAdvanced.TailText = adapter.DhcpEnabled ? "DHCP" : "Static";

            this.toolBar.TitleButtons = TitleButtons.None;
            // This is a static event, so it must stay paired with the removal in
            // WlanInfoForm_Closing.
            EthernetClass.OnIPAddressChanged += WIFI_OnIPAddressChanged;

            this.ResumeLayout(false);
        }

        private void WIFI_OnIPAddressChanged()
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                // The address is refreshed only while associated or connected; in other states the
                // status message in the SSID item is kept.
                if (WLAN.Entity.ConnectionStatus == WLANConnectionStatus.Associated || WLAN.Entity.ConnectionStatus == WLANConnectionStatus.Connected)
                {
                    var info = Native.GetAdapterInfo(adapter.AdapterName);
                    // With DHCP the address comes from the live adapter info; otherwise the
                    // configured static address is shown.
                    liSSID.TailText = adapter.DhcpEnabled ? info.IpAddressList.IpAddress.Address : adapter.IpAddress;
                }
            });
        }

        private int WLANOnOffSelectedIndex
        {
            get
            {
                return WLAN.Entity.IsOpen ? 0 : 1;
            }
        }

        void WLAN_OnWLanConnectionStatusChanged(object sender, WLANConnectionStatus connectionStatus)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                // Opening, Closing and Connecting disable the switch while the change is under
                // way. Closed and Opened also set the switch to the matching index. For example,
                // Closing disables the switch, shows the closing message and makes the item
                // Simple.
                switch (connectionStatus)
                {
                    case WLANConnectionStatus.Closed:
                        liWLANOnOff.Enabled = true;
                        liSSID.TailText = StringsManager.GetString("DRADETO_WLAN_Msg_ClosedWLAN");
                        liSSID.TailAdditionalText = String.Empty;

                        liSSID.ItemStyle = ListItemStyle.Simple;
                        liWLANOnOff.SelectedIndex = 1;

                        break;
                    case WLANConnectionStatus.Opened:
                        liWLANOnOff.Enabled = true;
                        liSSID.TailText = StringsManager.GetString("DRADETO_WLAN_Msg_OpenedWLAN");
                        liSSID.TailAdditionalText = String.Empty;

                        liSSID.ItemStyle = ListItemStyle.Selectable;
                        liWLANOnOff.SelectedIndex = 0;
                        break;
                    case WLANConnectionStatus.Opening:
                        liWLANOnOff.Enabled = false;
                        liSSID.TailText = StringsManager.GetString("DRADETO_WLAN_Msg_OpeningWLAN");
                        liSSID.TailAdditionalText = String.Empty;

                        liSSID.ItemStyle = ListItemStyle.Simple;
                        break;
                    case WLANConnectionStatus.Closing:
                        liWLANOnOff.Enabled = false;
                        liSSID.TailText = StringsManager.GetString("DRADETO_WLAN_Msg_ClosingWLAN");
                        liSSID.TailAdditionalText = String.Empty;

                        liSSID.ItemStyle = ListItemStyle.Simple;
                        break;
                    case WLANConnectionStatus.Connecting:
                        liWLANOnOff.Enabled = false;
                        liSSID.TailText = StringsManager.GetString("DRADETO_WLAN_Msg_Connecting");
                        liSSID.TailAdditionalText = String.Empty;

                        liSSID.ItemStyle = ListItemStyle.Selectable;
                        break;
                    case WLANConnectionStatus.Associated:
                        liWLANOnOff.Enabled = true;
                        liSSID.TailText = StringsManager.GetString("DRADETO_WLAN_Associated");
                        liSSID.TailAdditionalText = WLAN.Entity.SSID;

                        liSSID.ItemStyle = ListItemStyle.Selectable;
                        break;
                    case WLANConnectionStatus.Connected:
                        // Connected shows the IP address instead of a status message, using the
                        // same DHCP-or-static rule as WIFI_OnIPAddressChanged.
                        var info = Native.GetAdapterInfo(adapter.AdapterName);
                        liSSID.TailText = adapter.DhcpEnabled ? info.IpAddressList.IpAddress.Address : adapter.IpAddress;
                        liWLANOnOff.Enabled = true;
                        liSSID.TailAdditionalText = WLAN.Entity.SSID;

                        liSSID.ItemStyle = ListItemStyle.Selectable;
                        break;
                    case WLANConnectionStatus.ConnecteFailed:
                        liWLANOnOff.Enabled = true;
                        liSSID.TailText = StringsManager.GetString("DRADETO_WLAN_Msg_ConnectionFailed");
                        liSSID.TailAdditionalText = String.Empty;

                        liSSID.ItemStyle = ListItemStyle.Selectable;
                        break;
                    default:
                        liWLANOnOff.Enabled = true;
                        liSSID.TailText = String.Empty;
                        liSSID.TailAdditionalText = String.Empty;

                        // Any other status takes the item style from the radio's open flag, as the
                        // constructor does.
                        if (this.WLANOnOffSelectedIndex == 1)
                        {
                            liSSID.ItemStyle = ListItemStyle.Simple;
                        }
                        else
                        {
                            liSSID.ItemStyle = ListItemStyle.Selectable;
                        }

                        break;
                }
            });
        }

        private void liSSID_Click(object sender, EventArgs e)
        {
            // The access-point list is shown modally. OK applies the adapter settings. Otherwise a
            // failed connection is retried, or the items are redrawn from the current status.
            WLANAccessPointsForm frm = new WLANAccessPointsForm();
            DialogResult res = frm.ShowDialog();

            if (res == DialogResult.OK)
            {
                adapter.Apply();
            }
            else
            {
                if (WLAN.Entity.ConnectionStatus == WLANConnectionStatus.ConnecteFailed)
                {
                    WLAN.AsyncConnect();
                }
                else
                {
                    WLAN_OnWLanConnectionStatusChanged(WLAN.Entity, WLAN.Entity.ConnectionStatus);
                }
            }
                // The dialog is disposed after either branch.
                frm.Dispose();
        }

        private static WLAN.AyncCallBack ff;

        private void liWLANAdvanced_Click(object sender, EventArgs e)
        {
            // The settings' OK leaves the network to apply, so whether it was joined is taken before.
            bool connected = WLAN.Entity.IsConnected;
            using (WlanSettingsForm frm = new WlanSettingsForm())
            {
                if (DialogResult.OK == frm.ShowDialog())
                {
                    liWLANAdvanced.TailText = adapter.DhcpEnabled ? "DHCP" : "Static";
                }
                // Reconnects with the possibly changed settings whatever the dialog result, but
                // only while open and connected before the dialog.
                if (WLAN.Entity.IsOpen && connected)
                {
                    WLAN.AsyncConnect();
                }
            }
        }

        private void liWLANOnOff_SelectedChanged(object sender, EventArgs e)
        {
            // Index 1 (OFF) closes the radio; any other index opens it.
            bool enabled = (liWLANOnOff.SelectedIndex == 1 ? false : true);

            EnableWLAN(enabled);

        }

        private void EnableWLAN(bool enabled)
        {
            if (enabled)
            {
                // The callback's argument is cast to bool, and a connect is started only when the
                // open reports success.
                WLAN.AsyncOpen(new WLAN.AyncCallBack((obj) =>
                {
                    bool success = (bool)obj;
                    if (success)
                    {
                        WLAN.AsyncConnect();
                    }
                }));
            }
            else
            {
                WLAN.AsyncClose();
            }
        }

        private void WlanInfoForm_Closing(object sender, CancelEventArgs e)
        {
            // Removes both handlers attached in the constructor.
            WLAN.Entity.OnWLanConnectionStatusChanged -= WLAN_OnWLanConnectionStatusChanged;
            EthernetClass.OnIPAddressChanged -= WIFI_OnIPAddressChanged;
        }
    }
}
