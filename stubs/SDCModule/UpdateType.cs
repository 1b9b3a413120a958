// Stand-in for the managed interface of the HART communicator engine (SDCDll.dll): what changed
// in a drawn item when the engine asks the screen to update it.
namespace SDCModule
{
    public enum UpdateType
    {
        /// <summary>The content of a drawn item changed.</summary>
        CONTENT_Draw_Changed
    }
}
