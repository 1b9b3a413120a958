// Replacement of the maker's framework SelreFen.Application.Core: SystemClock, the clock that
// tells its listeners the current time every second (from a timer thread) and sets the
// instrument's clock (the real-time clock stand-in, Devices.RealTimeClock).
using System;
using System.Threading;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// Called with the current time.
    /// </summary>
    public delegate void OnDateTimeChangedHandler(object sender, DateTimeEx dt);

    /// <summary>
    /// Ticks every second.
    /// </summary>
    public static class SystemClock
    {
        private static readonly Timer timer = new Timer(Tick, null, 1000, 1000);

        /// <summary>
        /// Raised every second with the current time, off the UI thread.
        /// </summary>
        public static event OnDateTimeChangedHandler OnDateTimeChanged;

        /// <summary>
        /// Sets the instrument's clock to the time given and tells the listeners at once.
        /// </summary>
        public static void Set(DateTime time)
        {
            Devices.RealTimeClock.Set(time);
            Tick(null);
        }

        private static void Tick(object state)
        {
            OnDateTimeChangedHandler handler = OnDateTimeChanged;
            if (handler != null)
                handler(null, DateTimeEx.Now);
        }
    }
}
