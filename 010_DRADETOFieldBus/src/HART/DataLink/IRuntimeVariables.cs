namespace DRADETO.FieldBus.HART.DataLink
{
    /// <summary>
    /// The timing and framing values a data link runs with.
    /// </summary>
    internal interface IRuntimeVariables
    {
    }
}
