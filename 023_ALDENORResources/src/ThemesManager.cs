/*
 * Exposes the current theme as a static property that reads ThemeResourceManager.Theme on every
 * access.
 */
namespace DRADETO.Resources
{
    public class ThemesManager
    {
        public static Themes.ThemeResource Theme 
        { get { return Themes.ThemeResourceManager.Theme; } }
    }
}
