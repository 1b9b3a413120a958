using System.Drawing;
using DRADETO.Resources;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// One cell of a ucTable: its text (or image) in its colours and font, at its row and column.
    /// Colours and font left empty take the table's.
    /// </summary>
    public class TableCell : BaseTableCell
    {
        /// <summary>Text colour of a cell that can be tapped or is marked.</summary>
        public static Color ActiveForeColor = ThemesManager.Theme.TableCellActivedForeClr;

        /// <summary>Background of a cell that can be tapped or is marked.</summary>
        public static Color ActiveBackColor = ThemesManager.Theme.TableCellActivedBackClr;

        /// <summary>Text colour of a plain cell.</summary>
        public static Color DefaultForeColor = ThemesManager.Theme.TableCellDafaultForeClr;

        /// <summary>Background of a plain cell.</summary>
        public static Color DefaultBackColor = ThemesManager.Theme.TableCellDafaultBackClr;

        private string text;
        private Image image;
        private Color foreColor = Color.Empty;
        private Color backColor = Color.Empty;
        private Font font;
        private Alignment alignment = Alignment.MiddleCenter;
        private BaseTableCell mergedCell;

        internal TableCell(int rowNumber, int columnNumber)
        {
            RowNumber = rowNumber;
            ColumnNumber = columnNumber;
        }

        public int RowNumber { get; internal set; }

        public int ColumnNumber { get; internal set; }

        public override string Text
        {
            get { return text; }
            set { text = value; Changed(); }
        }

        public override Image Image
        {
            get { return image; }
            set { image = value; Changed(); }
        }

        public override Alignment Alignment
        {
            get { return alignment; }
            set { alignment = value; Changed(); }
        }

        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; Changed(); }
        }

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; Changed(); }
        }

        public Font Font
        {
            get { return font; }
            set { font = value; Changed(); }
        }

        /// <summary>
        /// The merged cell this cell is part of, or the cell itself when it stands alone.
        /// </summary>
        public BaseTableCell MergedCell
        {
            get { return mergedCell ?? this; }
            internal set { mergedCell = value; }
        }
    }
}
