namespace DRADETO.Documenting.Runtime
{
    /// <summary>
    /// Why the current running point changed: a point is to be tested, or the current point was
    /// removed (the list ran out).
    /// </summary>
    public enum RunningPointChangedType
    {
        Test = 0,
        OnRemoved = 1
    }
}
