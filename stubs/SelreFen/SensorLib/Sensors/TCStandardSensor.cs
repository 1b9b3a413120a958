// Replacement of the maker's framework SelreFen.SensorLib.Sensors: TCStandardSensor, a sensor library
// record of a standard thermocouple.
using SelreFen.SensorLib.Enums;

namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// A standard thermocouple record.
    /// </summary>
    public class TCStandardSensor : TemperatureSensorInfo
    {
        public TCStandardSensor()
        {
            this.Type = SensorType.StandardTC;
        }
    }
}
