namespace DRADETO.Wlan.WIFI.Lrd
{
    /// <summary>
    /// The radio modes in the order the WLAN settings list offers them.
    /// </summary>
    public enum WifiRadioMode
    {
        B,
        BG,
        G,
        ABG,
        GN,
        AN,
        ABGN,
        BGAN,
        BGN,
    }
}
