// Stand-in for the managed interface of the HART communicator engine (SDCDll.dll): a dialog of a
// device menu; the engine fills it (here: the items of SDCDrawLayout.ItemSource).
using System;

namespace SDCModule.SDCDrawClass
{
    public class SDCDrawDialog : SDCDrawLayout
    {
        public SDCDrawDialog(int symbolID, string label)
            : base(symbolID, label, menuItemDrawingStyles.MI_DIALOG)
        {
        }

        /// <summary>
        /// Buttons the dialog's method adds.
        /// </summary>
        public int ExternButtonCount { get; set; }

        /// <summary>
        /// True when the dialog holds a single menu item.
        /// </summary>
        public bool IsSingleMenuItem { get; set; }

        /// <summary>
        /// Fills the item list.
        /// </summary>
        public void FillSelf(int symbolID, menuHist hist, IntPtr handle)
        {
            Fill();
        }
    }
}
