using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// A touch table: named columns of set widths, a head row showing the column names, and rows
    /// of text cells; neighbouring cells can be merged into one. A tap on a cell raises the cell's
    /// OnTableCellClick (the merged cell's when it is part of one) and the table's
    /// OnTableCellClicked. Rows taller than the table scroll under a dragged finger.
    /// </summary>
    public class ucTable : ucBaseControl
    {
        public delegate void OnTableCellClickedEventHandler(ucTable table, TableCell cell);

        private const int DragThreshold = 8;

        private readonly List<string> columnNames = new List<string>();
        private readonly List<int> columnWidths = new List<int>();
        private readonly List<TableRow> rows = new List<TableRow>();
        private TableCell[,] columnHead = new TableCell[1, 0];
        private int columnHeadHeight = 40;
        private bool columnHeadAlwaysVisible = true;
        private Font rowFont;
        private int scrollPos;
        private int downY = -1;
        private int downPos;
        private bool dragged;
        private Point tapPoint;

        /// <summary>
        /// Raised when the user taps a cell.
        /// </summary>
        public event OnTableCellClickedEventHandler OnTableCellClicked;

        public ucTable()
        {
            BorderColor = ThemesManager.Theme.LineClr;
        }

        /// <summary>
        /// The cells of the head row, [0, column].
        /// </summary>
        [Browsable(false)]
        public TableCell[,] ColumnHead
        {
            get { return columnHead; }
        }

        [DefaultValue(40)]
        public int ColumnHeadHeight
        {
            get { return columnHeadHeight; }
            set { columnHeadHeight = Math.Max(0, value); Invalidate(); }
        }

        /// <summary>
        /// The head row stays at the top while the rows scroll (otherwise it scrolls with them).
        /// </summary>
        [DefaultValue(true)]
        public bool ColumnHeadAlwaysVisible
        {
            get { return columnHeadAlwaysVisible; }
            set { columnHeadAlwaysVisible = value; Invalidate(); }
        }

        /// <summary>
        /// Font of the rows' cells (the control's Font when not set).
        /// </summary>
        public Font RowFont
        {
            get { return rowFont ?? Font; }
            set { rowFont = value; Invalidate(); }
        }

        [Browsable(false)]
        public List<TableRow> Rows
        {
            get { return rows; }
        }

        [Browsable(false)]
        public int RowCount
        {
            get { return rows.Count; }
        }

        public TableRow this[int row]
        {
            get { return row >= 0 && row < rows.Count ? rows[row] : null; }
        }

        public TableCell this[int row, int column]
        {
            get
            {
                TableRow r = this[row];
                return r == null ? null : r[column];
            }
        }

        /// <summary>
        /// Adds a column with the name shown in the head row.
        /// </summary>
        public void AddColumn(string name, int width)
        {
            columnNames.Add(name);
            columnWidths.Add(width);
            int column = columnWidths.Count - 1;
            TableCell[,] head = new TableCell[1, columnWidths.Count];
            for (int c = 0; c < column; c++) head[0, c] = columnHead[0, c];
            head[0, column] = new TableCell(-1, column) { Text = name, Table = this };
            columnHead = head;
            for (int r = 0; r < rows.Count; r++) rows[r].Add(NewCell(r, column, null));
            Invalidate();
        }

        /// <summary>
        /// Adds a row of the height with the texts of its first cells.
        /// </summary>
        public void AddRow(int height, params string[] texts)
        {
            TableRow row = new TableRow(height);
            int index = rows.Count;
            for (int c = 0; c < columnWidths.Count; c++)
            {
                row.Add(NewCell(index, c, texts != null && c < texts.Length ? texts[c] : null));
            }
            rows.Add(row);
            Invalidate();
        }

        private TableCell NewCell(int row, int column, string text)
        {
            TableCell cell = new TableCell(row, column);
            cell.Text = text;
            cell.Table = this;
            return cell;
        }

        /// <summary>
        /// Merges the cells from (row1, column1) to (row2, column2) into one.
        /// </summary>
        public MergedTableCell MergeCells(int row1, int column1, int row2, int column2)
        {
            TableCell[,] cells = new TableCell[row2 - row1 + 1, column2 - column1 + 1];
            for (int r = row1; r <= row2; r++)
            {
                for (int c = column1; c <= column2; c++) cells[r - row1, c - column1] = rows[r][c];
            }
            MergedTableCell merged = new MergedTableCell(cells);
            merged.Table = this;
            Invalidate();
            return merged;
        }

        public void SetCellText(int row, int column, string text)
        {
            TableCell cell = this[row, column];
            if (cell != null) cell.Text = text;
        }

        public void SetCellText(TableCell cell, string text, Color foreColor)
        {
            if (cell == null) return;
            cell.Text = text;
            cell.ForeColor = foreColor;
        }

        public void SetCellInfo(TableCell cell, string text, Color foreColor, Color backColor, Font font)
        {
            if (cell == null) return;
            cell.Text = text;
            cell.ForeColor = foreColor;
            cell.BackColor = backColor;
            cell.Font = font;
        }

        /// <summary>
        /// Removes the rows; the columns stay.
        /// </summary>
        public void RemoveAllRows()
        {
            rows.Clear();
            scrollPos = 0;
            Invalidate();
        }

        /// <summary>
        /// Removes the rows and the columns.
        /// </summary>
        public void Clear()
        {
            RemoveAllRows();
            columnNames.Clear();
            columnWidths.Clear();
            columnHead = new TableCell[1, 0];
        }

        /// <summary>
        /// Scrolls the rows so that the row is shown.
        /// </summary>
        public void EnableRowVisible(TableRow row)
        {
            int top = RowTop(row);
            if (top < 0) return;
            int view = Height - HeadHeightShown;
            if (top < scrollPos) ScrollTo(top);
            else if (top + row.Height > scrollPos + view) ScrollTo(top + row.Height - view);
        }

        /// <summary>
        /// Repaints the row.
        /// </summary>
        public void InvalidateRow(TableRow row)
        {
            int top = RowTop(row);
            if (top < 0) return;
            Invalidate(new Rectangle(0, HeadHeightShown + top - scrollPos, Width, row.Height));
        }

        private int HeadHeightShown
        {
            get { return columnHeadAlwaysVisible ? columnHeadHeight : 0; }
        }

        /// <summary>
        /// Top of the row below the head, before scrolling (-1 when it is not in the table).
        /// </summary>
        private int RowTop(TableRow row)
        {
            int top = columnHeadAlwaysVisible ? 0 : columnHeadHeight;
            for (int r = 0; r < rows.Count; r++)
            {
                if (rows[r] == row) return top;
                top += rows[r].Height;
            }
            return -1;
        }

        private int ContentHeight
        {
            get
            {
                int height = columnHeadAlwaysVisible ? 0 : columnHeadHeight;
                foreach (TableRow row in rows) height += row.Height;
                return height;
            }
        }

        private void ScrollTo(int pos)
        {
            int max = Math.Max(0, ContentHeight - (Height - HeadHeightShown));
            scrollPos = Math.Max(0, Math.Min(max, pos));
            Invalidate();
        }

        private int ColumnLeft(int column)
        {
            int x = 0;
            for (int c = 0; c < column; c++) x += columnWidths[c];
            return x;
        }

        /// <summary>
        /// The cell's area on the control (the whole area of its merged cell).
        /// </summary>
        private Rectangle CellRect(TableCell cell)
        {
            TableCell first = cell, last = cell;
            MergedTableCell merged = cell.MergedCell as MergedTableCell;
            if (merged != null)
            {
                TableCell[,] cells = merged.Cells;
                first = cells[0, 0];
                last = cells[cells.GetLength(0) - 1, cells.GetLength(1) - 1];
            }
            int top = RowTop(rows[first.RowNumber]);
            int bottom = RowTop(rows[last.RowNumber]) + rows[last.RowNumber].Height;
            int left = ColumnLeft(first.ColumnNumber);
            int right = ColumnLeft(last.ColumnNumber) + columnWidths[last.ColumnNumber];
            return new Rectangle(left, HeadHeightShown + top - scrollPos, right - left, bottom - top);
        }

        private TableCell CellAt(Point p)
        {
            if (p.Y < HeadHeightShown) return null;
            int y = p.Y - HeadHeightShown + scrollPos - (columnHeadAlwaysVisible ? 0 : columnHeadHeight);
            for (int r = 0; r < rows.Count; r++)
            {
                if (y < rows[r].Height)
                {
                    int x = p.X;
                    for (int c = 0; c < columnWidths.Count; c++)
                    {
                        if (x < columnWidths[c]) return rows[r][c];
                        x -= columnWidths[c];
                    }
                    return null;
                }
                y -= rows[r].Height;
            }
            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            downY = e.Y;
            downPos = scrollPos;
            dragged = false;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (downY < 0) return;
            if (!dragged && Math.Abs(e.Y - downY) < DragThreshold) return;
            dragged = true;
            ScrollTo(downPos - (e.Y - downY));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            bool wasTap = downY >= 0 && !dragged;
            downY = -1;
            tapPoint = e.Location;
            if (wasTap) base.OnMouseUp(e);
            else base.OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, -1, -1, e.Delta));
        }

        protected override void OnTapped(EventArgs e)
        {
            TableCell cell = CellAt(tapPoint);
            if (cell != null && Enabled && !Locked)
            {
                cell.MergedCell.RaiseClick();
                if (OnTableCellClicked != null) OnTableCellClicked(this, cell);
            }
            base.OnTapped(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            using (Pen pen = new Pen(BorderColor))
            {
                Region clip = g.Clip;
                g.SetClip(new Rectangle(0, HeadHeightShown, Width, Math.Max(0, Height - HeadHeightShown)));
                HashSet<MergedTableCell> drawn = new HashSet<MergedTableCell>();
                foreach (TableRow row in rows)
                {
                    for (int c = 0; c < row.Count; c++)
                    {
                        TableCell cell = row[c];
                        MergedTableCell merged = cell.MergedCell as MergedTableCell;
                        if (merged != null)
                        {
                            if (!drawn.Add(merged)) continue;
                            cell = merged.Cells[0, 0];
                        }
                        Rectangle rect = CellRect(cell);
                        if (rect.Bottom < 0 || rect.Top > Height) continue;
                        DrawCell(g, pen, cell, rect, RowFont);
                    }
                }
                g.Clip = clip;
                if (columnHeadHeight > 0)
                {
                    int top = columnHeadAlwaysVisible ? 0 : -scrollPos;
                    for (int c = 0; c < columnWidths.Count; c++)
                    {
                        DrawCell(g, pen, columnHead[0, c], new Rectangle(ColumnLeft(c), top, columnWidths[c], columnHeadHeight), Font);
                    }
                }
            }
            DrawBorder(g);
        }

        private void DrawCell(Graphics g, Pen pen, TableCell cell, Rectangle rect, Font font)
        {
            if (rect.Width <= 0 || rect.Height <= 0) return;
            if (!cell.BackColor.IsEmpty)
            {
                using (Brush brush = new SolidBrush(cell.BackColor))
                {
                    g.FillRectangle(brush, rect);
                }
            }
            g.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
            if (cell.Image != null)
            {
                GraphicsHelper.DrawImageWithDefaultColorKey(g, cell.Image, rect, new Rectangle(Point.Empty, cell.Image.Size), Alignment.MiddleCenter);
            }
            Color color = cell.ForeColor.IsEmpty ? ForeColor : cell.ForeColor;
            using (StringFormat sf = ContentPainter.Format(cell.Alignment, true, true))
            using (Brush brush = new SolidBrush(Enabled ? color : ThemesManager.Theme.DisabledTextClr))
            {
                if (!string.IsNullOrEmpty(cell.Text)) g.DrawString(cell.Text, cell.Font ?? font, brush, rect, sf);
            }
        }
    }
}
