using System;
using DRADETO.Documenting.DIErrors;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Errors
{
    /// <summary>
    /// The tolerance definition of an instrument: the segment limits (in the formulas' unit) and
    /// one tolerance formula per segment, how the error is expressed, and the tolerance set
    /// derived from it.
    /// </summary>
    public class TErrorDataInfo
    {
        public Guid Id { get; set; }

        public InstrumentCategory Category { get; set; }

        public ErrorSegmentMethod SegmentMethod { get; set; }

        public ErrorMode ErrorMode { get; set; }

        /// <summary>
        /// One more point than formulas: segment i runs from point i to point i+1. Null when
        /// there is one formula for the whole range.
        /// </summary>
        public double[] SegmentPoints { get; set; }

        public string[] SegmentErrorStrs { get; set; }

        /// <summary>
        /// The formulas as shown to the user (the spelling is the one the callers use).
        /// </summary>
        public string[] DisplaysegmentErrorStrs { get; set; }

        public ErrorType ErrorType { get; set; }

        public TErrorTolerances ErrorTolerances { get; set; }

        public TErrorDataInfo(InstrumentCategory category, ErrorSegmentMethod segmentMethod, ErrorMode errorMode,
            double[] segmentPoints, string[] segmentErrorStrs, string[] displaySegmentErrorStrs,
            ErrorType errorType, TErrorTolerances errorTolerances)
        {
            Id = Guid.NewGuid();
            Category = category;
            SegmentMethod = segmentMethod;
            ErrorMode = errorMode;
            SegmentPoints = segmentPoints;
            SegmentErrorStrs = segmentErrorStrs;
            DisplaysegmentErrorStrs = displaySegmentErrorStrs;
            ErrorType = errorType;
            ErrorTolerances = errorTolerances;
        }

        public static implicit operator DITErrorDataInfo(TErrorDataInfo info)
        {
            if (info == null) return null;
            return new DITErrorDataInfo
            {
                Id = info.Id,
                Category = info.Category,
                SegmentMethod = info.SegmentMethod,
                ErrorMode = info.ErrorMode,
                SegmentPoints = info.SegmentPoints,
                SegmentErrorStrs = info.SegmentErrorStrs,
                DisplaySegmentErrorStrs = info.DisplaysegmentErrorStrs,
                ErrorType = info.ErrorType,
                ErrorTolerances = info.ErrorTolerances
            };
        }

        public static implicit operator TErrorDataInfo(DITErrorDataInfo di)
        {
            if (di == null) return null;
            TErrorDataInfo info = new TErrorDataInfo(di.Category, di.SegmentMethod, di.ErrorMode, di.SegmentPoints,
                di.SegmentErrorStrs, di.DisplaySegmentErrorStrs, di.ErrorType, di.ErrorTolerances);
            info.Id = di.Id;
            return info;
        }
    }
}
