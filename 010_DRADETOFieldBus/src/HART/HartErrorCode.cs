namespace DRADETO.FieldBus.HART
{
    /// <summary>
    /// What kind of failure a HartError reports.
    /// </summary>
    public enum HartErrorCode
    {
        NoError,
        /// <summary>The device answered with a command response code.</summary>
        Command,
        /// <summary>The device reported a communication error in the status byte.</summary>
        Communication,
        /// <summary>No (valid) reply came.</summary>
        NoResponse,
        /// <summary>The data link is not open.</summary>
        DatalinkNotReady,
        /// <summary>The modem holds no burst frame.</summary>
        NoBurstFrame
    }
}
