namespace DRADETO.Wlan.WIFI.Lrd
{
    /// <summary>
    /// The state of the WLAN radio and its link.
    /// </summary>
    public enum WLANConnectionStatus
    {
        Closed,
        Opening,
        Opened,
        Closing,
        Connecting,
        Associated,
        Connected,
        ConnecteFailed,
    }
}
