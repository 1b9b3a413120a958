namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    /// <summary>
    /// How a parameter's value is kept: read once, read each time, a constant, or only local.
    /// </summary>
    public enum StoreType
    {
        Static,
        Dynamic,
        Const,
        Local,
        dsdev
    }
}
