/*
 * Lays text items out in a grid of equal cells and keeps each cell's rectangle in content
 * coordinates. Painting subtracts the scroller's Pos from those rectangles, and hit-testing adds
 * it. A press records its start point. Moving further than a few pixels turns the press into a
 * drag that scrolls and cancels it. A release without a drag, on the same item, selects that item.
 * Only one item is tracked as selected, and the previous one is cleared and passed to the event.
 * Cell positions are computed from the size properties when Initialize runs, so those properties
 * must be set before calling it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// A touch grid of text items in Columns columns of ItemWidth x ItemHeight; a tap on an item
    /// selects it and raises OnSingleSelectedChanged. More rows than fit scroll under a dragged finger.
    /// </summary>
    public class ucGridView : ucBaseControl
    {
        /// <summary>
        /// The vertical scroll position of a grid.
        /// </summary>
        public class Scroller
        {
            /// <summary>
            /// The owning grid, read for MaxScroll and repainted after every change.
            /// </summary>
            private readonly ucGridView grid;
            private int pos;

            internal Scroller(ucGridView grid)
            {
                this.grid = grid;
            }

            /// <summary>
            /// Pixels scrolled down (0: the first row at the top).
            /// </summary>
            public int Pos
            {
                get { return pos; }
                set
                {
                    // Clamped to [0, MaxScroll]: with content bottom plus bottom margin at 400 and
                    // Height 300, a value of 150 becomes 100 and -20 becomes 0.
                    pos = Math.Max(0, Math.Min(grid.MaxScroll, value));
                    grid.Invalidate();
                }
            }
        }

        /// <summary>
        /// Vertical pixels a finger must move before a press becomes a scroll; smaller jitter still
        /// counts as a tap.
        /// </summary>
        private const int DragThreshold = 8;

        private readonly List<GVItem> items = new List<GVItem>();
        private readonly Scroller vScroller;
        private GVItem selected;
        private GVItem pressedItem;
        /// <summary>
        /// -1 means no press is in progress; OnMouseMove and OnMouseUp test it before acting.
        /// </summary>
        private int downY = -1;
        /// <summary>
        /// Scroll position at the press; drag offsets are applied to this value rather than to the
        /// current Pos, so successive moves do not add up.
        /// </summary>
        private int downPos;
        /// <summary>
        /// Set once a move passes the threshold and kept until the next press.
        /// </summary>
        private bool dragged;

        public event OnSingleSelectedChangedHandler OnSingleSelectedChanged;

        public ucGridView()
        {
            vScroller = new Scroller(this);
            Columns = 3;
            ItemWidth = 170;
            ItemHeight = 50;
            ItemHSpace = 5;
        }

        [DefaultValue(GVStyle.Box)]
        public GVStyle Style { get; set; }

        [DefaultValue(3)]
        public int Columns { get; set; }

        [DefaultValue(170)]
        public int ItemWidth { get; set; }

        [DefaultValue(50)]
        public int ItemHeight { get; set; }

        /// <summary>
        /// Space between neighbouring items (across and down).
        /// </summary>
        [DefaultValue(5)]
        public int ItemHSpace { get; set; }

        [DefaultValue(0)]
        public int MarginLeft { get; set; }

        [DefaultValue(0)]
        public int MarginTop { get; set; }

        [DefaultValue(0)]
        public int MarginRight { get; set; }

        [DefaultValue(0)]
        public int MarginBottom { get; set; }

        [Browsable(false)]
        public Scroller VScroller
        {
            get { return vScroller; }
        }

        /// <summary>
        /// Fills the grid: one item per text, bound to the object at the same index; the items at
        /// the selected indexes are marked (-1: none).
        /// </summary>
        public void Initialize(List<string> texts, List<object> bindings, int[] selectedIndexes)
        {
            // Rebuilding drops the old items and the selection before the new layout.
            items.Clear();
            selected = null;
            for (int i = 0; i < texts.Count; i++)
            {
                // A null or shorter bindings list leaves the remaining items bound to null.
                GVItem item = new GVItem(texts[i], bindings != null && i < bindings.Count ? bindings[i] : null);
                // Math.Max treats a Columns value of zero or less as one column. With 3 columns,
                // index 4 is row 1, column 1.
                int row = i / Math.Max(1, Columns), column = i % Math.Max(1, Columns);
                // With the defaults, index 4 gets X = 1 * (170 + 5) = 175 and Y = 1 * (50 + 5) =
                // 55.
                item.Bounds = new Rectangle(MarginLeft + column * (ItemWidth + ItemHSpace), MarginTop + row * (ItemHeight + ItemHSpace), ItemWidth, ItemHeight);
                // Several indexes can be marked. selected then keeps only the last of them, so a
                // later tap unmarks only that one.
                if (selectedIndexes != null && Array.IndexOf(selectedIndexes, i) >= 0)
                {
                    item.Selected = true;
                    selected = item;
                }
                items.Add(item);
            }
            // Returns to the top; the setter also clamps against the new content height.
            vScroller.Pos = 0;
            Invalidate();
        }

        private int MaxScroll
        {
            get
            {
                // The content bottom is the lowest item edge; an empty grid gives 0 and so no
                // scrolling.
                int bottom = 0;
                foreach (GVItem item in items) bottom = Math.Max(bottom, item.Bounds.Bottom);
                return Math.Max(0, bottom + MarginBottom - Height);
            }
        }

        private GVItem ItemAt(Point p)
        {
            // Converts the screen point into content coordinates, because Bounds are stored
            // unscrolled.
            p.Offset(0, vScroller.Pos);
            foreach (GVItem item in items) if (item.Bounds.Contains(p)) return item;
            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A locked or disabled press leaves downY at -1, so the following move and release do
            // nothing.
            if (Locked || !Enabled) return;
            downY = e.Y;
            downPos = vScroller.Pos;
            dragged = false;
            pressedItem = ItemAt(e.Location);
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (downY < 0) return;
            // Below the threshold nothing happens, but once dragged, every move scrolls, even back
            // inside the threshold.
            if (!dragged && Math.Abs(e.Y - downY) < DragThreshold) return;
            dragged = true;
            pressedItem = null;
            // Moving the finger up scrolls the content down: press at y 200 with Pos 0, move to y
            // 150, and Pos becomes 50 (then clamped).
            vScroller.Pos = downPos - (e.Y - downY);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The press state is captured and cleared before the repaint and the event, so the
            // pressed highlight is gone when they run.
            GVItem item = pressedItem;
            bool wasTap = downY >= 0 && !dragged;
            downY = -1;
            pressedItem = null;
            base.OnMouseUp(e);
            Invalidate();
            // A tap selects only if the release lands on the item that was pressed; a release
            // anywhere else just ends the press.
            if (!wasTap || item == null || item != ItemAt(e.Location)) return;
            GVItem prev = selected;
            // Tapping the item that is already selected keeps it selected and still raises the
            // event, with prev equal to item.
            if (prev != null && prev != item) prev.Selected = false;
            item.Selected = true;
            selected = item;
            if (OnSingleSelectedChanged != null) OnSingleSelectedChanged(this, item, prev);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (Brush selectedBrush = new SolidBrush(ThemesManager.Theme.ListItemActivedBackClr))
            using (Brush tileBrush = new SolidBrush(ThemesManager.Theme.LabelBackClr))
            using (Pen pen = new Pen(ThemesManager.Theme.LineClr))
            {
                foreach (GVItem item in items)
                {
                    Rectangle rect = item.Bounds;
                    // Shifts the cell into screen coordinates; items wholly above or below the
                    // view are skipped.
                    rect.Offset(0, -vScroller.Pos);
                    if (rect.Bottom < 0 || rect.Top > Height) continue;
                    // An item that is pressed but not yet released gets the same highlight as a
                    // selected one.
                    bool marked = item.Selected || item == pressedItem;
                    // Unmarked items get a tile fill only in Icon style; other styles draw just
                    // the outline and the text.
                    if (marked) e.Graphics.FillRectangle(selectedBrush, rect);
                    else if (Style == GVStyle.Icon) e.Graphics.FillRectangle(tileBrush, rect);
                    // Width and height minus 1 keep the outline's right and bottom edges inside
                    // the cell.
                    e.Graphics.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                    GraphicsHelper.DrawString(e.Graphics, item.Text, Font, marked ? ThemesManager.Theme.HighlightTextClr : ForeColor,
                        rect, Alignment.MiddleCenter, true);
                }
            }
            // The border is drawn after the items so it stays on top of them.
            DrawBorder(e.Graphics);
        }
    }
}
