/*
 * Describes a voltage measurement setting: a channel group (CHA or CHB) and one of two ranges,
 * mapped as a pair to the electrical channel code. Four shared presets cover every combination,
 * and the one-argument constructor picks the ±12 V range. Clone keeps the group, while Copy keeps
 * the range and takes a new group.
 */
using SelreFen.IO.Profile;
using DRADETO.Module.Electric.Enums;

namespace DRADETO.Module.Electric.Parameters
{
    /// <summary>
    /// 电压测量的参数: the ±12 V or ±30 V range.
    /// </summary>
    [iProfileContract]
    public class VoltageParams : ElectricChannelParams
    {
        /// <summary>
        /// Preset instances built once, when the class is first used; each pairs a group with a
        /// range.
        /// </summary>
        public static readonly VoltageParams CHA_12VoltageParams = new VoltageParams(ChannelGroup.CHA, VoltageType.Voltage12);
        public static readonly VoltageParams CHA_30VoltageParams = new VoltageParams(ChannelGroup.CHA, VoltageType.Voltage30);
        public static readonly VoltageParams CHB_12VoltageParams = new VoltageParams(ChannelGroup.CHB, VoltageType.Voltage12);
        public static readonly VoltageParams CHB_30VoltageParams = new VoltageParams(ChannelGroup.CHB, VoltageType.Voltage30);

        public VoltageParams(ChannelGroup isCHAGroup)
            : this(isCHAGroup, VoltageType.Voltage12)
        {
        }

        public VoltageParams(ChannelGroup isCHAGroup, VoltageType type)
            : base(isCHAGroup)
        {
            Type = type;
        }

        /// <summary>
        /// 量程
        /// </summary>
        [iProfileKey]
        public VoltageType Type { get; set; }

        /// <summary>
        /// Name of the range.
        /// </summary>
        public string Name
        {
            // Any range other than Voltage30 is named ±12 V.
            get { return Type == VoltageType.Voltage30 ? "±30 V" : "±12 V"; }
        }

        public override ElectricalChannelCode ChannelCode
        {
            get
            {
                // Example: CHB with Voltage30 gives CHB_V_30, and CHA with any other range gives
                // CHA_V_12.
                bool a = IsCHAGroup == ChannelGroup.CHA;
                if (Type == VoltageType.Voltage30) return a ? ElectricalChannelCode.CHA_V_30 : ElectricalChannelCode.CHB_V_30;
                return a ? ElectricalChannelCode.CHA_V_12 : ElectricalChannelCode.CHB_V_12;
            }
        }

        public override ElectricChannelParams Clone()
        {
            return new VoltageParams(IsCHAGroup, Type);
        }

        public override ElectricChannelParams Copy(ChannelGroup isCHAGroup)
        {
            return new VoltageParams(isCHAGroup, Type);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
