namespace DRADETO.FieldBus.HART
{
    /// <summary>
    /// Kind of a received frame, decided from the delimiter and the master/burst bits of the
    /// address while a frame is parsed.
    /// </summary>
    public enum Frame
    {
        IS_UNKNOWN,
        /// <summary>Burst frame (delimiter type 1).</summary>
        IS_BURST,
        /// <summary>Request from a master (delimiter type 2).</summary>
        IS_REQUEST,
        /// <summary>Response from a slave (delimiter type 6).</summary>
        IS_RESPONSE,
        /// <summary>Burst frame to the primary master.</summary>
        IS_BTOPM,
        /// <summary>Burst frame to the secondary master.</summary>
        IS_BTOSM,
        /// <summary>Request of the primary master.</summary>
        IS_PM,
        /// <summary>Request of the secondary master.</summary>
        IS_SM,
        /// <summary>Response to the primary master.</summary>
        IS_REPM,
        /// <summary>Response to the primary master, device in burst mode.</summary>
        IS_REPM_B,
        /// <summary>Response to the secondary master.</summary>
        IS_RESM,
        /// <summary>Response to the secondary master, device in burst mode.</summary>
        IS_RESM_B
    }
}
