namespace DRADETO.Documenting.Runtime
{
    /// <summary>
    /// Which units under test a running point is read for, beside the reference.
    /// </summary>
    public enum RunningPointUUTType
    {
        FirstUUTWithRef = 0,
        SecondUUTWithRef = 1,
        BothUUTWithRef = 2
    }
}
