using System.Diagnostics;

namespace DRADETO.FieldBus.HART
{
    /// <summary>
    /// Trace output of the device drivers (debug builds only).
    /// </summary>
    public static class DebugEx
    {
        [Conditional("DEBUG")]
        public static void TraceLine(string message)
        {
            Debug.WriteLine(message);
        }
    }
}
