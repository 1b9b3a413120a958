using System;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.DIErrors
{
    /// <summary>
    /// Serialized error data of an instrument.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DITErrorDataInfo
    {
        [ProtoBuf.ProtoMember(1)]
        public Guid Id { get; set; }

        [ProtoBuf.ProtoMember(2, IsRequired = true)]
        public InstrumentCategory Category { get; set; }

        [ProtoBuf.ProtoMember(3, IsRequired = true)]
        public ErrorSegmentMethod SegmentMethod { get; set; }

        [ProtoBuf.ProtoMember(4, IsRequired = true)]
        public ErrorMode ErrorMode { get; set; }

        [ProtoBuf.ProtoMember(5)]
        public double[] SegmentPoints { get; set; }

        [ProtoBuf.ProtoMember(6)]
        public string[] SegmentErrorStrs { get; set; }

        [ProtoBuf.ProtoMember(7)]
        public string[] DisplaySegmentErrorStrs { get; set; }

        [ProtoBuf.ProtoMember(8, IsRequired = true)]
        public ErrorType ErrorType { get; set; }

        [ProtoBuf.ProtoMember(9)]
        public DITErrorTolerances ErrorTolerances { get; set; }

        /// <summary>
        /// Name of a tolerance of the library.
        /// </summary>
        [ProtoBuf.ProtoMember(10)]
        public string Name { get; set; }

        /// <summary>
        /// The standard a library tolerance comes from.
        /// </summary>
        [ProtoBuf.ProtoMember(11)]
        public string Mark { get; set; }

        /// <summary>
        /// The accuracy class of a library tolerance.
        /// </summary>
        [ProtoBuf.ProtoMember(12)]
        public string Level { get; set; }
    }
}
