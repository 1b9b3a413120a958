// Replacement of the maker's framework SelreFen.Protocols.Cppi: how long an Execute waits.

namespace SelreFen.Protocols.Cppi
{
    /// <summary>
    /// The time-out of one CPPI exchange.
    /// </summary>
    public class iCppiPolicy
    {
        /// <summary>
        /// A policy waiting at most timeout milliseconds for the reply.
        /// </summary>
        public iCppiPolicy(int timeout)
        {
            Timeout = timeout;
        }

        /// <summary>Milliseconds to wait for the reply.</summary>
        public int Timeout { get; private set; }
    }
}
