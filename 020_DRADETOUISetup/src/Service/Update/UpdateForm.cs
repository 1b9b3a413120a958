/*
 * Drives updating from a USB disk. On load it routes update messages to the splash box and listens
 * for USB attach and detach. An attach starts a 500 ms timer that polls for the disk root; once
 * the root appears, the update item is shown and package selection runs at once. A detach stops
 * polling and hides the item. Selection gathers update, DD library and language packages from the
 * disk root, asks the user to pick when there are several, and runs the matching UpdateHelper
 * routine on a background thread.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;

using SelreFen.Application.Core;
using DRADETO.Module.Controller;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

using SelreFen.IO.Log;
using SelreFen.OS;
using System.Threading;

namespace DRADETO.UI.Setup.Service.Update
{
    public partial class UpdateForm : ucForm
    {
        private const string USBDiskName = "Hard Disk";
        /// <summary>
        /// True when the disk's root directory exists, i.e. \Hard Disk.
        /// </summary>
        bool IsUSBDiskExisted { get { return Directory.Exists("\\" + USBDiskName); } }

        System.Windows.Forms.Timer timer = null;//权宜之略
        bool entryFlag = false;
        /// <summary>
        /// Counts consecutive polls that found no disk; it is reset on each USB notification and
        /// when the disk is found.
        /// </summary>
        int tickCount = 0;

        public UpdateForm()
        {
            InitializeComponent();
        }
        public UpdateForm(CalibrationRole role)
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            timer = new System.Windows.Forms.Timer();
            timer.Interval = 500;
            timer.Tick += new EventHandler(timer_Tick);
            // Routes messages from UpdateHelper to the splash box through ShowUpdateMessage.
            UpdateHelper.ShowUpdateMessage = ShowUpdateMessage;

            DeviceMonitor.OnUSBDetectNotificaton += new OnUSBDetectNotificatonHandler(DeviceMonitor_OnUSBDetectNotificaton);
            // Calls the handler once with the current attachment state, so a disk that is already
            // present starts polling.
            DeviceMonitor_OnUSBDetectNotificaton(this, string.Empty, DeviceMonitor.IsUsbDiskAttached);
        }
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            timer.Enabled = false;
            DeviceMonitor.OnUSBDetectNotificaton -= DeviceMonitor_OnUSBDetectNotificaton;
        }

        void DeviceMonitor_OnUSBDetectNotificaton(object sender, string diskName, bool bAttached)
        {
            // Runs on the UI thread because the notification may come from the device monitor's
            // thread.
            UIHelper.UIThreadSafe(this, delegate
            {
                tickCount = 0;
                if (bAttached)
                {
                    ucLabel1.LocalizableTextKeyword = "DRADETO_Update_SearchService";
                    // The disk root is checked by the timer, not here.
                    timer.Enabled = true;
                }
                else
                {
                    ucLabel1.LocalizableTextKeyword = "DRADETO_Update_USBRemoved";
                    timer.Enabled = false;
                    liUsbUpdate.Visible = false;
                    ucLabel1.Visible = true;
                }
            });
        }
        private void liUsbUpdate_Click(object sender, EventArgs e)
        {
            entryFlag = true;
            // Default package path; every branch that goes on to update replaces it.
            string BIN = @"\" + USBDiskName + @"\DRADETO.DRADETOUpdate";
            if (IsUSBDiskExisted)
            {
                DirectoryInfo usbRoot = new DirectoryInfo(@"\" + USBDiskName);
                FileSystemInfo[] contentUpdateFiles = usbRoot.GetFileSystemInfos("*.DRADETOUpdate");

                FileSystemInfo[] GTCDDLibFiles = usbRoot.GetFileSystemInfos("*.GTCDDLib");
                FileSystemInfo[] ATCDDLibFiles = usbRoot.GetFileSystemInfos("*.ATCDDLib");

                List<FileSystemInfo> ddlibList = new List<FileSystemInfo>();
                ddlibList.AddRange(GTCDDLibFiles);
                ddlibList.AddRange(ATCDDLibFiles);
                FileSystemInfo[] ddlibFiles = ddlibList.ToArray();

                FileSystemInfo[] languagePackFiles = usbRoot.GetFileSystemInfos("*.ALDENORLangPack");

                // Packages are laid end to end: e.g. 1 update, 2 DD libraries and 1 language pack
                // give 4 entries, with the libraries at indexes 1 and 2 and the language pack at
                // 3.
                FileSystemInfo[] fsis = new FileSystemInfo[contentUpdateFiles.Length + ddlibFiles.Length + languagePackFiles.Length];
                contentUpdateFiles.CopyTo(fsis, 0);
                ddlibFiles.CopyTo(fsis, contentUpdateFiles.Length);
                languagePackFiles.CopyTo(fsis, contentUpdateFiles.Length + ddlibFiles.Length);
                // A picker is shown only when more than one package exists; a single package is
                // used directly, and none shows the not-found message.
                if (fsis.Length > 1)
                {
                    using (PackageSelect pkgSelect = new PackageSelect(fsis))
                    {
                        if (pkgSelect.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // The selected string is treated as a path below, and its extension
                            // picks the update routine.
                            BIN = pkgSelect.SelectedItem;
                            pkgSelect.Dispose();
                        }
                        else
                        {
                            pkgSelect.Dispose();
                            return;
                        }
                    }
                } else if (fsis.Length == 1) BIN = fsis[0].FullName;
                else
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Update_USBNotFound"), StringsManager.GetString("DRADETO_Update_Service_Update"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            else
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Update_USBNotFound"), StringsManager.GetString("DRADETO_Update_Service_Update"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Called on the UI thread before any worker thread starts.
            Controller.Entity.SetMeasure();
            // Extensions are compared ignoring case, so .gtcddlib also selects the library update;
            // anything that is neither a library nor a language pack goes to UpdateHelper.Update.
            if (0 == String.Compare(Path.GetExtension(BIN),".GTCDDLib",true)||0 == String.Compare(Path.GetExtension(BIN), ".ATCDDLib", true))
            {
                ThreadStart ts = () => UpdateHelper.UpdateDDLibrary(BIN);
                Thread thread = new Thread(ts);
                // A background thread does not keep the process alive if the application exits
                // during the update.
                thread.IsBackground = true;
                thread.Start();
                // Cleared once the worker has started, not when it finishes.
                entryFlag = false;
            }
            else if (0 == String.Compare(Path.GetExtension(BIN), ".ALDENORLangPack", true))
            {
                ThreadStart ts = () => UpdateHelper.UpdateLanguage(BIN);
                Thread thread = new Thread(ts);
                thread.IsBackground = true;
                thread.Start();
                entryFlag = false;
            }
            else
            {
                ThreadStart ts = () => UpdateHelper.Update(BIN);
                Thread thread = new Thread(ts);
                thread.IsBackground = true;
                thread.Start();
                entryFlag = false;
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // On finding the disk, polling stops, the label is swapped for the update item, and
            // package selection starts as if the item had been tapped.
            if (IsUSBDiskExisted)
            {
                tickCount = 0;
                timer.Enabled = false;
                liUsbUpdate.Visible = true;
                ucLabel1.Visible = false;
                liUsbUpdate_Click(null, new EventArgs());
            }
            else
            {
                tickCount++;
                // Gives up after 21 misses, about 10.5 s at 500 ms, and shows the not-found text;
                // polling restarts only on a new USB notification.
                if (tickCount > 20)
                {
                    timer.Enabled = false;
                    ucLabel1.LocalizableTextKeyword = "DRADETO_Update_USBNotFound";
                    tickCount = 0;
                }
            }
        }

        void ShowUpdateMessage(string message)
        {
            UIHelper.UIThreadSafe(this, delegate
            {
                // A null message closes the splash box; any other text is shown with animation
                // switched on.
                if (null == message)
                    Splash.CloseBox();
                else
                {
                    if (!Splash.Entity.Animated)
                        Splash.Entity.Animated = true;
                    Splash.Entity.ShowMessage(message);
                }
            });
        }
    }
}
