using System;
using System.Text;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    /// <summary>
    /// Text parameter in packed ASCII: Size bytes carry Size * 4 / 3 upper-case characters.
    /// </summary>
    public class PAsciiParam : Param
    {
        private string value = string.Empty;

        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public PAsciiParam(string name, string label, ushort size, StoreType storeage)
            : base(name, label, size, storeage)
        {
        }

        private int Characters
        {
            get { return Size * 4 / 3; }
        }

        public override byte[] ToBigEndianBytes()
        {
            return PackedASCII.Encode(value ?? string.Empty, Characters);
        }

        /// <summary>
        /// The text padded with spaces (or cut) to the field; null for no text.
        /// </summary>
        public override byte[] ToBigEndianBytes(object valObj)
        {
            string text = valObj as string;
            if (text == null)
                return null;
            return PackedASCII.Encode(text, Characters);
        }

        /// <summary>
        /// 0 when there are too few bytes, -1 when they hold the current value, 1 once stored
        /// (trailing spaces removed).
        /// </summary>
        public override int SetValue(byte[] bigEndianBytes, int startIndex)
        {
            if (bigEndianBytes == null || startIndex + Size > bigEndianBytes.Length)
                return 0;
            if (Equals(bigEndianBytes, startIndex))
                return -1;

            byte[] ascii = PackedASCII.Decode(bigEndianBytes, startIndex, Size);
            if (ascii == null)
                return 0;
            value = Encoding.ASCII.GetString(ascii).TrimEnd(' ');
            return 1;
        }

        public override string ToString()
        {
            return value;
        }

        public override string ToString(string format)
        {
            return value;
        }

        public override string ToString(string format, IFormatProvider formatProvider)
        {
            return value;
        }
    }
}
