namespace DRADETO.CloudClient.LinkToServer
{
    /// <summary>
    /// Called when the state of the cloud link changes.
    /// </summary>
    public delegate void OnClientStateChangedEventHandler(DevState state);
}
