namespace DRADETO.FieldBus.HART
{
    /// <summary>
    /// HART engineering unit codes of the temperature units.
    /// </summary>
    public enum HartUnitCode : byte
    {
        Temp_C = 32,
        Temp_F = 33,
        Temp_K = 35
    }
}
