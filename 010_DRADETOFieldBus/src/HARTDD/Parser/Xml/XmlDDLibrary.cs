using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using DRADETO.FieldBus.HARTDD.Parser.Common;
using DRADETO.UI.HART;

namespace DRADETO.FieldBus.HARTDD.Parser.Xml
{
    /// <summary>
    /// The XML device descriptions in the DD folder beside the program, one file per device:
    /// MMMM_TTTT_RR.xml (manufacturer, device type, revision in hex) or MMMM_TTTT.xml for all
    /// revisions. A file holds PARAMS (PARAM elements), RELATIONS (UNITRELATION and
    /// REFRESHRELATION elements), COMMANDS (COMMAND elements) and MENUS (one root MENU of nested
    /// MENU and VARIABLE elements).
    /// </summary>
    internal static class XmlDDLibrary
    {
        public static string Folder
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DD"); }
        }

        /// <summary>
        /// The description file of a device, or null when the library has none.
        /// </summary>
        public static string FindFile(ushort manufacturer, ushort deviceType, byte revision)
        {
            string name = manufacturer.ToString("X4") + "_" + deviceType.ToString("X4");
            string file = Path.Combine(Folder, name + "_" + revision.ToString("X2") + ".xml");
            if (File.Exists(file))
                return file;
            file = Path.Combine(Folder, name + ".xml");
            return File.Exists(file) ? file : null;
        }

        /// <summary>
        /// Reads the parameters and commands of a description file; each parameter gets the first
        /// command that reads it and the first that writes it. Returns the root of the menu tree,
        /// or null when the file has none.
        /// </summary>
        public static HartMenu Load(string file, List<Param> paramList, List<HARTCommand> commands)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);

            foreach (XmlNode node in doc.SelectNodes("/DD/PARAMS/PARAM"))
            {
                XmlParam xmlParam = XmlParam.GetXmlParam(node);
                Param param = xmlParam != null ? xmlParam.Parse() : null;
                if (param != null)
                    paramList.Add(param);
            }

            // A unit relation ("UNIT:A,B") gives the unit parameter those given in its unit.
            foreach (XmlNode node in doc.SelectNodes("/DD/RELATIONS/UNITRELATION"))
            {
                XmlUnitRelation relation = new XmlUnitRelation(node);
                Param unit = relation.ParserUnitParam(paramList);
                List<Param> related = relation.ParseRelatedParams(paramList);
                if (unit != null && related != null)
                    unit.UnitRelatedParams = related;
            }
            // A refresh relation ("A,B:C,D") gives A and B those to read again after they are set.
            foreach (XmlNode node in doc.SelectNodes("/DD/RELATIONS/REFRESHRELATION"))
            {
                XmlRefreshRelation relation = new XmlRefreshRelation(node);
                List<Param> relations = relation.ParserRelationParams(paramList);
                List<Param> related = relation.ParseRelatedParams(paramList);
                if (relations == null || related == null)
                    continue;
                foreach (Param param in relations)
                    param.RefreshRelatedParams = related;
            }

            XmlNode commandsNode = doc.SelectSingleNode("/DD/COMMANDS");
            if (commandsNode != null)
            {
                List<HARTCommand> parsed = XmlCommands.ParseAndLink(new XmlCommands(commandsNode), paramList);
                if (parsed != null)
                    commands.AddRange(parsed);
            }

            XmlNode menuNode = doc.SelectSingleNode("/DD/MENUS/MENU");
            return menuNode != null ? ParseMenu(menuNode, paramList) : null;
        }

        /// <summary>
        /// A MENU element with its MENU and VARIABLE children; a VARIABLE carries the parameter it
        /// names (param attribute) as Tag and, without a label of its own, the parameter's label.
        /// </summary>
        private static HartMenu ParseMenu(XmlNode node, List<Param> paramList)
        {
            string name = node.Attributes["name"].Value;
            XmlAttribute label = node.Attributes["label"];
            HartMenu menu = new HartMenu(name, label != null ? label.Value : name, MenuType.ditMenu);
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "MENU")
                {
                    menu.ChildMenuList.Add(ParseMenu(child, paramList));
                }
                else if (child.Name == "VARIABLE")
                {
                    Param param = Param.Find(paramList, child.Attributes["param"].Value);
                    if (param == null)
                        continue;
                    XmlAttribute childLabel = child.Attributes["label"];
                    HartMenu item = new HartMenu(param.Name, childLabel != null ? childLabel.Value : param.Label, MenuType.ditVariable);
                    item.Tag = param;
                    menu.ChildMenuList.Add(item);
                }
            }
            return menu;
        }
    }
}
