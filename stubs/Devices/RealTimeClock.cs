// Stand-in for the instrument's real-time clock (a device on its main board). This machine's clock
// is not changed: the stand-in keeps the difference between the time the user set and this
// machine's clock, in the file RealTimeClock.config beside the program, so that the time set is
// kept over a restart.
using System;
using System.Globalization;
using System.IO;

using SelreFen.IO.Profile;

namespace Devices
{
    /// <summary>
    /// The instrument's clock.
    /// </summary>
    public static class RealTimeClock
    {
        private static readonly iProfile profile = new iProfile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RealTimeClock.config"));

        private static TimeSpan offset = TimeSpan.FromTicks(long.Parse(profile.GetValue("Clock", "Offset", "0"), CultureInfo.InvariantCulture));

        /// <summary>
        /// The clock's local time.
        /// </summary>
        public static DateTime Now
        {
            get { return DateTime.Now + offset; }
        }

        /// <summary>
        /// Sets the clock to the time given; it runs on from there.
        /// </summary>
        public static void Set(DateTime time)
        {
            offset = time - DateTime.Now;
            profile.SetValue("Clock", "Offset", offset.Ticks);
        }
    }
}
