using System.Drawing;

namespace DRADETO.Resources.Themes
{
    /// <summary>
    /// The colours and fonts of one display theme ("Light" or "Dark") that the screens read
    /// through ThemesManager.Theme.
    /// </summary>
    public class ThemeResource
    {
        /// <summary>
        /// Theme name, as saved in the system settings ("Light", "Dark").
        /// </summary>
        public string Name { get; private set; }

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
        public Font PVUnitBigFont { get; private set; }
        public Font PVMediumFont { get; private set; }
        public Font PVUnitMediumFont { get; private set; }
        public Font PVSmallFont { get; private set; }
        public Font PVVerySmallFont { get; private set; }

        private ThemeResource(string name)
        {
            Name = name;
            PVBigFont = new Font(FontFamily.GenericSansSerif, 48f, FontStyle.Bold);
            PVUnitBigFont = new Font(FontFamily.GenericSansSerif, 24f, FontStyle.Bold);
            PVMediumFont = new Font(FontFamily.GenericSansSerif, 32f, FontStyle.Bold);
            PVUnitMediumFont = new Font(FontFamily.GenericSansSerif, 18f, FontStyle.Bold);
            PVSmallFont = new Font(FontFamily.GenericSansSerif, 22f, FontStyle.Bold);
            PVVerySmallFont = new Font(FontFamily.GenericSansSerif, 16f, FontStyle.Bold);
        }

        /// <summary>
        /// The dark theme ("Normal"), the default: light text on a dark background.
        /// </summary>
        internal static ThemeResource CreateDark()
        {
            ThemeResource t = new ThemeResource("Dark");
            t.BackColor = Color.FromArgb(30, 30, 30);
            t.TitleBackClr = Color.FromArgb(45, 45, 48);
            t.LineClr = Color.FromArgb(80, 80, 80);
            t.HighlightTextClr = Color.White;
            t.InfoTextClr = Color.FromArgb(170, 170, 170);
            t.StabledTextClr = Color.FromArgb(0, 200, 80);
            t.AlarmTextClr = Color.FromArgb(255, 170, 0);
            t.ErrorTextClr = Color.FromArgb(230, 40, 40);
            t.DisabledTextClr = Color.FromArgb(100, 100, 100);
            t.LableTitleBackColor = Color.FromArgb(55, 55, 60);
            t.LableTitleForeColor = Color.White;
            t.LabelBackClr = Color.FromArgb(40, 40, 40);
            t.LabelForeClr = Color.White;
            t.LabelBoderClr = Color.FromArgb(90, 90, 90);
            t.NumericLabelForeClr = Color.White;
            t.ListDarkBackClr = Color.FromArgb(38, 38, 38);
            t.ListItemActivedBackClr = Color.FromArgb(0, 110, 190);
            t.MenuItemActivedBackClr = Color.FromArgb(0, 110, 190);
            t.TableForeClr = Color.White;
            t.TableCellDafaultBackClr = Color.FromArgb(40, 40, 40);
            t.TableCellDafaultForeClr = Color.White;
            t.TableCellActivedBackClr = Color.FromArgb(0, 110, 190);
            t.TableCellActivedForeClr = Color.White;
            t.ButtonFocusColor = Color.FromArgb(0, 140, 230);
            t.ButtonActivedBackColor = Color.FromArgb(0, 110, 190);
            t.ButtonActivedForeColor = Color.White;
            t.KeyPadBackColor = Color.FromArgb(50, 50, 50);
            t.SwitchChartOpenedClr = Color.FromArgb(0, 200, 80);
            t.SwitchChartClosedClr = Color.FromArgb(230, 40, 40);
            return t;
        }

        /// <summary>
        /// The light theme ("Highlight"): dark text on a light background.
        /// </summary>
        internal static ThemeResource CreateLight()
        {
            ThemeResource t = new ThemeResource("Light");
            t.BackColor = Color.FromArgb(240, 240, 240);
            t.TitleBackClr = Color.FromArgb(220, 220, 225);
            t.LineClr = Color.FromArgb(190, 190, 190);
            t.HighlightTextClr = Color.Black;
            t.InfoTextClr = Color.FromArgb(90, 90, 90);
            t.StabledTextClr = Color.FromArgb(0, 140, 60);
            t.AlarmTextClr = Color.FromArgb(210, 120, 0);
            t.ErrorTextClr = Color.FromArgb(200, 20, 20);
            t.DisabledTextClr = Color.FromArgb(160, 160, 160);
            t.LableTitleBackColor = Color.FromArgb(210, 210, 215);
            t.LableTitleForeColor = Color.Black;
            t.LabelBackClr = Color.White;
            t.LabelForeClr = Color.Black;
            t.LabelBoderClr = Color.FromArgb(170, 170, 170);
            t.NumericLabelForeClr = Color.Black;
            t.ListDarkBackClr = Color.FromArgb(228, 228, 228);
            t.ListItemActivedBackClr = Color.FromArgb(0, 120, 215);
            t.MenuItemActivedBackClr = Color.FromArgb(0, 120, 215);
            t.TableForeClr = Color.Black;
            t.TableCellDafaultBackClr = Color.White;
            t.TableCellDafaultForeClr = Color.Black;
            t.TableCellActivedBackClr = Color.FromArgb(0, 120, 215);
            t.TableCellActivedForeClr = Color.White;
            t.ButtonFocusColor = Color.FromArgb(0, 120, 215);
            t.ButtonActivedBackColor = Color.FromArgb(0, 120, 215);
            t.ButtonActivedForeColor = Color.White;
            t.KeyPadBackColor = Color.FromArgb(225, 225, 225);
            t.SwitchChartOpenedClr = Color.FromArgb(0, 150, 60);
            t.SwitchChartClosedClr = Color.FromArgb(200, 20, 20);
            return t;
        }
    }
}
