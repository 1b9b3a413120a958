/*
 * Two enums: sensor ranges numbered from 1, and the Voltage12 and Voltage30 types, each with an
 * alias.
 */
using SelreFen.IO.Profile;

using DRADETO.Module.Electric.Enums;

namespace DRADETO.Module.Electric.Parameters
{
    public enum SensorRanges
    {
        R400Range = 1, R4kRange
    }
    public enum VoltageType
    {
        Voltage12 = 0,
        Voltage30,
        Volt12 = Voltage12,
        Volt30 = Voltage30,
    }
}
