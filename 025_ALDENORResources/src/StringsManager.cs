/*
 * Static facade over one shared StringResourceManager rooted at the lang folder beside the
 * executing assembly; every method forwards to it, so the language chosen through
 * SetCurrentLanguage governs later lookups.
 */
using System;
using System.Text;
using System.Reflection;
using System.IO;
using SelreFen.Resources.Strings;

namespace ALDENOR.Resources
{
    public class StringsManager
    {
        /// <summary>
        /// Computed once at type initialization, before the manager below that depends on it.
        /// </summary>
        public static readonly string LangRootPath = string.Format("{0}\\lang", Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase));
        private static readonly StringResourceManager StrResMgr = new StringResourceManager(LangRootPath);

        public static string GetString(string name)
        {
            return StrResMgr.GetString(name);
        }

        public static void SetCurrentLanguage(string langName)
        {
            StrResMgr.SetCurrentLanguage(langName);
        }

        public static string GetCurrentLanguage()
        {
            // Yields an empty string rather than null when no language is loaded yet.
            return StrResMgr.CurrentStringResource != null ? StrResMgr.CurrentStringResource.LangName : string.Empty;
        }

        public static StringResource GetCurrentStringResource()
        {
            return StrResMgr.CurrentStringResource;
        }

        public static StringResource LoadStringResourceInfo(string langName)
        {
            return StrResMgr.LoadStringResourceInfo(langName);
        }

        public static bool IsSimplifiedChinese
        {
            get
            {
                // The comparison ignores case, so a LangName of zh-cn also counts; false when no
                // language is loaded.
                return StrResMgr.CurrentStringResource != null ? string.Equals("zh-CN", StrResMgr.CurrentStringResource.LangName, StringComparison.OrdinalIgnoreCase) : false;
            }
        }
    } // StringsManager
}
