/*
 * Defines two HartError subclasses for errors a device reports in its reply.
 * HartCommunicationError keeps the communication code under error code Communication, and
 * HartCommandError keeps the command response code under error code Command; both pass the command
 * number to the base.
 */
using DRADETO.FieldBus.HART.Common;

namespace DRADETO.FieldBus.HART
{
    public class HartCommunicationError : HartError
    {

        private byte _communciationCode = 0x00;

        public byte CommunicatoinCode
        {
            get { return _communciationCode; }
        }

        public HartCommunicationError(byte command,byte communicationCode)
            :base(HartErrorCode.Communication, "Hart device report the communication error.",command)
        {
            this._communciationCode = communicationCode;
        }

    }

    public class HartCommandError : HartError
    {
        private byte _resCode = 0x00;

        public byte ResCode
        {
            get { return _resCode; }
        }

        /// <summary>
        /// Counts as a warning when HCommandResponseCodes classifies ResCode as a single or
        /// multiple warning; any other classification counts as an error.
        /// </summary>
        public override bool IsWarning
        {
            get
            {
                HCommandRCType rctype = HCommandResponseCodes.GetCommandRCType(ResCode);

                if (rctype == HCommandRCType.SingleWarning || rctype == HCommandRCType.MultipleWarning)
                    return true;
                else
                    return false;
            }
        }

        public HartCommandError(byte command, byte rescode)
            : base(HartErrorCode.Command, "Command response error." ,command)
        {
            this._resCode = rescode;
        }

    }
}
