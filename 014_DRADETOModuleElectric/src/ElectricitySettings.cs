using System.Globalization;
using DRADETO.Core;
using SelreFen.IO.Profile;

namespace DRADETO.Module.Electric
{
    /// <summary>
    /// 电测量设置: resolutions, stability options and whether CH1 and CH2 work as a pair, kept in
    /// the section "Electricity" of the profile Electricity.config.
    /// </summary>
    public static class ElectricitySettings
    {
        /// <summary>
        /// Raised when CH1 and CH2 are attached to or detached from each other.
        /// </summary>
        public delegate void ElecChannelAttachedChangedEventHandler(bool isAttached);

        public static event ElecChannelAttachedChangedEventHandler OnElecChannelAttachedChanged;

        private const string Section = "Electricity";
        private static readonly iProfile _profile = new iProfile(string.Format(@"{0}\Electricity.config", FilePath.Profiles_Config));
        private static bool _attached = Read("ElectricChannelsAttached", false);
        private static int _temperatureResolution = (int)Read("CHTemperatureResolution", 3);
        private static int _currentVoltageResolution = (int)Read("CurrentVoltageResolution", 4);
        private static ElectricityStabilityOptions _stability = new ElectricityStabilityOptions(
            Read("StabilityTolerance", ElectricityStabilityOptions.TEMP_MIN_STABILITY_TOLERANCE),
            (float)Read("StabilizationTime", ElectricityStabilityOptions.TEMP_MIN_STABILIZATION_TIME));

        /// <summary>
        /// True when CH1 and CH2 measure together (one sensor on both).
        /// </summary>
        public static bool ElectricChannelsAttached
        {
            get { return _attached; }
            set
            {
                if (_attached == value) return;
                _attached = value;
                _profile.SetValue(Section, "ElectricChannelsAttached", value);
                ElecChannelAttachedChangedEventHandler handler = OnElecChannelAttachedChanged;
                if (handler != null) handler(value);
            }
        }

        /// <summary>
        /// Decimals of temperatures.
        /// </summary>
        public static int CHTemperatureResolution
        {
            get { return _temperatureResolution; }
            set { _temperatureResolution = value; _profile.SetValue(Section, "CHTemperatureResolution", value); }
        }

        /// <summary>
        /// Decimals of currents and voltages.
        /// </summary>
        public static int CurrentVoltageResolution
        {
            get { return _currentVoltageResolution; }
            set { _currentVoltageResolution = value; _profile.SetValue(Section, "CurrentVoltageResolution", value); }
        }

        /// <summary>
        /// Stability of temperature readings.
        /// </summary>
        public static ElectricityStabilityOptions ChannelStabilityOptions
        {
            get { return _stability; }
            set
            {
                _stability = value;
                _profile.SetValue(Section, "StabilityTolerance", value.StabilityTolerance);
                _profile.SetValue(Section, "StabilizationTime", value.StabilizationTime);
            }
        }

        /// <summary>
        /// Stability of electrical readings.
        /// </summary>
        public static ElectricityStabilityOptions ChannelElecStabilityOptions { get; set; } = ElectricityStabilityOptions.ElectricalOptions;

        /// <summary>
        /// Whether CH1 is shown (set by the main screen's view mode).
        /// </summary>
        public static bool CHAVisible { get; set; } = true;

        /// <summary>
        /// Whether CH2 is shown (set by the main screen's view mode).
        /// </summary>
        public static bool CHBVisible { get; set; } = true;

        private static double Read(string key, double defaultValue)
        {
            double value;
            return double.TryParse(_profile.GetValue(Section, key, string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        private static bool Read(string key, bool defaultValue)
        {
            bool value;
            return bool.TryParse(_profile.GetValue(Section, key, string.Empty), out value) ? value : defaultValue;
        }
    }
}
