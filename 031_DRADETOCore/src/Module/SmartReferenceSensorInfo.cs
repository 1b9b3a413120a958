using SelreFen.Application.Core;

namespace DRADETO.Core.Module
{
    /// <summary>
    /// The sensor data a smart reference probe stores in its own memory: identity, range,
    /// calibration date and the coefficients of its curve (CVD: R0, A, B, C; SPRT: Rtp, a, b, c,
    /// d, W(660.323), a4, b4).
    /// </summary>
    public class SmartReferenceSensorInfo
    {
        private int _sensorType;
        private string _name = string.Empty;
        private string _sn = string.Empty;
        private string _note = string.Empty;
        private DateTimeEx _date = new DateTimeEx();
        private int _indateDays;
        private double _tMin;
        private double _tMax;
        private double _r0Rtp;
        private double _a;
        private double _b;
        private double _c;
        private double _d;
        private double _w660_323;
        private double _a4;
        private double _b4;

        /// <summary>
        /// Gets or sets the sensor type (a SelreFen.SensorLib.Enums.SensorType value).
        /// </summary>
        public int SensorType
        {
            get { return _sensorType; }
            set { _sensorType = value; }
        }

        /// <summary>
        /// Gets or sets the sensor name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        public string SN
        {
            get { return _sn; }
            set { _sn = value; }
        }

        /// <summary>
        /// Gets or sets the note.
        /// </summary>
        public string Note
        {
            get { return _note; }
            set { _note = value; }
        }

        /// <summary>
        /// Gets or sets the calibration date.
        /// </summary>
        public DateTimeEx Date
        {
            get { return _date; }
            set { _date = value; }
        }

        /// <summary>
        /// Gets or sets the days the calibration stays valid.
        /// </summary>
        public int IndateDays
        {
            get { return _indateDays; }
            set { _indateDays = value; }
        }

        /// <summary>
        /// Gets or sets the lowest temperature in °C.
        /// </summary>
        public double TMin
        {
            get { return _tMin; }
            set { _tMin = value; }
        }

        /// <summary>
        /// Gets or sets the highest temperature in °C.
        /// </summary>
        public double TMax
        {
            get { return _tMax; }
            set { _tMax = value; }
        }

        /// <summary>
        /// Gets or sets R0 (CVD) or Rtp (SPRT) in ohm.
        /// </summary>
        public double R0_Rtp
        {
            get { return _r0Rtp; }
            set { _r0Rtp = value; }
        }

        /// <summary>
        /// Gets or sets coefficient A (a).
        /// </summary>
        public double A
        {
            get { return _a; }
            set { _a = value; }
        }

        /// <summary>
        /// Gets or sets coefficient B (b).
        /// </summary>
        public double B
        {
            get { return _b; }
            set { _b = value; }
        }

        /// <summary>
        /// Gets or sets coefficient C (c).
        /// </summary>
        public double C
        {
            get { return _c; }
            set { _c = value; }
        }

        /// <summary>
        /// Gets or sets coefficient d (SPRT).
        /// </summary>
        public double D
        {
            get { return _d; }
            set { _d = value; }
        }

        /// <summary>
        /// Gets or sets W(660.323 °C) (SPRT).
        /// </summary>
        public double W660_323
        {
            get { return _w660_323; }
            set { _w660_323 = value; }
        }

        /// <summary>
        /// Gets or sets coefficient a4 (SPRT).
        /// </summary>
        public double A4
        {
            get { return _a4; }
            set { _a4 = value; }
        }

        /// <summary>
        /// Gets or sets coefficient b4 (SPRT).
        /// </summary>
        public double B4
        {
            get { return _b4; }
            set { _b4 = value; }
        }
    }
}
