/*
 * Fixes the light theme's colours under the same field names as the dark theme and as
 * ThemeResource's Color properties, so a colour added to one must be added to all three under the
 * same name. All values are opaque RGB colours. They are mostly greys for backgrounds, borders and
 * muted text, with black text on white or near-white surfaces.
 */
using System.Drawing;

namespace DRADETO.Resources.Themes.Light
{
    /// <summary>
    /// The light theme ("Highlight"): dark text on a light background. ThemeResourceManager.Load
    /// reads these colours by their names into the theme in use.
    /// </summary>
    public static class Theme
    {
        public static readonly Color BackColor = Color.FromArgb(240, 240, 240);
        public static readonly Color TitleBackClr = Color.FromArgb(220, 220, 225);
        public static readonly Color LineClr = Color.FromArgb(190, 190, 190);
        public static readonly Color HighlightTextClr = Color.Black;
        public static readonly Color InfoTextClr = Color.FromArgb(90, 90, 90);
        public static readonly Color StabledTextClr = Color.FromArgb(0, 140, 60);
        public static readonly Color AlarmTextClr = Color.FromArgb(210, 120, 0);
        public static readonly Color ErrorTextClr = Color.FromArgb(200, 20, 20);
        public static readonly Color DisabledTextClr = Color.FromArgb(160, 160, 160);
        public static readonly Color LableTitleBackColor = Color.FromArgb(210, 210, 215);
        public static readonly Color LableTitleForeColor = Color.Black;
        public static readonly Color LabelBackClr = Color.White;
        public static readonly Color LabelForeClr = Color.Black;
        public static readonly Color LabelBoderClr = Color.FromArgb(170, 170, 170);
        public static readonly Color NumericLabelForeClr = Color.Black;
        public static readonly Color ListDarkBackClr = Color.FromArgb(228, 228, 228);
        /// <summary>
        /// One blue, (0, 120, 215), serves for the active list, menu and table item, the active
        /// button and the button focus. In the dark theme, focus has its own shade.
        /// </summary>
        public static readonly Color ListItemActivedBackClr = Color.FromArgb(0, 120, 215);
        public static readonly Color MenuItemActivedBackClr = Color.FromArgb(0, 120, 215);
        public static readonly Color TableForeClr = Color.Black;
        public static readonly Color TableCellDafaultBackClr = Color.White;
        public static readonly Color TableCellDafaultForeClr = Color.Black;
        public static readonly Color TableCellActivedBackClr = Color.FromArgb(0, 120, 215);
        public static readonly Color TableCellActivedForeClr = Color.White;
        public static readonly Color ButtonFocusColor = Color.FromArgb(0, 120, 215);
        public static readonly Color ButtonActivedBackColor = Color.FromArgb(0, 120, 215);
        public static readonly Color ButtonActivedForeColor = Color.White;
        public static readonly Color KeyPadBackColor = Color.FromArgb(225, 225, 225);
        /// <summary>
        /// Opened (0, 150, 60) is slightly greener than StabledTextClr (0, 140, 60), while closed
        /// is exactly ErrorTextClr's red. In the dark theme, both match their status colour.
        /// </summary>
        public static readonly Color SwitchChartOpenedClr = Color.FromArgb(0, 150, 60);
        public static readonly Color SwitchChartClosedClr = Color.FromArgb(200, 20, 20);
    }
}
