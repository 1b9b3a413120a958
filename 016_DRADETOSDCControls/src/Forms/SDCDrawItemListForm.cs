/*
 * Shows the items of one draw element as a scrolling list under a title bar. The constructor only
 * arranges the panel, and InitialForm must be called afterwards to fill it. Each item becomes a
 * specialised row for images, dialogs and layouts, or a plain row with label and value for any
 * other item.
 */
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using DRADETO.SDCControls.DrawBaseListItem;
using DRADETO.SDCControls.DrawLayoutListItem;
using SDCModule.SDCDrawClass;

namespace DRADETO.SDCControls.Forms
{
    /// <summary>
    /// Lists the items the engine filled a menu item with, one row each.
    /// </summary>
    public class SDCDrawItemListForm : SDCBaseUpdateForm
    {
        private readonly SDCDrawBase drawData;
        private readonly bool showToolBar;
        private readonly Panel itemPanel = new Panel();

        public SDCDrawItemListForm(SDCDrawBase drawData, bool showToolBar)
        {
            this.drawData = drawData;
            this.showToolBar = showToolBar;
            itemPanel.Dock = DockStyle.Fill;
            itemPanel.AutoScroll = true;
            ddItemTitleBar.Dock = DockStyle.Top;
            Controls.Add(itemPanel);
            // Bringing the fill panel to the front makes it dock last, so it takes the space left
            // below the top-docked title bar instead of lying under it.
            itemPanel.BringToFront();
        }

        /// <summary>
        /// Titles the screen with the item's label and adds a row per filled item; false when
        /// the item is gone.
        /// </summary>
        public bool InitialForm()
        {
            // A null or disposed element leaves the form empty and returns false, so callers can
            // choose not to show it.
            if (drawData == null || drawData.IsDisposed)
                return false;

            ddItemTitleBar.Title = drawData.GetLabel();
            sdcToolBar.Visible = showToolBar;
            for (int i = drawData.DrawList.Count - 1; i >= 0; i--)
                itemPanel.Controls.Add(CreateRow(drawData.DrawList[i]));
            return true;
        }

        private static Control CreateRow(SDCDrawBase item)
        {
            if (item is SDCDrawImage)
                return new SDCDrawImageListItem((SDCDrawImage)item);
            if (item is SDCDrawDialog)
                return new SDCDrawDialogListItem((SDCDrawDialog)item);
            if (item is SDCDrawLayout)
                return new SDCDrawLayoutListItem((SDCDrawLayout)item);
            SDCDrawBaseListItem row = new SDCDrawBaseListItem();
            row.HeadText = item.GetLabel();
            row.TailText = item.Value;
            row.ItemStyle = ListItemStyle.NoLink;
            return row;
        }
    }
}
