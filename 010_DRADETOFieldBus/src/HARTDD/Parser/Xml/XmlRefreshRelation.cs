/*
 * Wraps an XML element whose params attribute lists two groups of parameter names separated by a
 * colon, and resolves each group against a list of Param objects. For "P1,P2:P3", the names before
 * the colon are {P1, P2} and those after it are {P3}. Each name is looked up with Param.Find, and
 * names that find nothing are dropped.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using DRADETO.FieldBus.HARTDD.Parser.Common;

namespace DRADETO.FieldBus.HARTDD.Parser.Xml
{
    internal class XmlRefreshRelation : XmlDDNode
    {
        public XmlRefreshRelation(XmlNode node)
            :base(node)
        {

        }

        public virtual string Name
        {
            get
            {
                XmlAttribute attr = Node.Attributes["name"];
                if (attr != null && attr.Value != null)
                    return attr.Value;
                return string.Empty;
            }
        }

        public string[] RelationNames
        {
            get
            {
                int idx=0;
                // Expects a params attribute on the node. The text is trimmed as a whole, but the
                // split names are not, so "P1, P2" yields " P2". Without a colon the result is
                // null.
                string paramsValue = Node.Attributes["params"].Value.Trim();
                idx=paramsValue.IndexOf(':');
                if (idx >=0)
                {
                    string names = paramsValue.Substring(0, idx);
                    return names.Split(new char[] { ',' });
                }
                return null;
            }
        }

        public string[] RelatedNames
        {
            get
            {
                int idx = 0;
                string paramsValue = Node.Attributes["params"].Value.Trim();
                idx = paramsValue.IndexOf(':');
                if (idx >= 0)
                {
                    // Takes everything after the first colon, so "P1:" gives a single empty name.
                    string names = paramsValue.Substring(idx+1);
                    return names.Split(new char[] { ',' });
                }
                return null;
            }
        }

        public List<Param> ParserRelationParams(List<Param> paramList)
        {
            if (Node == null)
                return null;

            string[] names = RelationNames;
            if (names == null)
                return null;

            // Capacity is the name count, but the result holds only the names that Param.Find
            // resolved, in the order they were listed, and may be empty.
            List<Param> founds = new List<Param>(names.Length);
            foreach (string name in names)
            {
                Param param = Param.Find(paramList, name);
                if (param != null)
                    founds.Add(param);
            }
            return founds;
        }

        public List<Param> ParseRelatedParams(List<Param> paramList)
        {
            if (Node == null)
                return null;

            // Null when the node is null or when params has no colon.
            string[] names = RelatedNames;
            if (names == null)
                return null;


            List<Param> founds = new List<Param>(names.Length);
            foreach (string name in names)
            {
                Param param = Param.Find(paramList, name);
                if (param != null)
                    founds.Add(param);
            }
            return founds;
        }
    }

}
