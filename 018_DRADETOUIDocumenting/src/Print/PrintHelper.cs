using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;

namespace DRADETO.UI.Documenting.Print
{
    /// <summary>
    /// Prints pages on the default printer through its device context. Where no printer is
    /// installed (or the system has no such printing interface) the printer cannot be opened and
    /// nothing is printed.
    /// </summary>
    public static class PrintHelper
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DOCINFO
        {
            public int cbSize;
            public string lpszDocName;
            public string lpszOutput;
            public string lpszDatatype;
            public int fwType;
        }

        [DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr CreateDC(string driver, string device, string output, ref DEVMODE dm);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
        private static extern int StartDoc(IntPtr hdc, ref DOCINFO di);

        [DllImport("gdi32.dll")]
        private static extern int EndDoc(IntPtr hdc);

        [DllImport("gdi32.dll")]
        private static extern int StartPage(IntPtr hdc);

        [DllImport("gdi32.dll")]
        private static extern int EndPage(IntPtr hdc);

        /// <summary>
        /// Opens the default printer with the given settings. False when there is no printer.
        /// </summary>
        public static bool OpenPrinterDC(DEVMODE dm, out IntPtr hdc)
        {
            hdc = IntPtr.Zero;
            try
            {
                PrinterSettings settings = new PrinterSettings();
                if (!settings.IsValid || string.IsNullOrEmpty(settings.PrinterName))
                    return false;
                hdc = CreateDC("WINSPOOL", settings.PrinterName, null, ref dm);
            }
            catch (Exception)
            {
                hdc = IntPtr.Zero;
            }
            return hdc != IntPtr.Zero;
        }

        /// <summary>
        /// Starts the print job.
        /// </summary>
        public static void StartPrint(IntPtr hdc)
        {
            DOCINFO di = new DOCINFO();
            di.cbSize = Marshal.SizeOf(typeof(DOCINFO));
            di.lpszDocName = "Result";
            StartDoc(hdc, ref di);
        }

        /// <summary>
        /// Prints one page, drawn by draw; false when the page fails.
        /// </summary>
        public static bool PrintPage(IntPtr hdc, Func<Graphics, bool> draw)
        {
            if (StartPage(hdc) <= 0)
                return false;
            bool drawn;
            using (Graphics g = Graphics.FromHdc(hdc))
                drawn = draw(g);
            return EndPage(hdc) > 0 && drawn;
        }

        /// <summary>
        /// Ends the print job.
        /// </summary>
        public static void FinishPrint(IntPtr hdc)
        {
            EndDoc(hdc);
        }

        /// <summary>
        /// Releases the printer (nothing to do when it was not opened).
        /// </summary>
        public static void ClosePrinterDC(IntPtr hdc)
        {
            if (hdc != IntPtr.Zero)
                DeleteDC(hdc);
        }
    }
}
