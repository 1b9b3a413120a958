using System;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    /// <summary>
    /// A parameter that is a property of the device's driver (of the same name): its value is
    /// read and written through the driver rather than by bytes of a command.
    /// </summary>
    public class PropertyParam : Param
    {
        private object value;

        public object Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public PropertyParam(string name, string label, ushort size, StoreType storeage)
            : base(name, label, size, storeage)
        {
        }

        /// <summary>
        /// The value itself: 1 once stored.
        /// </summary>
        public override int SetValue(object value)
        {
            this.value = value;
            return 1;
        }

        /// <summary>
        /// A property has no bytes.
        /// </summary>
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
            return 0;
        }

        public override string ToString()
        {
            return value == null ? string.Empty : value.ToString();
        }

        public override string ToString(string format)
        {
            IFormattable f = value as IFormattable;
            return f != null ? f.ToString(format, null) : ToString();
        }

        public override string ToString(string format, IFormatProvider formatProvider)
        {
            IFormattable f = value as IFormattable;
            return f != null ? f.ToString(format, formatProvider) : ToString();
        }
    }
}
