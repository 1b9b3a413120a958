using System.Globalization;
using System.IO;
using DRADETO.Core;
using SelreFen.IO.Profile;

namespace DRADETO.UI.Setup.Service.Update.Diagnosis
{
    /// <summary>
    /// The USB function driver's vendor and product IDs, which the instrument shows to a PC. This
    /// machine has no USB function driver: the IDs are kept in the section "USBFn" of
    /// USBFn.config in the config profiles (the instrument's own IDs, 2E19, while none is set).
    /// </summary>
    public static class USBFn
    {
        private const string Section = "USBFn";
        private const ushort DefaultVid = 0x2E19;

        private static string ProfileName
        {
            get { return Path.Combine(FilePath.Profiles_Config, "USBFn.config"); }
        }

        /// <summary>
        /// Reads the vendor and product IDs.
        /// </summary>
        public static void GetVIDPID(out ushort vid, out ushort pid)
        {
            iProfile profile = new iProfile(ProfileName);
            if (!ushort.TryParse(profile.GetValue(Section, "VID", null), NumberStyles.Integer, CultureInfo.InvariantCulture, out vid))
                vid = DefaultVid;
            if (!ushort.TryParse(profile.GetValue(Section, "PID", null), NumberStyles.Integer, CultureInfo.InvariantCulture, out pid))
                pid = 0;
        }

        /// <summary>
        /// Sets the vendor and product IDs.
        /// </summary>
        public static void SetVIDPID(ushort vid, ushort pid)
        {
            iProfile profile = new iProfile(ProfileName);
            profile.SetValue(Section, "VID", vid);
            profile.SetValue(Section, "PID", pid);
        }
    }
}
