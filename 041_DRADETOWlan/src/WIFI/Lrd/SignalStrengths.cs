namespace DRADETO.Wlan.WIFI.Lrd
{
    /// <summary>
    /// Signal strength in the steps the signal icons show.
    /// </summary>
    public enum SignalStrengths
    {
        Invalid,
        None,
        VeryLow,
        Low,
        Good,
        VeryGood,
    }
}
