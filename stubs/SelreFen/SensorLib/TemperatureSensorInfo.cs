// Replacement of the maker's framework SelreFen.SensorLib: TemperatureSensorInfo, one record of the
// sensor library (the UUT sensor table): identity, kind, range, calibration date and validity.
using System;
using SelreFen.SensorLib.Enums;

namespace SelreFen.SensorLib
{
    /// <summary>
    /// A sensor library record; the sensor kinds derive from it with their own coefficients.
    /// </summary>
    public class TemperatureSensorInfo
    {
        public TemperatureSensorInfo()
        {
            this.Name = string.Empty;
            this.SN = string.Empty;
            this.Note = string.Empty;
        }

        /// <summary>
        /// Key of the record.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Kind of sensor.
        /// </summary>
        public SensorType Type { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Serial number.
        /// </summary>
        public string SN { get; set; }

        public string Note { get; set; }

        /// <summary>
        /// Read-only records come from smart probes and are not edited by the user.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Date of the last calibration.
        /// </summary>
        public DateTime CalibrateDate { get; set; }

        /// <summary>
        /// Days the calibration stays valid.
        /// </summary>
        public int IndateDays { get; set; }

        /// <summary>
        /// Date the next calibration is due.
        /// </summary>
        public DateTime NextCalDate
        {
            get { return this.CalibrateDate.AddDays(this.IndateDays); }
        }

        /// <summary>
        /// Id of the unit the record's temperatures are shown in.
        /// </summary>
        public int TemperatureUnitId { get; set; }

        /// <summary>
        /// Lowest temperature of the range in °C.
        /// </summary>
        public double TMin { get; set; }

        /// <summary>
        /// Highest temperature of the range in °C.
        /// </summary>
        public double TMax { get; set; }

        /// <summary>
        /// Electrical value at TMin.
        /// </summary>
        public double eMin { get; set; }

        /// <summary>
        /// Electrical value at TMax.
        /// </summary>
        public double eMax { get; set; }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
