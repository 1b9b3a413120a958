using DRADETO.Core.Settings;
using SelreFen.SensorLib.Sensors;

namespace DRADETO.UI.Base.Sensors
{
    /// <summary>
    /// Shows, adds and edits a standard thermocouple of the sensor library.
    /// </summary>
    public class SensorsStandardTCInfoForm : SensorInfoFormBase
    {
        /// <summary>
        /// A new standard thermocouple.
        /// </summary>
        public SensorsStandardTCInfoForm()
            : this(new TCStandardSensor() { TemperatureUnitId = SystemSettings.SystemTemperatureUnit.Id }, true)
        {
        }

        /// <summary>
        /// A standard thermocouple of the library.
        /// </summary>
        public SensorsStandardTCInfoForm(TCStandardSensor sensor)
            : this(sensor, false)
        {
        }

        /// <summary>
        /// A standard thermocouple; isNew adds it to the library as a new sensor (a copy).
        /// </summary>
        public SensorsStandardTCInfoForm(TCStandardSensor sensor, bool isNew)
            : base(sensor, isNew, false)
        {
            if (isNew) sensor.IsReadOnly = false;
            ShowSensor();
        }
    }
}
