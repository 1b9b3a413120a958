/*
 * Sends HART frames through a CPPI dispatcher and reads the replies. The constructors store the
 * dispatcher, the device address, the link parameters and whether the link shares a lock with
 * other links. Initialize opens the dispatcher's client. SendFrame and SendFrameForSDC write the
 * frame with a request command, then poll a response command until the device reports data or is
 * busy, and retry the whole exchange a set number of times. GetBurstFrame does a single read.
 * Every exchange runs under either a static lock shared by all shared links or a lock owned by
 * this instance.
 */
using System;
using System.Threading;

using SelreFen.Comm.Client;
using SelreFen.Protocols.Cppi;

namespace DRADETO.FieldBus.HART.DataLink
{
    public class CPPIDataLink : HartDataLink
    {
        /// <summary>
        /// Static, so every instance built with isShared true waits on this same object and their
        /// exchanges never overlap.
        /// </summary>
        private static Object SharedSynObject = new Object();

        private int _idle = 50;

        public int Idle
        {
            get { return _idle; }
            set { _idle = value; }
        }

        #region ~CPPIDataLink();
        ~CPPIDataLink()
        {
            Dispose(disposing: false);
        }
        /// <summary>
        /// Only forwards to the base class; this class releases nothing of its own.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Hands the link parameter object to the base class as its runtime variables.
        /// </summary>
        internal override IRuntimeVariables RuntimeVariables { get { return DLinkParam; } }

        private iCppiDispatcher _DLinkStub = null;
        public iCppiDispatcher DLinkStub { get { return _DLinkStub; } }

        /// <summary>
        /// The constructors that take a CPPIDataLinkParam replace this default instance.
        /// </summary>
        private CPPIDataLinkParam _DLinkParam = new CPPIDataLinkParam();
        public CPPIDataLinkParam DLinkParam { get { return _DLinkParam; } private set { _DLinkParam = value; } }

        private Boolean _IsShared = false;
        private Boolean IsShared { get { return _IsShared; } set { _IsShared = value; } }

        /// <summary>
        /// Kept only by the constructors that take no address argument.
        /// </summary>
        private Byte _Address = 0x02;

        private Object synObject = new object();

        public CPPIDataLink(Hart hart, iCppiDispatcher dispatcher, Byte address) : base(hart)
        {
            _DLinkStub = dispatcher;
            _Address = address;
        }

        public CPPIDataLink(Hart hart, iCppiDispatcher dispatcher, Byte address, CPPIDataLinkParam linkParam) 
            : this(hart, dispatcher, address)
        {
            DLinkParam = linkParam;
        }

        public CPPIDataLink(iCppiDispatcher dispatcher, Byte address)
        {
            _DLinkStub = dispatcher;
            _Address = address;
        }

        public CPPIDataLink(iCppiDispatcher dispatcher, Byte address, CPPIDataLinkParam linkParam, Boolean isShared) 
            : this(dispatcher, address)
        {
            DLinkParam = linkParam;

            IsShared = isShared;
        }

        public CPPIDataLink(iCppiDispatcher dispatcher)
        {
            _DLinkStub = dispatcher;
        }

        public CPPIDataLink(iCppiDispatcher dispatcher, CPPIDataLinkParam linkParam, Boolean isShared)
            : this(dispatcher)
        {
            DLinkParam = linkParam;
            IsShared = isShared;
        }

        /// <summary>
        /// Connects only when the client is not already open, so calling Initialize again on an
        /// open link just returns true.
        /// </summary>
        private bool Open()
        {
            if (!_DLinkStub.Client.IsOpen)
                return _DLinkStub.Client.Connect();

            return true;
        }
        private void Close()
        {
            _DLinkStub.Client.Close();
        }

        public override Boolean Initialize()
        {
            return Open();
        }

        public Byte Address { get { return _Address; } set { _Address = value; } }

        /// <summary>
        /// Chooses the lock from IsShared, which only the constructors set.
        /// </summary>
        private Object SynchronizedObject { get { return IsShared ? SharedSynObject : synObject; } }

        public override HartError SendFrame(HartFrame frame)
        {
            lock (SynchronizedObject)
            {
                // A null frame returns NoError at once; nothing is sent and no error is published.
                if (frame == null) return HartError.NoError;
                if (_DLinkStub == null || !_DLinkStub.Client.IsOpen)
                    return HartError.DatalinkNotReadyError;

                Byte[] buffer = frame.ToBuffer();
                Byte[] dataBuffer = null;

                // The configured header bytes go in front of the frame bytes; for example, a
                // 2-byte header and a 5-byte frame make a 7-byte buffer with the frame at offsets
                // 2 to 6.
                if (DLinkParam.RequestDataHeads != null)
                {
                    dataBuffer = new Byte[DLinkParam.RequestDataHeads.Length + buffer.Length];
                    System.Array.Copy(DLinkParam.RequestDataHeads, dataBuffer, DLinkParam.RequestDataHeads.Length);
                    System.Array.Copy(buffer, 0, dataBuffer, DLinkParam.RequestDataHeads.Length, buffer.Length);
                }
                else
                {
                    dataBuffer = buffer;
                }

                Int32 itrRetries = 0;
                // Pre-increment, so Retries = 3 gives attempts 1, 2 and 3; a value of 0 or less
                // sends nothing and goes straight to NoResponseError.
                while (++itrRetries <= DLinkParam.Retries)
                {
                    //# 요청
                    iCppiTelegram request = DLinkStub.Execute(new iCppiTelegram(Address, DLinkParam.RequestCommand, dataBuffer)) as iCppiTelegram;
                    // If the request status is not OK, the next attempt starts at once, with no
                    // wait.
                    if (iCppiTelegram.IsStatusOk(request))
                    {
                        //# 대기
                        Thread.Sleep(DLinkParam.WaittingToResponseMilliSeconds);

                        //# 응답
                        Byte itrResponseRetries = 0;
                        // Post-increment on a Byte counter, so ResponseRetries = 2 gives two
                        // polls, each after its own interval sleep.
                        while (itrResponseRetries++ < DLinkParam.ResponseRetries)
                        {
                            Thread.Sleep(DLinkParam.ResponseRetryIntervalMilliseconds);

                            iCppiTelegram response = DLinkStub.Execute(new iCppiTelegram(Address, DLinkParam.ResponseCommand, DLinkParam.ResponseDataHeads)) as iCppiTelegram;
                            if (iCppiTelegram.IsStatusOk(response))
                            {
                                // A first block byte of 0x00 means a reply is ready; the block is
                                // passed on from offset 8 to its end.
                                if (response.Block[0] == 0x00)
                                {
                                    return OnDataReceived(response.Block, 8, response.Block.Length, frame);
                                }
                                else if (response.Block[0] == 0x02) //Busy 상태일때 재시도함.
                                {
                                    // A busy device ends polling and the outer loop sends the
                                    // request again. Any other status byte keeps polling.
                                    break;
                                }
                            }
                        }
                    }
                }
                // Reached once all attempts are used up; the error is both published to the Hart
                // listeners and returned.
                HartError error = HartError.NoResponseError(frame.Command);

                HartErrorReceivedEventArgs e = new HartErrorReceivedEventArgs(error);
                this.Hart.ErrorPublished(e);

                return error;
            }
        }

