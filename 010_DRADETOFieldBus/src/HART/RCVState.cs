namespace DRADETO.FieldBus.HART
{
    /// <summary>
    /// Field of the frame the receiver expects next while it parses a byte stream.
    /// </summary>
    public enum RCVState
    {
        /// <summary>Waiting for the first preamble.</summary>
        RCV_PRE,
        /// <summary>Counting preambles until the delimiter.</summary>
        RCV_START,
        RCV_ADDR,
        RCV_EXPBYTES,
        RCV_CMD,
        RCV_BCNT,
        /// <summary>The two status bytes of a response.</summary>
        RCV_STATE,
        RCV_DATA,
        RCV_CHK
    }
}
