namespace DRADETO.Documenting.Types
{
    /// <summary>
    /// What an error is taken against: the reference value (Normal), a fixed offset, or the
    /// reading.
    /// </summary>
    public enum ErrorType
    {
        Normal = 0,
        Offset = 1,
        Reading = 2
    }
}
