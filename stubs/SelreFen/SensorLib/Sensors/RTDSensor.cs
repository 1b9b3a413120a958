// Replacement of the maker's framework SelreFen.SensorLib.Sensors: RTDSensor, a sensor library record of
// an industrial PRT: a standard curve (its base RTD) with the sensor's own R0.
using System;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.SensorLib.Enums;

namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// An RTD record: base curve name and R0; the range is the base curve's.
    /// </summary>
    public class RTDSensor : TemperatureSensorInfo
    {
        public RTDSensor()
        {
            this.Type = SensorType.RTD;
            this.BaseSensorName = string.Empty;
        }

        public RTDSensor(Guid id, string name, DateTime calibrateDate, int indateDays, string sn, string note, double r0, RTD baseSensor)
            : this(id, name, calibrateDate, indateDays, sn, note, r0, baseSensor, false)
        {
        }

        public RTDSensor(Guid id, string name, DateTime calibrateDate, int indateDays, string sn, string note, double r0, RTD baseSensor, bool isReadOnly)
            : this()
        {
            this.Id = id;
            this.Name = name;
            this.CalibrateDate = calibrateDate;
            this.IndateDays = indateDays;
            this.SN = sn;
            this.Note = note;
            this.R0 = r0;
            this.IsReadOnly = isReadOnly;
            this.BaseSensorName = baseSensor.OfficalName;
            this.TMin = baseSensor.TMin;
            this.TMax = baseSensor.TMax;
            RTD rtd = new RTD(baseSensor, r0, name, id.ToString(), sn);
            this.eMin = rtd.ConvertToElectrical(this.TMin);
            this.eMax = rtd.ConvertToElectrical(this.TMax);
        }

        /// <summary>
        /// Resistance at 0 °C in ohm.
        /// </summary>
        public double R0 { get; set; }

        /// <summary>
        /// Standard curve name (RTD.OfficalName) of the base RTD.
        /// </summary>
        public string BaseSensorName { get; set; }
    }
}
