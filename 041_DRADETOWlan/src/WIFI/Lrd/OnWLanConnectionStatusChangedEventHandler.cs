namespace DRADETO.Wlan.WIFI.Lrd
{
    /// <summary>
    /// Called when the WLAN state changes.
    /// </summary>
    public delegate void OnWLanConnectionStatusChangedEventHandler(object sender, WLANConnectionStatus connectionStatus);
}
