using System;
using System.Globalization;

namespace DRADETO.Core.Settings
{
    /// <summary>
    /// The instrument's calibration due date and whether it is reminded of, kept with the host
    /// settings (a factory restore does not clear them).
    /// </summary>
    public static class DRADETOCalibration
    {
        const string DateFormat = "yyyy-MM-dd";

        /// <summary>
        /// The date the instrument's calibration falls due (today when none is set).
        /// </summary>
        public static DateTime CalDueDate
        {
            get
            {
                DateTime date;
                return DateTime.TryParseExact(DRADETOHost.Read("CalDueDate", null), DateFormat, CultureInfo.InvariantCulture,
                    DateTimeStyles.None, out date) ? date : DateTime.Today;
            }
            set { DRADETOHost.Write("CalDueDate", value.ToString(DateFormat, CultureInfo.InvariantCulture)); }
        }

        /// <summary>
        /// Whether the calibration due date is reminded of.
        /// </summary>
        public static bool CalDueDateEnable
        {
            get { return DRADETOHost.ReadBool("CalDueDateEnable"); }
            set { DRADETOHost.Write("CalDueDateEnable", value.ToString()); }
        }
    }
}
