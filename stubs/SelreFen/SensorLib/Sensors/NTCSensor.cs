// Replacement of the maker's framework SelreFen.SensorLib.Sensors: NTCSensor, a sensor library record of an
// NTC thermistor with its Steinhart-Hart coefficients.
using SelreFen.SensorLib.Enums;

namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// An NTC record: A, B, C of 1/T = A + B ln R + C (ln R)³.
    /// </summary>
    public class NTCSensor : TemperatureSensorInfo
    {
        public NTCSensor()
        {
            this.Type = SensorType.Thermistor;
        }

        public double A { get; set; }

        public double B { get; set; }

        public double C { get; set; }
    }
}
