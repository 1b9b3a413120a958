using DRADETO.Core.Settings;
using SelreFen.SensorLib.Sensors;

namespace DRADETO.UI.Base.Sensors
{
    /// <summary>
    /// Shows, adds and edits a CVD sensor (R0 and the Callendar-Van Dusen coefficients A, B, C)
    /// of the sensor library.
    /// </summary>
    public class SensorsCVDInfoForm : SensorInfoFormBase
    {
        /// <summary>
        /// A new CVD sensor.
        /// </summary>
        public SensorsCVDInfoForm()
            : this(new RTDCVDSensor() { TemperatureUnitId = SystemSettings.SystemTemperatureUnit.Id }, true)
        {
        }

        /// <summary>
        /// A CVD sensor of the library.
        /// </summary>
        public SensorsCVDInfoForm(RTDCVDSensor sensor)
            : this(sensor, false)
        {
        }

        /// <summary>
        /// A CVD sensor; isNew adds it to the library as a new sensor (a copy or an import).
        /// </summary>
        public SensorsCVDInfoForm(RTDCVDSensor sensor, bool isNew)
            : base(sensor, isNew, false)
        {
            if (isNew) sensor.IsReadOnly = false;
            AddCoefficient("R0", () => sensor.R0, v => sensor.R0 = v);
            AddCoefficient("A", () => sensor.A, v => sensor.A = v);
            AddCoefficient("B", () => sensor.B, v => sensor.B = v);
            AddCoefficient("C", () => sensor.C, v => sensor.C = v);
            ShowSensor();
        }
    }
}
