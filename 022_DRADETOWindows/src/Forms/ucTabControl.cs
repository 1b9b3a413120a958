using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// Touch tabs: the ucTabPage children share the area below a head row that shows their
    /// titles; tapping a title shows that page and raises SelectedIndexChanged.
    /// </summary>
    public class ucTabControl : ucBaseControl
    {
        private const int HeadHeight = 55;

        private int selectedIndex = -1;
        private HorizontalAlignment headAlignment = HorizontalAlignment.Center;

        /// <summary>
        /// Raised when another page is shown.
        /// </summary>
        public event EventHandler SelectedIndexChanged;

        [DefaultValue(HorizontalAlignment.Center)]
        public HorizontalAlignment HeadAlignment
        {
            get { return headAlignment; }
            set { headAlignment = value; Invalidate(); }
        }

        /// <summary>
        /// Index of the page shown (-1: none).
        /// </summary>
        [DefaultValue(-1)]
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                List<ucTabPage> pages = Pages;
                if (value >= pages.Count) value = pages.Count - 1;
                bool changed = value != selectedIndex;
                selectedIndex = value;
                for (int i = 0; i < pages.Count; i++) pages[i].Visible = i == selectedIndex;
                Invalidate();
                if (changed && SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ucTabPage SelectedTab
        {
            get
            {
                List<ucTabPage> pages = Pages;
                return selectedIndex >= 0 && selectedIndex < pages.Count ? pages[selectedIndex] : null;
            }
        }

        private List<ucTabPage> Pages
        {
            get
            {
                List<ucTabPage> pages = new List<ucTabPage>();
                foreach (Control c in Controls)
                {
                    ucTabPage page = c as ucTabPage;
                    if (page != null) pages.Add(page);
                }
                return pages;
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            ucTabPage page = e.Control as ucTabPage;
            if (page == null) return;
            int index = Pages.IndexOf(page);
            if (selectedIndex < 0) selectedIndex = 0;
            page.Visible = index == selectedIndex;
            Invalidate();
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            foreach (ucTabPage page in Pages) page.Localize();
        }

        private Rectangle HeadRect(int index, int count)
        {
            int width = Width / Math.Max(1, count);
            return new Rectangle(index * width, 0, width, HeadHeight);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            bool wasPressed = Pressed;
            base.OnMouseUp(e);
            if (!wasPressed || Locked || !Enabled || e.Y >= HeadHeight) return;
            int count = Pages.Count;
            for (int i = 0; i < count; i++)
            {
                if (HeadRect(i, count).Contains(e.Location))
                {
                    SelectedIndex = i;
                    break;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            List<ucTabPage> pages = Pages;
            Alignment alignment = headAlignment == HorizontalAlignment.Left ? Alignment.MiddleLeft
                : headAlignment == HorizontalAlignment.Right ? Alignment.MiddleRight : Alignment.MiddleCenter;
            using (Brush selectedBrush = new SolidBrush(ThemesManager.Theme.ButtonActivedBackColor))
            using (Pen pen = new Pen(ThemesManager.Theme.LineClr))
            {
                for (int i = 0; i < pages.Count; i++)
                {
                    Rectangle rect = HeadRect(i, pages.Count);
                    bool selected = i == selectedIndex;
                    if (selected) e.Graphics.FillRectangle(selectedBrush, rect);
                    e.Graphics.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                    GraphicsHelper.DrawString(e.Graphics, pages[i].TitleText, Font,
                        selected ? ThemesManager.Theme.ButtonActivedForeColor : ForeColor, rect, alignment, true);
                }
            }
            DrawBorder(e.Graphics);
        }
    }
}
