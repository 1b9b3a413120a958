/*
 * Turns each COMMAND child of a commands node into a HARTCommand and links params back to the
 * commands that carry them. A read command becomes the ReadCommand of the params in its reply
 * items. A write command becomes the WriteCommand of the params in its request items. Commands are
 * returned in document order.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using DRADETO.FieldBus.HARTDD.Parser.Common;

namespace DRADETO.FieldBus.HARTDD.Parser.Xml
{
	/// <summary>
	/// A collection of Commands.
	/// </summary>
	internal class XmlCommands : XmlDDNode
	{
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="node"></param>
        public XmlCommands(XmlNode node) : base(node)
        {
        }

        /// <summary>
        /// Parse commands and link the attach params
        /// </summary>
        /// <param name="xmlCommands"></param>
        /// <param name="paramList"></param>
        /// <returns></returns>
        public static List<HARTCommand> ParseAndLink(XmlCommands xmlCommands, List<Param> paramList)
        {
            // Returns null, not an empty list, when there is no node to parse or no params to link
            // against.
            if (xmlCommands == null || xmlCommands.Node == null || paramList == null || paramList.Count == 0)
                return null;

            XmlNodeList nodeList = xmlCommands.Node.SelectNodes("./COMMAND");

            if (nodeList == null || nodeList.Count == 0)
                return null;

            List<HARTCommand> commands = new List<HARTCommand>(nodeList.Count);

            foreach (XmlNode node in nodeList)
            {
                XmlCommand xmlCmd = new XmlCommand(node);

                HARTCommand cmd = xmlCmd.Parse(paramList);

                commands.Add(cmd);

                if (cmd.Operation == OperationTypes.Read && cmd.Reply != null)
                {
                    foreach (DataItem item in cmd.Reply)
                    {
                        if (item != null && item.DataParam != null)
                        {
                            // Only the first read command in document order that mentions a param
                            // becomes its ReadCommand; later commands leave that link as it is.
                            if (item.DataParam.ReadCommand == null)
                                item.DataParam.ReadCommand = cmd;
                        }
                    }
                }
                else if(cmd.Operation == OperationTypes.Write && cmd.Request != null)
                {
                    foreach (DataItem item in cmd.Request)
                    {
                        if (item != null && item.DataParam != null)
                        {
                            // Writes follow the same first-wins rule. A command that is neither
                            // Read nor Write, or that lacks the matching item list, links nothing
                            // but is still returned.
                            if (item.DataParam.WriteCommand == null)
                                item.DataParam.WriteCommand = cmd;
                        }
                    }
                }
            }

            return commands;
        }
    }
}
