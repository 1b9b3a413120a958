namespace DRADETO.SCPI
{
    /// <summary>
    /// The type bytes of a controller calibration record: who wrote it.
    /// </summary>
    internal static class SDCConstant
    {
        /// <summary>Written by the manufacturer ('F', factory).</summary>
        public const byte ManufacturerCalibrationElement = 0x46;

        /// <summary>Written by the user ('U').</summary>
        public const byte UserCalibrationElement = 0x55;
    }
}
