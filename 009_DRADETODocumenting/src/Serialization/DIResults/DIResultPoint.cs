/*
 * Holds the fields every result point shares, in protobuf form: set value with its decimals,
 * repeat index, process index and direction. The ProtoInclude tag 100 lets a stored point come
 * back as its subclass. ConverToTResultPoint lets each subclass rebuild its own TResultPoint.
 */
using DRADETO.Documenting.Results;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Serialization.DIResults
{
    /// <summary>
    /// Serialized result point; the subclass tells which kind.
    /// </summary>
    [ProtoBuf.ProtoContract]
    [ProtoBuf.ProtoInclude(100, typeof(DIProcessResultPoint))]
    public abstract class DIResultPoint
    {
        [ProtoBuf.ProtoMember(1, IsRequired = true)]
        public double SetValue { get; set; }

        [ProtoBuf.ProtoMember(2, IsRequired = true)]
        public int SetValueDecimals { get; set; }

        [ProtoBuf.ProtoMember(3, IsRequired = true)]
        public int RepeatIndex { get; set; }

        [ProtoBuf.ProtoMember(4, IsRequired = true)]
        public int ProcessIndex { get; set; }

        [ProtoBuf.ProtoMember(5, IsRequired = true)]
        public ProcessDirection ProcessDirection { get; set; }

        protected DIResultPoint() { }

        /// <summary>
        /// The set value is split into its number and its decimal count, so both are needed to
        /// rebuild it.
        /// </summary>
        protected DIResultPoint(TResultPoint point)
        {
            SetValue = point.SetValue.Value;
            SetValueDecimals = point.SetValue.Decimals;
            RepeatIndex = point.RepeatIndex;
            ProcessIndex = point.ProcessIndex;
            ProcessDirection = point.ProcessDirection;
        }

        /// <summary>
        /// Each subclass must give back the TResultPoint kind it was made from.
        /// </summary>
        public abstract TResultPoint ConverToTResultPoint();
    }
}
