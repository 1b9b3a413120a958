using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;
using SelreFen.OS;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// A touch panel holding other controls. When its content is taller than the panel, a finger
    /// dragged over the panel (or the mouse wheel) scrolls the content, and a thin scroll bar at
    /// the right shows where the view is. The caller lays out the children at -position and tells
    /// the panel the range (SetScrollInfo), or lets the panel measure it (InitializeScrollBar, or
    /// on every layout with AutoScroll).
    /// </summary>
    public class ucPanel : ucBaseControl
    {
        private const int BarWidth = 4;

        private int scrollPos;
        private int scrollPage;
        private int scrollMin;
        private int scrollMax;
        private const int DragThreshold = 8;

        private bool autoScroll;
        private bool measured;
        private bool dragging;
        private bool moved;
        private int dragY;
        private int dragPos;

        /// <summary>
        /// The panel measures its scroll range from its children on every layout (it scrolls by
        /// finger itself, without the window's scroll bars).
        /// </summary>
        [DefaultValue(false)]
        public override bool AutoScroll
        {
            get { return autoScroll; }
            set
            {
                autoScroll = value;
                if (value) PerformLayout();
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (autoScroll) InitializeScrollBar();
        }

        /// <summary>
        /// Takes the scroll range from the children: from 0 to the bottom of the lowest visible
        /// child, a page being the panel's height. Measured again when the panel is shown (no
        /// child counts as visible before) and when a finger goes down, until SetScrollInfo.
        /// </summary>
        public void InitializeScrollBar()
        {
            measured = true;
            int bottom = 0;
            foreach (Control c in Controls)
            {
                if (c.Visible) bottom = Math.Max(bottom, c.Bottom);
            }
            SetScrollRange(scrollPos, Height, 0, bottom + scrollPos);
        }

        /// <summary>
        /// The current scroll position, page (the panel's height) and range.
        /// </summary>
        public SCROLLINFO GetScrollInfo()
        {
            return new SCROLLINFO(scrollPos, scrollPage, scrollMin, scrollMax);
        }

        /// <summary>
        /// Sets the scroll position and range after the caller laid out the children at
        /// -position; the children are not moved.
        /// </summary>
        public void SetScrollInfo(SCROLLINFO info)
        {
            measured = false;
            SetScrollRange(info.nPos, info.nPage, info.nMin, info.nMax);
        }

        /// <summary>
        /// Records the scroll state without moving the children.
        /// </summary>
        private void SetScrollRange(int pos, int page, int min, int max)
        {
            scrollPos = pos;
            scrollPage = page;
            scrollMin = min;
            scrollMax = max;
            Invalidate();
        }

        /// <summary>
        /// Scrolls the content to the position (clamped to the range), moving the children.
        /// </summary>
        private void ScrollTo(int pos)
        {
            int maxPos = Math.Max(scrollMin, scrollMax - scrollPage);
            pos = Math.Max(scrollMin, Math.Min(maxPos, pos));
            int delta = scrollPos - pos;
            if (delta == 0) return;
            scrollPos = pos;
            SuspendLayout();
            foreach (Control c in Controls) c.Top += delta;
            ResumeLayout(false);
            Invalidate();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            Hook(e.Control);
        }

        /// <summary>
        /// Lets a finger dragged over a child (and its children) scroll the panel.
        /// </summary>
        private void Hook(Control control)
        {
            control.MouseDown += new MouseEventHandler(Child_MouseDown);
            control.MouseMove += new MouseEventHandler(Child_MouseMove);
            control.MouseUp += new MouseEventHandler(Child_MouseUp);
            control.ControlAdded += new ControlEventHandler(Child_ControlAdded);
            foreach (Control c in control.Controls) Hook(c);
        }

        private void Child_ControlAdded(object sender, ControlEventArgs e)
        {
            Hook(e.Control);
        }

        /// <summary>
        /// The y of a point of the control on this panel.
        /// </summary>
        private int PanelY(Control control, int y)
        {
            for (Control c = control; c != null && c != this; c = c.Parent) y += c.Top;
            return y;
        }

        private void Child_MouseDown(object sender, MouseEventArgs e)
        {
            StartDrag(PanelY((Control)sender, e.Y));
        }

        private void Child_MouseMove(object sender, MouseEventArgs e)
        {
            if (!DragTo(PanelY((Control)sender, e.Y))) return;
            // A drag is no tap: the touched control must not raise Tapped when the finger lifts.
            for (Control c = (Control)sender; c != null && c != this; c = c.Parent)
            {
                ucBaseControl touched = c as ucBaseControl;
                if (touched != null) touched.CancelTap();
            }
        }

        private void Child_MouseUp(object sender, MouseEventArgs e)
        {
            dragging = false;
        }

        private void StartDrag(int y)
        {
            // Children may have been added or moved without a layout since.
            if (autoScroll || measured) InitializeScrollBar();
            dragging = true;
            moved = false;
            dragY = y;
            dragPos = scrollPos;
        }

        /// <summary>
        /// Scrolls with the finger; true once it moved far enough to be a drag (never when the
        /// content fits the panel).
        /// </summary>
        private bool DragTo(int y)
        {
            if (!dragging || scrollMax - scrollPage <= scrollMin) return false;
            if (!moved && Math.Abs(y - dragY) < DragThreshold) return false;
            moved = true;
            ScrollTo(dragPos - (y - dragY));
            return true;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            StartDrag(e.Y);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (measured && Visible) InitializeScrollBar();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (DragTo(e.Y)) CancelTap();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            dragging = false;
            base.OnMouseUp(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            ScrollTo(scrollPos - e.Delta / 4);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int range = scrollMax - scrollMin;
            if (scrollPage <= 0 || range <= scrollPage) return;
            int barHeight = Math.Max(20, Height * scrollPage / range);
            int barTop = (Height - barHeight) * (scrollPos - scrollMin) / Math.Max(1, range - scrollPage);
            using (Brush brush = new SolidBrush(ThemesManager.Theme.LineClr))
            {
                e.Graphics.FillRectangle(brush, Width - BarWidth - 1, barTop, BarWidth, barHeight);
            }
        }
    }
}
