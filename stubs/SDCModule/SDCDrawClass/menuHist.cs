// Stand-in for the managed interface of the HART communicator engine (SDCDll.dll): the menu path
// state the engine fills a menu with.
namespace SDCModule.SDCDrawClass
{
    public class menuHist
    {
        public bool dlgInPath;
        public bool grpDepthHit;
        public bool inPopMenu;
        public bool inReview;
        public menuItemDrawingStyles parentStyle;
        public bool inMethDlg;
        public bool expTblDlg;
    }
}
