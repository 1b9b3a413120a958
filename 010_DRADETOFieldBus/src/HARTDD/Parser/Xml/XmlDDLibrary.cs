using System.Collections.Generic;
using System.IO;
using System.Xml;
using DRADETO.FieldBus.HARTDD.Parser.Common;

namespace DRADETO.FieldBus.HARTDD.Parser.Xml
{
    /// <summary>
    /// The XML device descriptions in the DD folder beside the program, one file per device:
    /// MMMM_TTTT_RR.xml (manufacturer, device type, revision in hex) or MMMM_TTTT.xml for all
    /// revisions. A file holds PARAMS (PARAM elements) and COMMANDS (COMMAND elements).
    /// </summary>
    internal static class XmlDDLibrary
    {
        public static string Folder
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(XmlDDLibrary).Assembly.Location), "DD"); }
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
        /// command that reads it and the first that writes it.
        /// </summary>
        public static void Load(string file, List<Param> paramList, List<HARTCommand> commands)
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

            XmlNode commandsNode = doc.SelectSingleNode("/DD/COMMANDS");
            if (commandsNode != null)
            {
                List<HARTCommand> parsed = XmlCommands.ParseAndLink(new XmlCommands(commandsNode), paramList);
                if (parsed != null)
                    commands.AddRange(parsed);
            }
        }
    }
}
