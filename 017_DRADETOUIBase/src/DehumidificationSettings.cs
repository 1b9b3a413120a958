/*
 * Keeps the dehumidification temperature, dwell time and slew rate as static values backed by a
 * config file in the profiles folder. The static constructor loads them once. Each setter writes
 * back to the file only when the value actually changes, and FactoryRestore resets all three
 * through those setters.
 */
using System;
using System.Linq;
using SelreFen.IO.Profile;
using DRADETO.Core;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric;

namespace DRADETO.UI.Base
{
    public class DehumidificationSettings
    {
        private static iProfile _profile = null;
        /// <summary>
        /// The profile object is created on first access and reused for every later read and write.
        /// </summary>
        private static iProfile Profile
        {
            get
            {
                if (_profile == null)
                    _profile = new iProfile(string.Format(@"{0}\Applications\DehumidificationSettings.config", FilePath.Profiles));
                
                return _profile;
            }
        }

        static string SectionName = @"DehumidificationTest";
        static double _dehumidifyTemp = 120;
        /// <summary>
        /// 除湿温度 
        /// </summary>
        public static double DehumidifyTemp
        {
            get 
            {
                return _dehumidifyTemp;
            }
            set 
            {
                if (_dehumidifyTemp != value)
                {
                    _dehumidifyTemp = value;
                    Profile.SetValue(SectionName, "DehumidificationTemp", value);
                }
            }
        }
        static int _dwellTime = 45;
        /// <summary>
        /// 除湿持续时间
        /// </summary>
        public static int DwellTime
        {
            get
            {
                return _dwellTime;
            }
            set
            {
                if (_dwellTime != value)
                {
                    _dwellTime = value;
                    Profile.SetValue(SectionName, "DwellTime", value);
                }
            }
        }

        static double slewRateCelsiusPerMinute = 5;
        /// <summary>
        /// 转换速率
        /// </summary>
        public static double SlewRateCelsiusPerMinute
        {
            get
            {
                return slewRateCelsiusPerMinute;
            }
            set
            {
                if (slewRateCelsiusPerMinute != value)
                {
                    slewRateCelsiusPerMinute = value;
                    Profile.SetValue(SectionName, "SlewRateCelsiusPerMinute", value);
                }
            }
        }

        static DehumidificationSettings()
        { 
            // If any parse throws, the fields not yet assigned keep their initializer values (120,
            // 45, 5). A bad DwellTime entry, for example, leaves DwellTime at 45 and the slew rate
            // at 5, while the temperature already read is kept.
            try
            {
                // Stored values are clamped to a floor on load, so a stored "80" becomes 100;
                // missing keys fall back to 100, 120 and 5. The setters apply no floor.
                _dehumidifyTemp = Math.Max(100, double.Parse(Profile.GetValue(SectionName, "DehumidificationTemp", "100")));
                _dwellTime = Math.Max(10, int.Parse(Profile.GetValue(SectionName, "DwellTime", "120")));
                slewRateCelsiusPerMinute = Math.Max(5, double.Parse(Profile.GetValue(SectionName, "SlewRateCelsiusPerMinute", "5")));
            }
            catch 
            { }
        }

        /// <summary>
        /// Goes through the setters, so only values that differ from the current ones are written
        /// to the file.
        /// </summary>
        public static void FactoryRestore()
        {
            DehumidifyTemp = 100;
            DwellTime = 120;
            SlewRateCelsiusPerMinute = 5;
        }


    }
}
