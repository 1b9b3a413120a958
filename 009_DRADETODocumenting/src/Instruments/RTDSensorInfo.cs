using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Instruments
{
    /// <summary>
    /// The sensor of an RTD: its curve type, R0 and, for a CVD sensor, the coefficients A, B, C.
    /// </summary>
    public class RTDSensorInfo
    {
        public RTDSensorType SensorType { get; set; }

        public double R0 { get; set; }

        public double A { get; set; }

        public double B { get; set; }

        public double C { get; set; }

        public RTDSensorInfo(RTDSensorType sensorType, double r0, double a, double b, double c)
        {
            SensorType = sensorType;
            R0 = r0;
            A = a;
            B = b;
            C = c;
        }
    }
}
