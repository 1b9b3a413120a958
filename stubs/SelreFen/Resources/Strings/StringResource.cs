// Replacement of the maker's framework SelreFen.Resources.Strings: StringResource, one language
// file with its names and its texts by key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace SelreFen.Resources.Strings
{
    /// <summary>
    /// One language: its names and its texts by key, read from a language file
    /// (&lt;StringResource LangName= NativeName= EnglishName= IsSystematic=&gt; with
    /// &lt;String Key="..."&gt;text&lt;/String&gt; elements).
    /// </summary>
    public class StringResource
    {
        /// <summary>
        /// No language.
        /// </summary>
        public static readonly StringResource Empty = new StringResource();

        private readonly Dictionary<string, string> strings = new Dictionary<string, string>(StringComparer.Ordinal);

        private StringResource()
        {
            this.LangName = string.Empty;
            this.NativeName = string.Empty;
            this.EnglishName = string.Empty;
            this.LangFilePath = string.Empty;
        }

        /// <summary>
        /// The language's name (e.g. "en", "zh-CN").
        /// </summary>
        public string LangName { get; private set; }

        /// <summary>
        /// The language's name in itself.
        /// </summary>
        public string NativeName { get; private set; }

        /// <summary>
        /// The language's name in English.
        /// </summary>
        public string EnglishName { get; private set; }

        /// <summary>
        /// True for a language shipped with the program, false for an installed package.
        /// </summary>
        public bool IsSystematic { get; private set; }

        /// <summary>
        /// The language file.
        /// </summary>
        public string LangFilePath { get; private set; }

        /// <summary>
        /// True when the resource is null or no language.
        /// </summary>
        public static bool IsNullOrEmpty(StringResource resource)
        {
            return resource == null || string.IsNullOrEmpty(resource.LangName);
        }

        /// <summary>
        /// The text of the key, or null when the language has none.
        /// </summary>
        public string GetString(string key)
        {
            string text;
            return key != null && strings.TryGetValue(key, out text) ? text : null;
        }

        /// <summary>
        /// Reads a language file; with infoOnly only its names, not its texts.
        /// </summary>
        public static StringResource Load(string filePath, bool infoOnly)
        {
            StringResource res = new StringResource();
            res.LangFilePath = filePath;
            using (XmlReader reader = XmlReader.Create(filePath, new XmlReaderSettings { IgnoreComments = true }))
            {
                reader.MoveToContent();
                res.LangName = reader.GetAttribute("LangName") ?? Path.GetFileNameWithoutExtension(filePath);
                res.NativeName = reader.GetAttribute("NativeName") ?? res.LangName;
                res.EnglishName = reader.GetAttribute("EnglishName") ?? res.LangName;
                res.IsSystematic = string.Equals(reader.GetAttribute("IsSystematic"), "true", StringComparison.OrdinalIgnoreCase);
                if (infoOnly)
                    return res;
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element && reader.Name == "String")
                    {
                        string key = reader.GetAttribute("Key");
                        string text = reader.IsEmptyElement ? string.Empty : reader.ReadElementContentAsString();
                        if (key != null)
                            res.strings[key] = text;
                    }
                }
            }
            return res;
        }
    }
}
