// Replacement of the maker's framework SelreFen.Protocols.SCPI: a received command as its
// handler gets it (text, header suffixes, parameters).
using System;

namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// One received parameter.
    /// </summary>
    public class ParameterInfo
    {
        /// <summary>
        /// A parameter of the given kind and text.
        /// </summary>
        public ParameterInfo(ParameterType type, string value)
        {
            Type = type;
            Value = value;
        }

        /// <summary>Kind of the parameter.</summary>
        public ParameterType Type { get; private set; }

        /// <summary>
        /// Text of the parameter: as received (quotes kept), an enumeration choice as the pattern
        /// spells it, a number with a unit in the unit's base.
        /// </summary>
        public string Value { get; private set; }
    }

    /// <summary>
    /// A received command unit.
    /// </summary>
    public class CommandInfo
    {
        /// <summary>
        /// A command unit with its text and parameters.
        /// </summary>
        public CommandInfo(string command, ParameterInfo[] paramInfo)
        {
            Command = command;
            ParamInfo = paramInfo;
            Suffixes = new int[0];
        }

        /// <summary>The received text of the unit.</summary>
        public string Command { get; private set; }

        /// <summary>The parameters, in order, only those received.</summary>
        public ParameterInfo[] ParamInfo { get; internal set; }

        /// <summary>The numeric suffixes of the header nodes that take one (#(..)), in order.</summary>
        public int[] Suffixes { get; internal set; }
    }
}
