namespace DRADETO.UI.HART
{
    /// <summary>
    /// The sensor trim to run: lower, upper or single point, of sensor 1 or sensor 2.
    /// </summary>
    public enum TrimType
    {
        Low_Trim,
        High_Trim,
        Single_Trim,
        Low_Sensor02Trim,
        High_Sensor02Trim,
        SinglePoint_Sensor01,
        SinglePoint_Sensor02
    }
}
