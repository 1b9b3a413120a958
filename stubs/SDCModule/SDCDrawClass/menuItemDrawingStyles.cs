// Stand-in for the managed interface of the HART communicator engine (SDCDll.dll): how an item of
// a device menu is drawn.
namespace SDCModule.SDCDrawClass
{
    public enum menuItemDrawingStyles
    {
        MI_DIALOG,
        MI_TABLE,
        MI_TABLE_WITH_BACKGROUND,
        MI_EDIT_DISP,
        MI_METH_BUTTON
    }
}
