/*
 * Unsigned parameter stored in a uint but carried on the wire as 3 big-endian bytes.
 * ToBigEndianBytes keeps the low Size bytes, and its string overload also accepts hexadecimal with
 * a 0x prefix. SetValue rebuilds the uint from Size bytes at a given offset.
 */
using System;
using System.Text;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    public class UInt24Param : Param
    {
        private uint value;

        public uint Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// The size argument is ignored; the base always receives 3.
        /// </summary>
        public UInt24Param(string name, string label, ushort size, StoreType storeage)
            : base(name, label, 3, storeage)
        {
            value = 0;
        }

        public override byte[] ToBigEndianBytes()
        {
            byte[] bytes = BitConverter.GetBytes(this.value);
            Array.Reverse(bytes);
            byte[] dest = new byte[Size];
            // Keeps the low three bytes of the reversed value: 0x123456 gives 12 34 56, and
            // anything above 0xFFFFFF loses its top byte.
            Array.Copy(bytes, bytes.Length - dest.Length, dest, 0, dest.Length);
            return dest;
        }

        public override byte[] ToBigEndianBytes(object valObj)
        {
            uint value = 0;
            try
            {
                if (valObj is string)
                {
                    // Leading whitespace is removed, and a 0x or 0X prefix selects base 16, so
                    // "0x1A" gives 26. Other text is read as decimal. A parse failure or overflow
                    // returns null through the catch.
                    int fromBase = 10;
                    String valString = valObj as string;
                    if (valString != null)
                    {
                        valString = valString.TrimStart();
                        if (valString.StartsWith("0x") ||  valString.StartsWith("0X"))
                            fromBase = 16;
                    }

                    value = Convert.ToUInt32(valString, fromBase);
                }
                else
                    value = Convert.ToUInt32(valObj);
                byte[] bytes = BitConverter.GetBytes(value);
                Array.Reverse(bytes);
                byte[] dest = new byte[Size];
                Array.Copy(bytes, bytes.Length - dest.Length, dest, 0, dest.Length);
                return dest;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns 0 for null, empty or too-short input. Returns -1, keeping the value, when Equals
        /// reports a match for those bytes. Returns 1 after storing.
        /// </summary>
        public override int SetValue(byte[] bigEndianBytes, int startIndex)
        {
            if (bigEndianBytes == null || bigEndianBytes.Length == 0)
                return 0;

            if (startIndex + Size > bigEndianBytes.Length)
                return 0;

            if (Equals(bigEndianBytes, startIndex))
                return -1;

            byte[] littleEndianBytes, br = new byte[4];
            littleEndianBytes = br;
            // A buffer of exactly 4 bytes is read from startIndex + 1, skipping its leading byte,
            // so a 32-bit big-endian value yields its low three bytes: 00 12 34 56 at offset 0
            // gives 0x123456. Other buffers are read from startIndex itself.
            if (bigEndianBytes.Length != 4)
                Array.Copy(bigEndianBytes, startIndex, littleEndianBytes, 4 - Size, Size);
            else if (bigEndianBytes.Length == 4)
                Array.Copy(bigEndianBytes, startIndex + 1, littleEndianBytes, 4 - Size, Size);
            Array.Reverse(littleEndianBytes);
            value = BitConverter.ToUInt32(littleEndianBytes, 0);

            return 1;
        }


        public override string ToString()
        {
            return value.ToString();
        }

        public override string ToString(string format)
        {
            return value.ToString(format);
        }

        public override string ToString(string format, IFormatProvider formatProvider)
        {
            return value.ToString(format, formatProvider);
        }
    }
}
