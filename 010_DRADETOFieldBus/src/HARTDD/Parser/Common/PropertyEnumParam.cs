using System;
using System.Collections.Generic;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    /// <summary>
    /// A driver property whose value is a code with a code-to-text table.
    /// </summary>
    public class PropertyEnumParam : PropertyParam
    {
        private Dictionary<uint, string> tables;

        public Dictionary<uint, string> Tables
        {
            get { return tables; }
            internal set { tables = value; }
        }

        public PropertyEnumParam(string name, string label, ushort size, StoreType storeage)
            : base(name, label, size, storeage)
        {
        }

        /// <summary>
        /// The table text of the value, else the value.
        /// </summary>
        public override string ToString()
        {
            if (Value != null && tables != null)
            {
                string text;
                if (tables.TryGetValue(Convert.ToUInt32(Value), out text))
                    return text;
            }
            return base.ToString();
        }
    }
}
