// Stand-in for the managed interface of the HART communicator engine (SDCDll.dll): a menu item
// holding other items (a table); the engine fills it.
namespace SDCModule.SDCDrawClass
{
    public class SDCDrawLayout : SDCDrawBase
    {
        public SDCDrawLayout(int symbolID, string label, menuItemDrawingStyles displayType)
            : base(symbolID, label, displayType)
        {
        }

        /// <summary>
        /// Fills the item list as a table; without the native engine there is nothing to fill.
        /// </summary>
        public void FillSelfForTable(int symbolID, menuHist hist)
        {
        }
    }
}
