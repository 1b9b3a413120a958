/*
 * Fixes the dark theme's colours as static read-only fields, one for each Color property of
 * ThemeResource and under the same name. Color is a struct, so it cannot be const; static readonly
 * keeps one shared value per field for the life of the program. Every FromArgb call here passes
 * red, green and blue and leaves alpha at 255, so all these colours are opaque.
 */
using System.Drawing;

namespace DRADETO.Resources.Themes.Dark
{
    /// <summary>
    /// The dark theme ("Normal"), the default: light text on a dark background. ThemeResourceManager.Load
    /// reads these colours by their names into the theme in use.
    /// </summary>
    public static class Theme
    {
        public static readonly Color BackColor = Color.FromArgb(30, 30, 30);
        public static readonly Color TitleBackClr = Color.FromArgb(45, 45, 48);
        public static readonly Color LineClr = Color.FromArgb(80, 80, 80);
        public static readonly Color HighlightTextClr = Color.White;
        public static readonly Color InfoTextClr = Color.FromArgb(170, 170, 170);
        public static readonly Color StabledTextClr = Color.FromArgb(0, 200, 80);
        public static readonly Color AlarmTextClr = Color.FromArgb(255, 170, 0);
        public static readonly Color ErrorTextClr = Color.FromArgb(230, 40, 40);
        public static readonly Color DisabledTextClr = Color.FromArgb(100, 100, 100);
        public static readonly Color LableTitleBackColor = Color.FromArgb(55, 55, 60);
        public static readonly Color LableTitleForeColor = Color.White;
        public static readonly Color LabelBackClr = Color.FromArgb(40, 40, 40);
        public static readonly Color LabelForeClr = Color.White;
        public static readonly Color LabelBoderClr = Color.FromArgb(90, 90, 90);
        public static readonly Color NumericLabelForeClr = Color.White;
        public static readonly Color ListDarkBackClr = Color.FromArgb(38, 38, 38);
        /// <summary>
        /// The same blue (0, 110, 190) marks the active item in lists, menus and table cells and
        /// the active button. A change meant for all of them must touch each of these four fields.
        /// </summary>
        public static readonly Color ListItemActivedBackClr = Color.FromArgb(0, 110, 190);
        public static readonly Color MenuItemActivedBackClr = Color.FromArgb(0, 110, 190);
        public static readonly Color TableForeClr = Color.White;
        public static readonly Color TableCellDafaultBackClr = Color.FromArgb(40, 40, 40);
        public static readonly Color TableCellDafaultForeClr = Color.White;
        public static readonly Color TableCellActivedBackClr = Color.FromArgb(0, 110, 190);
        public static readonly Color TableCellActivedForeClr = Color.White;
        /// <summary>
        /// The focus colour (0, 140, 230) is a lighter blue than the active one, so a focused
        /// button differs from an active one.
        /// </summary>
        public static readonly Color ButtonFocusColor = Color.FromArgb(0, 140, 230);
        public static readonly Color ButtonActivedBackColor = Color.FromArgb(0, 110, 190);
        public static readonly Color ButtonActivedForeColor = Color.White;
        public static readonly Color KeyPadBackColor = Color.FromArgb(50, 50, 50);
        /// <summary>
        /// The switch chart reuses the status colours: opened is the same green as StabledTextClr,
        /// and closed is the same red as ErrorTextClr.
        /// </summary>
        public static readonly Color SwitchChartOpenedClr = Color.FromArgb(0, 200, 80);
        public static readonly Color SwitchChartClosedClr = Color.FromArgb(230, 40, 40);
    }
}
