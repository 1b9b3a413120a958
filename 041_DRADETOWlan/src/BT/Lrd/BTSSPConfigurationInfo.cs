namespace DRADETO.Wlan.BT.Lrd
{
    /// <summary>
    /// Secure simple pairing settings of the Bluetooth stack.
    /// </summary>
    public struct BTSSPConfigurationInfo
    {
        public BTSSPIOCapability IOCapability;
    }
}
