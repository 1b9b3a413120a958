/*
 * Holds an error tolerance set as plain doubles so protobuf can store it. It is built from a
 * TErrorTolerances, where a null value is stored as NaN. ConvertToTErrorTolerances rebuilds the
 * set by handing this object to a TErrorTolerances constructor. Only one decimal count survives
 * the round trip.
 */
using DRADETO.Documenting.Errors;
using SelreFen.Application.Core;

namespace DRADETO.Documenting.DIErrors
{
    /// <summary>
    /// Serialized tolerance set; one decimal count for all values, a missing value is NaN.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DITErrorTolerances
    {
        /// <summary>
        /// ProtoMember numbers identify each value in the stored bytes, so renumbering them makes
        /// earlier data read into the wrong properties.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired = true)]
        public double MaxIndicationTolerance { get; set; }

        [ProtoBuf.ProtoMember(2, IsRequired = true)]
        public double HysteresisTolerance { get; set; }

        [ProtoBuf.ProtoMember(3, IsRequired = true)]
        public double RepeatabilityTolerance { get; set; }

        [ProtoBuf.ProtoMember(4, IsRequired = true)]
        public double SetpointTolerance { get; set; }

        [ProtoBuf.ProtoMember(5, IsRequired = true)]
        public double DeadbandToleranceLow { get; set; }

        [ProtoBuf.ProtoMember(6, IsRequired = true)]
        public double DeadbandToleranceHigh { get; set; }

        [ProtoBuf.ProtoMember(7, IsRequired = true)]
        public double DeadbandRepeatabilityTolerance { get; set; }

        /// <summary>
        /// Serves as the single decimal count for all seven tolerances when they are turned back
        /// into TErrorTolerances.
        /// </summary>
        [ProtoBuf.ProtoMember(8, IsRequired = true)]
        public int ToleranceDecimals { get; set; }

        public DITErrorTolerances() { }

        public DITErrorTolerances(TErrorTolerances tolerances)
        {
            // Each tolerance goes through ValueOf, so a tolerance the source lacks becomes NaN
            // instead of throwing.
            MaxIndicationTolerance = ValueOf(tolerances.MaxIndicationTolerance);
            HysteresisTolerance = ValueOf(tolerances.HysteresisTolerance);
            RepeatabilityTolerance = ValueOf(tolerances.RepeatabilityTolerance);
            SetpointTolerance = ValueOf(tolerances.SetpointTolerance);
            DeadbandToleranceLow = ValueOf(tolerances.DeadbandToleranceLow);
            DeadbandToleranceHigh = ValueOf(tolerances.DeadbandToleranceHigh);
            DeadbandRepeatabilityTolerance = ValueOf(tolerances.DeadbandRepeatabilityTolerance);
            // The decimals come only from MaxIndicationTolerance; if it is null the count is 0,
            // even when the other tolerances carry their own decimals.
            ToleranceDecimals = tolerances.MaxIndicationTolerance == null ? 0 : tolerances.MaxIndicationTolerance.Decimals;
        }

        private static double ValueOf(TValue value)
        {
            // NaN marks the gap; test it with double.IsNaN, since NaN compares unequal even to
            // itself.
            return value == null ? double.NaN : value.Value;
        }

        public TErrorTolerances ConvertToTErrorTolerances()
        {
            return new TErrorTolerances(this);
        }
    }
}
