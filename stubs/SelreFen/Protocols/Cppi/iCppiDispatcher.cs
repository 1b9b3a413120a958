// Replacement of the maker's framework SelreFen.Protocols.Cppi: sends CPPI telegrams through a
// client and gives the reply telegrams.
using SelreFen.Comm.Client;
using SelreFen.Comm.Dispatcher;

namespace SelreFen.Protocols.Cppi
{
    /// <summary>
    /// Executes CPPI telegrams: request out, reply back within the policy's time-out.
    /// </summary>
    public class iCppiDispatcher : iDispatcher
    {
        /// <summary>Time-out of an Execute without a policy.</summary>
        private static readonly iCppiPolicy DefaultPolicy = new iCppiPolicy(1000);

        /// <summary>
        /// A dispatcher over the given client.
        /// </summary>
        public iCppiDispatcher(iCommClient client) : base(client)
        {
        }

        /// <summary>
        /// Sends the telegram and gives the reply, or null when none came in time.
        /// </summary>
        public iCppiTelegram Execute(iCppiTelegram telegram)
        {
            return Execute(telegram, DefaultPolicy);
        }

        /// <summary>
        /// Sends the telegram and gives the reply, or null when none came within the policy's time-out.
        /// </summary>
        public iCppiTelegram Execute(iCppiTelegram telegram, iCppiPolicy policy)
        {
            byte[] reply = Transceive(CppiFrame.Encode(telegram), policy.Timeout);
            return reply == null ? null : CppiFrame.Decode(reply);
        }

        /// <summary>
        /// Size of the CPPI frame at the start of the buffer.
        /// </summary>
        protected override int FrameSize(byte[] buffer, int count)
        {
            return CppiFrame.FrameSize(buffer, count);
        }
    }
}
