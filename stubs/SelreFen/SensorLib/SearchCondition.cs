// Replacement of the maker's framework SelreFen.SensorLib: SearchCondition, the filter of a sensor
// library search (kinds, read-only flag, name/serial text).
using System.Collections.Generic;
using SelreFen.SensorLib.Enums;

namespace SelreFen.SensorLib
{
    /// <summary>
    /// Filter of TableUUTSensor.GetSensorInfo.
    /// </summary>
    public class SearchCondition
    {
        public SearchCondition()
        {
            this.SearchAll = true;
            this.Types = new List<SensorType>();
            this.SensorString = string.Empty;
        }

        /// <summary>
        /// True returns every record and ignores the other filters.
        /// </summary>
        public bool SearchAll { get; set; }

        /// <summary>
        /// Kinds to return; empty for any kind.
        /// </summary>
        public List<SensorType> Types { get; set; }

        /// <summary>
        /// Whether IsReadOnly filters the records.
        /// </summary>
        public bool IsReadOnlyEnable { get; set; }

        /// <summary>
        /// Read-only flag the records must have when IsReadOnlyEnable is set.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Comma separated texts; a record matches when its name or serial number contains one of them.
        /// Empty for no text filter.
        /// </summary>
        public string SensorString { get; set; }
    }
}
