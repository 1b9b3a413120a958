/*
 * Stored form of a temperature switch. It adds the setpoint with its decimals, the setpoint error
 * and limits, the switch type and category, and the deadband range to the shared fields. The
 * setpoint is a TValue on the instrument and is stored as two members, the value and its decimals.
 * SwitchInstrument rebuilds the instrument when this is loaded.
 */
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Types;
using DRADETO.Module.Electric.Enums;

namespace DRADETO.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// Serialized temperature switch.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DIInstrumentSwitch : DIInstrument
    {
        [ProtoBuf.ProtoMember(1, IsRequired = true)]
        public double SetPoint { get; set; }

        /// <summary>
        /// Number of decimals of the setpoint, kept so that the setpoint's precision survives
        /// storage.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired = true)]
        public int SetPointDecimals { get; set; }

        [ProtoBuf.ProtoMember(3, IsRequired = true)]
        public double SetpointError { get; set; }

        [ProtoBuf.ProtoMember(4, IsRequired = true)]
        public double SetpointLower { get; set; }

        [ProtoBuf.ProtoMember(5, IsRequired = true)]
        public double SetpointUpper { get; set; }

        [ProtoBuf.ProtoMember(6, IsRequired = true)]
        public SwitchType SwitchType { get; set; }

        [ProtoBuf.ProtoMember(7, IsRequired = true)]
        public SwitchCategory SwitchCategory { get; set; }

        [ProtoBuf.ProtoMember(8, IsRequired = true)]
        public double DeadBandMin { get; set; }

        [ProtoBuf.ProtoMember(9, IsRequired = true)]
        public double DeadBandMax { get; set; }

        public DIInstrumentSwitch() { }

        public DIInstrumentSwitch(SwitchInstrument instrument)
            : base(instrument)
        {
            // SetPoint must be set, since both parts are read from it here.
            SetPoint = instrument.SetPoint.Value;
            SetPointDecimals = instrument.SetPoint.Decimals;
            SetpointError = instrument.SetpointError;
            SetpointLower = instrument.SetpointLower;
            SetpointUpper = instrument.SetpointUpper;
            SwitchType = instrument.SwitchType;
            SwitchCategory = instrument.SwitchCatgory;
            DeadBandMin = instrument.DeadBandMin;
            DeadBandMax = instrument.DeadBandMax;
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new SwitchInstrument(this);
        }
    }
}
