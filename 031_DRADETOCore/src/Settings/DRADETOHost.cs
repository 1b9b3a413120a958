using System;
using System.Globalization;
using System.IO;

using SelreFen.Application.Core;
using SelreFen.IO.Profile;

namespace DRADETO.Core.Settings
{
    /// <summary>
    /// The instrument's identity and the features it was built with, as set in the factory: kept in
    /// the section "Host" of the profile file Host.config in <see cref="FilePath.Profiles_Config"/>,
    /// read anew on each use.
    /// </summary>
    public static class DRADETOHost
    {
        const string Section = "Host";


        /// <summary>
        /// The profile file the host settings are kept in.
        /// </summary>
        public static string ProfileName
        {
            get { return Path.Combine(FilePath.Profiles_Config, "Host.config"); }
        }

        internal static string Read(string key, string defaultValue)
        {
            return new iProfile(ProfileName).GetValue(Section, key, defaultValue);
        }

        internal static bool ReadBool(string key)
        {
            bool value;
            return bool.TryParse(Read(key, null), out value) && value;
        }

        internal static void Write(string key, string value)
        {
            new iProfile(ProfileName).SetValue(Section, key, value);
        }

        static double ReadDouble(string key)
        {
            double value;
            return double.TryParse(Read(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        /// <summary>
        /// Whether the instrument has the HART modem.
        /// </summary>
        public static bool HARTEnable
        {
            get { return ReadBool("HARTEnable"); }
        }

        /// <summary>
        /// Whether the instrument has the WLAN module.
        /// </summary>
        public static bool WLANEnable
        {
            get { return ReadBool("WLANEnable"); }
        }

        /// <summary>
        /// Whether the instrument has the top external reference channel.
        /// </summary>
        public static bool TopExtEnable
        {
            get { return ReadBool("TopExtEnable"); }
        }

        /// <summary>
        /// Whether a password is asked for when the instrument starts.
        /// </summary>
        public static bool BootUpPasswordProtectionEnable
        {
            get { return ReadBool("BootUpPasswordProtectionEnable"); }
            set { Write("BootUpPasswordProtectionEnable", value.ToString()); }
        }

        /// <summary>
        /// The instrument's serial number.
        /// </summary>
        public static string SerialNumber
        {
            get { return Read("SerialNumber", string.Empty); }
        }

        /// <summary>
        /// The instrument's model name.
        /// </summary>
        public static string Model
        {
            get { return Read("Model", string.Empty); }
        }

        /// <summary>
        /// The languages the instrument offers, comma-separated.
        /// </summary>
        public static string Language
        {
            get { return Read("Language", string.Empty); }
        }

        /// <summary>
        /// The lowest temperature of the block in °C.
        /// </summary>
        public static double RangeLow
        {
            get { return ReadDouble("RangeLow"); }
        }

        /// <summary>
        /// The highest temperature of the block in °C.
        /// </summary>
        static double RangeHigh
        {
            get { return ReadDouble("RangeHigh"); }
        }

        /// <summary>
        /// The version of this program.
        /// </summary>
        public static Version AppVersion
        {
            get { return typeof(DRADETOHost).Assembly.GetName().Version; }
        }

        /// <summary>
        /// The temperature range of the block in the system temperature unit, e.g. "-25 ~ 150°C".
        /// </summary>
        public static string GetRangeText()
        {
            TemperatureUnit unit = SystemSettings.SystemTemperatureUnit;
            return string.Format("{0} ~ {1}{2}", Math.Round(unit.ConvertFromCelsius(RangeLow), 1),
                Math.Round(unit.ConvertFromCelsius(RangeHigh), 1), unit.Name);
        }
    }
}
