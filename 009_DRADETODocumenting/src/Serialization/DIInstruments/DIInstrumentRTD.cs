/*
 * Stored form of an RTD. It adds the wiring and the sensor's type, R0 and A, B and C coefficients
 * to the shared instrument fields. When saving, the five sensor values are flattened out of
 * SensorInfo. ConvertToTInstrument hands the object to RTDInstrument to rebuild it.
 */
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// Serialized RTD.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DIInstrumentRTD : DIInstrument
    {
        [ProtoBuf.ProtoMember(1, IsRequired = true)]
        public Wire RTDWiredType { get; set; }

        [ProtoBuf.ProtoMember(2, IsRequired = true)]
        public RTDSensorType SensorType { get; set; }

        [ProtoBuf.ProtoMember(3, IsRequired = true)]
        public double R0 { get; set; }

        [ProtoBuf.ProtoMember(4, IsRequired = true)]
        public double A { get; set; }

        [ProtoBuf.ProtoMember(5, IsRequired = true)]
        public double B { get; set; }

        [ProtoBuf.ProtoMember(6, IsRequired = true)]
        public double C { get; set; }

        public DIInstrumentRTD() { }

        public DIInstrumentRTD(RTDInstrument instrument)
            : base(instrument)
        {
            RTDWiredType = instrument.RTDWiredType;
            // SensorInfo must be set, since its fields are read directly here.
            SensorType = instrument.SensorInfo.SensorType;
            R0 = instrument.SensorInfo.R0;
            A = instrument.SensorInfo.A;
            B = instrument.SensorInfo.B;
            C = instrument.SensorInfo.C;
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new RTDInstrument(this);
        }
    }
}
