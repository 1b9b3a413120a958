/*
 * Stores a thermistor's wiring and three numeric parameters in protobuf form. The values are
 * filled from a ThermistorInstrument when saving, and ConvertToTInstrument builds a
 * ThermistorInstrument from them again.
 */
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// Serialized thermistor.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DIInstrumentThermistor : DIInstrument
    {
        [ProtoBuf.ProtoMember(1, IsRequired = true)]
        public DRADETO.Module.Electric.Wires WiredType { get; set; }

        [ProtoBuf.ProtoMember(2, IsRequired = true)]
        public double Param1 { get; set; }

        [ProtoBuf.ProtoMember(3, IsRequired = true)]
        public double Param2 { get; set; }

        [ProtoBuf.ProtoMember(4, IsRequired = true)]
        public double Param3 { get; set; }

        public DIInstrumentThermistor() { }

        /// <summary>
        /// Param1 to Param3 are copied as they stand and in the same order, so
        /// ThermistorInstrument(this) gets back exactly the values it gave. Field numbers 1 to 4
        /// tie each value to stored data and must not be renumbered.
        /// </summary>
        public DIInstrumentThermistor(ThermistorInstrument instrument)
            : base(instrument)
        {
            WiredType = instrument.WiredType;
            Param1 = instrument.Param1;
            Param2 = instrument.Param2;
            Param3 = instrument.Param3;
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new ThermistorInstrument(this);
        }
    }
}
