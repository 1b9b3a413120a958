using DRADETO.Resources;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// Looks up the text of a localizable keyword that a control's designer code sets.
    /// </summary>
    internal static class LocalizedText
    {
        /// <summary>
        /// The text of the keyword in the current language, or the fallback when the language
        /// file has none.
        /// </summary>
        public static string Get(string keyword, string fallback)
        {
            if (string.IsNullOrEmpty(keyword)) return fallback;
            string text = StringsManager.GetString(keyword);
            return string.IsNullOrEmpty(text) || text == keyword ? fallback : text;
        }
    }
}
