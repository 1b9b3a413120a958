namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// A row of a ucTable: its cells by column, its height and what its owner keeps with it.
    /// </summary>
    public class TableRow : TableCellCollection<TableCell>
    {
        internal TableRow(int height)
        {
            Height = height;
        }

        internal int Height { get; set; }

        /// <summary>
        /// The object the row shows.
        /// </summary>
        public object BindingObject { get; set; }

        /// <summary>
        /// Bits the owner keeps with the row.
        /// </summary>
        public int Flag { get; set; }
    }
}
