namespace DRADETO.Documenting.Types
{
    /// <summary>
    /// How a record was created: by the user (None) or as one of the program's own defaults.
    /// </summary>
    public enum CreationFlag
    {
        None = 0,
        Normal = 1,
        Global = 2
    }
}
