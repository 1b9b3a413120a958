namespace DRADETO.FieldBus.HART.DataLink
{
    /// <summary>
    /// Telegrams and timing of the HART tunnel through the electrical board's CPPI interface:
    /// the request telegram carries an 8-byte head and the HART frame; the response telegram is
    /// polled until the modem reports the reply ready (block byte 0 = 0) or busy (2).
    /// </summary>
    public class CPPIDataLinkParam : IRuntimeVariables
    {
        private ushort _RequestCommand = 0x0390;
        private byte[] _RequestDataHeads = new byte[8];
        private ushort _ResponseCommand = 0x0391;
        private byte[] _ResponseDataHeads = new byte[] { 0x00, 0x00 };
        private int _Retries = 3;
        private int _WaittingToResponseMilliSeconds = 100;
        private int _ResponseRetries = 10;
        private int _ResponseRetryIntervalMilliseconds = 50;

        /// <summary>
        /// Telegram that hands a HART request frame to the modem.
        /// </summary>
        public ushort RequestCommand
        {
            get { return _RequestCommand; }
            set { _RequestCommand = value; }
        }

        /// <summary>
        /// Head bytes put before the HART frame in the request telegram (the frame starts at 8).
        /// </summary>
        public byte[] RequestDataHeads
        {
            get { return _RequestDataHeads; }
            set { _RequestDataHeads = value; }
        }

        /// <summary>
        /// Telegram that asks the modem for the HART reply.
        /// </summary>
        public ushort ResponseCommand
        {
            get { return _ResponseCommand; }
            set { _ResponseCommand = value; }
        }

        public byte[] ResponseDataHeads
        {
            get { return _ResponseDataHeads; }
            set { _ResponseDataHeads = value; }
        }

        /// <summary>
        /// Number of request attempts.
        /// </summary>
        public int Retries
        {
            get { return _Retries; }
            set { _Retries = value; }
        }

        /// <summary>
        /// Wait after a request before the reply is polled.
        /// </summary>
        public int WaittingToResponseMilliSeconds
        {
            get { return _WaittingToResponseMilliSeconds; }
            set { _WaittingToResponseMilliSeconds = value; }
        }

        /// <summary>
        /// Number of reply polls per request.
        /// </summary>
        public int ResponseRetries
        {
            get { return _ResponseRetries; }
            set { _ResponseRetries = value; }
        }

        public int ResponseRetryIntervalMilliseconds
        {
            get { return _ResponseRetryIntervalMilliseconds; }
            set { _ResponseRetryIntervalMilliseconds = value; }
        }
    }
}
