using System.IO;

using SelreFen.IO.Profile;

namespace DRADETO.Core.Configs.Settings
{
    /// <summary>
    /// The saved Bluetooth settings, kept in the section "Bluetooth" of the profile file
    /// Bluetooth.config in <see cref="FilePath.Profiles_Config"/>.
    /// </summary>
    public static class BTSettingProfile
    {
        const string Section = "Bluetooth";

        static readonly iProfile _profile = new iProfile(Path.Combine(FilePath.Profiles_Config, "Bluetooth.config"));

        /// <summary>
        /// Whether the Bluetooth radio was left open.
        /// </summary>
        public static bool IsOpened
        {
            get
            {
                bool value;
                return bool.TryParse(_profile.GetValue(Section, "IsOpened", null), out value) && value;
            }
            set { _profile.SetValue(Section, "IsOpened", value.ToString()); }
        }
    }
}
