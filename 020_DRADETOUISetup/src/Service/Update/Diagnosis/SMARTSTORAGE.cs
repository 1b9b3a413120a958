namespace DRADETO.UI.Setup.Service.Update.Diagnosis
{
    /// <summary>
    /// The layout of a smart probe's memory as the service test uses it.
    /// </summary>
    public static class SMARTSTORAGE
    {
        /// <summary>
        /// Where the probe's resistor information starts (a 4-byte float the storage test writes
        /// and reads back).
        /// </summary>
        public const ushort ExtResistorInfoOffset = 0x40;
    }
}
