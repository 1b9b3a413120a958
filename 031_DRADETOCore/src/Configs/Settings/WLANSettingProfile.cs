using System.Globalization;
using System.IO;

using SelreFen.IO.Profile;

namespace DRADETO.Core.Configs.Settings
{
    /// <summary>
    /// The saved WLAN settings, kept in the section "WLAN" of the profile file WLAN.config in
    /// <see cref="FilePath.Profiles_Config"/>.
    /// </summary>
    public static class WLANSettingProfile
    {
        const string Section = "WLAN";

        static readonly iProfile _profile = new iProfile(Path.Combine(FilePath.Profiles_Config, "WLAN.config"));

        /// <summary>
        /// The radio mode the WLAN module opens with (its RADIOMODE number).
        /// </summary>
        public static int RadioMode
        {
            get
            {
                int value;
                return int.TryParse(_profile.GetValue(Section, "RadioMode", null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
            }
            set { _profile.SetValue(Section, "RadioMode", value); }
        }
    }
}
