/*
 * Flattens a TRange into plain protobuf fields: IO type, resolution with its decimals, lower and
 * upper range values, display decimals and digits, and the unit as an integer id. The object only
 * goes one way here, built from a TRange; turning the id back into a unit is left to the reader of
 * this data.
 */
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Serialization
{
    /// <summary>
    /// Serialized range; the unit is stored by its id.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DIRange
    {
        [ProtoBuf.ProtoMember(1, IsRequired = true)]
        public IOType IOType { get; set; }

        [ProtoBuf.ProtoMember(2, IsRequired = true)]
        public double Resolution { get; set; }

        [ProtoBuf.ProtoMember(3, IsRequired = true)]
        public int ResolutionDecimals { get; set; }

        [ProtoBuf.ProtoMember(4, IsRequired = true)]
        public double Lrv { get; set; }

        [ProtoBuf.ProtoMember(5, IsRequired = true)]
        public double Urv { get; set; }

        [ProtoBuf.ProtoMember(6, IsRequired = true)]
        public int Decimals { get; set; }

        [ProtoBuf.ProtoMember(7, IsRequired = true)]
        public int Digits { get; set; }

        [ProtoBuf.ProtoMember(8, IsRequired = true)]
        public int UnitId { get; set; }

        public DIRange() { }

        public DIRange(TRange range)
        {
            IOType = range.IOType;
            // Resolution, Lrv and Urv are split down to bare doubles. Only Resolution keeps its
            // own decimal count, in ResolutionDecimals, and the bounds rely on the shared Decimals
            // field.
            Resolution = range.Resolution.Value;
            ResolutionDecimals = range.Resolution.Decimals;
            Lrv = range.Lrv.Value;
            Urv = range.Urv.Value;
            Decimals = range.Decimals;
            Digits = range.Digits;
            // A range without a unit is stored as UnitId 0, so a reader finds 0 wherever the unit
            // was null.
            UnitId = range.Unit == null ? 0 : range.Unit.Id;
        }
    }
}
