using System;

namespace DRADETO.Apps.PowerQuality
{
    /// <summary>
    /// One power quality record: the supply measured by the controller board at one moment.
    /// </summary>
    public class PowerInfo
    {
        /// <summary>
        /// Key of the record.
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// When the supply was measured.
        /// </summary>
        public DateTime RecordDate { get; set; }

        /// <summary>
        /// Supply voltage in V.
        /// </summary>
        public float SupplyVoltage { get; set; }

        /// <summary>
        /// Supply current in A.
        /// </summary>
        public float SupplyCurrent { get; set; }

        /// <summary>
        /// Supply frequency in Hz.
        /// </summary>
        public float ACFrequency { get; set; }
    }
}
