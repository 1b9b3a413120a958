// Replacement of the maker's framework SelreFen.Protocols.SCPI: the standard SCPI error codes
// that go into the error queue (the message is the name in words).

namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// Command errors (-1xx).
    /// </summary>
    public enum CommandError
    {
        DataTypeError = -104,
        ParameterNotAllowed = -108,
        MissingParameter = -109,
        UndefinedHeader = -113
    }

    /// <summary>
    /// Execution errors (-2xx).
    /// </summary>
    public enum ExecutionError
    {
        UndefineHeader = -113,
        ExecutionFailed = -200,
        ParameterError = -220,
        DataOutOfRange = -222
    }
}
