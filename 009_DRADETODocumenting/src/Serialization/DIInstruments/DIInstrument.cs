/*
 * Protobuf-net contract for a stored instrument and the root of the DI instrument types.
 * ProtoInclude tags 100 to 106 let a reader rebuild the right subclass. The contract holds the
 * header row, the descriptive fields, the ranges, the transfer function, the accuracy, the raw
 * error data and the resolution. A TInstrument fills it through the constructor.
 * ConvertToTInstrument, overridden in every subclass, turns it back into the matching instrument
 * class.
 */
using DRADETO.Documenting.DIErrors;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Serialization.DITxFunctions;

namespace DRADETO.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// Serialized instrument; subclasses carry the fields of their category.
    /// </summary>
    [ProtoBuf.ProtoContract]
    [ProtoBuf.ProtoInclude(100, typeof(DIInstrumentTransmitter))]
    [ProtoBuf.ProtoInclude(101, typeof(DIInstrumentRTD))]
    [ProtoBuf.ProtoInclude(102, typeof(DIInstrumentTC))]
    [ProtoBuf.ProtoInclude(103, typeof(DIInstrumentSwitch))]
    [ProtoBuf.ProtoInclude(104, typeof(DIInstrumentSurface))]
    [ProtoBuf.ProtoInclude(105, typeof(DIContactThermometerInstrument))]
    [ProtoBuf.ProtoInclude(106, typeof(DIInstrumentThermistor))]
    public class DIInstrument
    {
        /// <summary>
        /// May be missing in stored data; TInstrument's constructor then uses a blank header.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public DIInstrumentHeader Header { get; set; }

        [ProtoBuf.ProtoMember(2)]
        public string Location { get; set; }

        [ProtoBuf.ProtoMember(3)]
        public string Owner { get; set; }

        [ProtoBuf.ProtoMember(4)]
        public string Note { get; set; }

        /// <summary>
        /// Assigned from TRange and TXferFuncion values through conversions to the stored types.
        /// </summary>
        [ProtoBuf.ProtoMember(5)]
        public DIRange InputInfo { get; set; }

        [ProtoBuf.ProtoMember(6)]
        public DIRange OutputInfo { get; set; }

        [ProtoBuf.ProtoMember(7)]
        public DIXferFunction XferFunction { get; set; }

        [ProtoBuf.ProtoMember(8)]
        public string Accuracy { get; set; }

        [ProtoBuf.ProtoMember(9)]
        public DITErrorDataInfo ErrorDataInfo { get; set; }

        /// <summary>
        /// Only this member is marked required, so it is written even when zero. Null members are
        /// left out of the stream.
        /// </summary>
        [ProtoBuf.ProtoMember(10, IsRequired = true)]
        public double Resolution { get; set; }

        /// <summary>
        /// Needed by protobuf-net to create the object before filling it.
        /// </summary>
        public DIInstrument() { }

        public DIInstrument(TInstrument instrument)
        {
            Header = instrument.ToHeader();
            Location = instrument.Location;
            Owner = instrument.Owner;
            Note = instrument.Note;
            InputInfo = instrument.InputInfo;
            OutputInfo = instrument.OutputInfo;
            XferFunction = instrument.XferFunction;
            Accuracy = instrument.Accuracy;
            // Only the raw error data is stored. ErrorInfo is rebuilt from it, with the ranges and
            // the transfer function, when the instrument is loaded. An instrument without
            // ErrorInfo stores null.
            ErrorDataInfo = instrument.ErrorInfo == null ? null : instrument.ErrorInfo.ErrorDataInfo;
            Resolution = instrument.Resolution;
        }

        public virtual TInstrument ConvertToTInstrument()
        {
            return new TInstrument(this);
        }
    }
}
