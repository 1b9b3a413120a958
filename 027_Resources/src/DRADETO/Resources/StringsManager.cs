/*
 * Wraps a single shared string resource manager in static methods, so callers can look up
 * localized strings, switch or query the active language, and load language info without holding
 * an instance. The manager is built on first use of the class from a "lang" folder next to the
 * executing assembly.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;
using SelreFen.Resources.Strings;

namespace DRADETO.Resources
{
    public class StringsManager
    {
        public static readonly string LangRootPath =
            string.Format("{0}\\lang", Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase));
        /// <summary>
        /// Must stay below LangRootPath because static field initializers run in textual order, and
        /// swapping them would pass null here.
        /// </summary>
        private static readonly StringResourceManager StrResMgr = 
            new StringResourceManager(LangRootPath);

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
            // Returns an empty string rather than null when no language has been loaded.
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
                // The comparison ignores case, so "zh-cn" also counts, and the result is false
                // when no language is loaded.
                return StrResMgr.CurrentStringResource != null ?
                    string.Equals("zh-CN", StrResMgr.CurrentStringResource.LangName, StringComparison.OrdinalIgnoreCase) : false;
            }
        }
       
    }
}
