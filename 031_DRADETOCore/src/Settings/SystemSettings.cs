using System;
using System.Globalization;
using System.IO;

using SelreFen.Application.Core;
using SelreFen.IO.Profile;

namespace DRADETO.Core.Settings
{
    /// <summary>
    /// The instrument's system settings (temperature unit, power grid, display, sound, screen saver,
    /// theme, ...), kept in the section "System" of the profile file app.config in
    /// <see cref="FilePath.Profiles_Config"/>. Each setter writes the value to the profile, so a
    /// change survives a restart.
    /// </summary>
    public static class SystemSettings
    {
        /// <summary>
        /// Raised when the system temperature unit changes.
        /// </summary>
        public delegate void SystemSettingTemperatureUnitChangedEventHandler(TemperatureUnit unit);

        /// <summary>
        /// Raised after <see cref="SystemTemperatureUnit"/> is set to another unit.
        /// </summary>
        public static event SystemSettingTemperatureUnitChangedEventHandler OnSystemTemperatureUnitChanged;

        const string Section = "System";

        static iProfile _profile;
        static TemperatureUnit _systemTemperatureUnit;
        static int _notificationRollBackupIndex;
        static int _powerGridVoltageMode;
        static int _powerGridFrequencyIndex;
        static SensorDisplay _rtdDisplay;
        static SensorDisplay _sprtDisplay;
        static SensorDisplay _cvdDisplay;
        static SensorDisplay _thermistroDisplay;
        static SensorDisplay _smartDisplay;
        static int _screenSaverTimeroutMinutes;
        static bool _enabled24V;
        static uint _brightness;
        static bool _touchBeepEnable;
        static bool _promptBeepEnable;
        static bool _overRangeBeepEnable;
        static string _selectedThemeName;
        static double _slewRateLimit;
        static string _cjcaCalDate;
        static string _cjcbCalDate;
        static string _language;

        static SystemSettings()
        {
            Load();
        }

        /// <summary>
        /// The profile file the settings are kept in.
        /// </summary>
        public static string ProfileName
        {
            get { return Path.Combine(FilePath.Profiles_Config, "app.config"); }
        }

        /// <summary>
        /// Reads all settings from the profile; a missing value takes its default.
        /// </summary>
        static void Load()
        {
            _profile = new iProfile(ProfileName);
            _systemTemperatureUnit = Helper.FindTemperatureUnit(Read("SystemTemperatureUnit", TemperatureUnit.C.Name));
            _notificationRollBackupIndex = ReadInt("NotificationRollBackupIndex", 0);
            _powerGridVoltageMode = ReadInt("PowerGridVoltageMode", 0);
            _powerGridFrequencyIndex = ReadInt("PowerGridFrequencyIndex", 0);
            _rtdDisplay = (SensorDisplay)ReadInt("RTDDisplay", 0);
            _sprtDisplay = (SensorDisplay)ReadInt("SPRTDisplay", 0);
            _cvdDisplay = (SensorDisplay)ReadInt("CVDDisplay", 0);
            _thermistroDisplay = (SensorDisplay)ReadInt("ThermistroDisplay", 0);
            _smartDisplay = (SensorDisplay)ReadInt("SmartDisplay", 0);
            _screenSaverTimeroutMinutes = ReadInt("ScreenSaverTimeroutMinutes", 0);
            _enabled24V = ReadBool("Enabled24V", false);
            _brightness = (uint)ReadInt("Brightness", 100);
            _touchBeepEnable = ReadBool("TouchBeepEnable", true);
            _promptBeepEnable = ReadBool("PromptBeepEnable", true);
            _overRangeBeepEnable = ReadBool("OverRangeBeepEnable", true);
            _selectedThemeName = Read("SelectedThemeName", "Dark");
            _slewRateLimit = double.Parse(Read("SlewRateLimit", "0"), CultureInfo.InvariantCulture);
            _cjcaCalDate = Read("CJCA_CalDate", string.Empty);
            _cjcbCalDate = Read("CJCB_CalDate", string.Empty);
            _language = Read("Language", "en");
        }

        static string Read(string key, string defaultValue)
        {
            return _profile.GetValue(Section, key, defaultValue);
        }

