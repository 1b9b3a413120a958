using System;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    /// <summary>
    /// Represents integer 16
    /// </summary>
    public class Int16Param : Param
    {
        private Int16 value;

        public Int16 Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="label"></param>
        /// <param name="size"></param>
        /// <param name="storeage"></param>
        public Int16Param(string name, string label, ushort size, StoreType storeage)
            : base(name, label, 2, storeage)
        {
            value = 0;
        }

        /// <summary>
        /// Convert param value to big endian bytes.
        /// </summary>
        /// <returns></returns>
        public override byte[] ToBigEndianBytes()
        {
            Byte[] bts = BitConverter.GetBytes(value);
            Array.Reverse(bts);
            return bts;
        }

        /// <summary>
        /// Convert the value object to big endian bytes.
        /// </summary>
        /// <param name="valObj"></param>
        /// <returns></returns>
        public override byte[] ToBigEndianBytes(Object valObj)
        {
            Int16 val = 0;

            try
            {
                if (valObj is String)
                {
                    int fromBase = 10;
                    String str = valObj as String;

                    if (str != null)
                    {
                        str = str.TrimStart();

                        // A string with a "0x" prefix is read as hex, since Convert.ToInt16 with
                        // base 16 accepts the prefix.
                        if (str.StartsWith("0x") || str.StartsWith("0X"))
                            fromBase = 16;
                    }

                    // With base 16, "0xFFFF" gives -1, and out-of-range decimal values make this
                    // return null.
                    val = Convert.ToInt16(str, fromBase);
                }
                else
                    val = Convert.ToInt16(valObj);

                Byte[] valueBytes = System.BitConverter.GetBytes(val);
                Array.Reverse(valueBytes);

                return valueBytes;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Set the param value by big endian bytes
        /// </summary>
        /// <param name="bigEndianBytes"></param>
        /// <param name="startIndex"></param>
        /// <returns></returns>
        public override int SetValue(byte[] bigEndianBytes, int startIndex)
        {
            if (bigEndianBytes == null || bigEndianBytes.Length == 0)
                return 0;

            // Needs two bytes from startIndex; fewer bytes report failure with 0.
            if (startIndex + 2 > bigEndianBytes.Length)
                return 0;

            // -1 means unchanged, 1 means the value was replaced.
            if (Equals(bigEndianBytes, startIndex)) return -1;

            Byte[] temp = new Byte[2];

            // Swaps to little-endian for BitConverter: 0x01, 0x02 gives 258.
            temp[0] = bigEndianBytes[startIndex + 1];
            temp[1] = bigEndianBytes[startIndex + 0];

            this.value = System.BitConverter.ToInt16(temp, 0);

            return 1;
        }

        /// <summary>
        /// Return the string representation of hart variabl.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return value.ToString();
        }

        /// <summary>
        /// Returns a string representation of this instance using the specified format.
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public override string ToString(string format)
        {
            return value.ToString(format);
        }

        /// <summary>
        /// Returns a string representation of this instance using the specified format and provider.
        /// </summary>
        /// <param name="format"></param>
        /// <param name="formatProvider"></param>
        /// <returns></returns>
        public override string ToString(string format, IFormatProvider formatProvider)
        {
            return value.ToString(format, formatProvider);
        }
    }
}
