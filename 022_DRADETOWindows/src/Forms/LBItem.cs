using System.Drawing;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// One row of a ucListBox as its owner draws it: the data object, the row's rectangle in the
    /// list box, the fonts and brush to draw with and the tail image.
    /// </summary>
    public class LBItem
    {
        internal LBItem(object bindingContext, int index)
        {
            BindingContext = bindingContext;
            Index = index;
        }

        /// <summary>
        /// The data object GetData gave for this row.
        /// </summary>
        public object BindingContext { get; private set; }

        /// <summary>
        /// Index of the row in the whole list.
        /// </summary>
        internal int Index { get; private set; }

        /// <summary>
        /// The row's area in the list box (set while it is drawn).
        /// </summary>
        public Rectangle Rect { get; internal set; }

        public Font TextFont { get; internal set; }

        /// <summary>
        /// The smaller font for a row's second line.
        /// </summary>
        public Font SecondTextFont { get; internal set; }

        public Brush TextBrush { get; internal set; }

        /// <summary>
        /// Image at the right end of the row (from GetTailImage when the row was loaded).
        /// </summary>
        public Image TailImage { get; set; }
    }
}
