namespace DRADETO.Documenting.Types
{
    /// <summary>
    /// How the range is split into tolerance segments: one tolerance for the whole range
    /// (Simple), segments bounded by the segment points (ByPoint), or by points given in percent
    /// of the range (SegmentPercentLrvUrv).
    /// </summary>
    public enum ErrorSegmentMethod
    {
        Simple = 0,
        ByPoint = 1,
        SegmentPercentLrvUrv = 2
    }
}
