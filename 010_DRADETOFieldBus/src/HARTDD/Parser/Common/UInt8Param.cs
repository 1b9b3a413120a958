using System;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    /// <summary>
    /// Unsigned one-byte parameter.
    /// </summary>
    public class UInt8Param : Param
    {
        private byte value;

        public byte Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Size is always 1, whatever size argument is passed.
        /// </summary>
        public UInt8Param(string name, string label, ushort size, StoreType storeage)
            : base(name, label, 1, storeage)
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
                        return Bytes(Convert.ToByte(text, 16));
                    return Bytes(Convert.ToByte(text, 10));
                }
                return Bytes(Convert.ToByte(valObj));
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
            value = (byte)v;
            return 1;
        }

        private byte[] Bytes(byte v)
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
