// Replacement of the vendor SDK Laird.WIFI.SDK (WLAN radio module): one access point heard in a
// scan.

namespace Laird.WIFI.SDK
{
    /// <summary>
    /// An access point from a scan.
    /// </summary>
    public class BSSIDInfo
    {
        public string SSID { get; set; }

        public WEPTYPE WepType { get; set; }

        /// <summary>Received signal strength in dBm.</summary>
        public int Rssi { get; set; }

        /// <summary>MAC address of the access point.</summary>
        public string MacAddress { get; set; }
    }
}
