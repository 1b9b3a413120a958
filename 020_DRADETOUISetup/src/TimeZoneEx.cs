using System;
using System.IO;
using DRADETO.Core;
using SelreFen.IO.Profile;

namespace DRADETO.UI.Setup
{
    /// <summary>
    /// The instrument's time zone. This machine's own zone is not changed: the zone chosen is kept
    /// (section "TimeZone" of TimeZone.config in the config profiles); the machine's zone is taken
    /// while none is kept.
    /// </summary>
    public static class TimeZoneEx
    {
        private const string Section = "TimeZone";

        private static iTimeZoneInfo systemTimeZone;

        private static string ProfileName
        {
            get { return Path.Combine(FilePath.Profiles_Config, "TimeZone.config"); }
        }

        /// <summary>
        /// The instrument's time zone, one of <see cref="iTimeZoneInfo.TimeZoneInfoList"/>.
        /// </summary>
        public static iTimeZoneInfo SystemTimeZone
        {
            get
            {
                if (systemTimeZone == null)
                {
                    string id = new iProfile(ProfileName).GetValue(Section, "Id", TimeZoneInfo.Local.Id);
                    systemTimeZone = iTimeZoneInfo.TimeZoneInfoList.Find(x => x.Id == id)
                        ?? iTimeZoneInfo.TimeZoneInfoList.Find(x => x.Id == TimeZoneInfo.Local.Id)
                        ?? iTimeZoneInfo.TimeZoneInfoList[0];
                }
                return systemTimeZone;
            }
            set { systemTimeZone = value; }
        }

        /// <summary>
        /// Keeps the time zone.
        /// </summary>
        public static void SaveProfile()
        {
            new iProfile(ProfileName).SetValue(Section, "Id", SystemTimeZone.Id);
        }
    }
}
