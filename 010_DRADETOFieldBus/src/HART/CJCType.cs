namespace DRADETO.FieldBus.HART
{
    /// <summary>
    /// Cold junction compensation codes.
    /// </summary>
    public enum CJCType : byte
    {
        /// <summary>External Pt100, 2-wire.</summary>
        TwoWire = 2
    }
}
