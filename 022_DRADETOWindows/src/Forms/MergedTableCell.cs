using System.Drawing;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// Several neighbouring cells of a ucTable drawn as one; it shows the text, colours and font of
    /// its first cell (Cells[0, 0]).
    /// </summary>
    public class MergedTableCell : BaseTableCell
    {
        internal MergedTableCell(TableCell[,] cells)
        {
            Cells = cells;
            foreach (TableCell cell in cells) cell.MergedCell = this;
        }

        /// <summary>
        /// The merged cells, [row, column] from the top left one.
        /// </summary>
        public TableCell[,] Cells { get; private set; }

        public override string Text
        {
            get { return Cells[0, 0].Text; }
            set { Cells[0, 0].Text = value; }
        }

        public override Image Image
        {
            get { return Cells[0, 0].Image; }
            set { Cells[0, 0].Image = value; }
        }

        public override Alignment Alignment
        {
            get { return Cells[0, 0].Alignment; }
            set { Cells[0, 0].Alignment = value; }
        }
    }
}
