/*
 * Reads a parameter definition from an XML element and builds the matching Param object. The type
 * attribute is mapped, ignoring case, to a Param subclass. GetXmlParam picks XmlEnumParam for the
 * enumeration types and XmlParam otherwise. Parse creates the parameter through its (string,
 * string, ushort, StoreType) constructor by reflection, then applies the constant unit,
 * resolution, initial value, bounds and tag read from further attributes. Missing attributes fall
 * back to empty strings, 0, -1, null or Static, and any failure while building yields null.
 */
using System;
using System.Xml;
using DRADETO.FieldBus.HARTDD.Parser.Common;

namespace DRADETO.FieldBus.HARTDD.Parser.Xml
{
    internal class XmlParam : XmlDDNode
    {
        public XmlParam(XmlNode node)
            : base(node)
        {

        }

        public virtual string Name
        {
            get
            {
                // Name is trimmed and empty when absent; Label below is returned untrimmed.
                XmlAttribute attr = Node.Attributes["name"];
                if (attr != null && attr.Value != null)
                    return attr.Value.Trim();
                return string.Empty;
            }
        }

        public virtual string Label
        {
            get
            {
                XmlAttribute attr = Node.Attributes["label"];
                if (attr != null)
                    return attr.Value;
                return string.Empty;
            }
        }

        public virtual string Value
        {
            get
            {
                XmlAttribute attr = Node.Attributes["value"];
                if (attr != null && attr.Value != null)
                    return attr.Value.Trim();
                return string.Empty;
            }
        }

        public virtual string Lower
        {
            get
            {
                XmlAttribute attr = Node.Attributes["lower"];
                if (attr != null && attr.Value != null)
                    return attr.Value.Trim();
                return string.Empty;
            }
        }

        public virtual string Upper
        {
            get
            {
                XmlAttribute attr = Node.Attributes["upper"];
                if (attr != null && attr.Value != null)
                    return attr.Value.Trim();
                return string.Empty;
            }
        }

