/*
 * Reads one response code definition from XML attributes and builds a ResponseCode from them. Each
 * property parses its attribute again on every access and falls back to a default instead of
 * throwing. The defaults are 0xFF for the value, UNDEFINED for the class, an empty label and a
 * null command list. Parse accepts only values below 128, so a missing or bad value makes it
 * return null.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using DRADETO.FieldBus.HARTDD.Parser.Common;

namespace DRADETO.FieldBus.HARTDD.Parser.Xml
{
    /// <summary>
    /// Xml ReponseCode.
    /// </summary>
    internal class XmlResponseCode : XmlDDNode
    {
         /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="node"></param>
        public XmlResponseCode(XmlNode node) : base(node)
        {
        }


        /// <summary>
        /// Value
        /// </summary>
        public virtual byte Value
        {
            get
            {
                XmlAttribute attr = this.Node.Attributes["value"];
                Byte pRetType;

                // 0xFF marks a missing, empty or unparseable value, and Parse rejects it because
                // it is not below 128. Text outside the byte range, such as "300", makes
                // Byte.Parse throw and also ends in 0xFF.
                if (attr == null || String.IsNullOrEmpty(attr.Value))
                    pRetType = 0xFF;
                else
                {
                    try
                    {
                        byte value = Byte.Parse(attr.Value.Trim());

                        pRetType = value;
                    }
                    catch
                    {
                        pRetType = 0xFF;
                    }
                }

                return pRetType;
            }
        }

        /// <summary>
        /// Code Type
        /// </summary>
        public virtual ResponseCodeClass CodeType
        {
            get
            {
                XmlAttribute attr = this.Node.Attributes["type"];

                ResponseCodeClass retVal;

                if (attr != null)
                {
                    try
                    {
                        // Matching ignores case. Enum.Parse also accepts a numeric string, and any
                        // text it rejects gives UNDEFINED.
                        ResponseCodeClass type = (ResponseCodeClass)Enum.Parse(typeof(ResponseCodeClass), attr.Value, true);

                        retVal = type;
                    }
                    catch
                    {
                        retVal = ResponseCodeClass.UNDEFINED;
                    }
                }
                else
                    retVal = ResponseCodeClass.UNDEFINED;

                return retVal;
            }
        }

        /// <summary>
        /// Label
        /// </summary>
        public virtual String Label
        {
            get
            {
                // A missing label attribute gives an empty string, never null.
                XmlAttribute attr = this.Node.Attributes["label"];

                if (attr != null)
                    return attr.Value;

                return string.Empty;
            }
        }

        /// <summary>
        /// Numbers
        /// </summary>
        public virtual Byte[] Commands
        {
            get
            {
                XmlAttribute attr = this.Node.Attributes["number"];

                if (attr != null && !String.IsNullOrEmpty(attr.Value))
                {
                    // The number attribute is a comma list of command numbers. Entries that
                    // Byte.Parse rejects are dropped, e.g. "1,x,3" gives {1, 3}. If no entry
                    // survives, the result is null, not an empty array.
                    String[] numbers = attr.Value.Split(new char[] { ',' });

                    List<Byte> lstBytes = new List<byte>(numbers.Length);

                    foreach (String n in numbers)
                    {
                        try
                        {
                            lstBytes.Add(Byte.Parse(n));
                        }
                        catch
                        { }
                    }

                    if (lstBytes.Count > 0)
                        return lstBytes.ToArray();
                }

                return null;
            }
        }

        /// <summary>
        /// Parse
        /// </summary>
        /// <returns></returns>
        public virtual ResponseCode Parse()
        {
            if (this.Node != null)
            {
                byte respCode = this.Value;

                // Values of 128 and above, including the 0xFF fallback, produce no ResponseCode.
                if (respCode < 128)
                {
                    return new ResponseCode(respCode, CodeType, Label, Commands);
                }
            }

            return null;
        }

    }
}
