using System;
using DRADETO.SDCControls.DrawBaseListItem;
using DRADETO.SDCControls.Forms;
using DRADETO.Windows.Forms;
using SDCModule;
using SDCModule.SDCDrawClass;

namespace DRADETO.SDCControls.DrawLayoutListItem
{
    /// <summary>
    /// A list row of an item holding other items (table, dialog): it shows the label as a link
    /// and opens the items in a list screen.
    /// </summary>
    public class SDCDrawLayoutListItem : SDCDrawBaseListItem
    {
        protected SDCDrawLayoutListItem()
        {
        }

        public SDCDrawLayoutListItem(SDCDrawLayout ddData)
        {
            ddDrawData = ddData;
            if (ddDrawData != null && !ddDrawData.IsDisposed)
            {
                RegisterUpdateEvent();
                Update(UpdateType.CONTENT_Draw_Changed, -1);
            }
        }

        protected override bool Update(UpdateType updateType, int symbolID)
        {
            base.Update(updateType, symbolID);
            ItemStyle = ListItemStyle.HasLink;
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            UnRegisterUpdateEvent();
            ddDrawData = null;
            base.Dispose(disposing);
        }
    }
}
