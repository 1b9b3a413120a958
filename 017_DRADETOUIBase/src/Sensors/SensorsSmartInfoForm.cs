using System.Windows.Forms;
using DRADETO.Core.Module;
using DRADETO.Core.Settings;
using SelreFen.SensorLib;
using SelreFen.SensorLib.Sensors;

namespace DRADETO.UI.Base.Sensors
{
    /// <summary>
    /// Shows, adds and edits a smart probe record of the sensor library (an SPRT or a CVD sensor
    /// whose data the probe carries), and takes in the data read from a plugged probe.
    /// </summary>
    public class SensorsSmartInfoForm : SensorInfoFormBase
    {
        private readonly SmartReferenceSensorInfo probeInfo;

        /// <summary>
        /// A new smart probe record (CVD).
        /// </summary>
        public SensorsSmartInfoForm()
            : this(new RTDCVDSensor() { TemperatureUnitId = SystemSettings.SystemTemperatureUnit.Id }, true)
        {
        }

        /// <summary>
        /// A smart probe record of the library.
        /// </summary>
        public SensorsSmartInfoForm(TemperatureSensorInfo sensor)
            : this(sensor, false)
        {
        }

        /// <summary>
        /// A smart probe record; isNew adds it to the library as a new record (a copy).
        /// </summary>
        public SensorsSmartInfoForm(TemperatureSensorInfo sensor, bool isNew)
            : this(sensor, isNew, false, false)
        {
        }

        /// <summary>
        /// A smart probe record; isNew adds it as a new record, isCheck only shows it (the sensor
        /// in use as external reference); isReference tells that the record is the one of the
        /// current reference category.
        /// </summary>
        public SensorsSmartInfoForm(TemperatureSensorInfo sensor, bool isNew, bool isCheck, bool isReference)
            : base(sensor, isNew, isCheck)
        {
            sensor.IsReadOnly = true;
            AddCoefficients(sensor);
            ShowSensor();
        }

        /// <summary>
        /// The data read from a plugged smart probe that the library does not hold yet: on OK it
        /// is added to the library (as shown, maybe edited).
        /// </summary>
        public SensorsSmartInfoForm(SmartReferenceSensorInfo probeInfo)
            : this(SensorInfosMgr.GetSensorInfo(probeInfo), true)
        {
            this.probeInfo = probeInfo;
        }

        /// <summary>
        /// The probe data as saved: the probe's own data when nothing was changed, else the data
        /// edited on this screen (to be written back to the probe); null before OK.
        /// </summary>
        public SmartReferenceSensorInfo CurrentSmartSensorInfo
        {
            get
            {
                if (DialogResult != DialogResult.OK) return null;
                return probeInfo != null && !IsChanged ? probeInfo : SensorInfosMgr.GetSmartSensorInfo(CurrentSensorInfo);
            }
        }

        private void AddCoefficients(TemperatureSensorInfo sensor)
        {
            SPRTSensor sprt = sensor as SPRTSensor;
            RTDCVDSensor cvd = sensor as RTDCVDSensor;
            if (sprt != null)
            {
                AddCoefficient("Rtp", () => sprt.Rtp, v => sprt.Rtp = v);
                AddCoefficient("a", () => sprt.A, v => sprt.A = v);
                AddCoefficient("b", () => sprt.B, v => sprt.B = v);
                AddCoefficient("c", () => sprt.C, v => sprt.C = v);
                AddCoefficient("d", () => sprt.D, v => sprt.D = v);
                AddCoefficient("W(660.323)", () => sprt.W660_323, v => sprt.W660_323 = v);
                AddCoefficient("a4", () => sprt.A4, v => sprt.A4 = v);
                AddCoefficient("b4", () => sprt.B4, v => sprt.B4 = v);
            }
            else if (cvd != null)
            {
                AddCoefficient("R0", () => cvd.R0, v => cvd.R0 = v);
                AddCoefficient("A", () => cvd.A, v => cvd.A = v);
                AddCoefficient("B", () => cvd.B, v => cvd.B = v);
                AddCoefficient("C", () => cvd.C, v => cvd.C = v);
            }
        }
    }
}
