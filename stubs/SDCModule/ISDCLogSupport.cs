// Stand-in for the managed interface of the HART communicator engine (SDCDll.dll): the log hook
// the engine calls with its log lines.
using System;

namespace SDCModule.SDCSupportModule
{
    /// <summary>
    /// A log line of the engine: channel flags (256 info, 512 error) and two native UTF-16 strings.
    /// </summary>
    public delegate int GeneralLogEventHandler(int channel, IntPtr generalStringPtr, IntPtr specialStringPtr);

    /// <summary>
    /// Receives the engine's log lines.
    /// </summary>
    public interface ISDCLogSupport
    {
        GeneralLogEventHandler GeneralLogEvent { get; set; }

        void LogSetup();

        void LogExit();
    }
}
