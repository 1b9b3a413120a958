using System;
using System.Drawing;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// A cell of a ucTable: a single cell (TableCell) or several merged into one (MergedTableCell).
    /// A tap on it raises OnTableCellClick.
    /// </summary>
    public abstract class BaseTableCell
    {
        /// <summary>
        /// Raised when the user taps the cell.
        /// </summary>
        public event EventHandler OnTableCellClick;

        /// <summary>
        /// The table the cell belongs to (repainted when the cell changes).
        /// </summary>
        internal ucTable Table { get; set; }

        public abstract string Text { get; set; }

        /// <summary>
        /// Image drawn in the cell, under its text.
        /// </summary>
        public abstract Image Image { get; set; }

        /// <summary>
        /// Where the text stands in the cell.
        /// </summary>
        public abstract Alignment Alignment { get; set; }

        /// <summary>
        /// True when anyone listens to the cell's taps.
        /// </summary>
        internal bool HasClickHandler
        {
            get { return OnTableCellClick != null; }
        }

        internal void RaiseClick()
        {
            if (OnTableCellClick != null) OnTableCellClick(this, EventArgs.Empty);
        }

        protected void Changed()
        {
            if (Table != null) Table.Invalidate();
        }
    }
}
