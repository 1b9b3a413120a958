namespace DRADETO.CloudClient.LinkToServer
{
    /// <summary>
    /// State of the cloud link.
    /// </summary>
    public enum DevState
    {
        /// <summary>The link is off.</summary>
        StateIdle,

        /// <summary>The link is on and (re)connecting to the server.</summary>
        StateConnecting,

        /// <summary>Connected and signed in at the server.</summary>
        StateReady,

        /// <summary>The link is fully up (the last state, the same as StateReady).</summary>
        STATE_FULL = StateReady,
    }
}
