namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// How numbers with many digits (sensor coefficients) are shown.
    /// </summary>
    public enum DoubleDisplayStyle : byte
    {
        Scientific = 0,
        Decimal = 1,
    }
}
