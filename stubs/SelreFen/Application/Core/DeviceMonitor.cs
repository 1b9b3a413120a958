// Replacement of the maker's framework SelreFen.Application.Core: DeviceMonitor, watching the USB
// disk of the device (the folder "\Hard Disk") and telling its listeners when it comes or goes.
using System;
using System.IO;
using System.Threading;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// Called when the USB disk is attached or removed.
    /// </summary>
    public delegate void OnUSBDetectNotificatonHandler(object sender, string diskName, bool bAttached);

    /// <summary>
    /// Watches the USB disk, checking every second.
    /// </summary>
    public static class DeviceMonitor
    {
        /// <summary>
        /// The folder the USB disk appears as.
        /// </summary>
        public const string UsbDiskName = "\\Hard Disk";

        private static bool attached = IsUsbDiskAttached;
        private static readonly Timer timer = new Timer(Poll, null, 1000, 1000);

        /// <summary>
        /// Raised off the UI thread when the USB disk is attached or removed.
        /// </summary>
        public static event OnUSBDetectNotificatonHandler OnUSBDetectNotificaton;

        /// <summary>
        /// True while the USB disk is there.
        /// </summary>
        public static bool IsUsbDiskAttached
        {
            get { return Directory.Exists(UsbDiskName); }
        }

        private static void Poll(object state)
        {
            bool now = IsUsbDiskAttached;
            if (now == attached)
                return;
            attached = now;
            OnUSBDetectNotificatonHandler handler = OnUSBDetectNotificaton;
            if (handler != null)
                handler(null, UsbDiskName, now);
        }
    }
}
