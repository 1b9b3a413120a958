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
        /// there. A control without a window yet takes the call on the UI thread through the window
        /// it is placed on (a board's polling thread would make its window), or, while nothing of it
        /// is shown, once its window is made.
        /// </summary>
        public static void UIThread(Control control, UIThreadDelegate code)
        {
            if (control != null && (control.InvokeRequired || !control.IsHandleCreated && !OnUIThread))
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
            IAsyncResult result;
            try
            {
                result = control.BeginInvoke(code);
            }
            catch (InvalidOperationException e) when (!(e is ObjectDisposedException))
            {
                // Neither the control nor a parent has a window yet (a screen built but not shown):
                // the call runs on the UI thread once the control's window is made.
                RunWhenCreated(control, code);
                return;
            }
            while (!result.AsyncWaitHandle.WaitOne(100))
            {
                if (control.IsDisposed || !control.IsHandleCreated)
                    return;
            }
            control.EndInvoke(result);
        }

        /// <summary>
        /// Guards the calls left to run when a window is made (boards poll on threads of their own).
        /// </summary>
        private static readonly object Pending = new object();

        /// <summary>
        /// Runs the code on the control's thread when its window is made (at once when it is made
        /// meanwhile), so that an update made before a screen is shown is not lost.
        /// </summary>
        private static void RunWhenCreated(Control control, UIThreadDelegate code)
        {
            int posted = 0;
            EventHandler created = null;
            created = delegate
            {
                lock (Pending)
                    control.HandleCreated -= created;
                if (System.Threading.Interlocked.Exchange(ref posted, 1) == 0)
                    control.BeginInvoke(code);
            };
            lock (Pending)
                control.HandleCreated += created;
            if (control.IsHandleCreated)
                created(control, EventArgs.Empty);
        }

        /// <summary>
        /// True on the thread that makes the windows (its controls set the Windows Forms context).
        /// </summary>
        private static bool OnUIThread
        {
            get { return System.Threading.SynchronizationContext.Current is WindowsFormsSynchronizationContext; }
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
                if (control.InvokeRequired || !control.IsHandleCreated && !OnUIThread)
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
