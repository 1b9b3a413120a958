namespace DRADETO.Diagnosis
{
    /// <summary>
    /// Severity of a notification.
    /// </summary>
    public enum LogLevel
    {
        Warn = 0,
        Error = 1
    }
}
