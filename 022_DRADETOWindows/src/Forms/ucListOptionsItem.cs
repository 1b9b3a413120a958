/*
 * Splits the row at half its width: the head text fills the left half, and the options share the
 * right half evenly. Each option cell shows its image or, failing that, its text. A release that
 * follows a press selects the option under it, and the event is raised only when the index
 * actually changes. Setting SelectedIndex from code stays silent. Head and option texts can come
 * from language keywords; the lookups use the plain texts as fallbacks and are applied again when
 * the control is created. The border is reduced to a single bottom separator line.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// A list row with a head text on the left and a row of option buttons (texts or images) on
    /// the right, one of them selected. Tapping another option selects it and raises
    /// OnOptionsSelectedChanged. The Text style shows only the selected option, read-only.
    /// </summary>
    public class ucListOptionsItem : ucBaseControl
    {
        /// <summary>
        /// Inner padding in pixels, used at the left of the head text and the right of the option
        /// area.
        /// </summary>
        private const int Margin = 8;

        private string headText;
        private string localizableHeadTextKeyword;
        private string[] localizeableOptionsTextKeywords;
        private string[] optionsTexts;
        private Image[] optionImages;
        /// <summary>
        /// Explicit count; OptionCount never reports fewer options than the texts or images
        /// supplied.
        /// </summary>
        private int optionCount;
        private int selectedIndex;
        private ListOptionsItemStyle itemStyle = ListOptionsItemStyle.Options;

        /// <summary>
        /// Raised when the user selects another option.
        /// </summary>
        public event OnOptionsSelectedChangedHandler OnOptionsSelectedChanged;

        public ucListOptionsItem()
        {
            // The border colour is read from the theme once, at construction.
            BorderColor = ThemesManager.Theme.LineClr;
        }

        [DefaultValue(null)]
        public string HeadText
        {
            get { return headText; }
            set { headText = value; Invalidate(); }
        }

        [DefaultValue(null)]
        public string LocalizableHeadTextKeyword
        {
            get { return localizableHeadTextKeyword; }
            set
            {
                localizableHeadTextKeyword = value;
                // The current head text is passed as the fallback for the lookup.
                if (!string.IsNullOrEmpty(value)) HeadText = LocalizedText.Get(value, headText);
            }
        }

        /// <summary>
        /// Keywords of the option texts in the language file; setting them shows those texts.
        /// </summary>
        [DefaultValue(null)]
        public string[] LocalizeableOptionsTextKeywords
        {
            get { return localizeableOptionsTextKeywords; }
            set
            {
                localizeableOptionsTextKeywords = value;
                // Null or empty keywords leave the current texts unchanged.
                if (value == null || value.Length == 0) return;
                string[] texts = new string[value.Length];
                for (int i = 0; i < value.Length; i++)
                {
                    // Each keyword falls back to the plain text at the same index, and an empty
                    // keyword keeps that text. Keywords {"", "k"} with texts {"On", "Off"} give
                    // {"On", lookup of k with fallback "Off"}.
                    string fallback = optionsTexts != null && i < optionsTexts.Length ? optionsTexts[i] : null;
                    texts[i] = string.IsNullOrEmpty(value[i]) ? fallback : LocalizedText.Get(value[i], fallback);
                }
                // The result has one entry per keyword, so plain texts beyond the keyword count
                // are dropped.
                OptionsTexts = texts;
            }
        }

        /// <summary>
        /// The designer sets the plain texts after the keywords, so the keywords' texts are
        /// applied again when the control is created.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (!string.IsNullOrEmpty(localizableHeadTextKeyword)) HeadText = LocalizedText.Get(localizableHeadTextKeyword, headText);
            // Assigning the field to itself runs the setter again, so the lookups now use the
            // plain texts set later as their fallbacks.
            LocalizeableOptionsTextKeywords = localizeableOptionsTextKeywords;
        }

        [DefaultValue(null)]
        public string[] OptionsTexts
        {
            get { return optionsTexts; }
            set { optionsTexts = value; Invalidate(); }
        }

        [DefaultValue(null)]
        public Image[] OptionImages
        {
            get { return optionImages; }
            set { optionImages = value; Invalidate(); }
        }

        /// <summary>
        /// Number of options (at least as many as there are texts or images).
        /// </summary>
        [DefaultValue(0)]
        public int OptionCount
        {
            get
            {
                // Example: optionCount 2 with 3 texts and no images gives 3.
                int count = optionCount;
                if (optionsTexts != null) count = Math.Max(count, optionsTexts.Length);
                if (optionImages != null) count = Math.Max(count, optionImages.Length);
                return count;
            }
            set { optionCount = value; Invalidate(); }
        }

        /// <summary>
        /// Index of the selected option (-1: none). Setting it raises no event.
        /// </summary>
        [DefaultValue(0)]
        public int SelectedIndex
        {
            get { return selectedIndex; }
            // The value is not range checked. An index outside the options marks no option as
            // selected, and OptionText returns null for it.
            set { selectedIndex = value; Invalidate(); }
        }

        [DefaultValue(ListOptionsItemStyle.Options)]
        public ListOptionsItemStyle ItemStyle
        {
            get { return itemStyle; }
            set { itemStyle = value; Invalidate(); }
        }

        private bool ReadOnly
        {
            // The Text style is the read-only one: taps are ignored and only the selected option's
            // text is painted.
            get { return itemStyle == ListOptionsItemStyle.Text; }
        }

        /// <summary>
        /// The area of the option at the index.
        /// </summary>
        private Rectangle OptionRect(int index)
        {
            // Math.Max keeps the division below valid when there are no options.
            int count = Math.Max(1, OptionCount);
            int areaLeft = Width / 2;
            // Options share the right half minus the margin: Width 400 with 4 options gives cells
            // of (400 - 200 - 8) / 4 = 48, so option 2 starts at x 296. Integer division can leave
            // a few pixels unused at the right.
            int width = (Width - areaLeft - Margin) / count;
            // Cells keep 6 px clear at the top and the bottom.
            return new Rectangle(areaLeft + index * width, 6, width, Height - 12);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Captured before the base handler runs; only a release while Pressed was set can
            // change the selection.
            bool wasPressed = Pressed;
            base.OnMouseUp(e);
            if (!wasPressed || ReadOnly || Locked || !Enabled) return;
            for (int i = 0; i < OptionCount; i++)
            {
                // The first option containing the release point wins; a release over the head text
                // matches none.
                if (!OptionRect(i).Contains(e.Location)) continue;
                // Releasing on the option already selected raises no event.
                if (i != selectedIndex)
                {
                    SelectedIndex = i;
                    if (OnOptionsSelectedChanged != null) OnOptionsSelectedChanged(this, EventArgs.Empty);
                }
                break;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // The head text switches to the disabled colour when the control is disabled.
            GraphicsHelper.DrawString(g, headText, Font, Enabled ? ForeColor : ThemesManager.Theme.DisabledTextClr,
                new Rectangle(Margin, 0, Width / 2 - Margin, Height), Alignment.MiddleLeft, true);
            if (ReadOnly)
            {
                // Read-only mode always draws the selected option's text right-aligned in the
                // disabled colour, whatever Enabled is.
                Rectangle tail = new Rectangle(Width / 2, 0, Width / 2 - Margin, Height);
                GraphicsHelper.DrawString(g, OptionText(selectedIndex), Font, ThemesManager.Theme.DisabledTextClr, tail, Alignment.MiddleRight, true);
            }
            else
            {
                for (int i = 0; i < OptionCount; i++) DrawOption(g, i);
            }
            DrawBorder(g);
        }

        private string OptionText(int index)
        {
            // Returns null for a missing array or an out-of-range index, including -1.
            return optionsTexts != null && index >= 0 && index < optionsTexts.Length ? optionsTexts[index] : null;
        }

        private void DrawOption(Graphics g, int index)
        {
            Rectangle rect = OptionRect(index);
            bool selected = index == selectedIndex;
            using (Brush back = new SolidBrush(selected ? ThemesManager.Theme.ButtonActivedBackColor : ThemesManager.Theme.LabelBackClr))
            using (Pen pen = new Pen(ThemesManager.Theme.LineClr))
            {
                g.FillRectangle(back, rect);
                g.DrawRectangle(pen, rect);
            }
            // An image takes precedence over the text at the same index; options beyond both
            // arrays show neither.
            Image image = optionImages != null && index < optionImages.Length ? optionImages[index] : null;
            if (image != null)
            {
                // The source rectangle is the whole image.
                GraphicsHelper.DrawImageWithDefaultColorKey(g, image, rect, new Rectangle(Point.Empty, image.Size), Alignment.MiddleCenter);
            }
            else
            {
                // Disabled takes priority over selection when choosing the text colour.
                Color color = !Enabled ? ThemesManager.Theme.DisabledTextClr : selected ? ThemesManager.Theme.ButtonActivedForeColor : ThemesManager.Theme.LabelForeClr;
                GraphicsHelper.DrawString(g, OptionText(index), Font, color, rect, Alignment.MiddleCenter, true);
            }
        }

        protected override void DrawBorder(Graphics g)
        {
            if (!Border) return;
            using (Pen pen = new Pen(BorderColor, BorderWidth))
            {
                // Half the pen width, rounded up, lifts the line so a thick pen stays inside the
                // control: width 3 gives 2, so the line runs at Height - 2.
                int half = (BorderWidth + 1) / 2;
                g.DrawLine(pen, 0, Height - half, Width, Height - half);
            }
        }
    }
}
