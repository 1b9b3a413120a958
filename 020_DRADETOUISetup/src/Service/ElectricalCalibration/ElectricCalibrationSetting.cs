using System.Globalization;
using System.IO;
using DRADETO.Core;
using SelreFen.IO.Profile;

namespace DRADETO.UI.Setup.Service.ElectricalCalibration
{
    /// <summary>
    /// How far an electrical calibration point may lie from its set value, as a fraction of the
    /// range's span, per kind of range. Read from the section "ElectricCalibration" of
    /// ElectricCalibration.config in the config profiles; 0.001 (0.1 % of span) where none is set.
    /// </summary>
    public class ElectricCalibrationSetting
    {
        private const string Section = "ElectricCalibration";
        private const float DefaultOverproof = 0.001f;

        private static ElectricCalibrationSetting entity;

        /// <summary>
        /// The settings, read on first use.
        /// </summary>
        public static ElectricCalibrationSetting Entity
        {
            get
            {
                if (entity == null) entity = new ElectricCalibrationSetting();
                return entity;
            }
        }

        private ElectricCalibrationSetting()
        {
            iProfile profile = new iProfile(Path.Combine(FilePath.Profiles_Config, "ElectricCalibration.config"));
            Overproof_mA = Read(profile, "Overproof_mA");
            Overproof_Voltage = Read(profile, "Overproof_Voltage");
            Overproof_Ohm = Read(profile, "Overproof_Ohm");
        }

        private static float Read(iProfile profile, string key)
        {
            float value;
            return float.TryParse(profile.GetValue(Section, key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value)
                ? value : DefaultOverproof;
        }

        /// <summary>
        /// Allowed deviation of the current ranges.
        /// </summary>
        public float Overproof_mA { get; private set; }

        /// <summary>
        /// Allowed deviation of the voltage and thermocouple ranges.
        /// </summary>
        public float Overproof_Voltage { get; private set; }

        /// <summary>
        /// Allowed deviation of the resistance ranges.
        /// </summary>
        public float Overproof_Ohm { get; private set; }
    }
}