        public virtual string Tag
        {
            get
            {
                XmlAttribute attr = Node.Attributes["tag"];
                if (attr != null && attr.Value != null)
                    return attr.Value.Trim();
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads the type attribute to choose the wrapper. Returns null when the type is missing or
        /// not recognised, so such nodes get no wrapper.
        /// </summary>
        public static XmlParam GetXmlParam(XmlNode node)
        {
            Type paramType = GetParamType(node);
            if (paramType == null)
                return null;
            else if (paramType == typeof(EnumParam) || paramType == typeof(UnitEnumParam) || paramType == typeof(BitEnumParam) || paramType == typeof(PropertyEnumParam))
                return new XmlEnumParam(node);
            else
                return new XmlParam(node);
        }

        public string TypeAttribute
        {
            get
            {
                if (Node != null)
                {
                    XmlAttribute typeAttr = Node.Attributes["type"];
                    if (typeAttr != null)
                        return typeAttr.Value;
                }
                return string.Empty;
            }
        }

        protected static Type GetParamType(XmlNode node)
        {
            // A temporary XmlParam is created only to reuse TypeAttribute.
            XmlParam param = new XmlParam(node);
            string type = param.TypeAttribute;
            if (string.IsNullOrEmpty(type)) return null;

            // Matching ignores case and surrounding spaces, so " Float " maps to SingleParam. The
            // short aliases map to narrow types: "int" is Int16Param and "uint" is UInt24Param.
            // Any other text gives null.
            type = type.ToLower().Trim();
            switch (type)
            {
                case "string":
                case "ascii":
                case "asc":
                    return typeof(AsciiParam);
                case "pascii":
                case "pasc":
                    return typeof(PAsciiParam);
                case "bitenum":
                case "bitenumerator":
                    return typeof(BitEnumParam);
                case "enum":
                case "enumerator":
                    return typeof(EnumParam);
                case "unitenumparam":
                    return typeof(UnitEnumParam);
                case "single":
                case "float":
                    return typeof(SingleParam);
                case "double":
                    return typeof(DoubleParam);
                case "int8":
                case "sbyte":
                    return typeof(Int8Param);
                case "int16":
                case "int":
                    return typeof(Int16Param);
                case "uint8":
                case "byte":
                    return typeof(UInt8Param);
                case "uint16":
                    return typeof(UInt16Param);
                case "uint24":
                case "uint":
                    return typeof(UInt24Param);
                case "date":
                    return typeof(DateParam);
                case "time":
                    return typeof(TimeParam);
                case "null":
                    return typeof(NullParam);
                case "property":
                    return typeof(PropertyParam);
                case "propertyenum":
                    return typeof(PropertyEnumParam);
            }
            return null;
        }

        public virtual Type ParamType
        {
            get { return GetParamType(Node); }
        }

        public virtual string DisplayFormat
        {
            get
            {
                XmlAttribute formatAttr = Node.Attributes["format"];
                if (formatAttr != null)
                    return formatAttr.Value;
                return null;
            }
        }

        /// <summary>
        /// Returns 0 when the attribute is missing or is not a number in 0..65535, for example "-1"
        /// or "70000".
        /// </summary>
        public virtual ushort Size
        {
            get
            {
                XmlAttribute sizeAttr = Node.Attributes["size"];
                if (sizeAttr != null && sizeAttr.Value != null)
                {
                    try
                    {
                        return ushort.Parse(sizeAttr.Value);
                    }
                    catch
                    {
                        return 0;
                    }
                }
                return 0;
            }
        }

        public virtual StoreType Storage
        {
            get
            {
                XmlAttribute storeAttr = Node.Attributes["store"];
                if (storeAttr != null && storeAttr.Value != null)
                {
                    // "s", "static", any unrecognised text, and a missing attribute all give
                    // Static.
                    string store = storeAttr.Value.ToLower().Trim();
                    switch (store)
                    {
                        case "l":
                        case "local":
                            return StoreType.Local;
                        case "d":
                        case "dynamic":
                            return StoreType.Dynamic;
                        case "c":
                        case "const":
                            return StoreType.Const;
                        case "s":
                        case "static":
                            break;
                    }
                    return StoreType.Static;
                }
                return StoreType.Static;
            }
        }

        public virtual string ConstantUnit
        {
            get
            {
                // The constantunit spelling is tried before constant-unit; the result is null when
                // neither is present.
                XmlAttribute constantUnitAttr = Node.Attributes["constantunit"];
                if (constantUnitAttr != null)
                    return constantUnitAttr.Value.Trim();
                constantUnitAttr = Node.Attributes["constant-unit"];
                if (constantUnitAttr != null)
                    return constantUnitAttr.Value.Trim();
                return null;
            }
        }

        public virtual int Resolution
        {
            get
            {
                XmlAttribute resolutionAttr = Node.Attributes["resolution"];
                if (resolutionAttr != null)
                {
                    // Convert.ToInt32 throws on text that is not an integer. When called from
                    // Parse, that exception is caught and the whole parameter yields null.
                    return Convert.ToInt32(resolutionAttr.Value);
                }
                return -1;
            }
        }

        /// <summary>
        /// Returns null when the node has no known type, when the type lacks the public (string,
        /// string, ushort, StoreType) constructor, or when any step throws, such as on an
        /// unparsable upper or lower bound.
        /// </summary>
        public virtual Param Parse()
        {
            if (Node == null)
                return null;

            Type paramtype = ParamType;
            if (paramtype == null)
                return null;

            Type[] argtypes = new Type[] 
            {
                typeof(string), 
                typeof(string), 
                typeof(UInt16), 
                typeof(StoreType)
            };

            try
            {
                // Only public instance constructors with exactly these parameter types qualify;
                // Size arrives as ushort, which matches UInt16.
                System.Reflection.ConstructorInfo info = paramtype.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, argtypes, null);
                if (info != null)
                {
                    Param param = info.Invoke(new object[] { Name, Label, Size, Storage }) as Param;
                    param.ConstantUnit = ConstantUnit;
                    param.Resolution = Resolution;
                    string val = Value;
                    // The value text is turned into bytes by the parameter's own ToBigEndianBytes
                    // and read back with SetValue at offset 0, so the text is parsed by the same
                    // rules used for the wire format. If ToBigEndianBytes yields null, SetValue
                    // receives null, and the enum and 24-bit types then leave their value
                    // unchanged.
                    if (!string.IsNullOrEmpty(val))
                        param.SetValue(param.ToBigEndianBytes(val), 0);
                    // Single.Parse uses the current culture, so the decimal separator in the upper
                    // and lower attributes must match it. A failure throws, and Parse returns
                    // null.
                    if (!string.IsNullOrEmpty(Upper))
                        param.Upper = (float)Single.Parse(Upper);
                    if (!string.IsNullOrEmpty(Lower))
                        param.Lower = (float)Single.Parse(Lower);
                    param.Tag = Tag;
                    return param;
                }
            }
            catch { }
            return null;
        }
    }
}
