/*
 * Bit flags selecting sensor types to check; All (0xFF) sets every defined flag.
 */
using System;

namespace DRADETO.UI.Base.Sensors
{
    /// <summary>
    /// 传感器检查类型
    /// </summary>
    [FlagsAttribute]
    public enum SensorsCheck
    {
        None = 0x0,
        RTDs = 0x1,
        SPRTs = 0x2,
        CVDs = 0x4,
        NTCs = 0x8,
        Smart = 0x10,
        StandardTCs = 0x20,
        All = 0xFF,
    }
}
