namespace DRADETO.Core.Settings
{
    /// <summary>
    /// The instrument's own errors a remote command puts into the SCPI error queue (positive,
    /// device-specific codes; the message is the name in words).
    /// </summary>
    public enum CustomError
    {
        Execution_Error = 1,
        Function_Not_Support = 2,
        PasswordError = 3,
        HART_NoInitialize = 4,
        HART_Communication_error = 5,
        HART_NotFoundParam = 6,
    }
}