        static int ReadInt(string key, int defaultValue)
        {
            int value;
            return int.TryParse(Read(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        static bool ReadBool(string key, bool defaultValue)
        {
            bool value;
            return bool.TryParse(Read(key, null), out value) ? value : defaultValue;
        }

        static void Write(string key, object value)
        {
            _profile.SetValue(Section, key, Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The temperature unit the whole program shows temperatures in.
        /// </summary>
        public static TemperatureUnit SystemTemperatureUnit
        {
            get { return _systemTemperatureUnit; }
            set
            {
                if (value == null || value == _systemTemperatureUnit) return;
                _systemTemperatureUnit = value;
                Write("SystemTemperatureUnit", value.Name);
                SystemSettingTemperatureUnitChangedEventHandler handler = OnSystemTemperatureUnitChanged;
                if (handler != null) handler(value);
            }
        }

        /// <summary>
        /// The number of the diagnosis log file last written (the logs roll over a fixed count).
        /// </summary>
        public static int NotificationRollBackupIndex
        {
            get { return _notificationRollBackupIndex; }
            set { _notificationRollBackupIndex = value; Write("NotificationRollBackupIndex", value); }
        }

        /// <summary>
        /// The power grid voltage: 0 for 220 V, 1 for 110 V.
        /// </summary>
        public static int PowerGridVoltageMode
        {
            get { return _powerGridVoltageMode; }
            set { _powerGridVoltageMode = value; Write("PowerGridVoltageMode", value); }
        }

        /// <summary>
        /// The power grid frequency: 0 for 50 Hz, 1 for 60 Hz.
        /// </summary>
        public static int PowerGridFrequencyIndex
        {
            get { return _powerGridFrequencyIndex; }
            set { _powerGridFrequencyIndex = value; Write("PowerGridFrequencyIndex", value); }
        }

        /// <summary>
        /// The power grid voltage in volts, after <see cref="PowerGridVoltageMode"/>.
        /// </summary>
        public static int PowerGridVoltage
        {
            get { return _powerGridVoltageMode == 1 ? 110 : 220; }
        }

        /// <summary>
        /// The power grid frequency in hertz, after <see cref="PowerGridFrequencyIndex"/>.
        /// </summary>
        public static int PowerGridFrequency
        {
            get { return _powerGridFrequencyIndex == 1 ? 60 : 50; }
        }

        /// <summary>
        /// How RTD sensors are named in lists.
        /// </summary>
        public static SensorDisplay RTDDisplay
        {
            get { return _rtdDisplay; }
            set { _rtdDisplay = value; Write("RTDDisplay", (int)value); }
        }

        /// <summary>
        /// How SPRT sensors are named in lists.
        /// </summary>
        public static SensorDisplay SPRTDisplay
        {
            get { return _sprtDisplay; }
            set { _sprtDisplay = value; Write("SPRTDisplay", (int)value); }
        }

        /// <summary>
        /// How CVD sensors are named in lists.
        /// </summary>
        public static SensorDisplay CVDDisplay
        {
            get { return _cvdDisplay; }
            set { _cvdDisplay = value; Write("CVDDisplay", (int)value); }
        }

        /// <summary>
        /// How thermistors are named in lists.
        /// </summary>
        public static SensorDisplay ThermistroDisplay
        {
            get { return _thermistroDisplay; }
            set { _thermistroDisplay = value; Write("ThermistroDisplay", (int)value); }
        }

        /// <summary>
        /// How smart (read-only) sensors are named in lists.
        /// </summary>
        public static SensorDisplay SmartDisplay
        {
            get { return _smartDisplay; }
            set { _smartDisplay = value; Write("SmartDisplay", (int)value); }
        }

        /// <summary>
        /// Minutes without a touch before the screen saver starts (0: never).
        /// </summary>
        public static int ScreenSaverTimeroutMinutes
        {
            get { return _screenSaverTimeroutMinutes; }
            set { _screenSaverTimeroutMinutes = value; Write("ScreenSaverTimeroutMinutes", value); }
        }

        /// <summary>
        /// Whether the 24 V loop supply of the electrical board is on.
        /// </summary>
        public static bool Enabled24V
        {
            get { return _enabled24V; }
            set { _enabled24V = value; Write("Enabled24V", value); }
        }

        /// <summary>
        /// The screen brightness.
        /// </summary>
        public static uint Brightness
        {
            get { return _brightness; }
            set { _brightness = value; Write("Brightness", value); }
        }

        /// <summary>
        /// Whether a touch beeps.
        /// </summary>
        public static bool TouchBeepEnable
        {
            get { return _touchBeepEnable; }
            set { _touchBeepEnable = value; Write("TouchBeepEnable", value); }
        }

        /// <summary>
        /// Whether prompts and errors beep.
        /// </summary>
        public static bool PromptBeepEnable
        {
            get { return _promptBeepEnable; }
            set { _promptBeepEnable = value; Write("PromptBeepEnable", value); }
        }

        /// <summary>
        /// Whether a reading over its range beeps.
        /// </summary>
        public static bool OverRangeBeepEnable
        {
            get { return _overRangeBeepEnable; }
            set { _overRangeBeepEnable = value; Write("OverRangeBeepEnable", value); }
        }

        /// <summary>
        /// The name of the selected colour theme (applies after a restart); Dark, the theme the
        /// program starts with, until one is chosen.
        /// </summary>
        public static string SelectedThemeName
        {
            get { return _selectedThemeName; }
            set { _selectedThemeName = value; Write("SelectedThemeName", value); }
        }

        /// <summary>
        /// The slew rate limit last set on the controller.
        /// </summary>
        public static double SlewRateLimit
        {
            get { return _slewRateLimit; }
            set { _slewRateLimit = value; Write("SlewRateLimit", value); }
        }

        /// <summary>
        /// The date of the last calibration of cold junction A.
        /// </summary>
        public static string CJCA_CalDate
        {
            get { return _cjcaCalDate; }
            set { _cjcaCalDate = value; Write("CJCA_CalDate", value); }
        }

        /// <summary>
        /// The date of the last calibration of cold junction B.
        /// </summary>
        public static string CJCB_CalDate
        {
            get { return _cjcbCalDate; }
            set { _cjcbCalDate = value; Write("CJCB_CalDate", value); }
        }

        /// <summary>
        /// The name of the language the program shows its texts in (applies after a restart).
        /// </summary>
        internal static string Language
        {
            get { return _language; }
            set { _language = value; Write("Language", value); }
        }

        /// <summary>
        /// Whether the first-start initialisation (date, time, supply) was done; a factory restore
        /// clears it.
        /// </summary>
        public static bool Initialized
        {
            get { return ReadBool("Initialized", false); }
            set { Write("Initialized", value); }
        }

        /// <summary>
        /// Puts the settings back to their defaults: the profile file is removed and read again.
        /// </summary>
        public static void FactoryRestore(Roles role)
        {
            TemperatureUnit oldUnit = _systemTemperatureUnit;
            if (File.Exists(ProfileName)) File.Delete(ProfileName);
            Load();
            if (_systemTemperatureUnit != oldUnit)
            {
                SystemSettingTemperatureUnitChangedEventHandler handler = OnSystemTemperatureUnitChanged;
                if (handler != null) handler(_systemTemperatureUnit);
            }
        }
    }
}
