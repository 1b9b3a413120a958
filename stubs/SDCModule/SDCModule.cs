// Stand-in for the managed interface of the HART communicator engine (SDCDll.dll, native, from
// outside the program): only the names the program's code uses. The engine itself is not there;
// its native PermitLog is mapped to a harmless libc function by DRADETO.exe.config (beside it).
namespace SDCModule
{
    /// <summary>
    /// The communicator engine; the program names it as the source of the engine's log lines.
    /// </summary>
    public class SDCModule
    {
    }
}
