// Replacement of the maker's framework SelreFen.Protocols.Cppi: the CPPI frame on the wire.
// Layout: A2 6A, address, status, command (2 bytes, high first), length, data, CRC-16 (2 bytes, high first).
using System;

namespace SelreFen.Protocols.Cppi
{
    /// <summary>
    /// Encodes and decodes CPPI telegrams as wire frames.
    /// </summary>
    public static class CppiFrame
    {
        /// <summary>First start byte.</summary>
        private const byte Start1 = 0xA2;
        /// <summary>Second start byte.</summary>
        private const byte Start2 = 0x6A;
        /// <summary>Bytes before the data block.</summary>
        private const int HeaderLength = 7;

        /// <summary>
        /// Gives the frame of a telegram.
        /// </summary>
        public static byte[] Encode(iCppiTelegram t)
        {
            int length = t.Block.Length;
            if (length > 255) throw new ArgumentException("CPPI data block longer than 255 bytes");
            byte[] frame = new byte[HeaderLength + length + 2];
            frame[0] = Start1;
            frame[1] = Start2;
            frame[2] = t.Address;
            frame[3] = t.Status;
            frame[4] = (byte)(t.Command >> 8);
            frame[5] = (byte)t.Command;
            frame[6] = (byte)length;
            Array.Copy(t.Block, 0, frame, HeaderLength, length);
            ushort crc = Crc16(frame, HeaderLength + length);
            frame[HeaderLength + length] = (byte)(crc >> 8);
            frame[HeaderLength + length + 1] = (byte)crc;
            return frame;
        }

        /// <summary>
        /// Gives the telegram of a whole frame, or null when the frame is incomplete or broken.
        /// </summary>
        public static iCppiTelegram Decode(byte[] frame)
        {
            int size = FrameSize(frame, frame == null ? 0 : frame.Length);
            if (size <= 0) return null;
            int length = frame[6];
            ushort crc = (ushort)((frame[HeaderLength + length] << 8) | frame[HeaderLength + length + 1]);
            if (crc != Crc16(frame, HeaderLength + length)) return null;
            byte[] block = new byte[length];
            Array.Copy(frame, HeaderLength, block, 0, length);
            iCppiTelegram t = new iCppiTelegram(frame[2], (ushort)((frame[4] << 8) | frame[5]), block);
            t.Status = frame[3];
            return t;
        }

        /// <summary>
        /// Size of the frame at the start of a buffer holding count bytes: 0 while incomplete,
        /// -1 when the buffer does not start with A2 6A.
        /// </summary>
        internal static int FrameSize(byte[] buffer, int count)
        {
            if (count >= 1 && buffer[0] != Start1) return -1;
            if (count >= 2 && buffer[1] != Start2) return -1;
            if (count < HeaderLength) return 0;
            int size = HeaderLength + buffer[6] + 2;
            return count >= size ? size : 0;
        }

        /// <summary>
        /// CRC-16 (polynomial 0x1021, start value 0xFFFF) of the first count bytes.
        /// </summary>
        private static ushort Crc16(byte[] data, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= (ushort)(data[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
                }
            }
            return crc;
        }
    }
}
