// Stand-in for the managed interface of the HART communicator engine (SDCDll.dll): an image of a
// device menu, optionally linked to another item or to a text.
namespace SDCModule.SDCDrawClass
{
    public class SDCDrawImage : SDCDrawBase
    {
        private readonly SDCDrawBase link;
        private readonly bool linkToString;

        public SDCDrawImage(int symbolID, string label, SDCDrawBase link, bool linkToString)
            : base(symbolID, label, menuItemDrawingStyles.MI_DIALOG)
        {
            this.link = link;
            this.linkToString = linkToString;
        }

        /// <summary>
        /// The item the image links to, or null.
        /// </summary>
        public SDCDrawBase GetImageLinkItem()
        {
            return link;
        }

        public bool IsImageLinkToString()
        {
            return linkToString;
        }
    }
}
