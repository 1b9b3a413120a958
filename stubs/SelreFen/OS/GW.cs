// Replacement of the maker's framework SelreFen.OS: GW, the directions of Native.GetWindow in the
// z-order of the open windows (as the Windows GW_ constants).
namespace SelreFen.OS
{
    public static class GW
    {
        /// <summary>The window below.</summary>
        public const int HWNDNEXT = 2;
        /// <summary>The window above.</summary>
        public const int HWNDPREV = 3;
    }
}
