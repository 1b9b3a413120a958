/*
 * Parameter that occupies no bytes and carries no value: it serializes to null, accepts any input
 * in SetValue by reporting 1 without reading it, and prints as an empty string.
 */
using System;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    public class NullParam : Param
    {
        /// <summary>
        /// The size argument is ignored; the base is given 1, and the size field is then set to 0.
        /// </summary>
        public NullParam(string name, string label, ushort size, StoreType storeage)
            : base(name, label, 1, storeage)
        {
            this.size = 0;
        }

        public override byte[] ToBigEndianBytes()
        {
            return null;
        }

        public override byte[] ToBigEndianBytes(object valObj)
        {
            return null;
        }

        public override int SetValue(byte[] bigEndianBytes, int startIndex)
        {
            return 1;
        }

        public override string ToString()
        {
            return string.Empty;
        }

        public override string ToString(string format)
        {
            return string.Empty;
        }

        public override string ToString(string format, IFormatProvider formatProvider)
        {
            return string.Empty;
        }
    }    
}
