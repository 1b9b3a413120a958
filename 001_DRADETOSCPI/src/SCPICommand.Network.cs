/*
 * SCPI handlers for the instrument's communication settings: WLAN, Ethernet, classic Bluetooth,
 * the BLE link's profile, and a window that shows a cloud binding code. WLAN and Bluetooth
 * handlers first check that their module exists and queue Function_Not_Support otherwise. Address
 * setters for both adapters share SetAdapterAddress, which validates an IPv4 address, stages it
 * and applies the adapter, passing the result to Done. Queries write adapter or module properties
 * to Entity's out buffer. The captcha handler posts its window work to the UI thread and keeps the
 * one window it shows in the shared captchaForm field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Laird.WIFI.SDK;
using Microsoft.Win32;

using SelreFen.Application.Core;
using SelreFen.IO.Profile;
using SelreFen.OS.Net;
using SelreFen.Protocols.SCPI;

using DRADETO.Communication.Comm;
using DRADETO.Core;
using DRADETO.Core.Settings;
using DRADETO.Wlan.BT.Lrd;
using DRADETO.Wlan.WIFI.Lrd;

namespace DRADETO.SCPI
{
    public partial class SCPICommand
    {
        #region Adapters

        /// <summary>
        /// Queues Function_Not_Support when the instrument has no WLAN module.
        /// </summary>
        private static bool CheckWLAN(CommandInfo commandInfo)
        {
            if (DRADETOHost.WLANEnable) return true;
            AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
            return false;
        }

        /// <summary>
        /// Applies an address setting to an adapter; DataOutOfRange when the address is no IPv4 address.
        /// </summary>
        private static bool SetAdapterAddress(EthernetClass adapter, Action<EthernetClass, string> set, CommandInfo commandInfo)
        {
            string value = GetParam(commandInfo, 0);
            System.Net.IPAddress address;
            // IPAddress.TryParse returns false for null, so a missing parameter is reported as
            // DataOutOfRange. IPv6 addresses are refused by the family check.
            if (!System.Net.IPAddress.TryParse(value, out address) || address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            set(adapter, value);
            return Done(adapter.Apply(), commandInfo);
        }

        /// <summary>
        /// Serves both adapters and has no module check of its own; WLAN callers run CheckWLAN
        /// first.
        /// </summary>
        private static bool SetDhcp(EthernetClass adapter, CommandInfo commandInfo)
        {
            adapter.SetDHCPEnabled(ParseBool(GetParam(commandInfo, 0)));
            return Done(adapter.Apply(), commandInfo);
        }

        #endregion

        #region WLAN

        /// <summary>SYSTem:COMMunicate:SOCKet:WLAN[:STATe] bool : switches the WLAN radio on or off.</summary>
        private static bool SetWLANState(CommandInfo commandInfo)
        {
            if (!CheckWLAN(commandInfo)) return false;
            // Both calls are asynchronous, so the handler returns true before the radio has
            // changed. QueryWLANState shows the outcome later.
            if (ParseBool(GetParam(commandInfo, 0))) WLAN.AsyncOpen(null);
            else WLAN.AsyncClose();
            return true;
        }

        /// <summary>SYSTem:COMMunicate:SOCKet:WLAN[:STATe]? : "open,status".</summary>
        private static bool QueryWLANState(CommandInfo commandInfo)
        {
            if (!CheckWLAN(commandInfo)) return false;
            Entity.WriteToOutBuffer(string.Format("{0},{1}", ToText(WLAN.Entity.IsOpen), WLAN.Entity.ConnectionStatus));
            return true;
        }

        /// <summary>SYSTem:COMMunicate:SOCKet:WLAN:ADDRess ip.</summary>
        private static bool SetWLANAddress(CommandInfo commandInfo)
        {
            // The && short-circuits, so nothing is applied when CheckWLAN has already queued its
            // error.
            return CheckWLAN(commandInfo) && SetAdapterAddress(WIFIAdapter.Entity, (a, v) => a.SetIpAddress(v), commandInfo);
        }

        /// <summary>SYSTem:COMMunicate:SOCKet:WLAN:ADDRess?</summary>
        private static bool QueryWLANAddress(CommandInfo commandInfo)
        {
            if (!CheckWLAN(commandInfo)) return false;
            Entity.WriteToOutBuffer(WIFIAdapter.Entity.IpAddress);
            return true;
        }

        /// <summary>SYSTem:COMMunicate:SOCKet:WLAN:MASK mask.</summary>
        private static bool SetWLANMask(CommandInfo commandInfo)
        {
            return CheckWLAN(commandInfo) && SetAdapterAddress(WIFIAdapter.Entity, (a, v) => a.SetSubnetMask(v), commandInfo);
        }

        /// <summary>SYSTem:COMMunicate:SOCKet:WLAN:MASK?</summary>
        private static bool QueryWLANMask(CommandInfo commandInfo)
        {
            if (!CheckWLAN(commandInfo)) return false;
            Entity.WriteToOutBuffer(WIFIAdapter.Entity.SubnetMask);
            return true;
        }

        /// <summary>SYSTem:COMMunicate:SOCKet:WLAN:GATeway ip.</summary>
        private static bool SetWLANGateway(CommandInfo commandInfo)
        {
            return CheckWLAN(commandInfo) && SetAdapterAddress(WIFIAdapter.Entity, (a, v) => a.SetDefaultGateway(v), commandInfo);
        }

        /// <summary>SYSTem:COMMunicate:SOCKet:WLAN:GATeway?</summary>
        private static bool QueryWLANGateway(CommandInfo commandInfo)
        {
            if (!CheckWLAN(commandInfo)) return false;
            Entity.WriteToOutBuffer(WIFIAdapter.Entity.Gateway);
            return true;
        }

        /// <summary>SYSTem:COMMunicate:SOCKet:WLAN:MAC?</summary>
        private static bool QueryWLANMac(CommandInfo commandInfo)
        {
            if (!CheckWLAN(commandInfo)) return false;
            Entity.WriteToOutBuffer(WIFIAdapter.Entity.PhysicalAddress);
            return true;
        }

        /// <summary>SYSTem:COMMunicate:SOCKet:WLAN:DHCP[:STATe] bool.</summary>
        private static bool SetWLANDHCPState(CommandInfo commandInfo)
        {
            return CheckWLAN(commandInfo) && SetDhcp(WIFIAdapter.Entity, commandInfo);
        }

        /// <summary>SYSTem:COMMunicate:SOCKet:WLAN:DHCP[:STATe]?</summary>
        private static bool QueryWLANDHCPState(CommandInfo commandInfo)
        {
            if (!CheckWLAN(commandInfo)) return false;
            Entity.WriteToOutBuffer(ToText(WIFIAdapter.Entity.DhcpEnabled));
            return true;
        }

        /// <summary>
        /// SYSTem:COMMunicate:SOCKet:WLAN:SSID? [ALL] : the connected access point, or with ALL the
        /// access points heard "ssid,rssi;..." (a scan of at most 10 s).
        /// </summary>
        private static bool QueryWLANSSID(CommandInfo commandInfo)
        {
            if (!CheckWLAN(commandInfo)) return false;
            // Without a parameter the connected SSID is reported. Any parameter, not only ALL,
            // starts a scan.
            if (GetParam(commandInfo, 0) == null)
            {
                Entity.WriteToOutBuffer(WLAN.Entity.SSID);
                return true;
            }
            List<WIFIAccessPoint> found = new List<WIFIAccessPoint>();
            // The list is locked because found access points arrive through an event, possibly
            // from another thread, while this thread later reads the list.
            OnWLanAccesspointFoundEventHandler handler = (sender, ap) => { lock (found) found.Add(ap); };
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                // The handler is subscribed before the scan starts, so no access point reported by
                // the scan is missed.
                WLAN.Entity.OnWLanAccesspointFound += handler;
                try
                {
                    WLAN.AsyncScanAccessPoints(count => done.Set());
                    // The wait ends when the scan's callback signals completion or after 10000 ms.
                    // Either way, the access points collected so far are reported.
                    done.WaitOne(10000);
                }
                finally
                {
                    // Unsubscribing in finally stops later events from adding to the list, even
                    // when starting the scan throws.
                    WLAN.Entity.OnWLanAccesspointFound -= handler;
                }
            }
            lock (found)
            {
                // Entries appear in the order they arrived, e.g. "Lab,-52;Office,-70". An empty
                // answer means none was heard.
                Entity.WriteToOutBuffer(string.Join(";", found.Select(ap => ap.SSID + "," + ap.Rssi).ToArray()));
            }
            return true;
        }

        /// <summary>
        /// SYSTem:COMMunicate:SOCKet:WLAN:CONNect "ssid","key"[,"security"] : stores the access point
        /// and connects to it (security WEP_OFF|WEP_ON|WPA_PSK|WPA2_PSK|WPA2_AES; WPA2_PSK with a
        /// key, none without).
        /// </summary>
        private static bool ConnectWLAN(CommandInfo commandInfo)
        {
            if (!CheckWLAN(commandInfo)) return false;
            string ssid = GetParam(commandInfo, 0);
            string key = GetParam(commandInfo, 1);
            string security = GetParam(commandInfo, 2);
            // Without a security parameter the type follows the key: WEP_OFF for none, WPA2_PSK
            // for a key.
            WEPTYPE type = string.IsNullOrEmpty(key) ? WEPTYPE.WEP_OFF : WEPTYPE.WPA2_PSK;
            // An explicit security name is parsed ignoring case, so "wpa_psk" gives WPA_PSK. An
            // unknown name is a ParameterError.
            if (!string.IsNullOrEmpty(security) && !Enum.TryParse(security, true, out type))
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return false;
            }
            // A stored configuration of the same SSID is deleted first, so CreateConfig starts
            // from the new type and key.
            if (WLAN.Entity.IsExistConfig(ssid)) WLAN.Entity.DeleteAccessPoint(ssid);
            WLAN.Entity.CreateConfig(ssid, type, key);
            return Done(WLAN.Entity.Connect(ssid, 3), commandInfo);
        }

        /// <summary>SYSTem:COMMunicate:SOCKet:WLAN:CONNect? : "connected,ssid".</summary>
        private static bool QueryWLANConnectState(CommandInfo commandInfo)
        {
            if (!CheckWLAN(commandInfo)) return false;
            Entity.WriteToOutBuffer(string.Format("{0},{1}", ToText(WLAN.Entity.IsConnected), WLAN.Entity.SSID));
            return true;
        }

        /// <summary>SYSTem:COMMunicate:SOCKet:WLAN:DISConnect</summary>
        private static bool DisconnectWLAN(CommandInfo commandInfo)
        {
            if (!CheckWLAN(commandInfo)) return false;
            WLAN.Entity.DisConnect();
            return true;
        }

        /// <summary>SYSTem:COMMunicate:SOCKet:WLAN:DBM? : the signal of the connected access point.</summary>
        private static bool QueryWLANdBm(CommandInfo commandInfo)
        {
            if (!CheckWLAN(commandInfo)) return false;
            // Invariant culture keeps a plain minus sign and digits whatever the device's locale.
            Entity.WriteToOutBuffer(WLAN.Entity.Rssi.ToString(CultureInfo.InvariantCulture));
            return true;
        }

        #endregion

        #region Ethernet

        /// <summary>SYSTem:COMMunicate:SOCKet:ETHernet:DHCP?</summary>
        private static bool GetEthernetDHCPEnable(CommandInfo commandInfo)
        {
            // Ethernet handlers have no module check; the adapter is used as present.
            Entity.WriteToOutBuffer(ToText(EthernetAdapter.Entity.DhcpEnabled));
            return true;
        }

        /// <summary>SYSTem:COMMunicate:SOCKet:ETHernet:DHCP bool.</summary>
        private static bool SetEthernetDHCPEnable(CommandInfo commandInfo)
        {
            return SetDhcp(EthernetAdapter.Entity, commandInfo);
        }

        /// <summary>SYSTem:COMMunicate:SOCKet:ETHernet:ADDRess?</summary>
        private static bool GetEthernetAddress(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(EthernetAdapter.Entity.IpAddress);
            return true;
        }

        /// <summary>SYSTem:COMMunicate:SOCKet:ETHernet:ADDRess ip.</summary>
        private static bool SetEthernetAddress(CommandInfo commandInfo)
        {
            return SetAdapterAddress(EthernetAdapter.Entity, (a, v) => a.SetIpAddress(v), commandInfo);
        }

        /// <summary>SYSTem:COMMunicate:SOCKet:ETHernet:MASK?</summary>
        private static bool GetEthernetMask(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(EthernetAdapter.Entity.SubnetMask);
            return true;
        }

        /// <summary>SYSTem:COMMunicate:SOCKet:ETHernet:MASK mask.</summary>
        private static bool SetEthernetMask(CommandInfo commandInfo)
        {
            return SetAdapterAddress(EthernetAdapter.Entity, (a, v) => a.SetSubnetMask(v), commandInfo);
        }

        /// <summary>SYSTem:COMMunicate:SOCKet:ETHernet:GATeway?</summary>
        private static bool GetEthernetGateway(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(EthernetAdapter.Entity.Gateway);
            return true;
        }

        /// <summary>SYSTem:COMMunicate:SOCKet:ETHernet:GATeway ip.</summary>
        private static bool SetEthernetGatway(CommandInfo commandInfo)
        {
            return SetAdapterAddress(EthernetAdapter.Entity, (a, v) => a.SetDefaultGateway(v), commandInfo);
        }

        /// <summary>SYSTem:COMMunicate:SOCKet:ETHernet:PHYSicaladdress?</summary>
        private static bool GetEthernetPhysicalAddress(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(EthernetAdapter.Entity.PhysicalAddress);
            return true;
        }

        #endregion

        #region Bluetooth

        /// <summary>
        /// Queues Function_Not_Support when the instrument has no classic Bluetooth module.
        /// </summary>
        private static bool CheckBT(CommandInfo commandInfo)
        {
            if (CommClients.BTAvaliable) return true;
            AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
            return false;
        }

        /// <summary>SYSTem:COMMunicate:BLUEtooth[:STATe]? : 1 while Bluetooth is on.</summary>
        private static bool QueryBlueToothState(CommandInfo commandInfo)
        {
            if (!CheckBT(commandInfo)) return false;
            Entity.WriteToOutBuffer(ToText(BT.Entity.IsOpen));
            return true;
        }

        /// <summary>SYSTem:COMMunicate:BLUEtooth[:STATe] bool.</summary>
        private static bool SetBlueToothState(CommandInfo commandInfo)
        {
            if (!CheckBT(commandInfo)) return false;
            if (ParseBool(GetParam(commandInfo, 0))) BT.Entity.Open();
            else BT.Entity.Close();
            return true;
        }

        /// <summary>
        /// SYSTem:COMMunicate:BLUEtooth:NAMe? : the name the instrument shows over Bluetooth, kept
        /// where the Bluetooth screen keeps it ("Compact" while none is kept).
        /// </summary>
        private static bool QueryBlueToothName(CommandInfo commandInfo)
        {
            if (!CheckBT(commandInfo)) return false;
            // With no stored name, the answer is "Compact".
            object name = BluetoothNameKey.GetValue("DeviceName");
            Entity.WriteToOutBuffer(name == null ? "Compact" : name.ToString());
            return true;
        }

        /// <summary>SYSTem:COMMunicate:BLUEtooth:NAMe name (applies when Bluetooth is switched on).</summary>
        private static bool SetBlueToothName(CommandInfo commandInfo)
        {
            if (!CheckBT(commandInfo)) return false;
            // Only the registry value is written here; the name is taken up when Bluetooth is next
            // switched on.
            BluetoothNameKey.SetValue("DeviceName", GetParam(commandInfo, 0));
            return true;
        }

        /// <summary>
        /// The Bluetooth screen's key, opened anew for each use and left open: under Mono closing
        /// one key of a path ends the others open on it (the screen keeps its own open).
        /// </summary>
        private static RegistryKey BluetoothNameKey
        {
            // CreateSubKey opens the key or creates it, so callers always get a key, even on first
            // use.
            get { return Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Bluetooth\sys"); }
        }

        /// <summary>
        /// SYSTem:COMMunicate:BLUEtooth:SEARch bool : makes the instrument visible (on) or hidden
        /// (off) by switching Bluetooth.
        /// </summary>
        private static bool SearchBlueToothDevices(CommandInfo commandInfo)
        {
            // The same bool parameter drives the Bluetooth state, so visibility is the radio's
            // state.
            return SetBlueToothState(commandInfo);
        }

        /// <summary>
        /// The profile the BLE link's settings are kept in.
        /// </summary>
        private static iProfile BLEProfile
        {
            // A new iProfile is made on every access, so each read or write goes through
            // BLE.config in the profiles folder.
            get { return new iProfile(Path.Combine(FilePath.Profiles_Config, "BLE.config")); }
        }

        /// <summary>
        /// SYSTem:COMMunicate:BLE:CONFig? item : a setting of the BLE link (Enable: whether the module runs).
        /// </summary>
        private static bool GetBLEParams(CommandInfo commandInfo)
        {
            if (!CommClients.BLEAvaliable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            string item = GetParam(commandInfo, 0);
            // "Enable" is answered from whether the BLE module is initialised, not from the
            // profile. Other items come from section "BLE", empty when missing.
            Entity.WriteToOutBuffer(item == "Enable" ? ToText(DRADETO.BTLE.BLE.Entity.IsInitialize) : BLEProfile.GetValue("BLE", item, string.Empty));
            return true;
        }

        /// <summary>
        /// SYSTem:COMMunicate:BLE:CONFig role,password,item,value[,value][,value] : a setting of the
        /// BLE link (values joined by ',').
        /// </summary>
        private static bool SetBLEParams(CommandInfo commandInfo)
        {
            if (!CommClients.BLEAvaliable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            CalibrationRole role;
            // Nothing is written unless CheckRole passes for the request.
            if (!CheckRole(commandInfo, out role)) return false;
            List<string> values = new List<string>();
            // Parameter 2 names the item. Values start at index 3, and missing ones are skipped:
            // values "a" and "b" are stored as "a,b".
            for (int i = 3; i < commandInfo.ParamInfo.Length; i++)
            {
                if (GetParam(commandInfo, i) != null) values.Add(GetParam(commandInfo, i));
            }
            BLEProfile.SetValue("BLE", GetParam(commandInfo, 2), string.Join(",", values.ToArray()));
            return true;
        }

        #endregion

        #region Cloud

        /// <summary>
        /// The window showing the cloud binding code.
        /// </summary>
        private static Form captchaForm;

        /// <summary>
        /// DISPlay:ACLOud:CAPTcha 0|1,code,seconds : shows (1) or hides (0) the code a user types to
        /// bind the instrument in the cloud.
        /// </summary>
        private static bool DisplayCaptcha(CommandInfo commandInfo)
        {
            // Only the exact text "1" shows the code; any other value hides it.
            bool show = GetParam(commandInfo, 0) == "1";
            string code = GetParam(commandInfo, 1);
            double seconds;
            // The seconds are checked before anything happens, even when hiding. Out-of-range
            // seconds fail the command and leave any shown window as it is.
            if (!TryGetInRange(commandInfo, 2, 0, 3600, out seconds)) return false;
            return Done(PostToUI(() =>
            {
                // Any earlier window is closed first, so at most one code window is shown at a
                // time.
                if (captchaForm != null && !captchaForm.IsDisposed) captchaForm.Close();
                captchaForm = null;
                if (!show) return;
                Form form = new Form { FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen, TopMost = true };
                form.Controls.Add(new Label { Text = code, Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
                    Font = new System.Drawing.Font(FontFamily(), 28f) });
                captchaForm = form;
                // With 0 seconds no timer is made, and the window stays until a later command
                // hides it.
                if (seconds > 0)
                {
                    // Seconds become milliseconds truncated to int, e.g. 1.5 s gives 1500 ms.
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = (int)(seconds * 1000) };
                    // The timer is disposed on its first tick, so it closes the window once and
                    // fires no more.
                    timer.Tick += (s, e) => { timer.Dispose(); form.Close(); };
                    timer.Start();
                }
                // Show is not modal, so the posted callback returns while the window stays up.
                form.Show();
            }), commandInfo);
        }

        private static System.Drawing.FontFamily FontFamily()
        {
            return System.Drawing.FontFamily.GenericSansSerif;
        }

        #endregion
    }
}
