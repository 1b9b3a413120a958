// Replacement of the maker's framework SelreFen.Conversion: IBitConverter, numbers to and from
// bytes in little- or big-endian order (the order of the device protocols).
using System;

namespace SelreFen.Conversion
{
    /// <summary>
    /// Byte conversion with a chosen byte order.
    /// </summary>
    public static class IBitConverter
    {
        public static byte[] GetBytes(float value, bool newBig)
        {
            return Order(BitConverter.GetBytes(value), newBig);
        }

        public static byte[] GetBytes(uint value, bool newBig)
        {
            return Order(BitConverter.GetBytes(value), newBig);
        }

        public static byte[] GetBytes(ushort value, bool newBig)
        {
            return Order(BitConverter.GetBytes(value), newBig);
        }

        /// <summary>
        /// The float of the four bytes at the index, in big-endian order when newBig is true.
        /// </summary>
        public static float ToSingle(byte[] value, int startIndex, bool newBig)
        {
            byte[] bytes = new byte[4];
            Array.Copy(value, startIndex, bytes, 0, 4);
            return BitConverter.ToSingle(Order(bytes, newBig), 0);
        }

        /// <summary>
        /// The bytes (in this machine's order) in the wanted order: reversed when that differs.
        /// </summary>
        private static byte[] Order(byte[] bytes, bool bigEndian)
        {
            if (BitConverter.IsLittleEndian == bigEndian)
                Array.Reverse(bytes);
            return bytes;
        }
    }
}
