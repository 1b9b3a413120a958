using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// A list item with a check mark at its right end (ItemChecked), keeping MarginRight free
    /// beside it (for a button placed over the item).
    /// </summary>
    public class ucCheckListItem : ucListItem
    {
        private bool itemChecked;
        private int marginRight;

        [DefaultValue(false)]
        public bool ItemChecked
        {
            get { return itemChecked; }
            set { itemChecked = value; Invalidate(); }
        }

        [DefaultValue(0)]
        public int MarginRight
        {
            get { return marginRight; }
            set { marginRight = value; Invalidate(); }
        }

        protected override int TailReserve
        {
            get { return marginRight + 32; }
        }

        /// <summary>
        /// Shows no tail image or arrow; only the check mark stays.
        /// </summary>
        public void SetTailImageNull()
        {
            TailImage = null;
            ItemStyle = ListItemStyle.Custom;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawCheckBox(e.Graphics, Width - 8 - marginRight, itemChecked);
        }
    }
}
