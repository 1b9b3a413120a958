/*
 * Stored form of the bimetallic thermometer. It adds no fields to the contact thermometer contract
 * and converts back to BimetallicThermometerInstrument.
 */
using DRADETO.Documenting.Instruments;

namespace DRADETO.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// Serialized bimetallic thermometer.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DIInstrumentBimetallic : DIContactThermometerInstrument
    {
        public DIInstrumentBimetallic() { }

        public DIInstrumentBimetallic(BimetallicThermometerInstrument instrument)
            : base(instrument)
        {
        }

        /// <summary>
        /// Decides which instrument class is built when this type is read back.
        /// </summary>
        public override TInstrument ConvertToTInstrument()
        {
            return new BimetallicThermometerInstrument(this);
        }
    }
}
