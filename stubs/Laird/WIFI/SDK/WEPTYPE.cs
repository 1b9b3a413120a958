// Replacement of the vendor SDK Laird.WIFI.SDK (WLAN radio module): the security types of an
// access point.

namespace Laird.WIFI.SDK
{
    /// <summary>
    /// Security of a network: open (WEP_OFF) or keyed.
    /// </summary>
    public enum WEPTYPE
    {
        WEP_OFF = 0,
        WEP_ON = 1,
        WEP_AUTO = 2,
        WPA_PSK = 3,
        WPA2_PSK = 5,
        WPA2_AES = 12,
    }
}
