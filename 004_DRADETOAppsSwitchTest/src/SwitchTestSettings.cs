/*
 * Keeps the switch-test settings in static fields that are mirrored to a profile file under the
 * section "SwitchTest". Each property returns its cached field, and its setter writes to the
 * profile only when the new value differs. The static constructor loads every value once, before
 * any member is first used. The profile object itself is created the first time the Profile
 * property is read. Channels A and B each have their own enable flag and an integer switch type.
 */
using SelreFen.IO.Profile;

using DRADETO.Core;

namespace DRADETO.Apps.SwitchTest
{
    public class SwitchTestSettings
    {
        static iProfile _profile = null;
        /// <summary>
        /// Created on first access, at Applications\SwitchTestSettings.config beneath
        /// FilePath.Profiles.
        /// </summary>
        static iProfile Profile
        {
            get
            {
                if (_profile == null)
                {
                    _profile = new iProfile(string.Format(@"{0}\Applications\SwitchTestSettings.config", FilePath.Profiles));
                }
                return _profile;
            }
        }

        static string SectionName = "SwitchTest";

        /// <summary>
        /// NaN marks a temperature that has never been set. Because NaN != NaN is true, assigning
        /// NaN to TempStart or TempEnd writes to the profile every time.
        /// </summary>
        static float _tempStart = float.NaN;
        static float _tempEnd = float.NaN;
        /// <summary>
        /// When the key is missing, loading reads the default "60", so 100 stays only if loading
        /// throws before ControlSpeed is parsed.
        /// </summary>
        static float _controlSpeed = 100; // 控制速度
        static int _stroke = 0;
        static int _repeats = 1;

        public static float TempStart
        {
            get { return _tempStart; }
            set
            {
                // The equality check keeps repeated assignments of the same value from rewriting
                // the profile.
                if (_tempStart != value)
                {
                    _tempStart = value;
                    Profile.SetValue(SectionName, "TempStart", value);
                }
            }
        }

        public static float TempEnd
        {
            get { return _tempEnd; }
            set
            {
                if (_tempEnd != value)
                {
                    _tempEnd = value;
                    Profile.SetValue(SectionName, "TempEnd", value);
                }
            }
        }

        public static float ControlSpeed
        {
            get { return _controlSpeed; }
            set
            {
                if (_controlSpeed != value)
                {
                    _controlSpeed = value;
                    Profile.SetValue(SectionName, "ControlSpeed", value);
                }
            }
        }

        public static int Stroke
        {
            get { return _stroke; }
            set
            {
                if (_stroke != value)
                {
                    _stroke = value;
                    Profile.SetValue(SectionName, "Stroke", value);
                }
            }
        }

        public static int Repeats
        {
            get { return _repeats; }
            set
            {
                if (_repeats != value)
                {
                    _repeats = value;
                    Profile.SetValue(SectionName, "Repeats", value);
                }
            }
        }

        static bool _chaEnable = false;
        public static bool ChaSwitchEnable
        {
            get { return _chaEnable; }
            set
            {
                if (_chaEnable != value)
                {
                    _chaEnable = value;
                    Profile.SetValue(SectionName, "CHAEnable", value);
                }
            }
        }
        /// <summary>
        /// The category is stored as a plain int under "CHASwitchType"; the same pattern holds for
        /// channel B under "CHBSwitchType".
        /// </summary>
        static int _chaSwitchType = 0;
        public static int ChaSwitchType
        {
            get { return _chaSwitchType; }
            set
            {
                if (_chaSwitchType != value)
                {
                    _chaSwitchType = value;
                    Profile.SetValue(SectionName, "CHASwitchType", value);
                }
            }
        }

        static bool _chbEnable = false;
        public static bool ChbSwitchEnable
        {
            get { return _chbEnable; }
            set
            {
                if (_chbEnable != value)
                {
                    _chbEnable = value;
                    Profile.SetValue(SectionName, "CHBEnable", value);
                }
            }
        }
        static int _chbSwitchType = 0;
        public static int ChbSwitchType
        {
            get { return _chbSwitchType; }
            set
            {
                if (_chbSwitchType != value)
                {
                    _chbSwitchType = value;
                    Profile.SetValue(SectionName, "CHBSwitchType", value);
                }
            }
        }


        static bool _isUseExTempValue = false;
        public static bool IsUseExTempValue
        {
            get { return _isUseExTempValue; }
            set
            {
                if (_isUseExTempValue != value)
                {
                    _isUseExTempValue = value;
                    // The profile key is "IsUseEx" and not the property name, so anything reading
                    // the file directly must use this key.
                    Profile.SetValue(SectionName, "IsUseEx", value);
                }
            }
        }

        static SwitchTestSettings()
        {
            try
            {
                // There is no fallback for TempStart or TempEnd. If that lookup yields a value
                // that cannot be parsed, the field stays NaN and loading continues.
                // Parsing also depends on the current culture.
                float temp;
                // Loading assigns the fields directly rather than the properties, so reading the
                // profile never writes back to it.
                if (float.TryParse(Profile.GetValue(SectionName, "TempStart"), out temp))
                    _tempStart = temp;
                if (float.TryParse(Profile.GetValue(SectionName, "TempEnd"), out temp))
                    _tempEnd = temp;
                // Parse is strict here. A present but malformed value throws, the empty catch ends
                // loading, and this field and every later one keep their initializers. For
                // example, if Stroke holds "abc", _stroke stays 0, _repeats stays 1 and both
                // channels stay disabled with type 0, whatever the file says.
                _controlSpeed = float.Parse(Profile.GetValue(SectionName, "ControlSpeed", "60"));
                _stroke = int.Parse(Profile.GetValue(SectionName, "Stroke", "0"));
                _repeats = int.Parse(Profile.GetValue(SectionName, "Repeats", "1"));
                // bool.Parse accepts only "true" or "false" (case-insensitive, surrounding spaces
                // allowed), so any other text throws and stops loading here.
                _chaEnable = bool.Parse(Profile.GetValue(SectionName, "CHAEnable", "false"));
                _chaSwitchType = int.Parse(Profile.GetValue(SectionName, "CHASwitchType", "0"));
                _chbEnable = bool.Parse(Profile.GetValue(SectionName, "CHBEnable", "false"));
                _chbSwitchType = int.Parse(Profile.GetValue(SectionName, "CHBSwitchType", "0"));
                _isUseExTempValue = bool.Parse(Profile.GetValue(SectionName, "IsUseEx", "false"));
            }
            catch
            {
            }
        }
    }
}
