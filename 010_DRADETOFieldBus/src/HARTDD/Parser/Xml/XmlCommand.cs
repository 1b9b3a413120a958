using System;
using System.Collections.Generic;
using System.Xml;
using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HARTDD.Parser.Common;

namespace DRADETO.FieldBus.HARTDD.Parser.Xml
{
    /// <summary>
    /// A COMMAND element: number, name, operation (read or write), the ITEM (param name)
    /// children of REQUEST and REPLY in wire order, and RESPONSECODE children.
    /// </summary>
    internal class XmlCommand : XmlDDNode
    {
        public XmlCommand(XmlNode node)
            : base(node)
        {
        }

        private string Attribute(string name)
        {
            XmlAttribute attr = Node.Attributes[name];
            return attr != null && attr.Value != null ? attr.Value.Trim() : string.Empty;
        }

        /// <summary>
        /// Builds the command with its items linked to the parameters of the list; items naming
        /// no parameter of the list are left out.
        /// </summary>
        public HARTCommand Parse(List<Param> paramList)
        {
            ushort number;
            UInt16.TryParse(Attribute("number"), out number);
            OperationTypes operation = Attribute("operation").Equals("write", StringComparison.OrdinalIgnoreCase)
                ? OperationTypes.Write : OperationTypes.Read;

            List<ResponseCode> codes = new List<ResponseCode>();
            foreach (XmlNode node in Node.SelectNodes("./RESPONSECODE"))
            {
                ResponseCode code = new XmlResponseCode(node).Parse();
                if (code != null)
                    codes.Add(code);
            }

            return new HARTCommand(Attribute("name"), number, operation, LogicTypes.Command,
                Items("./REQUEST/ITEM", paramList), Items("./REPLY/ITEM", paramList), codes);
        }

        private List<DataItem> Items(string path, List<Param> paramList)
        {
            List<DataItem> items = new List<DataItem>();
            foreach (XmlNode node in Node.SelectNodes(path))
            {
                XmlAttribute name = node.Attributes["param"];
                Param param = name != null ? Param.Find(paramList, name.Value.Trim()) : null;
                if (param != null)
                    items.Add(new DataItem(param));
            }
            return items;
        }
    }
}
