using System.IO;
using DRADETO.Core;
using DRADETO.Module.Controller;
using SelreFen.IO.Profile;

namespace DRADETO
{
    /// <summary>
    /// The control settings kept beside the controller's own parameters: the resolution (decimals)
    /// of the block and of the external reference temperature, and whether a plugged external
    /// reference sensor is used at once. They are kept in the section "ControlConfig" of the
    /// profile file ControlSettings.config in <see cref="FilePath.Profiles_Config"/>.
    /// </summary>
    public static class ControlConfigSettings
    {
        const string Section = "ControlConfig";

        static readonly iProfile _profile = new iProfile(Path.Combine(FilePath.Profiles_Config, "ControlSettings.config"));

        static int ReadInt(string key, int defaultValue)
        {
            int value;
            return int.TryParse(_profile.GetValue(Section, key, null), out value) ? value : defaultValue;
        }

        /// <summary>
        /// Decimals of the block temperature (0 to 2).
        /// </summary>
        public static int ControlResolution
        {
            get { return ReadInt("ControlResolution", 2); }
            set { _profile.SetValue(Section, "ControlResolution", value); }
        }

        /// <summary>
        /// Decimals of the external reference temperature (0 to 3).
        /// </summary>
        public static int ExternalResolution
        {
            get { return ReadInt("ExternalResolution", 3); }
            set { _profile.SetValue(Section, "ExternalResolution", value); }
        }

        /// <summary>
        /// True when a plugged external reference sensor becomes the control reference at once.
        /// </summary>
        public static bool IsAutoExtRefSource
        {
            get
            {
                bool value;
                return bool.TryParse(_profile.GetValue(Section, "IsAutoExtRefSource", null), out value) && value;
            }
            set { _profile.SetValue(Section, "IsAutoExtRefSource", value); }
        }

        /// <summary>
        /// The block's fastest heating/cooling rate in °C a minute.
        /// </summary>
        public static double MaxSlewRateCelsius
        {
            get { return Controller.Entity.MaxControlSpeed; }
        }
    }
}
