using System;
using System.Drawing;

namespace DRADETO.Resources.Themes
{
    /// <summary>
    /// Holds the theme in use. The themes are built in ("Light", "Dark"); the start loads the one
    /// saved in the system settings, and a change applies after a restart (ThemeSettingForm).
    /// </summary>
    public static class ThemeResourceManager
    {
        private static ThemeResource theme;

        /// <summary>
        /// The theme in use; the dark theme until the start loads another.
        /// </summary>
        public static ThemeResource Theme
        {
            get
            {
                if (theme == null)
                {
                    theme = ThemeResource.CreateDark();
                }
                return theme;
            }
        }

        /// <summary>
        /// Makes the named theme the one in use; any name other than "Light" gives the dark theme.
        /// </summary>
        public static void Load(string themeName)
        {
            theme = "Light".Equals(themeName, StringComparison.OrdinalIgnoreCase) ? ThemeResource.CreateLight() : ThemeResource.CreateDark();
        }

        /// <summary>
        /// A preview picture (240x280) of the named theme, new on each call (the caller disposes it):
        /// a blank placeholder in the theme's background colour.
        /// </summary>
        public static Image GetThemeAssembleInfoImage(string themeName)
        {
            ThemeResource t = "Light".Equals(themeName, StringComparison.OrdinalIgnoreCase) ? ThemeResource.CreateLight() : ThemeResource.CreateDark();
            Bitmap bmp = new Bitmap(240, 280);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(t.BackColor);
            }
            return bmp;
        }
    }
}
