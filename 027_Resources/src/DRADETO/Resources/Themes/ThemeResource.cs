/*
 * Holds one named display theme: a set of colours that other code can only read, plus six bold
 * sans-serif fonts for process values and their units that every instance builds in its
 * constructor. The constructor is internal, so only code in the same assembly can create an
 * instance. Each instance owns its own Font objects.
 */
using System.Drawing;

namespace DRADETO.Resources.Themes
{
    /// <summary>
    /// The colours and fonts of one display theme ("Light" or "Dark") that the screens read
    /// through ThemesManager.Theme; the colours come from the theme's assembly.
    /// </summary>
    public class ThemeResource
    {
        /// <summary>
        /// Theme name, as saved in the system settings ("Light", "Dark").
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Each name here matches a field of the Dark and Light Theme classes one to one. The
        /// setters are private, so screens can read a colour but never change it.
        /// </summary>
        public Color BackColor { get; private set; }
        public Color TitleBackClr { get; private set; }
        public Color LineClr { get; private set; }
        public Color HighlightTextClr { get; private set; }
        public Color InfoTextClr { get; private set; }
        public Color StabledTextClr { get; private set; }
        public Color AlarmTextClr { get; private set; }
        public Color ErrorTextClr { get; private set; }
        public Color DisabledTextClr { get; private set; }
        public Color LableTitleBackColor { get; private set; }
        public Color LableTitleForeColor { get; private set; }
        public Color LabelBackClr { get; private set; }
        public Color LabelForeClr { get; private set; }
        public Color LabelBoderClr { get; private set; }
        public Color NumericLabelForeClr { get; private set; }
        public Color ListDarkBackClr { get; private set; }
        public Color ListItemActivedBackClr { get; private set; }
        public Color MenuItemActivedBackClr { get; private set; }
        public Color TableForeClr { get; private set; }
        public Color TableCellDafaultBackClr { get; private set; }
        public Color TableCellDafaultForeClr { get; private set; }
        public Color TableCellActivedBackClr { get; private set; }
        public Color TableCellActivedForeClr { get; private set; }
        public Color ButtonFocusColor { get; private set; }
        public Color ButtonActivedBackColor { get; private set; }
        public Color ButtonActivedForeColor { get; private set; }
        public Color KeyPadBackColor { get; private set; }
        public Color SwitchChartOpenedClr { get; private set; }
        public Color SwitchChartClosedClr { get; private set; }

        /// <summary>
        /// Fonts of the process values (PV) and their units, from big to very small.
        /// </summary>
        public Font PVBigFont { get; private set; }
        /// <summary>
        /// Each of the two larger value fonts has a smaller unit font beside it: 48 pt with 24 pt,
        /// and 32 pt with 18 pt. The small sizes, 22 and 16 pt, have no unit font of their own.
        /// </summary>
        public Font PVUnitBigFont { get; private set; }
        public Font PVMediumFont { get; private set; }
        public Font PVUnitMediumFont { get; private set; }
        public Font PVSmallFont { get; private set; }
        public Font PVVerySmallFont { get; private set; }

        internal ThemeResource(string name)
        {
            // Name is the only value the caller passes in; the fonts below are fixed and the same
            // for every theme.
            Name = name;
            // The float size is in points, the Font constructor's default unit. GenericSansSerif
            // takes the system's sans-serif family, so the exact face depends on the machine.
            PVBigFont = new Font(FontFamily.GenericSansSerif, 48f, FontStyle.Bold);
            PVUnitBigFont = new Font(FontFamily.GenericSansSerif, 24f, FontStyle.Bold);
            PVMediumFont = new Font(FontFamily.GenericSansSerif, 32f, FontStyle.Bold);
            PVUnitMediumFont = new Font(FontFamily.GenericSansSerif, 18f, FontStyle.Bold);
            PVSmallFont = new Font(FontFamily.GenericSansSerif, 22f, FontStyle.Bold);
            PVVerySmallFont = new Font(FontFamily.GenericSansSerif, 16f, FontStyle.Bold);
        }
    }
}
