/*
 * Holds a signed 8-bit parameter value and moves it between sbyte, single-byte arrays and text.
 * ToBigEndianBytes writes the stored value, or converts a given string or object, as one two's
 * complement byte, and SetValue reads one byte at an index back into the value.
 */
using System;
using System.Linq;
using System.Text;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    public class Int8Param:Param
    {
        private sbyte value;

        public sbyte Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// The base always receives 1 as the size, whatever size is given, and the value starts at
        /// 0.
        /// </summary>
        public Int8Param(string name, string label, ushort size,StoreType storeage) : base(name, label, 1, storeage) { value = 0; }

        public override byte[] ToBigEndianBytes()
        {
            // The value is returned as its single two's complement byte; for
            // example, -2 becomes FE.
            byte[] btarr = new byte[] { (byte)value };
            Array.Reverse(btarr);
            return btarr;
        }

        /// <summary>
        /// Any conversion failure, such as 200 or non-numeric text, makes this return null.
        /// </summary>
        public override byte[] ToBigEndianBytes(object valObj)
        {
            sbyte val = 0;
            try
            {
                if (valObj is string)
                {
                    int fromBase = 10;
                    string stringVal = valObj as string;

                    if (stringVal != null)
                    {
                        stringVal = stringVal.TrimStart();
                        if ((stringVal.StartsWith("0x") || stringVal.StartsWith("0X")))
                            fromBase = 16;
                    }

                    // With base 16, Convert.ToSByte accepts the 0x prefix and reads 80 to FF as
                    // negative, so "0xFF" gives -1.
                    val=Convert.ToSByte(stringVal, fromBase);
                }
                else
                    val=Convert.ToSByte(valObj);

                byte[] bts = new byte[] { (byte)val };
                return bts;
            }
            catch { return null; }
        }

        /// <summary>
        /// The result counts bytes consumed: 0 when nothing can be read, -1 when the byte already
        /// matches, otherwise 1.
        /// </summary>
        public override int SetValue(byte[] bigEndianBytes, int startIndex)
        {
            if (bigEndianBytes == null || bigEndianBytes.Length == 0)
                return 0;
            else if (startIndex + 1 > bigEndianBytes.Length)//int8_t是1個BYTE。起始位置超出陣列長度時會偏移到陣列以外
                return 0;
            else if (Equals(bigEndianBytes, startIndex))//參照的byte與目前status一樣
                return -1;

            // Bytes above 127 become negative by subtracting 256, so 200 gives -56.
            if (!(bigEndianBytes[startIndex] > 127))
                value = (sbyte)bigEndianBytes[startIndex];
            else
                value = (sbyte)(bigEndianBytes[startIndex] - 256);
            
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
            return value.ToString(format,formatProvider);
        }
    }
}
