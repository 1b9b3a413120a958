namespace DRADETO.Wlan.BT.Lrd
{
    /// <summary>
    /// Secure simple pairing input/output capability of the device.
    /// </summary>
    public enum BTSSPIOCapability
    {
        DISPLAY_ONLY = 0,
        DISPLAY_YESNO = 1,
        KEYBOARD_ONLY = 2,
        NO_INPUT_NO_OUTPUT = 3,
        KEYBOARD_DISPLAY = 4,
        SERIAL_CABLE = 5,
    }
}
