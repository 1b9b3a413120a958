// Replacement of the maker's framework SelreFen.OS: Native, the device OS calls the program makes,
// answered on this machine through Windows Forms itself: a message sent to a window handle reaches
// that control's WndProc, a window found by its title is the open form with that text, the z-order
// is the order of the open forms, texts are measured and drawn by TextRenderer.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace SelreFen.OS
{
    /// <summary>
    /// Window, timing and drawing calls of the device OS.
    /// </summary>
    public static class Native
    {
        private const int WM_DESTROY = 0x0002;
        private const int WM_CLOSE = 0x0010;

        /// <summary>
        /// The window class of the program's forms on the device.
        /// </summary>
        private const string FormClassName = "#NETCF_AGL_BASE_";

        private static readonly MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(Message).MakeByRefType() }, null);

        /// <summary>
        /// Milliseconds since the system started.
        /// </summary>
        public static int GetTickCount()
        {
            return Environment.TickCount;
        }

        /// <summary>
        /// Delivers the message to the control of the handle and waits; its result, or zero when no control has the handle.
        /// </summary>
        public static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null || control.IsDisposed)
                return IntPtr.Zero;
            IntPtr result = IntPtr.Zero;
            MethodInvoker deliver = delegate { result = Deliver(control, msg, wParam, lParam); };
            if (control.InvokeRequired)
                control.Invoke(deliver);
            else
                deliver();
            return result;
        }

        public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            return SendMessage(hWnd, msg, new IntPtr(wParam), new IntPtr(lParam));
        }

        public static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, string lParam)
        {
            return SendMessage(hWnd, msg, wParam, IntPtr.Zero);
        }

        /// <summary>
        /// Queues the message to the control of the handle and returns at once.
        /// </summary>
        public static bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null || control.IsDisposed || !control.IsHandleCreated)
                return false;
            control.BeginInvoke((MethodInvoker)delegate
            {
                if (!control.IsDisposed)
                    Deliver(control, msg, wParam, lParam);
            });
            return true;
        }

        private static IntPtr Deliver(Control control, int msg, IntPtr wParam, IntPtr lParam)
        {
            Form form = control as Form;
            if (msg == WM_CLOSE && form != null)
            {
                form.Close();
                return IntPtr.Zero;
            }
            if (msg == WM_DESTROY)
            {
                if (!control.IsDisposed)
                    control.Dispose();
                return IntPtr.Zero;
            }
            Message m = Message.Create(control.Handle, msg, wParam, lParam);
            object[] args = new object[] { m };
            wndProc.Invoke(control, args);
            return ((Message)args[0]).Result;
        }

        /// <summary>
        /// The handle of the open form with the title, or zero.
        /// </summary>
        public static IntPtr FindWindow(string className, string windowName)
        {
            foreach (Form form in OpenForms())
                if (windowName == null || form.Text == windowName)
                    return form.Handle;
            return IntPtr.Zero;
        }

        /// <summary>
        /// The open form next to the window in the z-order (the last opened is on top), or zero.
        /// </summary>
        public static IntPtr GetWindow(IntPtr hWnd, int cmd)
        {
            List<Form> forms = OpenForms();
            int index = forms.FindIndex(f => f.Handle == hWnd);
            if (index < 0)
                return IntPtr.Zero;
            // forms are in opening order: below is the one opened before, above the one opened after.
            int other = cmd == GW.HWNDNEXT ? index - 1 : cmd == GW.HWNDPREV ? index + 1 : -1;
            return other >= 0 && other < forms.Count ? forms[other].Handle : IntPtr.Zero;
        }

        /// <summary>
        /// The window class of the handle: the device's form class for the program's forms.
        /// </summary>
        public static int GetClassName(IntPtr hWnd, StringBuilder className, int maxCount)
        {
            className.Length = 0;
            Control control = Control.FromHandle(hWnd);
            if (control is Form)
                className.Append(FormClassName);
            else if (control != null)
                className.Append(control.GetType().Name);
            return className.Length;
        }

        /// <summary>
        /// The title of the window of the handle.
        /// </summary>
        public static int GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount)
        {
            text.Length = 0;
            Control control = Control.FromHandle(hWnd);
            if (control != null)
            {
                string t = control.Text ?? string.Empty;
                text.Append(t.Length < maxCount ? t : t.Substring(0, Math.Max(0, maxCount - 1)));
            }
            return text.Length;
        }

        /// <summary>
        /// The size of the text wrapped into the width of the rectangle.
        /// </summary>
        public static Size MeasureString(IntPtr hWnd, string text, Rectangle rect, Font font)
        {
            return TextRenderer.MeasureText(text, font, rect.Size, TextFormatFlags.WordBreak);
        }

        /// <summary>
        /// The size of the text in the rectangle, on one line or wrapped into its width.
        /// </summary>
        public static Size MeasureString(Graphics g, string text, Rectangle rect, bool singleLine, Font font)
        {
            return TextRenderer.MeasureText(g, text, font, rect.Size, singleLine ? TextFormatFlags.SingleLine : TextFormatFlags.WordBreak);
        }

        /// <summary>
        /// Draws the text in the rectangle with the DrawText format flags (DT_ values, the same as TextFormatFlags).
        /// </summary>
        public static void DrawText(Graphics g, string text, Font font, Color color, Rectangle rect, int format)
        {
            TextRenderer.DrawText(g, text, font, rect, color, (TextFormatFlags)format);
        }

        /// <summary>
        /// Draws a filled rectangle with round corners of the given ellipse size and a border.
        /// </summary>
        public static void RoundRect(Graphics g, DashStyle style, int penWidth, Color borderColor, Color fillColor, Rectangle rect, int ellipseWidth, int ellipseHeight)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                int w = Math.Max(1, Math.Min(ellipseWidth, rect.Width));
                int h = Math.Max(1, Math.Min(ellipseHeight, rect.Height));
                Rectangle r = new Rectangle(rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                path.AddArc(r.X, r.Y, w, h, 180, 90);
                path.AddArc(r.Right - w, r.Y, w, h, 270, 90);
                path.AddArc(r.Right - w, r.Bottom - h, w, h, 0, 90);
                path.AddArc(r.X, r.Bottom - h, w, h, 90, 90);
                path.CloseFigure();
                using (Brush brush = new SolidBrush(fillColor))
                    g.FillPath(brush, path);
                using (Pen pen = new Pen(borderColor, penWidth))
                {
                    pen.DashStyle = style;
                    g.DrawPath(pen, path);
                }
            }
        }

        /// <summary>
        /// Draws the image file stretched into the rectangle. GDI+ opens the file itself, so a
        /// device path (back-slashes) is first made this machine's full path.
        /// </summary>
        public static void LoadBitmapFromFile(Graphics g, int x, int y, int width, int height, string fileName)
        {
            using (Image image = Image.FromFile(Path.GetFullPath(fileName)))
                g.DrawImage(image, new Rectangle(x, y, width, height));
        }

        /// <summary>
        /// Starts the touch screen calibration of the device; this machine has no touch screen to calibrate.
        /// </summary>
        public static void TouchCalibrate()
        {
        }

        /// <summary>
        /// The addresses of the network adapter of the name (the first adapter that is up when no
        /// adapter has the name).
        /// </summary>
        public static IP_ADAPTER_INFO GetAdapterInfo(string adapterName)
        {
            IP_ADAPTER_INFO info = new IP_ADAPTER_INFO();
            NetworkInterface nic = null;
            foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (n.Name == adapterName || n.Id == adapterName)
                {
                    nic = n;
                    break;
                }
                if (nic == null && n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    nic = n;
            }
            if (nic == null)
                return info;
            info.AdapterName = nic.Name;
            info.Address = BitConverter.ToString(nic.GetPhysicalAddress().GetAddressBytes());
            IPInterfaceProperties props = nic.GetIPProperties();
            foreach (UnicastIPAddressInformation a in props.UnicastAddresses)
            {
                if (a.Address.AddressFamily == AddressFamily.InterNetwork)
                {
                    info.IpAddressList.IpAddress.Address = a.Address.ToString();
                    if (a.IPv4Mask != null)
                        info.IpAddressList.IpMask.Address = a.IPv4Mask.ToString();
                    break;
                }
            }
            foreach (GatewayIPAddressInformation g in props.GatewayAddresses)
            {
                if (g.Address.AddressFamily == AddressFamily.InterNetwork)
                {
                    info.GatewayList.IpAddress.Address = g.Address.ToString();
                    break;
                }
            }
            return info;
        }

        private static List<Form> OpenForms()
        {
            List<Form> forms = new List<Form>();
            foreach (Form f in System.Windows.Forms.Application.OpenForms)
                if (!f.IsDisposed)
                    forms.Add(f);
            return forms;
        }
    }
}
