/*
 * Stands for a thermometer set for transformer windings in protobuf form. It adds no fields of its
 * own and relies on DIContactThermometerInstrument for its data. Its only job is to make
 * ConvertToTInstrument rebuild a ThermometersForTransformerWindingsInstrument.
 */
using DRADETO.Documenting.Instruments;

namespace DRADETO.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// Serialized thermometers for transformer windings.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DIInstrumentTransformerWindings : DIContactThermometerInstrument
    {
        public DIInstrumentTransformerWindings() { }

        public DIInstrumentTransformerWindings(ThermometersForTransformerWindingsInstrument instrument)
            : base(instrument)
        {
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new ThermometersForTransformerWindingsInstrument(this);
        }
    }
}
