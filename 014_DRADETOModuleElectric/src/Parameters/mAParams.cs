/*
 * Describes a current measurement setting for a channel group and wiring, and maps the group to
 * its mA channel code.
 */
using SelreFen.IO.Profile;
using DRADETO.Module.Electric.Enums;

namespace DRADETO.Module.Electric.Parameters
{
    /// <summary>
    /// 电流(mA)测量的参数.
    /// </summary>
    [iProfileContract]
    public class mAParams : ElectricChannelParams
    {
        public mAParams(ChannelGroup isCHAGroup, Wires wire)
            : base(isCHAGroup, wire)
        {
        }

        public override ElectricalChannelCode ChannelCode
        {
            get { return IsCHAGroup == ChannelGroup.CHA ? ElectricalChannelCode.CHA_mA : ElectricalChannelCode.CHB_mA; }
        }

        public override ElectricChannelParams Clone()
        {
            return new mAParams(IsCHAGroup, Wire);
        }

        public override ElectricChannelParams Copy(ChannelGroup isCHAGroup)
        {
            // Keeps the wiring and takes the given group.
            return new mAParams(isCHAGroup, Wire);
        }

        public override string ToString()
        {
            // The text is the same for every group and wiring.
            return "±30 mA";
        }
    }
}
