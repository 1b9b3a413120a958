using SelreFen.IO.Profile;
using DRADETO.Module.Electric.Enums;

namespace DRADETO.Module.Electric.Parameters
{
    /// <summary>
    /// HART测量的参数: the loop current is measured as on the mA item.
    /// </summary>
    [iProfileContract]
    public class HartParams : mAParams
    {
        public HartParams(ChannelGroup isCHAGroup, Wires wire)
            : base(isCHAGroup, wire)
        {
        }

        public override ElectricChannelParams Clone()
        {
            return new HartParams(IsCHAGroup, Wire);
        }

        public override ElectricChannelParams Copy(ChannelGroup isCHAGroup)
        {
            return new HartParams(isCHAGroup, Wire);
        }
    }
}
