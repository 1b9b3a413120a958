using System.Xml;

namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
    /// <summary>
    /// An element of an XML device description.
    /// </summary>
    public class XmlDDNode
    {
        private readonly XmlNode _Node;

        public XmlDDNode(XmlNode node)
        {
            _Node = node;
        }

        public XmlNode Node
        {
            get { return _Node; }
        }
    }
}
