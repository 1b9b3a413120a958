using System;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    /// <summary>
    /// Unsigned two-byte parameter (big-endian).
    /// </summary>
    public class UInt16Param : Param
    {
        private ushort value;

        public ushort Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Size is always 2, whatever size argument is passed.
        /// </summary>
        public UInt16Param(string name, string label, ushort size, StoreType storeage)
            : base(name, label, 2, storeage)
        {
            value = 0;
        }

        public override byte[] ToBigEndianBytes()
        {
            return Bytes(value);
        }

        /// <summary>
        /// Strings starting with "0x" are read as hex, others as decimal; null when the value
        /// does not convert.
        /// </summary>
        public override byte[] ToBigEndianBytes(object valObj)
        {
            try
            {
                string text = valObj as string;
                if (text != null)
                {
                    text = text.Trim();
                    if (text.StartsWith("0x") || text.StartsWith("0X"))
                        return Bytes(Convert.ToUInt16(text, 16));
                    return Bytes(Convert.ToUInt16(text, 10));
                }
                return Bytes(Convert.ToUInt16(valObj));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 0 when there are too few bytes, -1 when they hold the current value, 1 once stored.
        /// </summary>
        public override int SetValue(byte[] bigEndianBytes, int startIndex)
        {
            if (bigEndianBytes == null || startIndex + Size > bigEndianBytes.Length)
                return 0;
            if (Equals(bigEndianBytes, startIndex))
                return -1;

            uint v = 0;
            for (int i = 0; i < Size; i++)
                v = (v << 8) | bigEndianBytes[startIndex + i];
            value = (ushort)v;
            return 1;
        }

        private byte[] Bytes(ushort v)
        {
            byte[] bytes = new byte[Size];
            for (int i = 0; i < Size; i++)
                bytes[i] = (byte)(v >> (8 * (Size - 1 - i)));
            return bytes;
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
