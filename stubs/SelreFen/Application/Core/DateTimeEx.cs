// Replacement of the maker's framework SelreFen.Application.Core: DateTimeEx, a date and time
// shown in the device's chosen date format, date separator and 12/24-hour clock (kept in the file
// DateTimeFormat.config beside the program); the current time is the instrument's clock's.
using System;
using System.Globalization;
using System.IO;

using SelreFen.IO.Profile;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// A point in time with the device's display formats.
    /// </summary>
    public class DateTimeEx
    {
        /// <summary>
        /// The date formats offered; a space stands for the date separator.
        /// </summary>
        public static readonly string[] DateFormats = new string[] { "yyyy MM dd", "MM dd yyyy", "dd MM yyyy" };

        /// <summary>
        /// The date separators offered.
        /// </summary>
        public static readonly char[] DateSeparators = new char[] { '-', '/', '.', '_', ' ' };

        private static readonly iProfile profile = new iProfile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DateTimeFormat.config"));

        private static string dateFormat = profile.GetValue("Format", "DateFormat", DateFormats[0]);

        private static char dateSeparator = (char)int.Parse(profile.GetValue("Format", "DateSeparator", "45"), CultureInfo.InvariantCulture);

        private static bool is24HourFormat = bool.Parse(profile.GetValue("Format", "Is24HourFormat", bool.TrueString));

        /// <summary>
        /// The chosen date format (a space stands for the separator).
        /// </summary>
        public static string DateFormat
        {
            get { return dateFormat; }
            set
            {
                dateFormat = value ?? DateFormats[0];
                profile.SetValue("Format", "DateFormat", dateFormat);
            }
        }

        /// <summary>
        /// The chosen date separator (kept as its character code).
        /// </summary>
        public static char DateSeparator
        {
            get { return dateSeparator; }
            set
            {
                dateSeparator = value;
                profile.SetValue("Format", "DateSeparator", (int)value);
            }
        }

        /// <summary>
        /// True when times are shown with the 24-hour clock.
        /// </summary>
        public static bool Is24HourFormat
        {
            get { return is24HourFormat; }
            set
            {
                is24HourFormat = value;
                profile.SetValue("Format", "Is24HourFormat", value);
            }
        }

        /// <summary>
        /// The date format with the chosen separator in place of the spaces.
        /// </summary>
        public static string FinalDateFormat
        {
            get { return DateFormat.Replace(' ', DateSeparator); }
        }

        private static string TimeFormat
        {
            get { return Is24HourFormat ? "HH:mm:ss" : "hh:mm:ss tt"; }
        }

        public DateTimeEx()
            : this(Devices.RealTimeClock.Now)
        {
        }

        public DateTimeEx(DateTime dateTime)
        {
            this.DateTime = dateTime;
        }

        /// <summary>
        /// The current local time of the instrument's clock.
        /// </summary>
        public static DateTimeEx Now
        {
            get { return new DateTimeEx(Devices.RealTimeClock.Now); }
        }

        public DateTime DateTime { get; private set; }

        public DateTime Date { get { return DateTime.Date; } }

        public int Year { get { return DateTime.Year; } }

        public int Month { get { return DateTime.Month; } }

        public int Day { get { return DateTime.Day; } }

        /// <summary>
        /// This time plus the days.
        /// </summary>
        public DateTimeEx AddDays(double days)
        {
            return new DateTimeEx(this.DateTime.AddDays(days));
        }

        /// <summary>
        /// The date in the chosen format.
        /// </summary>
        public string ToDateString()
        {
            return ToDateString(this.DateTime);
        }

        /// <summary>
        /// The time in the chosen 12/24-hour format.
        /// </summary>
        public string ToTimeString()
        {
            return this.DateTime.ToString(TimeFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The date in the chosen format.
        /// </summary>
        public static string ToDateString(DateTime dt)
        {
            return dt.ToString(FinalDateFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The date and the time in the chosen formats, joined by the separator text.
        /// </summary>
        public static string ToDateTimeString(DateTime dt, string separator)
        {
            return ToDateString(dt) + separator + dt.ToString(TimeFormat, CultureInfo.InvariantCulture);
        }

        public DateTimeEx(int year, int month, int day)
            : this(new DateTime(year, month, day))
        {
        }

        public static implicit operator DateTimeEx(DateTime dt)
        {
            return new DateTimeEx(dt);
        }

        public static implicit operator DateTime(DateTimeEx dt)
        {
            return dt.DateTime;
        }

        public override string ToString()
        {
            return ToDateTimeString(this.DateTime, " ");
        }
    }
}
