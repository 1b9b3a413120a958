namespace DRADETO.Core.Module
{
    /// <summary>
    /// Window message numbers: the Windows ones used here, and the program's own (WM_USER + n) that the views send to the main window.
    /// </summary>
    public static class WM
    {
        /// <summary>
        /// WM_DESTROY
        /// </summary>
        public const int DESTROY = 0x0002;

        /// <summary>
        /// WM_CLOSE
        /// </summary>
        public const int CLOSE = 0x0010;

        /// <summary>
        /// A view asks for its title grid buttons; wParam is the view's handle, lParam its count of sub windows.
        /// </summary>
        public const int ADDTITLEGRIDBTN = 0x0401;

        /// <summary>
        /// A view asks to be laid out again; wParam is the view's handle, lParam its count of sub windows.
        /// </summary>
        public const int RESIZEVIEW = 0x0402;

        /// <summary>
        /// The visible channels of a view changed; lParam is the view mode.
        /// </summary>
        public const int CHVISBLECHANGED = 0x0403;

        /// <summary>
        /// The sub windows of a view changed; wParam is the view's handle, lParam its count of sub windows.
        /// </summary>
        public const int PARENTSUBWNDCHANGED = 0x0404;

        /// <summary>
        /// A user window notifies its parent; wParam is the window's handle, lParam its count of sub windows.
        /// </summary>
        public const int USR_WND_NOTIFY = 0x0405;
    }
}
