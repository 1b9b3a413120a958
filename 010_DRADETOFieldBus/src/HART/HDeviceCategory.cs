namespace DRADETO.FieldBus.HART
{
    /// <summary>
    /// What a HART device measures.
    /// </summary>
    public enum HDeviceCategory
    {
        Temperature,
        Pressure
    }
}
