using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Core.Platform;
using DRADETO.Resources;
using DRADETO.UI.Components;
using SelreFen.IO.Log;

namespace DRADETO.UI.Setup.Service.Update
{
    /// <summary>
    /// Installs the update packages: a program package (*.DRADETOUpdate, a zip of the program's
    /// files) is unpacked over the program's folder and the program restarts; a device
    /// description library (*.GTCDDLib, *.ATCDDLib) is copied into UserData\DDLib; a language
    /// pack (*.ALDENORLangPack, a zip of language files) is unpacked into the lang folder. A failed
    /// install is told to the user and answered false.
    /// </summary>
    public static class UpdateHelper
    {
        /// <summary>
        /// Shows the progress of an install; null closes the message.
        /// </summary>
        public static Action<string> ShowUpdateMessage;

        /// <summary>
        /// Installs a program package and restarts the program; false when it failed.
        /// </summary>
        public static bool Update(string bin)
        {
            if (!Unpack(bin, AppDomain.CurrentDomain.BaseDirectory)) return false;
            PlatformHelper.ReBoot();
            return true;
        }

        /// <summary>
        /// Installs a device description library; false when it failed.
        /// </summary>
        public static bool UpdateDDLibrary(string bin)
        {
            return Run(bin, () =>
            {
                string folder = Path.Combine(FilePath.UserData, "DDLib");
                Directory.CreateDirectory(folder);
                File.Copy(bin, Path.Combine(folder, Path.GetFileName(bin)), true);
            });
        }

        /// <summary>
        /// Installs the language files of a language pack; false when it failed.
        /// </summary>
        public static bool UpdateLanguage(string bin)
        {
            return Unpack(bin, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lang"));
        }

        /// <summary>
        /// Unpacks the zip over the folder, replacing files of the same name.
        /// </summary>
        private static bool Unpack(string bin, string folder)
        {
            return Run(bin, () =>
            {
                string temp = Path.Combine(Path.GetTempPath(), "DRADETOUpdate_" + Guid.NewGuid().ToString("N"));
                try
                {
                    ZipFile.ExtractToDirectory(bin, temp);
                    foreach (string file in Directory.GetFiles(temp, "*", SearchOption.AllDirectories))
                    {
                        string target = Path.Combine(folder, file.Substring(temp.Length + 1));
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        File.Copy(file, target, true);
                    }
                }
                finally
                {
                    if (Directory.Exists(temp)) Directory.Delete(temp, true);
                }
            });
        }

        /// <summary>
        /// Runs an install step with its message; false when it failed (the error is logged and
        /// shown in a message box).
        /// </summary>
        private static bool Run(string bin, Action install)
        {
            Show(StringsManager.GetString("DRADETO_Update_Service_Update") + " " + Path.GetFileName(bin));
            try
            {
                install();
                Show(null);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteError(typeof(UpdateHelper), ex.Message);
                Show(null);
                ShowFailure(StringsManager.GetString("DRADETO_Update_Failed") + " " + Path.GetFileName(bin) + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Shows a failed install in a message box over the program's top window, on that window's
        /// thread (the program's UI thread, where the install's message has closed before), so that
        /// the install's caller goes on and no other thread uses the windows.
        /// </summary>
        private static void ShowFailure(string message)
        {
            Form top = Application.OpenForms.Count > 0 ? Application.OpenForms[Application.OpenForms.Count - 1] : null;
            if (top != null)
                top.BeginInvoke((MethodInvoker)(() => IMessageBox.Show(message, StringsManager.GetString("DRADETO_Update_Service_Update"), MessageBoxButtons.OK, MessageBoxIcon.Warning, true)));
        }

        private static void Show(string message)
        {
            Action<string> show = ShowUpdateMessage;
            if (show != null) show(message);
        }
    }
}
