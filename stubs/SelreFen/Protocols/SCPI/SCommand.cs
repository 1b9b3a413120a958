// Replacement of the maker's framework SelreFen.Protocols.SCPI: a command pattern and its handler.
// Pattern: header nodes in long form with the short form in capitals (MEASure), optional nodes in
// [..], numeric suffixes #(1,2) (#(-1): any suffix or none), "?" for queries; then the parameters
// separated by commas, each a choice of <Numeric>, <Boolean>, <QuoteStr>, <UnquoStr> or words
// (A|B, "A"|"B"), optional groups in [..].
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// A registered command: its pattern and the handler a matching command unit goes to.
    /// </summary>
    public class SCommand
    {
        private class Node
        {
            public string Long;
            public string Short;
            public bool Optional;
            public int[] Suffixes;
        }

        private class Group
        {
            public bool Optional;
            public List<string[]> Slots = new List<string[]>();
        }

        private readonly List<Node> nodes = new List<Node>();
        private readonly List<Group> groups = new List<Group>();

        /// <summary>
        /// A command of the given pattern handled by handler (which gives false on failure, having
        /// queued its error).
        /// </summary>
        public SCommand(string pattern, Func<CommandInfo, bool> handler)
        {
            Handler = handler;
            int space = pattern.IndexOf(' ');
            string header = space < 0 ? pattern : pattern.Substring(0, space);
            IsQuery = header.EndsWith("?");
            ParseHeader(IsQuery ? header.Substring(0, header.Length - 1) : header);
            if (space >= 0) ParseParameters(pattern.Substring(space + 1).Trim());
        }

        /// <summary>The handler.</summary>
        internal Func<CommandInfo, bool> Handler { get; private set; }

        /// <summary>True for a query (header ending in ?).</summary>
        internal bool IsQuery { get; private set; }

        private void ParseHeader(string header)
        {
            StringBuilder word = new StringBuilder();
            bool optional = false;
            int[] suffixes = null;
            Action flush = () =>
            {
                if (word.Length == 0) return;
                string w = word.ToString();
                nodes.Add(new Node { Long = w, Short = ShortForm(w), Optional = optional, Suffixes = suffixes });
                word.Clear();
                suffixes = null;
            };
            for (int i = 0; i < header.Length; i++)
            {
                char c = header[i];
                if (c == '[' || c == ']' || c == ':')
                {
                    flush();
                    if (c != ':') optional = c == '[';
                }
                else if (c == '#' && i + 1 < header.Length && header[i + 1] == '(')
                {
                    int end = header.IndexOf(')', i);
                    suffixes = header.Substring(i + 2, end - i - 2).Split(',')
                        .Select(s => int.Parse(s.Trim(), CultureInfo.InvariantCulture)).ToArray();
                    i = end;
                }
                else word.Append(c);
            }
            flush();
        }

        private void ParseParameters(string text)
        {
            Group group = new Group();
            StringBuilder slot = new StringBuilder();
            Action flush = () =>
            {
                if (slot.Length > 0) group.Slots.Add(slot.ToString().Split('|'));
                slot.Clear();
            };
            foreach (char c in text)
            {
                if (c == '[' || c == ']')
                {
                    flush();
                    if (group.Slots.Count > 0) groups.Add(group);
                    group = new Group { Optional = c == '[' };
                }
                else if (c == ',') flush();
                else slot.Append(c);
            }
            flush();
            if (group.Slots.Count > 0) groups.Add(group);
        }

        /// <summary>
        /// The short form of a keyword: up to its last character that is not a small letter.
        /// </summary>
        internal static string ShortForm(string keyword)
        {
            int last = keyword.Length - 1;
            while (last > 0 && char.IsLower(keyword[last])) last--;
            return keyword.Substring(0, last + 1);
        }

        /// <summary>
        /// True when a word is the keyword in its long or short form (any case).
        /// </summary>
        internal static bool IsKeyword(string word, string keyword)
        {
            return string.Equals(word, keyword, StringComparison.OrdinalIgnoreCase)
                || string.Equals(word, ShortForm(keyword), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Matches the header nodes of a received unit; gives the suffixes, or null when it doesn't match.
        /// </summary>
        internal int[] MatchHeader(string[] tokens, bool isQuery)
        {
            if (isQuery != IsQuery) return null;
            List<int> suffixes = new List<int>();
            return MatchNodes(0, tokens, 0, suffixes) ? suffixes.ToArray() : null;
        }

        private bool MatchNodes(int n, string[] tokens, int t, List<int> suffixes)
        {
            if (n == nodes.Count) return t == tokens.Length;
            Node node = nodes[n];
            int suffix;
            if (t < tokens.Length && MatchNode(node, tokens[t], out suffix))
            {
                if (node.Suffixes != null) suffixes.Add(suffix);
                if (MatchNodes(n + 1, tokens, t + 1, suffixes)) return true;
                if (node.Suffixes != null) suffixes.RemoveAt(suffixes.Count - 1);
            }
            return node.Optional && MatchNodes(n + 1, tokens, t, suffixes);
        }

        private static bool MatchNode(Node node, string token, out int suffix)
        {
            suffix = -1;
            if (node.Suffixes == null) return IsKeyword(token, node.Long);
            int digits = token.Length;
            while (digits > 0 && char.IsDigit(token[digits - 1])) digits--;
            if (!IsKeyword(token.Substring(0, digits), node.Long)) return false;
            bool any = node.Suffixes.Contains(-1);
            if (digits == token.Length) suffix = any ? -1 : 1;
            else if (!int.TryParse(token.Substring(digits), NumberStyles.None, CultureInfo.InvariantCulture, out suffix)) return false;
            return any || node.Suffixes.Contains(suffix);
        }

        /// <summary>
        /// Matches the received parameters; gives them as the handler gets them, or null when they
        /// don't fit the pattern.
        /// </summary>
        internal ParameterInfo[] MatchParameters(string[] values, IList<UnitInfo> units)
        {
            List<ParameterInfo> result = new List<ParameterInfo>();
            return MatchGroups(0, values, 0, units, result) ? result.ToArray() : null;
        }

        /// <summary>
        /// Least and most parameters the pattern takes.
        /// </summary>
        internal void CountParameters(out int least, out int most)
        {
            least = groups.Where(g => !g.Optional).Sum(g => g.Slots.Count);
            most = groups.Sum(g => g.Slots.Count);
        }

        private bool MatchGroups(int g, string[] values, int v, IList<UnitInfo> units, List<ParameterInfo> result)
        {
            if (g == groups.Count) return v == values.Length;
            Group group = groups[g];
            int mark = result.Count;
            if (v + group.Slots.Count <= values.Length)
            {
                bool fits = true;
                for (int i = 0; fits && i < group.Slots.Count; i++)
                {
                    ParameterInfo p = MatchSlot(group.Slots[i], values[v + i], units);
                    if (p == null) fits = false;
                    else result.Add(p);
                }
                if (fits && MatchGroups(g + 1, values, v + group.Slots.Count, units, result)) return true;
                result.RemoveRange(mark, result.Count - mark);
            }
            if (!group.Optional) return false;
            // An absent optional group keeps its places as empty parameters, so the handler finds
            // each parameter at the place the pattern gives it.
            foreach (string[] slot in group.Slots) result.Add(new ParameterInfo(ParameterType.CHARACTER_PROGRAM_DATA, string.Empty));
            if (MatchGroups(g + 1, values, v, units, result)) return true;
            result.RemoveRange(mark, result.Count - mark);
            return false;
        }

        private static ParameterInfo MatchSlot(string[] choices, string value, IList<UnitInfo> units)
        {
            bool quoted = value.Length >= 2 && (value[0] == '"' || value[0] == '\'') && value[value.Length - 1] == value[0];
            double number;
            foreach (string choice in choices)
            {
                switch (choice)
                {
                    case "<Numeric>":
                        string numeric = ParseNumeric(value, units);
                        if (numeric != null) return new ParameterInfo(ParameterType.DECIMAL_NUMERIC_PROGRAM_DATA, numeric);
                        break;
                    case "<Boolean>":
                        if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                            return new ParameterInfo(ParameterType.DECIMAL_NUMERIC_PROGRAM_DATA, value);
                        if (value.Equals("ON", StringComparison.OrdinalIgnoreCase) || value.Equals("OFF", StringComparison.OrdinalIgnoreCase))
                            return new ParameterInfo(ParameterType.CHARACTER_PROGRAM_DATA, value);
                        break;
                    case "<QuoteStr>":
                        if (quoted) return new ParameterInfo(ParameterType.STRING_PROGRAM_DATA, value);
                        break;
                    case "<UnquoStr>":
                        if (!quoted && value.Length > 0) return new ParameterInfo(ParameterType.CHARACTER_PROGRAM_DATA, value);
                        break;
                    default:
                        if (choice.Length >= 2 && choice[0] == '"')
                        {
                            if (quoted && IsKeyword(value.Substring(1, value.Length - 2), choice.Substring(1, choice.Length - 2)))
                                return new ParameterInfo(ParameterType.STRING_PROGRAM_DATA, choice);
                        }
                        else if (!quoted && IsKeyword(value, choice))
                        {
                            bool isNumber = double.TryParse(choice, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
                            return new ParameterInfo(isNumber ? ParameterType.DECIMAL_NUMERIC_PROGRAM_DATA : ParameterType.CHARACTER_PROGRAM_DATA, choice);
                        }
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// The number of a numeric parameter (a number with a unit in the unit's base), or null.
        /// </summary>
        private static string ParseNumeric(string value, IList<UnitInfo> units)
        {
            double number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return value;
            foreach (UnitInfo unit in units)
            {
                if (value.Length > unit.Unit.Length && value.EndsWith(unit.Unit, StringComparison.OrdinalIgnoreCase)
                    && double.TryParse(value.Substring(0, value.Length - unit.Unit.Length).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    return (number * unit.Factor).ToString("R", CultureInfo.InvariantCulture);
                }
            }
            return null;
        }
    }
}
