namespace DRADETO.Wlan.WIFI.Lrd
{
    /// <summary>
    /// Called for each access point a scan finds.
    /// </summary>
    public delegate void OnWLanAccesspointFoundEventHandler(object sender, WIFIAccessPoint accessPoint);
}
