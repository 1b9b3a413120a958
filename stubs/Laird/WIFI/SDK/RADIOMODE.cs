// Replacement of the vendor SDK Laird.WIFI.SDK (WLAN radio module): the radio modes the radio can
// run in, numbered as the SDK numbers them.

namespace Laird.WIFI.SDK
{
    /// <summary>
    /// The bands and standards the radio uses.
    /// </summary>
    public enum RADIOMODE
    {
        RADIOMODE_B_ONLY = 0,
        RADIOMODE_BG = 1,
        RADIOMODE_G_ONLY = 2,
        RADIOMODE_BG_LRS = 3,
        RADIOMODE_A_ONLY = 4,
        RADIOMODE_ABG = 5,
        RADIOMODE_BGA = 6,
        RADIOMODE_ADHOC = 7,
        RADIOMODE_GN = 8,
        RADIOMODE_AN = 9,
        RADIOMODE_ABGN = 10,
        RADIOMODE_BGAN = 11,
        RADIOMODE_BGN = 12,
    }
}
