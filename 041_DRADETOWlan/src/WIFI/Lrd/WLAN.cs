using System;
using System.Threading;

using Laird.WIFI.SDK;

namespace DRADETO.Wlan.WIFI.Lrd
{
    /// <summary>
    /// The WLAN radio (Laird module): switching it on and off, scanning, the stored network
    /// profiles, joining and leaving a network, and its state.
    /// </summary>
    public class WLAN
    {
        /// <summary>
        /// Called when an asynchronous operation ends, with its result.
        /// </summary>
        public delegate void AyncCallBack(object obj);

        private static readonly WLAN entity = new WLAN();

        private WLANConnectionStatus connectionStatus = WLANConnectionStatus.Closed;
        private string lastSSID = string.Empty;
        private volatile bool abortConnect;

        /// <summary>
        /// Raised when the state changes (from any thread).
        /// </summary>
        public event OnWLanConnectionStatusChangedEventHandler OnWLanConnectionStatusChanged;

        /// <summary>
        /// Raised for each access point a scan finds.
        /// </summary>
        public event OnWLanAccesspointFoundEventHandler OnWLanAccesspointFound;

        private WLAN()
        {
            DefaultRadioMode = RADIOMODE.RADIOMODE_BGN;
            lastSSID = Radio.CurrentSSID;
            connectionStatus = lastSSID.Length > 0 ? WLANConnectionStatus.Connected : Radio.IsEnabled ? WLANConnectionStatus.Opened : WLANConnectionStatus.Closed;
        }

        /// <summary>
        /// The one WLAN radio.
        /// </summary>
        public static WLAN Entity
        {
            get { return entity; }
        }

        /// <summary>
        /// The radio mode the radio is opened with.
        /// </summary>
        public static RADIOMODE DefaultRadioMode { get; set; }

        public WLANConnectionStatus ConnectionStatus
        {
            get { return connectionStatus; }
        }

        /// <summary>
        /// The network the radio is on, or empty.
        /// </summary>
        public string SSID
        {
            get { return Radio.CurrentSSID; }
        }

        /// <summary>
        /// Signal of the current network in dBm.
        /// </summary>
        public int Rssi
        {
            get { return Radio.CurrentRssi; }
        }

        public bool IsOpen
        {
            get { return Radio.IsEnabled; }
        }

        public bool IsConnected
        {
            get { return connectionStatus == WLANConnectionStatus.Connected; }
        }

        public string HwVersion
        {
            get { return Radio.HardwareVersion; }
        }

        public string FwVersion
        {
            get { return Radio.FirmwareVersion; }
        }

        /// <summary>
        /// The stored network profiles.
        /// </summary>
        public SDCConfig[] GetConfigs()
        {
            return Radio.GetConfigs();
        }

        public bool IsExistConfig(string ssid)
        {
            return Array.Exists(Radio.GetConfigs(), c => c.SSID == ssid);
        }

        /// <summary>
        /// Stores the profile of an open network.
        /// </summary>
        public void CreateConfig(string ssid)
        {
            CreateConfig(ssid, WEPTYPE.WEP_OFF, string.Empty);
        }

        /// <summary>
        /// Stores the profile of a network with its security and key.
        /// </summary>
        public void CreateConfig(string ssid, WEPTYPE wepType, string key)
        {
            Radio.AddConfig(new SDCConfig { SSID = ssid, WepType = wepType, Key = key });
        }

        /// <summary>
        /// Forgets a network; leaves it when on it.
        /// </summary>
        public void DeleteAccessPoint(string ssid)
        {
            bool wasOn = Radio.CurrentSSID == ssid;
            Radio.DeleteConfig(ssid);
            if (lastSSID == ssid)
                lastSSID = string.Empty;
            if (wasOn && Radio.IsEnabled)
                SetStatus(WLANConnectionStatus.Opened);
        }

        /// <summary>
        /// Forgets all networks.
        /// </summary>
        public void ClearAllAccessPoints()
        {
            foreach (SDCConfig config in Radio.GetConfigs())
                DeleteAccessPoint(config.SSID);
        }

        /// <summary>
        /// Joins the network of a stored profile, trying up to the given number of times; false when
        /// it could not.
        /// </summary>
        public bool Connect(string ssid, int retries)
        {
            if (!Radio.IsEnabled)
                return false;
            abortConnect = false;
            SetStatus(WLANConnectionStatus.Connecting);
            for (int i = 0; i < Math.Max(1, retries) && !abortConnect; i++)
            {
                if (Radio.ActivateConfig(ssid))
                {
                    lastSSID = ssid;
                    SetStatus(WLANConnectionStatus.Connected);
                    return true;
                }
            }
            SetStatus(WLANConnectionStatus.ConnecteFailed);
            return false;
        }

        /// <summary>
        /// Stops a connect that is still trying.
        /// </summary>
        public void AbortConnect()
        {
            abortConnect = true;
        }

        /// <summary>
        /// Leaves the current network; the radio stays on.
        /// </summary>
        public void DisConnect()
        {
            Radio.Disconnect();
            if (Radio.IsEnabled)
                SetStatus(WLANConnectionStatus.Opened);
        }

        /// <summary>
        /// Switches the radio on in the default radio mode; the callback gets true on success.
        /// </summary>
        public static void AsyncOpen(AyncCallBack callBack)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                entity.SetStatus(WLANConnectionStatus.Opening);
                Radio.RadioMode = DefaultRadioMode;
                bool ok = Radio.RadioEnable();
                entity.SetStatus(ok ? WLANConnectionStatus.Opened : WLANConnectionStatus.Closed);
                if (callBack != null)
                    callBack(ok);
            });
        }

        /// <summary>
        /// Switches the radio off.
        /// </summary>
        public static void AsyncClose()
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                entity.SetStatus(WLANConnectionStatus.Closing);
                Radio.RadioDisable();
                entity.SetStatus(WLANConnectionStatus.Closed);
            });
        }

        /// <summary>
        /// Joins the last network again, or else the first stored one in reach; the callback gets
        /// true on success.
        /// </summary>
        public static void AsyncConnect(AyncCallBack callBack = null)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                string ssid = entity.lastSSID;
                if (!entity.IsExistConfig(ssid))
                {
                    BSSIDInfo[] heard = Radio.GetBSSIDList();
                    SDCConfig config = Array.Find(Radio.GetConfigs(), c => Array.Exists(heard, b => b.SSID == c.SSID));
                    ssid = config == null ? null : config.SSID;
                }
                bool ok = ssid != null && entity.Connect(ssid, 3);
                if (callBack != null)
                    callBack(ok);
            });
        }

        /// <summary>
        /// Scans for access points, raising OnWLanAccesspointFound for each; the callback gets the
        /// number found.
        /// </summary>
        public static void AsyncScanAccessPoints(AyncCallBack callBack)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                BSSIDInfo[] list = Radio.GetBSSIDList();
                foreach (BSSIDInfo info in list)
                {
                    OnWLanAccesspointFoundEventHandler handler = entity.OnWLanAccesspointFound;
                    if (handler != null)
                        handler(entity, new WIFIAccessPoint(info));
                }
                if (callBack != null)
                    callBack(list.Length);
            });
        }

        private void SetStatus(WLANConnectionStatus status)
        {
            connectionStatus = status;
            OnWLanConnectionStatusChangedEventHandler handler = OnWLanConnectionStatusChanged;
            if (handler != null)
                handler(this, status);
        }
    }
}
