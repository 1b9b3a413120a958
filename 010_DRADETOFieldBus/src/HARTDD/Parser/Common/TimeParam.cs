using System;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    /// <summary>
    /// HART time: four bytes counting 1/32 ms since midnight.
    /// </summary>
    public class TimeParam : Param
    {
        private uint ticks;

        /// <summary>
        /// The time of day in milliseconds.
        /// </summary>
        public double Millisecond
        {
            get { return ticks / 32.0; }
        }

        /// <summary>
        /// Size is always 4, whatever size argument is passed.
        /// </summary>
        public TimeParam(string name, string label, ushort size, StoreType storeage)
            : base(name, label, 4, storeage)
        {
        }

        public override byte[] ToBigEndianBytes()
        {
            return Bytes(ticks);
        }

        /// <summary>
        /// A TimeSpan, or a number of milliseconds; null when it does not convert.
        /// </summary>
        public override byte[] ToBigEndianBytes(object valObj)
        {
            try
            {
                double ms = valObj is TimeSpan ? ((TimeSpan)valObj).TotalMilliseconds : Convert.ToDouble(valObj);
                return Bytes((uint)Math.Round(ms * 32));
            }
            catch
            {
                return null;
            }
        }

        public override int SetValue(byte[] bigEndianBytes, int startIndex)
        {
            if (bigEndianBytes == null || startIndex + Size > bigEndianBytes.Length)
                return 0;
            if (Equals(bigEndianBytes, startIndex))
                return -1;

            ticks = (uint)(bigEndianBytes[startIndex] << 24 | bigEndianBytes[startIndex + 1] << 16
                | bigEndianBytes[startIndex + 2] << 8 | bigEndianBytes[startIndex + 3]);
            return 1;
        }

        private static byte[] Bytes(uint v)
        {
            return new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        }

        public override string ToString()
        {
            return TimeSpan.FromMilliseconds(Millisecond).ToString();
        }

        public override string ToString(string format)
        {
            return ToString();
        }

        public override string ToString(string format, IFormatProvider formatProvider)
        {
            return ToString();
        }
    }
}
