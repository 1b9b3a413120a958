namespace DRADETO.FieldBus.HART.Common
{
    /// <summary>
    /// Class of a command response code (HART command response code table).
    /// </summary>
    public enum HCommandRCType
    {
        Success,
        SingleError,
        MultipleError,
        SingleWarning,
        MultipleWarning
    }
}
