using DRADETO.Core.Settings;
using SelreFen.SensorLib;
using SelreFen.SensorLib.Sensors;

namespace DRADETO.UI.Base.Sensors
{
    /// <summary>
    /// Shows, adds and edits a thermistor (the Steinhart-Hart coefficients A, B, C) of the sensor
    /// library.
    /// </summary>
    public class SensorsNTCInfoForm : SensorInfoFormBase
    {
        /// <summary>
        /// A new thermistor.
        /// </summary>
        public SensorsNTCInfoForm()
            : this(new NTCSensor() { TemperatureUnitId = SystemSettings.SystemTemperatureUnit.Id }, true)
        {
        }

        /// <summary>
        /// A thermistor of the library.
        /// </summary>
        public SensorsNTCInfoForm(TemperatureSensorInfo sensor)
            : this(sensor, false)
        {
        }

        /// <summary>
        /// A thermistor; isNew adds it to the library as a new sensor (a copy).
        /// </summary>
        public SensorsNTCInfoForm(TemperatureSensorInfo sensor, bool isNew)
            : base(sensor, isNew, false)
        {
            if (isNew) sensor.IsReadOnly = false;
            NTCSensor ntc = sensor as NTCSensor;
            NTC_SH2Sensor sh2 = sensor as NTC_SH2Sensor;
            if (ntc != null)
            {
                AddCoefficient("A", () => ntc.A, v => ntc.A = v);
                AddCoefficient("B", () => ntc.B, v => ntc.B = v);
                AddCoefficient("C", () => ntc.C, v => ntc.C = v);
            }
            else if (sh2 != null)
            {
                AddCoefficient("A", () => sh2.A, v => sh2.A = v);
                AddCoefficient("B", () => sh2.B, v => sh2.B = v);
                AddCoefficient("C", () => sh2.C, v => sh2.C = v);
            }
            ShowSensor();
        }
    }
}
