// Replacement of the vendor SDK Laird.WIFI.SDK (WLAN radio module): a network profile stored in
// the radio.

namespace Laird.WIFI.SDK
{
    /// <summary>
    /// A stored network: name, security and key.
    /// </summary>
    public class SDCConfig
    {
        public string SSID { get; set; }

        public WEPTYPE WepType { get; set; }

        public string Key { get; set; }
    }
}
