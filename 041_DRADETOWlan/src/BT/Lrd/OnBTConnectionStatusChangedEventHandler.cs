namespace DRADETO.Wlan.BT.Lrd
{
    /// <summary>
    /// Called when the Bluetooth radio is switched on or off.
    /// </summary>
    public delegate void OnBTConnectionStatusChangedEventHandler(object sender, bool isOpen);
}
