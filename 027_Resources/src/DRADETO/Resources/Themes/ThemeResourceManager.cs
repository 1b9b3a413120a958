using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;

namespace DRADETO.Resources.Themes
{
    /// <summary>
    /// Holds the theme in use. Each theme is an assembly DRADETO.Resources.Themes.&lt;name&gt;.dll
    /// beside the program whose class DRADETO.Resources.Themes.&lt;name&gt;.Theme holds its colours;
    /// the start loads the one saved in the system settings, and a change applies after a restart
    /// (ThemeSettingForm).
    /// </summary>
    public static class ThemeResourceManager
    {
        private const string AssemblyPrefix = "DRADETO.Resources.Themes.";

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
                    Load(null);
                }
                return theme;
            }
        }

        /// <summary>
        /// Makes the named theme the one in use; the dark theme when the name has no theme file.
        /// </summary>
        public static void Load(string themeName)
        {
            theme = Read(themeName) ?? Read("Dark");
        }

        /// <summary>
        /// The names of the themes whose files stand beside the program.
        /// </summary>
        public static string[] GetThemeNames()
        {
            return Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, AssemblyPrefix + "*.dll")
                .Select(f => Path.GetFileNameWithoutExtension(f).Substring(AssemblyPrefix.Length)).ToArray();
        }

        /// <summary>
        /// The named theme read from its assembly, or null when there is no such file.
        /// </summary>
        private static ThemeResource Read(string themeName)
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AssemblyPrefix + themeName + ".dll");
            if (string.IsNullOrEmpty(themeName) || !File.Exists(file)) return null;
            Type colours = Assembly.LoadFrom(file).GetType(AssemblyPrefix + themeName + ".Theme", true, true);
            ThemeResource t = new ThemeResource(colours.Namespace.Substring(AssemblyPrefix.Length));
            foreach (FieldInfo field in colours.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                PropertyInfo property = typeof(ThemeResource).GetProperty(field.Name);
                if (property != null) property.SetValue(t, field.GetValue(null), null);
            }
            return t;
        }

        /// <summary>
        /// A preview picture (240x280) of the named theme, new on each call (the caller disposes it):
        /// a blank placeholder in the theme's background colour.
        /// </summary>
        public static Image GetThemeAssembleInfoImage(string themeName)
        {
            ThemeResource t = Read(themeName);
            Bitmap bmp = new Bitmap(240, 280);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(t != null ? t.BackColor : Color.Gray);
            }
            return bmp;
        }
    }
}
