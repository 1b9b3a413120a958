namespace DRADETO.FieldBus.HART
{
    /// <summary>
    /// How the second sensor input is combined with the first.
    /// </summary>
    public enum SensorConnectionType : byte
    {
        /// <summary>Second input not used.</summary>
        None = 0
    }
}
