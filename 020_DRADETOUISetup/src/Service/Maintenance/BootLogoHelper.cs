using System;
using System.IO;
using SelreFen.IO.Log;

namespace DRADETO.UI.Setup.Service.Maintenance
{
    /// <summary>
    /// Installs the picture the boot loader shows at power-on. This machine has no boot loader:
    /// the picture is copied to FlashDisk\BootLogo plus its extension, as the start logo goes to
    /// FlashDisk\Logo.bmp.
    /// </summary>
    public static class BootLogoHelper
    {
        /// <summary>
        /// Installs the picture file; false when it can't be copied.
        /// </summary>
        public static bool UpdateBootLogo(string fileName)
        {
            try
            {
                Directory.CreateDirectory("FlashDisk");
                File.Copy(fileName, @"FlashDisk\BootLogo" + Path.GetExtension(fileName), true);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteError(typeof(BootLogoHelper), ex.Message);
                return false;
            }
        }
    }
}
