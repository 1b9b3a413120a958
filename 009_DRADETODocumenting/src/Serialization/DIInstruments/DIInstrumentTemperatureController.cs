/*
 * Stands for a temperature controller in protobuf form. It adds no fields, so its data comes
 * through DIContactThermometerInstrument. The subclass only decides that ConvertToTInstrument
 * rebuilds a TemperatureControllerInstrument.
 */
using DRADETO.Documenting.Instruments;

namespace DRADETO.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// Serialized temperature controller.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DIInstrumentTemperatureController : DIContactThermometerInstrument
    {
        public DIInstrumentTemperatureController() { }

        public DIInstrumentTemperatureController(TemperatureControllerInstrument instrument)
            : base(instrument)
        {
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new TemperatureControllerInstrument(this);
        }
    }
}
