using System;
using System.Collections.Generic;

namespace DRADETO.UI.Setup
{
    /// <summary>
    /// A time zone the instrument can be set to: one of the zones the operating system knows.
    /// </summary>
    public class iTimeZoneInfo
    {
        private static List<iTimeZoneInfo> timeZoneInfoList;

        private iTimeZoneInfo(TimeZoneInfo zone)
        {
            Zone = zone;
        }

        /// <summary>
        /// Every time zone, ordered by offset from UTC.
        /// </summary>
        public static List<iTimeZoneInfo> TimeZoneInfoList
        {
            get
            {
                if (timeZoneInfoList == null)
                {
                    List<iTimeZoneInfo> list = new List<iTimeZoneInfo>();
                    foreach (TimeZoneInfo zone in TimeZoneInfo.GetSystemTimeZones()) list.Add(new iTimeZoneInfo(zone));
                    // The machine's own zone may be known under an id the list lacks (Etc/UTC).
                    if (!list.Exists(x => x.Id == TimeZoneInfo.Local.Id)) list.Add(new iTimeZoneInfo(TimeZoneInfo.Local));
                    timeZoneInfoList = list;
                }
                return timeZoneInfoList;
            }
        }

        private TimeZoneInfo Zone { get; set; }

        /// <summary>
        /// The zone's id, as it is kept.
        /// </summary>
        public string Id
        {
            get { return Zone.Id; }
        }

        /// <summary>
        /// The zone's name for display, e.g. "(UTC+01:00) Europe/Berlin".
        /// </summary>
        public string DisplayName
        {
            get { return Zone.DisplayName; }
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
