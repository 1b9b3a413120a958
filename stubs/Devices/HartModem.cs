// Device stand-in for the HART modem on the electrical board (EB): not the real modem, a plain
// simulated one that passes the HART frames of the program's CPPI tunnel to a simulated HART
// transmitter (HartTransmitter) placed in the same block. Telegram 0x0390 hands over a request
// (8 head bytes, then the HART frame); 0x0391 with head 00 00 gives the reply block (byte 0: 0
// ready, 1 no reply; the HART reply from byte 8), with head 00 01 the burst frame (none).
using System.Collections.Generic;

namespace Devices
{
    /// <summary>
    /// Simulated HART modem of an electrical board stand-in, one per block.
    /// </summary>
    public class HartModem
    {
        private const ushort RequestCommand = 0x0390;
        private const ushort ResponseCommand = 0x0391;
        private const int HeadLength = 8;

        private static readonly Dictionary<ControllerBoard, HartModem> modems = new Dictionary<ControllerBoard, HartModem>();
        private static HartModem modemWithoutBlock;

        private readonly object sync = new object();
        private readonly HartTransmitter transmitter;
        private byte[] pendingReply;

        private HartModem(ControllerBoard block)
        {
            transmitter = new HartTransmitter(block);
        }

        /// <summary>
        /// The modem (with its transmitter) of the board whose block is given.
        /// </summary>
        public static HartModem For(ControllerBoard block)
        {
            lock (modems)
            {
                if (block == null)
                    return modemWithoutBlock ?? (modemWithoutBlock = new HartModem(null));
                HartModem modem;
                if (!modems.TryGetValue(block, out modem))
                {
                    modem = new HartModem(block);
                    modems[block] = modem;
                }
                return modem;
            }
        }

        /// <summary>
        /// The transmitter on the loop.
        /// </summary>
        public HartTransmitter Transmitter
        {
            get { return transmitter; }
        }

        /// <summary>
        /// Answers the modem's CPPI telegrams; false for any other command or a short block.
        /// </summary>
        public bool Handle(ushort command, byte[] data, out byte[] reply)
        {
            reply = new byte[0];
            lock (sync)
            {
                if (command == RequestCommand)
                {
                    if (data.Length <= HeadLength) return false;
                    byte[] frame = new byte[data.Length - HeadLength];
                    System.Array.Copy(data, HeadLength, frame, 0, frame.Length);
                    pendingReply = transmitter.Exchange(frame);
                    return true;
                }
                if (command == ResponseCommand)
                {
                    if (data.Length < 2) return false;
                    if (data[1] == 0x01) return true;
                    if (pendingReply == null)
                    {
                        reply = new byte[] { 0x01 };
                        return true;
                    }
                    reply = new byte[HeadLength + pendingReply.Length];
                    System.Array.Copy(pendingReply, 0, reply, HeadLength, pendingReply.Length);
                    return true;
                }
            }
            return false;
        }
    }
}
