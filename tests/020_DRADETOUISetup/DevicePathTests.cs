/*
 * Checks that the service tools read and write the device's real folders: the configuration editor
 * browsing and saving profiles, the logo picker, the log viewer, and the export of live data logs
 * to the USB disk. Each test gives its files random names. At the end it deletes those files, and
 * any folders it had to create. List rows are found by name and tapped at their computed position.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.LiveDataLog;
using DRADETO.UI.Components;
using DRADETO.UI.Setup.Service.Maintenance;
using DRADETO.UI.Setup.Service.Update.Diagnosis;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.IO.Log;
using SelreFen.OS;
using Tests.Windows;
using Xunit;

namespace Tests.Setup
{
    /// <summary>
    /// The service tools find the files under the device's paths (back-slashes, the SD card
    /// "\Storage_Card", the USB disk "\Hard Disk") where the program writes them.
    /// </summary>
    public class DevicePathTests
    {
        /// <summary>
        /// The names of the files and folders in the list the form shows in front.
        /// </summary>
        private static List<string> Shown(Form form)
        {
            // The form's first control must be its list box; every item in it is a FileSystemInfo,
            // so files and folders both give their Name.
            ucListBox list = (ucListBox)form.Controls[0];
            return list.GetData(0, list.TotalItemCount).ConvertAll(o => ((FileSystemInfo)o).Name);
        }

        private static void TapRow(Form form, string name)
        {
            ucListBox list = (ucListBox)form.Controls[0];
            // The point is 100 pixels in and half a row below the row's top, so index 2 with
            // 40-pixel rows is tapped at y 100; this assumes the list shows its first item at the
            // top.
            Finger.Tap(list, new Point(100, Shown(form).IndexOf(name) * list.ItemHeight + list.ItemHeight / 2));
        }

        [Fact]
        public void EditConfigurationFileOpensAFolderAndGoesBack()
        {
            // With 0 the form starts on the configuration folders, while the 1 used in the log
            // test lists the log files.
            using (EditConfigFileForm form = new EditConfigFileForm(0, "Edit"))
            {
                TapRow(form, "Config");
                Assert.Contains("Host.config", Shown(form));
                ucToolBar bar = Finger.FindAll<ucToolBar>(form)[0];
                // The top button steps back from Config to the list holding it, and pressed again
                // there it closes the form with OK.
                Finger.Tap(bar.TopButton);
                Assert.Contains("Config", Shown(form));
                Finger.Tap(bar.TopButton);
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
        }

        [Fact]
        public void SaveTappedInTheFolderListWritesNothing()
        {
            using (EditConfigFileForm form = new EditConfigFileForm(0, "Edit"))
            using (Finger.WhenOpens<IMessageBox>(box => Finger.Tap(box.Controls["btnOK"])))
            {
                // Saving while a folder list, not a file, is shown must leave that list as it was.
                Finger.Tap(Finger.FindAll<ucToolBar>(form)[0].BottomButton);
                Assert.Contains("Config", Shown(form));
            }
        }

        [Fact]
        public void ProfileSavedUnchangedInTheEditorKeepsItsFirstSection()
        {
            string name = "Edit" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".config";
            string file = Path.Combine(FilePath.Profiles_Config, name);
            // The profile gets a single Authorization section; opening it and saving it without
            // change must not lose that first section.
            new SelreFen.IO.Profile.iProfile(file).SetValue("Authorization", "ExpirationEnable", true);
            try
            {
                using (EditConfigFileForm form = new EditConfigFileForm(0, "Edit"))
                using (Finger.WhenOpens<IMessageBox>(box => Finger.Tap(box.Controls["btnOK"])))
                {
                    TapRow(form, "Config");
                    TapRow(form, name);
                    Finger.Tap(Finger.FindAll<ucToolBar>(form)[0].BottomButton);
                }
                // The stored value is read back as text, so the boolean is checked as True.
                Assert.Equal("True", new SelreFen.IO.Profile.iProfile(file).GetValue("Authorization", "ExpirationEnable"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void UpdateLogoShowsTheLogoPictures()
        {
            string folder = Utility.StartupPath + @"\Logo";
            Directory.CreateDirectory(folder);
            string logo = folder + @"\Test" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".bmp";
            // A 40 by 30 bitmap under a random name in the Logo folder must appear as a radio
            // button titled with the file name without its extension and carrying an image.
            using (Bitmap bitmap = new Bitmap(40, 30))
            using (FileStream file = File.Create(logo))
                bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Bmp);
            try
            {
                using (UpdateLogoForm form = new UpdateLogoForm())
                    Assert.Contains(Finger.FindAll<ucRadioButton>(form), b => b.Text == Path.GetFileNameWithoutExtension(logo) && b.Image != null);
            }
            finally
            {
                File.Delete(logo);
            }
        }

        [Fact]
        public void ViewLogListsTheProgramsLog()
        {
            // Writing one entry makes sure today's log file exists before the viewer lists it.
            LogHelper.WriteInfo(typeof(DevicePathTests), "view log");
            using (EditConfigFileForm form = new EditConfigFileForm(1, "View log"))
                Assert.Contains(DateTime.Now.ToString("yyyy-MM-dd") + ".txt", Shown(form));
        }

        [Fact]
        public void ExportLogCopiesTheLiveDataLogsToTheUsbDisk()
        {
            string name = LiveDataLogFileManager.GetDateFileNameWithExtension(DateTime.Now);
            // What the test makes on the SD card and the USB disk goes again at its end.
            string folder = DeviceMonitor.UsbDiskName + @"\LiveDataLog", exported = folder + @"\" + name;
            // These flags record which folders did not exist beforehand, so only what the test
            // made is removed.
            bool sdMade = !Directory.Exists(MaintenanceForm.SDCardPath), usbMade = !Directory.Exists(DeviceMonitor.UsbDiskName);
            bool folderMade = !Directory.Exists(folder);
            Directory.CreateDirectory(DeviceMonitor.UsbDiskName);
            LiveDataLogger.Initialize(FilePath.LiveDataLogFilePath);
            try
            {
                // The logger's first row is there (a new card's log starts empty).
                string log = FilePath.LiveDataLogFilePath + @"\" + name;
                // The log file is polled until it exists and is not empty, within the limit of 10,
                // before the export is tapped.
                Assert.True(Finger.WaitFor(() => File.Exists(log) && new FileInfo(log).Length > 0, 10));
                using (MaintenanceForm form = new MaintenanceForm(CalibrationRole.Engineer))
                    Finger.Tap(form.Controls["liExportLog"]);
                Assert.True(new FileInfo(exported).Length > 0);
            }
            finally
            {
                LiveDataLogger.Uninitialize();
                File.Delete(exported);
                // A USB root made by the test is removed whole; otherwise only a LiveDataLog
                // folder it made is removed.
                if (usbMade || folderMade) Directory.Delete(usbMade ? DeviceMonitor.UsbDiskName : folder, true);
                if (sdMade) Directory.Delete(MaintenanceForm.SDCardPath, true);
            }
        }
    }
}
