using System;

namespace DRADETO.FieldBus.HART.DataLink
{
    /// <summary>
    /// Carries HART frames between the master and the field device. SendFrame gives the error of
    /// the transaction; the reply frame it parsed is then in ReceivedFrame.
    /// </summary>
    public abstract class HartDataLink : IDisposable
    {
        private Hart _Hart;
        private HartFrame _ReceivedFrame;

        protected HartDataLink()
        {
        }

        protected HartDataLink(Hart hart)
        {
            _Hart = hart;
        }

        /// <summary>
        /// The master whose errors this link publishes.
        /// </summary>
        public Hart Hart
        {
            get { return _Hart; }
            internal set { _Hart = value; }
        }

        /// <summary>
        /// Reply of the last SendFrame, or null when it gave none.
        /// </summary>
        public HartFrame ReceivedFrame
        {
            get { return _ReceivedFrame; }
        }

        internal abstract IRuntimeVariables RuntimeVariables { get; }

        public abstract Boolean Initialize();

        public abstract HartError SendFrame(HartFrame frame);

        public abstract HartError SendFrameForSDC(HartFrame frame, out Byte[] receivedData, out Byte receivedDataCount, out Byte[] commStatus);

        public abstract HartError GetBurstFrame(HartFrame frame);

        /// <summary>
        /// Parses the reply to the sent frame out of the buffer, keeps it as ReceivedFrame and
        /// gives the error its status bytes report.
        /// </summary>
        protected HartError OnDataReceived(Byte[] buffer, int startIndex, int length, HartFrame sentFrame)
        {
            _ReceivedFrame = HartFrame.Parse(buffer, startIndex, length, sentFrame);
            return GetReplyError(_ReceivedFrame, sentFrame);
        }

        /// <summary>
        /// As OnDataReceived, and gives the reply's data, data count and status bytes.
        /// </summary>
        protected HartError OnDataReceivedForSDC(Byte[] buffer, int startIndex, int length, HartFrame sentFrame,
            out Byte[] receivedData, out Byte receivedDataCount, out Byte[] commStatus)
        {
            HartError error = OnDataReceived(buffer, startIndex, length, sentFrame);
            receivedData = null;
            receivedDataCount = 0;
            commStatus = null;
            if (_ReceivedFrame != null)
            {
                receivedData = _ReceivedFrame.Data;
                receivedDataCount = _ReceivedFrame.Status != null ? _ReceivedFrame.DataCount : _ReceivedFrame.ByteCount;
                commStatus = _ReceivedFrame.Status;
            }
            return error;
        }

        /// <summary>
        /// A frame that did not parse (or failed its check byte) counts as no response; a set
        /// bit 7 of the first status byte is a communication error, any other non-zero first
        /// status byte a command response code.
        /// </summary>
        private static HartError GetReplyError(HartFrame reply, HartFrame sentFrame)
        {
            byte command = sentFrame != null ? sentFrame.Command : (byte)0xFF;
            if (reply == null)
                return HartError.NoResponseError(command);
            if (reply.Status == null)
                return HartError.NoError;
            if (reply.IsCommStatus)
                return new HartCommunicationError(reply.Command, reply.Status[0]);
            if (reply.ResponseCode != 0)
                return new HartCommandError(reply.Command, reply.ResponseCode);
            return HartError.NoError;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
