using DRADETO.Documenting.Types;

namespace DRADETO.UI.Documenting.Tasks.Profile
{
    /// <summary>
    /// Represents the configuration profile for a calibration task, including process parameters, sensor settings, and controller behavior.
    /// </summary>
    public class TaskProfile
    {
        #region Field
        /// <summary>
        /// Stays null until set, since neither the constructor nor the setter supplies or checks a
        /// name.
        /// </summary>
        private string _name;

        /// <summary>
        /// Left at the enum's zero value unless the constructor's caller or a setter assigns it.
        /// </summary>
        private ProcessMode _stroke;

        private int _repeat;

        private int _dwellTime;

        private int _readingTimes;

        private int _readingInterval;

        private byte _controllerRefType;

        private double _controlOffset;

        private int _stableTime;

        private double _stability;

        private double _controlSpeed;

        private int _deviceStableTime;

        private double _deviceStability;

        private double[] _firstSetpoints;

        private double[] _secondSetpoints;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskProfile"/> class with default setpoint values for both tasks.
        /// </summary>
        public TaskProfile()
        {
            // Each list gets its own array instance, so changing an element of one never changes
            // the other; the two defaults start equal but are not shared.
            FirstSetpoints = new double[] { 0, 25, 50, 75, 100 };
            SecondSetpoints = new double[] { 0, 25, 50, 75, 100 };
        }

        #region Property
        /// <summary>
        /// Gets or sets the name of the profile.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets or sets the process stroke direction.
        /// </summary>
        public ProcessMode Stroke
        {
            get { return _stroke; }
            set { _stroke = value; }
        }

        /// <summary>
        /// Gets or sets the number of repetitions for the measurement process.
        /// </summary>
        public int Repeat
        {
            get { return _repeat; }
            // Stored without a range check, so zero or negative values reach whatever consumes the
            // profile.
            set { _repeat = value; }
        }

        /// <summary>
        /// Gets or sets the dwell time at each setpoint before measurement.
        /// </summary>
        public int DwellTime
        {
            get { return _dwellTime; }
            set { _dwellTime = value; }
        }

        /// <summary>
        /// Gets or sets the number of readings to take at each setpoint.
        /// </summary>
        public int ReadingTimes
        {
            get { return _readingTimes; }
            // No lower bound is enforced; zero readings per setpoint is accepted here.
            set { _readingTimes = value; }
        }

        /// <summary>
        /// Gets or sets the interval between consecutive readings.
        /// </summary>
        public int ReadingInterval
        {
            get { return _readingInterval; }
            set { _readingInterval = value; }
        }

        /// <summary>
        /// Gets or sets the controller reference type byte.
        /// </summary>
        public byte ControllerRefType
        {
            // The raw byte is kept as given; this class gives no meaning to any of its values.
            get { return _controllerRefType; }
            set { _controllerRefType = value; }
        }

        /// <summary>
        /// Gets or sets the control offset applied to the setpoint.
        /// </summary>
        public double ControlOffset
        {
            get { return _controlOffset; }
            set { _controlOffset = value; }
        }

        /// <summary>
        /// Gets or sets the stable time required for the control to stabilize before taking measurements.
        /// </summary>
        public int StableTime
        {
            get { return _stableTime; }
            set { _stableTime = value; }
        }

        /// <summary>
        /// Gets or sets the stability tolerance for control.
        /// </summary>
        public double Stability
        {
            get { return _stability; }
            set { _stability = value; }
        }

        /// <summary>
        /// Gets or sets the control speed.
        /// </summary>
        public double ControlSpeed
        {
            get { return _controlSpeed; }
            set { _controlSpeed = value; }
        }

        /// <summary>
        /// Gets or sets the stable time required for the DUT to stabilize before taking readings.
        /// </summary>
        public int DeviceStableTime
        {
            get { return _deviceStableTime; }
            set { _deviceStableTime = value; }
        }

        /// <summary>
        /// Gets or sets the stability tolerance of the DUT.
        /// </summary>
        public double DeviceStability
        {
            get { return _deviceStability; }
            set { _deviceStability = value; }
        }

        /// <summary>
        /// Gets or sets the setpoint array for the first calibration task.
        /// </summary>
        public double[] FirstSetpoints
        {
            // Returns the stored array itself, not a copy, so a caller writing an element changes
            // this profile's setpoints directly.
            get { return _firstSetpoints; }
            // Stores the caller's array reference as is; null or an empty array is accepted, and
            // later edits to that array show up here.
            set { _firstSetpoints = value; }
        }

        /// <summary>
        /// Gets or sets the setpoint array for the second calibration task.
        /// </summary>
        public double[] SecondSetpoints
        {
            // Returns the stored array itself, so element writes by a caller change this profile
            // directly.
            get { return _secondSetpoints; }
            // Keeps the given reference without copying or checking it; null, empty or duplicate
            // setpoints are all accepted.
            set { _secondSetpoints = value; }
        }
        #endregion
    }
}
