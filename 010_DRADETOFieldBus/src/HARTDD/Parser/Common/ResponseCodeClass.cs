namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    /// <summary>
    /// Class of a response code in the device description.
    /// </summary>
    public enum ResponseCodeClass
    {
        UNDEFINED,
        Error,
        Warning,
        FIELD,
        devReportStatus
    }
}
