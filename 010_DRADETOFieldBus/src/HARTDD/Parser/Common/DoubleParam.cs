using System;
using System.Globalization;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    /// <summary>
    /// IEEE 754 double precision parameter (big-endian).
    /// </summary>
    public class DoubleParam : Param
    {
        private double value;

        public double Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Size is always 8, whatever size argument is passed.
        /// </summary>
        public DoubleParam(string name, string label, ushort size, StoreType storeage)
            : base(name, label, 8, storeage)
        {
            value = 0;
        }

        public override byte[] ToBigEndianBytes()
        {
            return Bytes(value);
        }

        /// <summary>
        /// Text is read with the invariant culture; null when the value does not convert.
        /// </summary>
        public override byte[] ToBigEndianBytes(object valObj)
        {
            try
            {
                string text = valObj as string;
                if (text != null)
                    return Bytes(double.Parse(text.Trim(), CultureInfo.InvariantCulture));
                return Bytes(Convert.ToDouble(valObj));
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

            byte[] bytes = new byte[Size];
            Array.Copy(bigEndianBytes, startIndex, bytes, 0, Size);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes);
            value = BitConverter.ToDouble(bytes, 0);
            return 1;
        }

        private static byte[] Bytes(double v)
        {
            byte[] bytes = BitConverter.GetBytes(v);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes);
            return bytes;
        }

        /// <summary>
        /// With a resolution given, that many decimals.
        /// </summary>
        public override string ToString()
        {
            return Resolution >= 0 ? value.ToString("F" + Resolution) : value.ToString();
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
