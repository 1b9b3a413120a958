using System;

namespace DRADETO.Core.ControllerCalibration
{
    /// <summary>
    /// The header of a stored controller calibration record: what the history lists show.
    /// </summary>
    public class CalibrationHeader
    {
        private long _rowid;
        private Guid _id;
        private string _name = string.Empty;
        private DateTime _calibrateDate;
        private string _operator = string.Empty;
        private string _note = string.Empty;
        private DataType _dataType;

        /// <summary>
        /// Gets or sets the row of the record in the history; later records have higher rows.
        /// </summary>
        public long Rowid
        {
            get { return _rowid; }
            set { _rowid = value; }
        }

        /// <summary>
        /// Gets or sets the record ID.
        /// </summary>
        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Gets or sets the record name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets or sets the calibration date.
        /// </summary>
        public DateTime CalibrateDate
        {
            get { return _calibrateDate; }
            set { _calibrateDate = value; }
        }

        /// <summary>
        /// Gets or sets the operator.
        /// </summary>
        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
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
        /// Gets or sets the data type of the record.
        /// </summary>
        public DataType DataType
        {
            get { return _dataType; }
            set { _dataType = value; }
        }
    }
}
