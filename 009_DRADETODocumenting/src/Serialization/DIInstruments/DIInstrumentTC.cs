/*
 * Holds a thermocouple's type, cold-junction compensation type and fixed compensation value in
 * protobuf form. The values are copied from a TCInstrument when saving, and ConvertToTInstrument
 * turns them back into one.
 */
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// Serialized thermocouple.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DIInstrumentTC : DIInstrument
    {
        [ProtoBuf.ProtoMember(1, IsRequired = true)]
        public TCType TCType { get; set; }

        [ProtoBuf.ProtoMember(2, IsRequired = true)]
        public DRADETO.Module.Electric.CJCType CJCType { get; set; }

        [ProtoBuf.ProtoMember(3, IsRequired = true)]
        public double FixedCJC { get; set; }

        public DIInstrumentTC() { }

        /// <summary>
        /// Copies the three thermocouple fields and passes the instrument on to the DIInstrument
        /// constructor. ConvertToTInstrument hands this object back to TCInstrument for the reverse
        /// trip, so both sides must keep the same three values.
        /// </summary>
        public DIInstrumentTC(TCInstrument instrument)
            : base(instrument)
        {
            TCType = instrument.TCType;
            CJCType = instrument.CJCType;
            FixedCJC = instrument.FixedCJC;
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new TCInstrument(this);
        }
    }
}
