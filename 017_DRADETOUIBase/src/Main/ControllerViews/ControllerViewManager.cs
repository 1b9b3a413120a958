/*
 * Maps a ControllerViewMode to a new view that wraps the given ucController. Single and Dual get
 * their own view types, while None and any unlisted value fall back to NoneControllerView. Each
 * call builds a fresh instance.
 */
using System;

namespace DRADETO.UI.Base.Main.ControllerViews
{
    internal static class ControllerViewManager
    {
        public static ControllerView GetView(ControllerViewMode viewMode, ucController uController)
        {
            switch (viewMode)
            {
                case ControllerViewMode.Single:
                    return new SingleControllerView(uController);
                case ControllerViewMode.Dual:
                    return new DualControllerView(uController);
                case ControllerViewMode.None:
                default:
                    return new NoneControllerView(uController);
            }
        }
    }
}
