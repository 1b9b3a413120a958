namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    /// <summary>
    /// Whether a command reads or writes its parameters.
    /// </summary>
    public enum OperationTypes
    {
        Read,
        Write
    }
}
