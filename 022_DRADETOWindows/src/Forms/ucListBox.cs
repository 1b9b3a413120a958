using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// A paged touch list of many rows: it knows only TotalItemCount and fetches the rows it shows
    /// page by page through GetData. Its owner draws each row's content (DrawItem); the list box
    /// draws the row background, the separator lines and the tail image. A finger dragged over the
    /// list scrolls it; a tap on a row calls OnItemClicked.
    /// </summary>
    public class ucListBox : ucBaseControl
    {
        public delegate List<object> GetDataHandler(int index, int count);

        public delegate void DrawItemHandler(Graphics g, LBItem item);

        public delegate void OnItemClickedHanlder(LBItem item);

        public delegate Image GetTailImageHandler(LBItem item);

        private const int DragThreshold = 8;

        private static readonly StringFormat middleLeftFormat = NewFormat(StringAlignment.Near);
        private static readonly StringFormat middleCenterFormat = NewFormat(StringAlignment.Center);
        private static readonly StringFormat middleRightFormat = NewFormat(StringAlignment.Far);

        private readonly bool rowBorder;
        private readonly Dictionary<int, LBItem> loaded = new Dictionary<int, LBItem>();
        private int totalItemCount;
        private bool countGiven;
        private int itemHeight = 60;
        private int scrollerPos;
        private int downY = -1;
        private int downPos;
        private bool dragged;
        private LBItem pressedItem;
        private Font secondTextFont;

        public ucListBox()
            : this(true)
        {
        }

        /// <param name="rowBorder">Draw a separator line under every row.</param>
        public ucListBox(bool rowBorder)
        {
            this.rowBorder = rowBorder;
        }

        /// <summary>
        /// Text format for a row's text: vertically centred, left-aligned, one line.
        /// </summary>
        public static StringFormat MiddleLeftFormat
        {
            get { return middleLeftFormat; }
        }

        public static StringFormat MiddleCenterFormat
        {
            get { return middleCenterFormat; }
        }

        public static StringFormat MiddleRightFormat
        {
            get { return middleRightFormat; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GetDataHandler GetData { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DrawItemHandler DrawItem { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public OnItemClickedHanlder OnItemClicked { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GetTailImageHandler GetTailImage { get; set; }

        /// <summary>
        /// How the rows look; kept for the owner's drawing.
        /// </summary>
        [DefaultValue(ListItemStyle.Normal)]
        public ListItemStyle ItemStyle { get; set; }

        /// <summary>
        /// Draws a line above the first row too.
        /// </summary>
        [DefaultValue(false)]
        public bool FirstBorder { get; set; }

        [DefaultValue(60)]
        public int ItemHeight
        {
            get { return itemHeight; }
            set { itemHeight = Math.Max(1, value); Invalidate(); }
        }

        /// <summary>
        /// Number of rows in the whole list; setting it drops the loaded rows. Update takes it
        /// from GetData when it was not set since the list was last painted.
        /// </summary>
        [DefaultValue(0)]
        public int TotalItemCount
        {
            get { return totalItemCount; }
            set
            {
                totalItemCount = Math.Max(0, value);
                countGiven = true;
                loaded.Clear();
                ScrollerPos = scrollerPos;
                Invalidate();
            }
        }

        /// <summary>
        /// The scroll offset in pixels (0: the first row at the top).
        /// </summary>
        [DefaultValue(0)]
        public int ScrollerPos
        {
            get { return scrollerPos; }
            set
            {
                int max = Math.Max(0, totalItemCount * itemHeight - Height);
                scrollerPos = Math.Max(0, Math.Min(max, value));
                Invalidate();
            }
        }

        /// <summary>
        /// Fetches the shown rows again and repaints; without a new TotalItemCount the count is
        /// that of the whole list GetData gives now.
        /// </summary>
        public new void Update()
        {
            List<object> all = countGiven || GetData == null ? null : GetData(0, int.MaxValue);
            if (all != null) totalItemCount = all.Count;
            loaded.Clear();
            ScrollerPos = scrollerPos;
            Invalidate();
            base.Update();
        }

        /// <summary>
        /// Repaints one row (e.g. after its tail image changed); with update at once.
        /// </summary>
        public void InvalidateLBItem(LBItem item, bool update)
        {
            if (item == null) return;
            Invalidate(RowRect(item.Index));
            if (update) base.Update();
        }

        private Rectangle RowRect(int index)
        {
            return new Rectangle(0, index * itemHeight - scrollerPos, Width, itemHeight);
        }

        /// <summary>
        /// The row at the index, fetched (with the rest of its page) when not loaded yet.
        /// </summary>
        private LBItem ItemAt(int index)
        {
            LBItem item;
            if (loaded.TryGetValue(index, out item)) return item;
            if (GetData == null) return null;
            int page = Math.Max(1, Height / itemHeight + 1);
            int first = index - index % page;
            List<object> data = GetData(first, Math.Min(page, totalItemCount - first));
            if (data == null) return null;
            for (int i = 0; i < data.Count; i++)
            {
                LBItem row = new LBItem(data[i], first + i);
                if (GetTailImage != null) row.TailImage = GetTailImage(row);
                loaded[first + i] = row;
            }
            loaded.TryGetValue(index, out item);
            return item;
        }

        private LBItem ItemAtPoint(Point p)
        {
            int index = (p.Y + scrollerPos) / itemHeight;
            if (p.Y < 0 || index < 0 || index >= totalItemCount) return null;
            return ItemAt(index);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (Locked || !Enabled) return;
            downY = e.Y;
            downPos = scrollerPos;
            dragged = false;
            pressedItem = ItemAtPoint(e.Location);
            if (pressedItem != null) Invalidate(RowRect(pressedItem.Index));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (downY < 0) return;
            if (!dragged && Math.Abs(e.Y - downY) < DragThreshold) return;
            dragged = true;
            pressedItem = null;
            ScrollerPos = downPos - (e.Y - downY);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            LBItem item = pressedItem;
            bool wasTap = downY >= 0 && !dragged;
            downY = -1;
            pressedItem = null;
            base.OnMouseUp(e);
            Invalidate();
            if (wasTap && item != null && item == ItemAtPoint(e.Location) && OnItemClicked != null)
            {
                OnItemClicked(item);
                Invalidate();
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            ScrollerPos = scrollerPos - e.Delta / 4;
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            if (secondTextFont != null) secondTextFont.Dispose();
            secondTextFont = null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            countGiven = false;
            if (secondTextFont == null) secondTextFont = new Font(Font.FontFamily, Font.Size * 0.75f, Font.Style);
            int first = scrollerPos / itemHeight;
            int last = Math.Min(totalItemCount - 1, (scrollerPos + Height) / itemHeight);
            using (Brush textBrush = new SolidBrush(ForeColor))
            using (Brush pressedBrush = new SolidBrush(ThemesManager.Theme.ListItemActivedBackClr))
            using (Pen pen = new Pen(BorderColor, BorderWidth))
            {
                if (FirstBorder && first == 0) g.DrawLine(pen, 0, -scrollerPos, Width, -scrollerPos);
                for (int i = first; i <= last; i++)
                {
                    LBItem item = ItemAt(i);
                    Rectangle rect = RowRect(i);
                    if (item == null) continue;
                    if (item == pressedItem) g.FillRectangle(pressedBrush, rect);
                    item.Rect = rect;
                    item.TextFont = Font;
                    item.SecondTextFont = secondTextFont;
                    item.TextBrush = textBrush;
                    Image tail = item.TailImage;
                    if (tail != null)
                    {
                        GraphicsHelper.DrawImageWithDefaultColorKey(g, tail,
                            new Rectangle(rect.Right - tail.Width - 10, rect.Y + (rect.Height - tail.Height) / 2, tail.Width, tail.Height),
                            new Rectangle(Point.Empty, tail.Size));
                    }
                    if (DrawItem != null) DrawItem(g, item);
                    if (rowBorder) g.DrawLine(pen, 0, rect.Bottom - 1, Width, rect.Bottom - 1);
                }
            }
            DrawBorder(g);
        }

        private static StringFormat NewFormat(StringAlignment alignment)
        {
            StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
            sf.Alignment = alignment;
            sf.LineAlignment = StringAlignment.Center;
            sf.Trimming = StringTrimming.EllipsisCharacter;
            return sf;
        }
    }
}
