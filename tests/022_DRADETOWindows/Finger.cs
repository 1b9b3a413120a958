using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Tests.Windows
{
    /// <summary>
    /// Touches controls as a finger does: a press and a release at a point, through the control's
    /// own mouse handlers.
    /// </summary>
    internal static class Finger
    {
        public static void Tap(Control control, Point p)
        {
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0);
            Invoke(control, "OnMouseDown", e);
            Invoke(control, "OnMouseUp", e);
        }

        public static void Tap(Control control)
        {
            Tap(control, new Point(control.Width / 2, control.Height / 2));
        }

        /// <summary>
        /// Waits for the condition while this thread handles its window events.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int seconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed.TotalSeconds < seconds)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return condition();
        }

        /// <summary>
        /// Builds a view or window; a message box it shows meanwhile (the controller view's
        /// question whether the board's calibration data differ from the stored copy) is answered No.
        /// </summary>
        public static T BuildAnsweringNo<T>(Func<T> build)
        {
            System.Windows.Forms.Timer timer = Answering(f => f is DRADETO.UI.Components.IMessageBox ? f.Controls["btn" + DialogResult.No] : null);
            try
            {
                return build();
            }
            finally
            {
                timer.Stop();
            }
        }

        /// <summary>
        /// Answers each window that opens from now on (it may be modal: a timer of this thread
        /// looks for it) by tapping the control that answer picks in it (null for a window left
        /// alone); the timer is given back, started.
        /// </summary>
        public static System.Windows.Forms.Timer Answering(Func<Form, Control> answer)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    Control picked = answer(f);
                    if (picked == null) continue;
                    Tap(picked);
                    return;
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Does the action on the first window of the type that opens from now on (it may be
        /// modal: a timer of this thread looks for it); the timer is given back, started.
        /// </summary>
        public static System.Windows.Forms.Timer WhenOpens<T>(Action<T> action) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (!(f is T)) continue;
                    timer.Stop();
                    action((T)f);
                    return;
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Does the tap and catches the dialog of the type that it opens: paints each control of
        /// it, closes it and gives it back (null when none opened).
        /// </summary>
        public static T Opens<T>(Action tap) where T : Form
        {
            T shown = null;
            System.Windows.Forms.Timer timer = WhenOpens<T>(f =>
            {
                shown = f;
                foreach (Control c in FindAll<Control>(f)) c.Refresh();
                f.Close();
            });
            try
            {
                tap();
            }
            finally
            {
                timer.Dispose();
            }
            return shown;
        }

        /// <summary>
        /// Presses at from, moves to to in a few steps and lifts there (points as they were on
        /// the control when pressed; the control may move under the finger).
        /// </summary>
        public static void Drag(Control control, Point from, Point to)
        {
            Point origin = control.Location;
            Invoke(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
            Point p = from;
            for (int i = 1; i <= 4; i++)
            {
                p = new Point(from.X + (to.X - from.X) * i / 4 + origin.X - control.Left,
                    from.Y + (to.Y - from.Y) * i / 4 + origin.Y - control.Top);
                Invoke(control, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, p.X, p.Y, 0));
            }
            Invoke(control, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
        }

        /// <summary>
        /// All controls of the type inside the parent, in depth-first order.
        /// </summary>
        public static List<T> FindAll<T>(Control parent) where T : Control
        {
            List<T> found = new List<T>();
            foreach (Control c in parent.Controls)
            {
                if (c is T) found.Add((T)c);
                found.AddRange(FindAll<T>(c));
            }
            return found;
        }

        private static void Invoke(Control control, string method, MouseEventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { e });
        }
    }
}
