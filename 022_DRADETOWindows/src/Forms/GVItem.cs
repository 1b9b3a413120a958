using System.Drawing;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// An item of a ucGridView: its text, the object it stands for and whether it is selected.
    /// </summary>
    public class GVItem
    {
        internal GVItem(string text, object bindingContext)
        {
            Text = text;
            BindingContext = bindingContext;
        }

        internal string Text { get; private set; }

        /// <summary>
        /// The object the caller gave for this item.
        /// </summary>
        public object BindingContext { get; private set; }

        /// <summary>
        /// Drawn highlighted.
        /// </summary>
        public bool Selected { get; set; }

        /// <summary>
        /// The item's area in the grid, before scrolling.
        /// </summary>
        internal Rectangle Bounds { get; set; }
    }
}
