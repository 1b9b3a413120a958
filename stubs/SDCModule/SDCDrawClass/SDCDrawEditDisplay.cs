// Stand-in for the managed interface of the HART communicator engine (SDCDll.dll): an edit
// display (values to view and edit) of a device menu.
namespace SDCModule.SDCDrawClass
{
    public class SDCDrawEditDisplay : SDCDrawLayout
    {
        public SDCDrawEditDisplay(int symbolID, string label)
            : base(symbolID, label, menuItemDrawingStyles.MI_EDIT_DISP)
        {
        }
    }
}
