// Replacement of the maker's framework SelreFen.Protocols.SCPI: the status and enable registers
// (IEEE 488.2 / SCPI bit layout).
using System;

namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// Service request enable: the status byte bits that raise a service request.
    /// </summary>
    [Flags]
    public enum StatusByteEnableRegister
    {
        ErrorQueueReady = 0x04,
        QueueReady = 0x10,
        EventStatusReady = 0x20,
        OperationStatusReady = 0x80
    }

    /// <summary>
    /// Standard event status register.
    /// </summary>
    [Flags]
    public enum StandardEventStatusRegister
    {
        None = 0,
        OperationComplete = 0x01,
        DeviceError = 0x08,
        ExecutionError = 0x10,
        CommandError = 0x20,
        User = 0x40
    }

    /// <summary>
    /// Standard event status enable (bit names as the maker's).
    /// </summary>
    [Flags]
    public enum StandardEventStatusEnableRegister
    {
        OPC = 0x01,
        PRR2 = 0x02,
        QUE = 0x04,
        OPC4 = 0x10
    }

    /// <summary>
    /// Questionable data status enable.
    /// </summary>
    [Flags]
    public enum QuestionableDataStatusEnableRegister
    {
        Voltage = 0x01,
        Temperature = 0x10
    }

    /// <summary>
    /// Operation status enable.
    /// </summary>
    [Flags]
    public enum OperationStatusEnableRegister
    {
        CurrentControl = 0x01
    }
}
