// Replacement of the maker's framework SelreFen.Application.ExceptionV2: TExceptionOption, how a
// fault is handled: its log level, whether the diagnosis center lists it, whether it prompts.
namespace SelreFen.Application.ExceptionV2
{
    /// <summary>
    /// Handling of a fault.
    /// </summary>
    public class TExceptionOption
    {
        public TExceptionOption(int loglevel, bool diagnosable, bool prompt)
        {
            this.Loglevel = loglevel;
            this.Diagnosable = diagnosable;
            this.Prompt = prompt;
        }

        /// <summary>
        /// Log level (higher goes to more logs).
        /// </summary>
        public int Loglevel { get; private set; }

        /// <summary>
        /// True when the fault is listed in the diagnosis center.
        /// </summary>
        public bool Diagnosable { get; private set; }

        /// <summary>
        /// True when the fault is prompted to the user.
        /// </summary>
        public bool Prompt { get; private set; }
    }
}
