// Replacement of the maker's framework SelreFen.SensorLib.Sensors: RTDCVDSensor, a sensor library record of
// a PRT with calibrated Callendar-Van Dusen coefficients.
using SelreFen.SensorLib.Enums;

namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// A CVD record: R0, A, B, C of R = R0(1 + At + Bt² + C(t-100)t³).
    /// </summary>
    public class RTDCVDSensor : TemperatureSensorInfo
    {
        public RTDCVDSensor()
        {
            this.Type = SensorType.CVD;
        }

        public double R0 { get; set; }

        public double A { get; set; }

        public double B { get; set; }

        public double C { get; set; }
    }
}
