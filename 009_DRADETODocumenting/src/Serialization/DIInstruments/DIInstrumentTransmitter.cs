/*
 * Stores a transmitter's type and HART process type in protobuf form. The values are taken from a
 * TransmitterInstrument on save, and ConvertToTInstrument makes a TransmitterInstrument from them
 * again.
 */
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// Serialized transmitter.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DIInstrumentTransmitter : DIInstrument
    {
        /// <summary>
        /// IsRequired makes protobuf-net write the value even when it equals the enum's default, so
        /// a zero member is still present in stored data.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired = true)]
        public TransmitterType TransmitterType { get; set; }

        [ProtoBuf.ProtoMember(2, IsRequired = true)]
        public HartProcessType HartProcessType { get; set; }

        public DIInstrumentTransmitter() { }

        public DIInstrumentTransmitter(TransmitterInstrument instrument)
            : base(instrument)
        {
            TransmitterType = instrument.TransmitterType;
            HartProcessType = instrument.HartProcessType;
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new TransmitterInstrument(this);
        }
    }
}
