/*
 * Protobuf-net contract for thermometers with contacts. It sits between DIInstrument, which
 * includes it under tag 105, and the five concrete kinds, included here under tags 100 to 104. The
 * abstract class holds the contact count, two contacts with their lower and upper limits, and the
 * scale interval. These are filled from a TContactThermometerInstrument after DIInstrument has
 * copied the shared fields. Tag numbers are part of the stored format: changing or reusing one
 * makes saved data read into the wrong field or type.
 */
using DRADETO.Documenting.Instruments;

namespace DRADETO.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// Serialized thermometer with contacts; the subclass tells which kind.
    /// </summary>
    [ProtoBuf.ProtoContract]
    [ProtoBuf.ProtoInclude(100, typeof(DIInstrumentTemperatureController))]
    [ProtoBuf.ProtoInclude(101, typeof(DIInstrumentTransformerWindings))]
    [ProtoBuf.ProtoInclude(102, typeof(DIInstrumentDigitGauge))]
    [ProtoBuf.ProtoInclude(103, typeof(DIInstrumentBimetallic))]
    [ProtoBuf.ProtoInclude(104, typeof(DIInstrumentFilledSystem))]
    public abstract class DIContactThermometerInstrument : DIInstrument
    {
        /// <summary>
        /// IsRequired makes protobuf-net write the value even when it is zero, a default it would
        /// otherwise skip.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired = true)]
        public int ContactCount { get; set; }

        [ProtoBuf.ProtoMember(2, IsRequired = true)]
        public double FirstContact { get; set; }

        [ProtoBuf.ProtoMember(3, IsRequired = true)]
        public double FirstContactLower { get; set; }

        [ProtoBuf.ProtoMember(4, IsRequired = true)]
        public double FirstContactUpper { get; set; }

        [ProtoBuf.ProtoMember(5, IsRequired = true)]
        public double SecondContact { get; set; }

        [ProtoBuf.ProtoMember(6, IsRequired = true)]
        public double SecondContactLower { get; set; }

        [ProtoBuf.ProtoMember(7, IsRequired = true)]
        public double SecondContactUpper { get; set; }

        [ProtoBuf.ProtoMember(8, IsRequired = true)]
        public double ScaleInterval { get; set; }

        /// <summary>
        /// Parameterless constructor used when protobuf-net builds a subclass while reading.
        /// </summary>
        protected DIContactThermometerInstrument() { }

        protected DIContactThermometerInstrument(TContactThermometerInstrument instrument)
            : base(instrument)
        {
            // Runs after the base has copied the shared fields. The second-contact values are
            // copied whatever ContactCount says.
            ContactCount = instrument.ContactCount;
            FirstContact = instrument.FirstContact;
            FirstContactLower = instrument.FirstContactLower;
            FirstContactUpper = instrument.FirstContactUpper;
            SecondContact = instrument.SecondContact;
            SecondContactLower = instrument.SecondContactLower;
            SecondContactUpper = instrument.SecondContactUpper;
            ScaleInterval = instrument.ScaleInterval;
        }
    }
}
