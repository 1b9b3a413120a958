namespace DRADETO.Documenting.Types
{
    /// <summary>
    /// How an error is expressed: in the unit of the value, in percent of the span, or in percent
    /// of the reading.
    /// </summary>
    public enum ErrorMode
    {
        Absolute = 0,
        Percent = 1,
        Reading = 2
    }
}