        /// <summary>
        /// Runs the same request and poll sequence as SendFrame, but decodes the reply with
        /// OnDataReceivedForSDC into the out parameters.
        /// </summary>
        public override HartError SendFrameForSDC(HartFrame frame, out Byte[] receivedData, out Byte receivedDataCount, out Byte[] commStatus)
        {
            // Set before the lock so that every early return still leaves the out parameters as
            // null or zero.
            receivedData = null;
            receivedDataCount = 0;
            commStatus = null;

            lock (SynchronizedObject)
            {
                if (frame == null) return HartError.NoError;
                if (_DLinkStub == null || !_DLinkStub.Client.IsOpen)
                    return HartError.DatalinkNotReadyError;

                Byte[] buffer = frame.ToBuffer();
                Byte[] dataBuffer = null;

                if (DLinkParam.RequestDataHeads != null)
                {
                    dataBuffer = new Byte[DLinkParam.RequestDataHeads.Length + buffer.Length];
                    System.Array.Copy(DLinkParam.RequestDataHeads, dataBuffer, DLinkParam.RequestDataHeads.Length);
                    System.Array.Copy(buffer, 0, dataBuffer, DLinkParam.RequestDataHeads.Length, buffer.Length);
                }
                else
                {
                    dataBuffer = buffer;
                }

                Int32 itrRetries = 0;
                while (++itrRetries <= DLinkParam.Retries)
                {
                    //# 요청
                    iCppiTelegram request = DLinkStub.Execute(new iCppiTelegram(Address, DLinkParam.RequestCommand, dataBuffer)) as iCppiTelegram;
                    if (iCppiTelegram.IsStatusOk(request))
                    {
                        //# 대기
                        Thread.Sleep(DLinkParam.WaittingToResponseMilliSeconds);

                        //# 응답
                        Byte itrResponseRetries = 0;
                        while (itrResponseRetries++ < DLinkParam.ResponseRetries)
                        {
                            Thread.Sleep(DLinkParam.ResponseRetryIntervalMilliseconds);

                            iCppiTelegram response = DLinkStub.Execute(new iCppiTelegram(Address, DLinkParam.ResponseCommand, DLinkParam.ResponseDataHeads)) as iCppiTelegram;
                            if (iCppiTelegram.IsStatusOk(response))
                            {
                                if (response.Block[0] == 0x00)
                                {
                                    return OnDataReceivedForSDC(response.Block, 8, response.Block.Length, frame, out receivedData, out receivedDataCount, out commStatus);
                                }
                                else if (response.Block[0] == 0x02) //Busy 상태일때 재시도함.
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                HartError error = HartError.NoResponseError(frame.Command);

                HartErrorReceivedEventArgs e = new HartErrorReceivedEventArgs(error);
                this.Hart.ErrorPublished(e);

                return error;
            }
        }
        /// <summary>
        /// Reads a burst message with one 0x0391 telegram, with no retries or sleeps and no null
        /// check on frame.
        /// </summary>
        public override HartError GetBurstFrame(HartFrame frame)
        {
            lock (SynchronizedObject)
            {

                if (_DLinkStub == null || !_DLinkStub.Client.IsOpen)
                    return HartError.DatalinkNotReadyError;

                HartError error = null;

                iCppiTelegram response = DLinkStub.Execute(new iCppiTelegram(Address, 0x0391, 0x00, 0x01)) as iCppiTelegram;
                // The reply counts only if its status is OK and it carries this link's address;
                // otherwise the result is NoResponseError with command 0xFF.
                if (iCppiTelegram.IsStatusOk(response) && response.Address == Address)
                {
                    // A reply with a non-zero length is decoded from offset 8; an empty reply
                    // means no burst frame was waiting.
                    if (response.Length > 0) return OnDataReceived(response.Block, 8, response.Block.Length, frame);
                    else error = HartError.NoBurstFrameError();
                }
                else error = HartError.NoResponseError(0xFF);

                // Either failure is published to the Hart listeners before it is returned.
                HartErrorReceivedEventArgs e = new HartErrorReceivedEventArgs(error);
                this.Hart.ErrorPublished(e);

                return error;
            }
        }
    }
}
