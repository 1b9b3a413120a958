/*
 * Stored form of the filled system thermometer. It adds no fields to the contact thermometer
 * contract and converts back to FilledSystemThermometerInstrument.
 */
using DRADETO.Documenting.Instruments;

namespace DRADETO.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// Serialized filled system thermometer.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DIInstrumentFilledSystem : DIContactThermometerInstrument
    {
        public DIInstrumentFilledSystem() { }

        public DIInstrumentFilledSystem(FilledSystemThermometerInstrument instrument)
            : base(instrument)
        {
        }

        public override TInstrument ConvertToTInstrument()
        {
            // Decides which instrument class is built when this type is read back.
            return new FilledSystemThermometerInstrument(this);
        }
    }
}
