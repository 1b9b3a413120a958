// Replacement of the maker's framework SelreFen.Protocols.Cppi: base of a board's command set,
// holding the board's address and the dispatcher over its serial client.
using SelreFen.Comm.Core;

namespace SelreFen.Protocols.Cppi
{
    /// <summary>
    /// Base of the command sets of the boards reached by CPPI.
    /// </summary>
    public class CppiCommands
    {
        /// <summary>
        /// Commands for the board at address, through the given serial client.
        /// </summary>
        public CppiCommands(iSerialCommClient serialCommClient, byte address)
        {
            Dispatcher = new iCppiDispatcher(serialCommClient);
            Address = address;
        }

        /// <summary>The dispatcher the telegrams go through.</summary>
        public iCppiDispatcher Dispatcher { get; private set; }

        /// <summary>The board's address.</summary>
        public byte Address { get; private set; }
    }
}
