using System;
using System.Collections.Generic;
using System.Xml;
using DRADETO.FieldBus.HARTDD.Parser.Common;

namespace DRADETO.FieldBus.HARTDD.Parser.Xml
{
    /// <summary>
    /// Unit relations
    /// </summary>
    internal class XmlUnitRelation : XmlDDNode
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="node"></param>
        public XmlUnitRelation(XmlNode node)
            : base(node)
        {
        }

        /// <summary>
        /// The unit relation name
        /// </summary>
        public virtual String Name
        {
            // A missing name attribute yields an empty string, never null.
            get
            {
                XmlAttribute attr = this.Node.Attributes["name"];

                if (attr != null && attr.Value != null)
                    return attr.Value;

                return string.Empty;
            }
        }

        /// <summary>
        /// The unit name
        /// Format is UNIT:RelatedParamName1,RelatedParamName2
        /// </summary>
        public String UnitName
        {
            get
            {
                int startIndex = 0;
                // Throws when the "params" attribute is absent; only a missing colon is handled.
                String paramsValue = this.Node.Attributes["params"].Value.Trim();

                //Get the unit name
                if ((startIndex = paramsValue.IndexOf(':')) >= 0)
                {
                    // "UNIT:A,B" gives "UNIT". Without a colon the result is empty.
                    return paramsValue.Substring(0, startIndex).Trim();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// An array of related Names from xml configuration
        /// Format is UNIT:RelatedParamName1,RelatedParamName2
        /// </summary>
        public String[] RelatedNames
        {
            get
            {
                int index = 0;

                String paramsValue = this.Node.Attributes["params"].Value.Trim();

                //Get related param name
                if ((index = paramsValue.IndexOf(':')) >= 0)
                {
                    // Names are not trimmed, so "UNIT:A, B" yields " B", which then has to match
                    // as written.
                    return paramsValue.Substring(index + 1).Split(new Char[] { ',' });
                }

                // Null, not an empty array, when there is no colon; callers must check.
                return null;
            }
        }

        /// <summary>
        /// Parser the related unit param over given list
        /// </summary>
        /// <param name="paramList"></param>
        /// <returns></returns>
        public Param ParserUnitParam(List<Param> paramList)
        {
            if (Node == null)
                return null;

            String unitName = this.UnitName;
            // An empty unit name is passed to Find as it stands.
            Param param = Param.Find(paramList, unitName);

            return param;
        }

        /// <summary>
        /// Parser all of related params over given list
        /// </summary>
        /// <param name="paramList"></param>
        /// <returns></returns>
        public List<Param> ParseRelatedParams(List<Param> paramList)
        {
            if (Node == null)
                return null;

            String[] names = this.RelatedNames;

            if (names == null)
                return null;

            List<Param> relatedParams = new List<Param>(names.Length);

            Param relatedParam = null;

            // Names with no match are dropped silently, so the result can be shorter than the name
            // list.
            foreach (String relatedName in names)
            {
                relatedParam = Param.Find(paramList, relatedName);

                if (relatedParam != null)
                    relatedParams.Add(relatedParam);
            }
            return relatedParams;
        }
    }
}
