namespace DRADETO.FieldBus.HART
{
    /// <summary>
    /// What trim information a temperature transmitter gives (the names the drivers use).
    /// </summary>
    public enum TrimInfoMode
    {
        Default,
        CouldTrim,
        MANUAL_MODE,
        One,
        /// <summary>Trim limits given as physical range values.</summary>
        PhysicalRangValue,
        Second,
        SingleDeviceType,
        State,
        SupportSetUrvAndLrv,
        transferLRV_URV,
        USL,
        ValueAfterTrim
    }
}
