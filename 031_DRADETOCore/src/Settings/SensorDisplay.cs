namespace DRADETO.Core.Settings
{
    /// <summary>
    /// How a sensor is named in lists: by its name or by its serial number.
    /// </summary>
    public enum SensorDisplay
    {
        Name = 0,
        SN = 1,
    }
}
