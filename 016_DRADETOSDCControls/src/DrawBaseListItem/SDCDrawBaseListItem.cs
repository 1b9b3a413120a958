using System;
using DRADETO.Windows.Forms;
using SDCModule;
using SDCModule.SDCDrawClass;

namespace DRADETO.SDCControls.DrawBaseListItem
{
    /// <summary>
    /// A list row showing an item the communicator engine draws; it follows the item's updates
    /// and opens it when tapped.
    /// </summary>
    public class SDCDrawBaseListItem : ucListItem
    {
        /// <summary>
        /// The drawn item of the row.
        /// </summary>
        protected SDCDrawBase ddDrawData;

        public SDCDrawBaseListItem()
        {
            Dock = System.Windows.Forms.DockStyle.Top;
            Height = 55;
            Tapped += SDCBaseListItem_Tapped;
        }

        /// <summary>
        /// Shows the item's label; derived rows add their style.
        /// </summary>
        protected virtual bool Update(UpdateType updateType, int symbolID)
        {
            if (ddDrawData != null && !ddDrawData.IsDisposed)
            {
                HeadText = ddDrawData.GetLabel();
                Invalidate();
            }
            return false;
        }

        protected virtual void SDCBaseListItem_Tapped(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Follows the updates of the drawn item.
        /// </summary>
        protected void RegisterUpdateEvent()
        {
            if (ddDrawData != null)
                ddDrawData.Updated += OnDrawDataUpdated;
        }

        protected void UnRegisterUpdateEvent()
        {
            if (ddDrawData != null)
                ddDrawData.Updated -= OnDrawDataUpdated;
        }

        /// <summary>
        /// The engine calls from its own thread; the row updates on the UI thread.
        /// </summary>
        private bool OnDrawDataUpdated(UpdateType updateType, int symbolID)
        {
            if (InvokeRequired)
                BeginInvoke(new Action(() => Update(updateType, symbolID)));
            else
                Update(updateType, symbolID);
            return false;
        }
    }
}
