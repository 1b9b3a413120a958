/*
 * Reads an enumeration parameter element. The base class parses the parameter, and Parse then
 * attaches a table from ENUM child codes to labels when the result is an EnumParam or a
 * PropertyEnumParam.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using DRADETO.FieldBus.HARTDD.Parser.Common;

namespace DRADETO.FieldBus.HARTDD.Parser.Xml
{
    /// <summary>
    /// An enumeration parameter element: the parameter with its ENUM children (value, label) as
    /// code-to-text table.
    /// </summary>
    internal class XmlEnumParam : XmlParam
    {
        public XmlEnumParam(XmlNode node)
            : base(node)
        {
        }

        /// <summary>
        /// The ENUM children; entries without a number value are skipped.
        /// </summary>
        public Dictionary<uint, string> Tables
        {
            get
            {
                Dictionary<uint, string> tables = new Dictionary<uint, string>();
                // Only direct ENUM children count, and the table is built again on every read of
                // the property.
                foreach (XmlNode child in Node.SelectNodes("./ENUM"))
                {
                    XmlAttribute value = child.Attributes["value"];
                    XmlAttribute label = child.Attributes["label"];
                    uint code;
                    // Values are trimmed before parsing, and blank, negative or out-of-range
                    // numbers are skipped. A repeated value keeps the last label, and a missing
                    // label becomes the code in decimal, such as "3".
                    if (value != null && UInt32.TryParse(value.Value.Trim(), out code))
                        tables[code] = label != null ? label.Value : code.ToString();
                }
                return tables;
            }
        }

        public override Param Parse()
        {
            Param param = base.Parse();
            EnumParam enumParam = param as EnumParam;
            if (enumParam != null)
                enumParam.Tables = Tables;
            PropertyEnumParam propertyEnum = param as PropertyEnumParam;
            if (propertyEnum != null)
                propertyEnum.Tables = Tables;
            return param;
        }
    }
}
