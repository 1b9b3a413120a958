// Replacement of the maker's framework SelreFen.OS: SCROLLINFO, the range and position of a
// scrolling panel (as the Windows structure of that name: min, max, page, position).
namespace SelreFen.OS
{
    /// <summary>
    /// Scroll range and position.
    /// </summary>
    public class SCROLLINFO
    {
        public int nMin;
        public int nMax;
        public int nPage;
        public int nPos;

        /// <summary>
        /// A range with the position at its start.
        /// </summary>
        public SCROLLINFO(int page, int min, int max)
            : this(0, page, min, max)
        {
        }

        public SCROLLINFO(int pos, int page, int min, int max)
        {
            this.nPos = pos;
            this.nPage = page;
            this.nMin = min;
            this.nMax = max;
        }
    }
}
