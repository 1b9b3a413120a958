/*
 * Carries the outcome of a HART transaction as an error code, a message and the command byte of
 * the failing frame, all fixed at construction. The no-error and data-link results are shared
 * single instances. The no-response and no-burst results are built anew on each call, and the
 * no-response result carries the command that got no reply. IsNullOrNoError lets callers treat a
 * missing result the same as success.
 */
namespace DRADETO.FieldBus.HART
{
    /// <summary>
    /// Result of a HART transaction: no error, or what went wrong with which command.
    /// </summary>
    public class HartError
    {
        /// <summary>
        /// The shared instances carry command 0, so their Command does not identify any frame.
        /// </summary>
        private static readonly HartError _NoError = new HartError(HartErrorCode.NoError, "No error.", 0);
        private static readonly HartError _DatalinkNotReady = new HartError(HartErrorCode.DatalinkNotReady, "The data link is not ready.", 0);

        private readonly HartErrorCode _ErrorCode;
        private readonly string _Message;
        private readonly byte _Command;

        public HartError(HartErrorCode errorCode, string message, byte command)
        {
            _ErrorCode = errorCode;
            _Message = message;
            _Command = command;
        }

        public HartErrorCode ErrorCode
        {
            get { return _ErrorCode; }
        }

        public string Message
        {
            get { return _Message; }
        }

        /// <summary>
        /// Command byte of the frame that failed.
        /// </summary>
        public byte Command
        {
            get { return _Command; }
        }

        public bool IsNoError
        {
            get { return _ErrorCode == HartErrorCode.NoError; }
        }

        /// <summary>
        /// Only command errors can be warnings (see HartCommandError).
        /// </summary>
        public virtual bool IsWarning
        {
            get { return false; }
        }

        public static HartError NoError
        {
            get { return _NoError; }
        }

        public static HartError DatalinkNotReadyError
        {
            get { return _DatalinkNotReady; }
        }

        public static HartError NoResponseError(byte command)
        {
            return new HartError(HartErrorCode.NoResponse, "The hart device gives no response.", command);
        }

        public static HartError NoBurstFrameError()
        {
            return new HartError(HartErrorCode.NoBurstFrame, "No burst frame received.", 0x00);
        }

        public static bool IsNullOrNoError(HartError error)
        {
            // A null reference counts as success, so callers holding an optional result can test
            // it in one step.
            return error == null || error.IsNoError;
        }

        public override string ToString()
        {
            // The enum name of the code comes first, for example "NoResponse: The hart device
            // gives no response."
            return _ErrorCode + ": " + _Message;
        }
    }
}
