using Laird.WIFI.SDK;

namespace DRADETO.Wlan.WIFI.Lrd
{
    /// <summary>
    /// An access point found by a scan.
    /// </summary>
    public class WIFIAccessPoint
    {
        public WIFIAccessPoint(BSSIDInfo info)
        {
            SSID = info.SSID;
            WepType = info.WepType;
            Rssi = info.Rssi;
        }

        public string SSID { get; private set; }

        public WEPTYPE WepType { get; private set; }

        /// <summary>Signal strength in dBm.</summary>
        public int Rssi { get; private set; }

        /// <summary>True when a profile for this network is stored.</summary>
        public bool IsEncryptionSaved { get; set; }
    }
}
