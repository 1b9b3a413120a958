namespace DRADETO.Communication.Comm
{
    /// <summary>
    /// The Bluetooth module an instrument has.
    /// </summary>
    public enum BluetoothTypes
    {
        None,
        BT,
        BLE,
    }
}
