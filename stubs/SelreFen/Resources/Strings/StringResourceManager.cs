// Replacement of the maker's framework SelreFen.Resources.Strings: StringResourceManager, the
// language files of the lang folder ("<lang folder>/<language name>.xml"): loads one, switches
// the current language and looks texts up by key.
using System;
using System.IO;

namespace SelreFen.Resources.Strings
{
    /// <summary>
    /// The languages of a lang folder and the current one.
    /// </summary>
    public class StringResourceManager
    {
        private readonly object sync = new object();
        private readonly string langRootPath;

        /// <summary>
        /// Uses the lang folder at the path; a "file:" URI form (as built from an assembly's
        /// CodeBase) and backslashes are accepted.
        /// </summary>
        public StringResourceManager(string langRootPath)
        {
            this.langRootPath = LocalPath(langRootPath);
        }

        /// <summary>
        /// The current language, or null before one is set.
        /// </summary>
        public StringResource CurrentStringResource { get; private set; }

        /// <summary>
        /// The text of the key in the current language; the key itself when there is none.
        /// </summary>
        public string GetString(string name)
        {
            StringResource current = CurrentStringResource;
            string text = current != null ? current.GetString(name) : null;
            return text ?? name;
        }

        /// <summary>
        /// Loads the language file of the name and makes it the current language.
        /// </summary>
        public void SetCurrentLanguage(string langName)
        {
            StringResource res = StringResource.Load(FilePath(langName), false);
            lock (sync)
            {
                CurrentStringResource = res;
            }
        }

        /// <summary>
        /// The names of the language (not its texts); Empty when it has no file.
        /// </summary>
        public StringResource LoadStringResourceInfo(string langName)
        {
            string path = FilePath(langName);
            if (!File.Exists(path))
                return StringResource.Empty;
            return StringResource.Load(path, true);
        }

        private string FilePath(string langName)
        {
            return Path.Combine(langRootPath, langName.Trim() + ".xml");
        }

        /// <summary>
        /// A local path from a path that may carry a "file:" prefix and backslashes.
        /// </summary>
        private static string LocalPath(string path)
        {
            if (path.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                path = path.Substring(5).Replace('\\', '/').TrimStart('/');
                // "C:/..." stays a drive path; anything else is rooted at "/".
                if (!(path.Length > 1 && path[1] == ':'))
                    path = "/" + path;
            }
            if (Path.DirectorySeparatorChar != '\\')
                path = path.Replace('\\', '/');
            else
                path = path.Replace('/', '\\');
            return path;
        }
    }
}
