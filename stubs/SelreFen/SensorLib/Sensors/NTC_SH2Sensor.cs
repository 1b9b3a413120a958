// Replacement of the maker's framework SelreFen.SensorLib.Sensors: NTC_SH2Sensor, a sensor library record
// of an NTC thermistor given by Steinhart-Hart coefficients (kind NTC_SH2).
using SelreFen.SensorLib.Enums;

namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// An NTC_SH2 record: A, B, C of 1/T = A + B ln R + C (ln R)³.
    /// </summary>
    public class NTC_SH2Sensor : TemperatureSensorInfo
    {
        public NTC_SH2Sensor()
        {
            this.Type = SensorType.NTC_SH2;
        }

        public double A { get; set; }

        public double B { get; set; }

        public double C { get; set; }
    }
}
