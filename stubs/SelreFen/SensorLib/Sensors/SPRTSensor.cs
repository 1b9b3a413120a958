// Replacement of the maker's framework SelreFen.SensorLib.Sensors: SPRTSensor, a sensor library record of
// an SPRT with its ITS-90 coefficients.
using SelreFen.SensorLib.Enums;

namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// An SPRT record: Rtp and the ITS-90 deviation coefficients (a, b, c, d with W(660.323 °C) above
    /// 0.01 °C, a4, b4 below).
    /// </summary>
    public class SPRTSensor : TemperatureSensorInfo
    {
        public SPRTSensor()
        {
            this.Type = SensorType.SPRT;
        }

        /// <summary>
        /// Resistance at the triple point of water in ohm.
        /// </summary>
        public double Rtp { get; set; }

        public double A { get; set; }

        public double B { get; set; }

        public double C { get; set; }

        public double D { get; set; }

        public double W660_323 { get; set; }

        public double A4 { get; set; }

        public double B4 { get; set; }
    }
}
