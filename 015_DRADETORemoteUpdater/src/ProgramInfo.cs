namespace DRADETO.RemoteUpdater
{
    /// <summary>
    /// The program a remote-update file belongs to.
    /// </summary>
    public class ProgramInfo
    {
    }
}
