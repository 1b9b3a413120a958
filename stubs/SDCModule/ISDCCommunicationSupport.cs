// Stand-in for the managed interface of the HART communicator engine (SDCDll.dll): the callbacks
// through which the engine sends its command strings and reports communication and device errors.
namespace SDCModule.SDCSupportModule
{
    /// <summary>Sends a command string (e.g. "1024") to the device; the reply string, or null.</summary>
    public delegate string SendCommandSyncEventHandler(string command);

    /// <summary>Whether a command that got no reply is sent again.</summary>
    public delegate bool HandleCommRetrySyncEventHandler(string command);

    /// <summary>A communication error reply (e.g. "1024.NG").</summary>
    public delegate void NotifyCommErrorResponseCodeSyncEventHandler(string response);

    /// <summary>A device error reply (e.g. "E1005A294").</summary>
    public delegate void NotifyErrorResponseCodeSyncEventHandler(string response);

    /// <summary>The host gave no response.</summary>
    public delegate void NotifyHostNoResponseSyncEventHandler();

    /// <summary>The device reports an abnormal status.</summary>
    public delegate void NotifyUIAbnormalDeviceStatusSyncEventHandler(string status);

    /// <summary>
    /// The callbacks the engine calls back into.
    /// </summary>
    public interface ISDCCommunicationSupport
    {
        SendCommandSyncEventHandler SendCommandSyncEvent { get; set; }

        HandleCommRetrySyncEventHandler HandleCommRetrySyncEvent { get; set; }

        NotifyCommErrorResponseCodeSyncEventHandler NotifyCommErrorResponseCodeSyncEvent { get; set; }

        NotifyErrorResponseCodeSyncEventHandler NotifyErrorResponseCodeSyncEvent { get; set; }

        NotifyHostNoResponseSyncEventHandler NotifyHostNoResponseSyncEvent { get; set; }

        NotifyUIAbnormalDeviceStatusSyncEventHandler NotifyUIAbnormalDeviceStatusSyncEvent { get; set; }
    }
}
