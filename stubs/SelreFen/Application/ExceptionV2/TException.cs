// Replacement of the maker's framework SelreFen.Application.ExceptionV2: TException, a diagnosed
// fault of the device with its code, option, state, message, causes and solution.
using System;

namespace SelreFen.Application.ExceptionV2
{
    /// <summary>
    /// A diagnosed fault. An inactive one (made from the code alone) tells that the fault is gone.
    /// </summary>
    public class TException : Exception
    {
        private readonly string message;

        /// <summary>
        /// An inactive fault of the code (the fault is cleared).
        /// </summary>
        public TException(ushort errorCode)
            : this(errorCode, null, false, string.Empty, string.Empty, string.Empty, string.Empty)
        {
        }

        public TException(ushort errorCode, TExceptionOption option, bool active, string message)
            : this(errorCode, option, active, message, string.Empty, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// An active fault.
        /// </summary>
        public TException(ushort errorCode, TExceptionOption option, string message, string causes, string solution)
            : this(errorCode, option, true, message, causes, solution, string.Empty)
        {
        }

        public TException(ushort errorCode, TExceptionOption option, bool active, string message, string causes, string solution)
            : this(errorCode, option, active, message, causes, solution, string.Empty)
        {
        }

        public TException(ushort errorCode, TExceptionOption option, bool active, string message, string causes, string solution, string innerMessage)
        {
            this.ErrorCode = errorCode;
            this.Option = option ?? new TExceptionOption(0, false, false);
            this.Active = active;
            this.message = message ?? string.Empty;
            this.Causes = causes ?? string.Empty;
            this.Solution = solution ?? string.Empty;
            this.InnerMessage = innerMessage ?? string.Empty;
        }

        public ushort ErrorCode { get; private set; }

        /// <summary>
        /// How the fault is logged and shown.
        /// </summary>
        public TExceptionOption Option { get; private set; }

        /// <summary>
        /// True while the fault is present.
        /// </summary>
        public bool Active { get; private set; }

        public override string Message
        {
            get { return message; }
        }

        public string Causes { get; private set; }

        public string Solution { get; private set; }

        /// <summary>
        /// Detail text for the factory log.
        /// </summary>
        public string InnerMessage { get; private set; }
    }
}
