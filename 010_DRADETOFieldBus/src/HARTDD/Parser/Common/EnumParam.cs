/*
 * Integer parameters of up to 4 bytes whose values can be shown through a code-to-text table.
 * Values move to and from the wire as big-endian byte arrays of Size bytes: ToBigEndianBytes keeps
 * the low Size bytes of the 32-bit value, and SetValue widens them back. The ToString overloads
 * prefer the table text and fall back to the number. BitEnumParam replaces the lookup, so its text
 * lists every table entry whose bits are all set in Value.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    public class EnumParam : Param
    {
        /// <summary>
        /// May stay null; the indexer then returns null for every key.
        /// </summary>
        protected Dictionary<uint, string> tables = null;
        private uint value;
        private ushort size = 1;

        public virtual Dictionary<uint, string> Tables
        {
            get { return tables; }
            internal set { tables = value; }
        }

        public virtual string this[uint key]
        {
            get 
            {
                if (tables != null && tables.ContainsKey(key))
                {
                    return tables[key];
                }
                else
                    return null;
            }
        }

        public uint Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public override ushort Size
        {
            get { return size; }
        }

        /// <summary>
        /// Sizes above 4 are cut to 4, the width of the uint behind Value.
        /// </summary>
        public EnumParam(string name, string label, ushort size, StoreType storeage)
            : base(name, label, size, storeage)
        {
            this.size = size;
            if (this.size > 4)
                this.size = 4;
        }

        public override byte[] ToBigEndianBytes()
        {
            // Example with Size 2 and value 0x1234: the reversed bytes are 00 00 12 34, and the
            // last two, 12 34, are returned. Bits above the Size bytes are dropped.
            byte[] bytes = BitConverter.GetBytes(this.value);
            Array.Reverse(bytes);
            byte[] dest = new byte[Size];
            Array.Copy(bytes, bytes.Length - dest.Length, dest, 0, dest.Length);
            return dest;
        }

        public override byte[] ToBigEndianBytes(object valObj)
        {
            try
            {
                // Convert.ToUInt32 reads strings as decimal. Text it cannot parse, negative
                // numbers, or values above uint.MaxValue raise an exception, which yields null.
                uint value = Convert.ToUInt32(valObj);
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
        /// Returns 0 when there are not Size bytes from startIndex. Returns -1, leaving the value
        /// alone, when Equals reports a match for those bytes. Returns 1 after storing the new
        /// value.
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
            // Right-aligns the Size bytes in a 4-byte buffer before reversing: 12 34 with Size 2
            // becomes 00 00 12 34, then 34 12 00 00, which is read as 0x1234.
            Array.Copy(bigEndianBytes, startIndex, littleEndianBytes, 4 - Size, Size);
            Array.Reverse(littleEndianBytes);
            value = BitConverter.ToUInt32(littleEndianBytes, 0);

            return 1;
        }

        public override string ToString()
        {
            // Table text wins; a value with no entry prints as its number, for example 7.
            string sValue = this[Value];
            if (sValue != null)
                return sValue;
            else
                return this.Value.ToString();
        }

        public override string ToString(string format)
        {
            string sValue = this[Value];
            if (sValue != null)
                return sValue;
            else
                return this.Value.ToString(format);
        }

        public override string ToString(string format, IFormatProvider formatProvider)
        {
            string sValue = this[Value];
            if (sValue != null)
                return sValue;
            else
                return this.Value.ToString(format, formatProvider);
        }
    }

    //position sensitive enumeration param
    public class BitEnumParam : EnumParam
    {
        private string separator;

        /// <summary>
        /// The text is built from Value: each entry whose key bits are all present joins in the
        /// dictionary's enumeration order, separated by Separator. With entries 1:A, 2:B, 4:C and
        /// Value 5, the result is "A, C". A key of 0 always matches. No match gives an empty string
        /// rather than null, so ToString then prints nothing instead of the number.
        /// </summary>
        public override string this[uint key]
        {
            get
            {
                if (tables != null)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (KeyValuePair<uint, string> pair in Tables)
                    {
                        if ((pair.Key & Value) == pair.Key)
                        {
                            if (sb.Length > 0 && !string.IsNullOrEmpty(separator))
                                sb.Append(separator);
                            sb.Append(pair.Value);
                        }
                    }
                    return sb.ToString();
                }
                else
                    return null;
            }
        }

        public string Separator
        {
            get { return separator; }
            set { separator = value; }
        }

        public BitEnumParam(string name, string label, ushort size, StoreType storeage)
            : base(name, label, size, storeage)
        {
            if (this.size > 4)
                this.size = 4;
            // Default separator for the joined labels; a null or empty Separator joins them with
            // nothing between.
            separator = ", ";
        }
    }

}
