namespace DRADETO.Documenting.Types
{
    /// <summary>
    /// How many contacts an indicating thermometer has; the value is the count.
    /// </summary>
    public enum ContactCount
    {
        None = 0,
        One = 1,
        Two = 2
    }
}
