namespace DRADETO.UI.Documenting.Instrument.Profile
{
    /// <summary>
    /// Profile about instrument.
    /// </summary>
    public class InstrumentProfile
    {
        /// <summary>
        /// Name starts as an empty string rather than null. Accuracy and the three arrays are null
        /// until they are set.
        /// </summary>
        private string _name = string.Empty;

        private double _inputLRV;
        private double _inputURV;
        private int _inputDigits;
        private int _inputUnitId;

        private double _outputLRV;
        private double _outputURV;
        private int _outputDigits;
        private int _outputUnitId;

        private int _transferFunctionCode;

        private string _accuracy;

        /// <summary>
        /// No length relation between the segment points and the two tolerance arrays is enforced
        /// here; each is set on its own.
        /// </summary>
        private double[] _segmentPoints;
        private string[] _toleranceStrs;
        private string[] _displayToleranceStrs;

        /// <summary>
        /// Constructor
        /// </summary>
        public InstrumentProfile()
        {
        }

        /// <summary>
        /// Get and set instrument name
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Get and set input LRV
        /// </summary>
        public double InputLRV
        {
            get { return _inputLRV; }
            set { _inputLRV = value; }
        }

        /// <summary>
        /// Gets and sets the input URV.
        /// </summary>
        /// <value>
        /// The input urv.
        /// </value>
        public double InputURV
        {
            get { return _inputURV; }
            set { _inputURV = value; }
        }

        /// <summary>
        /// Gets and sets the input digits.
        /// </summary>
        /// <value>
        /// The input number of digits.
        /// </value>
        public int InputDigits
        {
            get { return _inputDigits; }
            // Values outside 3 to 8 are dropped without any error and the previous value stays.
            // Until a valid value is set, the digits stay 0; for example, setting 9 after 5 leaves
            // 5.
            set { if (value >= 3 && value <= 8) _inputDigits = value; }
        }

        /// <summary>
        /// Get and set input measure unit identity
        /// </summary>
        public int InputUnitId
        {
            get { return _inputUnitId; }
            set { _inputUnitId = value; }
        }

        /// <summary>
        /// Get and set output LRV
        /// </summary>
        public double OutputLRV
        {
            get { return _outputLRV; }
            set { _outputLRV = value; }
        }

        /// <summary>
        /// Gets and sets the output URV.
        /// </summary>
        /// <value>
        /// The output urv.
        /// </value>
        public double OutputURV
        {
            get { return _outputURV; }
            set { _outputURV = value; }
        }

        /// <summary>
        /// Gets and sets the output digits.
        /// </summary>
        /// <value>
        /// The output digits.
        /// </value>
        public int OutputDigits
        {
            get { return _outputDigits; }
            // Same rule as the input digits: only 3 to 8 is taken, anything else is ignored and
            // the field keeps its last value, starting at 0.
            set { if (value >= 3 && value <= 8) _outputDigits = value; }
        }

        /// <summary>
        /// Get and set output measure unit identity (ex. mA)
        /// </summary>
        public int OutputUnitId
        {
            get { return _outputUnitId; }
            set { _outputUnitId = value; }
        }

        /// <summary>
        /// Fet and set transer function code
        /// </summary>
        public int TransferFunctionCode
        {
            get { return _transferFunctionCode; }
            set { _transferFunctionCode = value; }
        }

        /// <summary>
        /// Get and set accuracy
        /// </summary>
        public string Accuracy
        {
            get { return _accuracy; }
            set { _accuracy = value; }
        }

        /// <summary>
        /// Get and set segment points
        /// </summary>
        public double[] SegmentPoints
        {
            get { return _segmentPoints; }
            // The array is stored by reference, so later changes made by the caller show through
            // this profile. A null value is accepted.
            set { _segmentPoints = value; }
        }

        /// <summary>
        /// Get and set tolerance strings
        /// </summary>
        public string[] ToleranceStrs
        {
            get { return _toleranceStrs; }
            set { _toleranceStrs = value; }
        }

        /// <summary>
        /// Gets and sets the display tolerance strs.
        /// </summary>
        /// <value>
        /// The display tolerance strs.
        /// </value>
        public string[] DisplayToleranceStrs
        {
            get { return _displayToleranceStrs; }
            set { _displayToleranceStrs = value; }
        }

        /// <summary>
        /// Get and set the identity of the error-calculation entry (empty when none is chosen)
        /// </summary>
        public System.Guid ErrorID { get; set; }
    }
}
