using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.IO.Profile;

using DRADETO.Core;

namespace DRADETO.Apps.ThermalCalculator
{
    /// <summary>
    /// Static store of the thermal calculator's settings. Each setter writes to the profile file only
    /// when the value changes.
    /// </summary>
    public class ThermalSettings
    {
        static iProfile _profile = null;
        static iProfile Profile
        {
            get
            {
                if (_profile == null)
                {
                    _profile = new iProfile(string.Format(@"{0}\Applications\ThermalSettings.config", FilePath.Profiles));
                }
                return _profile;
            }
        }

        static string SectionName = "ThermalCalculator";

        static int _iSensorType = 1;
        static string _sensorName = RTD.Pt100_385.Name;

        /// <summary>
        /// The sensor family: 0 thermocouple, 1 RTD.
        /// </summary>
        public static int iSensorType
        {
            get { return _iSensorType; }
            set
            {
                if (_iSensorType != value)
                {
                    _iSensorType = value;
                    Profile.SetValue(SectionName, "SensorType", value);
                }
            }
        }

        /// <summary>
        /// Name of the sensor curve within the family, e.g. "Pt100(385)" or "K".
        /// </summary>
        public static string SensorName
        {
            get { return _sensorName; }
            set
            {
                if (_sensorName != value)
                {
                    _sensorName = value;
                    Profile.SetValue(SectionName, "SensorName", value);
                }
            }
        }

        static ThermalSettings()
        {
            try
            {
                _iSensorType = int.Parse(Profile.GetValue(SectionName, "SensorType", "1"));
                _sensorName = Profile.GetValue(SectionName, "SensorName", RTD.Pt100_385.Name);
            }
            catch
            {
            }
        }
    }
}
