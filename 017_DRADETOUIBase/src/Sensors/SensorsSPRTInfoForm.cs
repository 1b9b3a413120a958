using DRADETO.Core.Settings;
using SelreFen.SensorLib.Sensors;

namespace DRADETO.UI.Base.Sensors
{
    /// <summary>
    /// Shows, adds and edits an SPRT (Rtp and the ITS-90 deviation coefficients) of the sensor
    /// library.
    /// </summary>
    public class SensorsSPRTInfoForm : SensorInfoFormBase
    {
        /// <summary>
        /// A new SPRT.
        /// </summary>
        public SensorsSPRTInfoForm()
            : this(new SPRTSensor() { TemperatureUnitId = SystemSettings.SystemTemperatureUnit.Id }, true)
        {
        }

        /// <summary>
        /// An SPRT of the library.
        /// </summary>
        public SensorsSPRTInfoForm(SPRTSensor sensor)
            : this(sensor, false)
        {
        }

        /// <summary>
        /// An SPRT; isNew adds it to the library as a new sensor (a copy or an import).
        /// </summary>
        public SensorsSPRTInfoForm(SPRTSensor sensor, bool isNew)
            : base(sensor, isNew, false)
        {
            if (isNew) sensor.IsReadOnly = false;
            AddCoefficient("Rtp", () => sensor.Rtp, v => sensor.Rtp = v);
            AddCoefficient("a", () => sensor.A, v => sensor.A = v);
            AddCoefficient("b", () => sensor.B, v => sensor.B = v);
            AddCoefficient("c", () => sensor.C, v => sensor.C = v);
            AddCoefficient("d", () => sensor.D, v => sensor.D = v);
            AddCoefficient("W(660.323)", () => sensor.W660_323, v => sensor.W660_323 = v);
            AddCoefficient("a4", () => sensor.A4, v => sensor.A4 = v);
            AddCoefficient("b4", () => sensor.B4, v => sensor.B4 = v);
            ShowSensor();
        }
    }
}
