/*
 * Defines the voltage channel: it gives the base class its item, unit and fixed settings, and
 * starts with ±12 V parameters for the given group.
 */
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using SelreFen.Application.Core;

namespace DRADETO.Module.Electric
{
    /// <summary>
    /// 电压通道: DC voltage on the ±12 V or ±30 V range.
    /// </summary>
    public class VoltageChannel : ElectricalChannel
    {
        public VoltageChannel(ChannelGroup isCHAGroup)
            : base(ElectricalChannelItem.V, isCHAGroup, "V", (short)ElectricUnit.V.Id, -30, 30, -30, 30, 6, 5, 7, 4, string.Empty, null, null)
        {
            ChannelParams = new VoltageParams(isCHAGroup);
        }

        public VoltageParams VoltageParams
        {
            // Null when ChannelParams holds another parameter type.
            get { return ChannelParams as VoltageParams; }
        }
    }
}
