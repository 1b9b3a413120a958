// Replacement of the maker's framework SelreFen.OS: UIHelper, running a piece of code on the
// thread that owns a control (Windows Forms Invoke).
using System;
using System.Windows.Forms;

namespace SelreFen.OS
{
    /// <summary>
    /// Code run on the UI thread.
    /// </summary>
    public delegate void UIThreadDelegate();

    /// <summary>
    /// Runs code on the thread of a control.
    /// </summary>
    public static class UIHelper
    {
        /// <summary>
        /// Runs the code on the control's thread and waits for it; runs it directly when already
        /// there or when the control has no window yet.
        /// </summary>
        public static void UIThread(Control control, UIThreadDelegate code)
        {
            if (control != null && control.InvokeRequired)
                Invoke(control, code);
            else
                code();
        }

        /// <summary>
        /// Runs the code on the control's thread and waits for it while the control lives: a call
        /// still queued when its window is destroyed (a screen closed) is not run then, and the
        /// waiting thread (a board's polling) would stop.
        /// </summary>
        private static void Invoke(Control control, UIThreadDelegate code)
        {
            IAsyncResult result = control.BeginInvoke(code);
            while (!result.AsyncWaitHandle.WaitOne(100))
            {
                if (control.IsDisposed || !control.IsHandleCreated)
                    return;
            }
            control.EndInvoke(result);
        }

        /// <summary>
        /// Runs the code on the control's thread; when the control is gone (null, disposed or
        /// closing) runs the other code instead (e.g. to unsubscribe from the events that called).
        /// </summary>
        public static void UIThread(Control control, UIThreadDelegate code, UIThreadDelegate whenGone)
        {
            if (control == null || control.IsDisposed || control.Disposing || (control.InvokeRequired && !control.IsHandleCreated))
            {
                if (whenGone != null)
                    whenGone();
                return;
            }
            try
            {
                UIThread(control, code);
            }
            catch (ObjectDisposedException)
            {
                if (whenGone != null)
                    whenGone();
            }
        }

        /// <summary>
        /// Like <see cref="UIThread(Control, UIThreadDelegate)"/>, but does nothing when the control is gone (null, disposed
        /// or closing) and swallows an ObjectDisposedException raised while it closes.
        /// </summary>
        public static void UIThreadSafe(Control control, UIThreadDelegate code)
        {
            if (control == null || control.IsDisposed || control.Disposing)
                return;
            try
            {
                if (control.InvokeRequired)
                {
                    if (!control.IsHandleCreated)
                        return;
                    Invoke(control, code);
                }
                else
                    code();
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
