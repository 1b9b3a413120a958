// Stand-in for the managed interface of the HART communicator engine (SDCDll.dll): a menu item
// holding other items (a table); the engine fills it. Without the native engine a fill takes the
// items ItemSource makes.
using System;
using System.Collections.Generic;

namespace SDCModule.SDCDrawClass
{
    public class SDCDrawLayout : SDCDrawBase
    {
        public SDCDrawLayout(int symbolID, string label, menuItemDrawingStyles displayType)
            : base(symbolID, label, displayType)
        {
        }

        /// <summary>
        /// Makes the items a fill adds (stand-in only: the native engine makes them from the device
        /// description); null fills nothing.
        /// </summary>
        public Func<IEnumerable<SDCDrawBase>> ItemSource { get; set; }

        /// <summary>
        /// Fills the item list as a table.
        /// </summary>
        public void FillSelfForTable(int symbolID, menuHist hist)
        {
            Fill();
        }

        protected void Fill()
        {
            if (ItemSource != null)
                DrawList.AddRange(ItemSource());
        }
    }
}
