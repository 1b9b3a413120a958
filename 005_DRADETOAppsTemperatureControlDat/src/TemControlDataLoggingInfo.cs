/*
 * Holds the descriptive data of one logging run: an id, name, operator, note, start time and the
 * paths of its data file and image. The type has no logic, and its setters store values as given.
 * TemControlDataManager maps it to the DataLoggingInfo table, storing Note, DataFilePath and
 * DataImagePath in the Notes, Path and ImagePath columns.
 */
namespace DRADETO.Apps.TemperatureControlDataLogging
{
    using System;
    using System.Data.Common;
    using System.Data.SQLite;
    using DRADETO.Core;
    using DRADETO.Core.Module;
    using DRADETO.Module.Controller;
    using SelreFen;
    using SelreFen.Conversion;
    using SelreFen.Data.SQLite;

    /// <summary>
    /// The parameterless constructor leaves every field at its default; LoadInfos and LoadInfo then
    /// fill it property by property.
    /// </summary>
    public class TemControlDataLoggingInfo
    {
        // Fields
        private string _guid;
        private string _name;
        private string _operator;
        private string _note;
        private DateTime _startTime;
        private string _dataFilePath;
        private string _dataImagePath;

        // Methods
        public TemControlDataLoggingInfo()
        {
        }

        /// <summary>
        /// The id becomes the table's primary key: inserting an id that is already present is
        /// rejected, and updates and deletes locate the row by it.
        /// </summary>
        public TemControlDataLoggingInfo(string id, string name, string operatePerson, string note, DateTime startTime, string filePath, string imagePath)
        {
            this.Guid = id;
            this.Name = name;
            this.Operator = operatePerson;
            this.Note = note;
            this.StartTime = startTime;
            this.DataFilePath = filePath;
            this.DataImagePath = imagePath;
        }

        // Properties
        public string Guid
        {
            get
            {
                return _guid;
            }
            set
            {
                _guid = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public string Operator
        {
            get
            {
                return _operator;
            }
            set
            {
                _operator = value;
            }
        }

        public string Note
        {
            get
            {
                return _note;
            }
            set
            {
                _note = value;
            }
        }

        /// <summary>
        /// Stored in the table only to whole seconds, so fractions of a second are lost when a
        /// record is saved and loaded again.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                _startTime = value;
            }
        }

        public string DataFilePath
        {
            get
            {
                return _dataFilePath;
            }
            set
            {
                _dataFilePath = value;
            }
        }

        public string DataImagePath
        {
            get
            {
                return _dataImagePath;
            }
            set
            {
                _dataImagePath = value;
            }
        }
    }
}
