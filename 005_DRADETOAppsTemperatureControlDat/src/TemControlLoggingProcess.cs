using System;

namespace DRADETO.Apps.TemperatureControlDataLogging
{
    /// <summary>
    /// The course of a temperature control data log: the block goes to the start temperature (unless
    /// the current one is used), then to the end temperature while the values are logged; once
    /// stable there it dwells for the dwell time and, with the fluctuation test on, goes on for the
    /// fluctuation test time more.
    /// </summary>
    public class TemControlLoggingProcess
    {
        /// <summary>
        /// The phases of a run.
        /// </summary>
        public enum Phase
        {
            ToStart,
            Ramp,
            Dwell,
            Fluctuation,
            Done
        }

        private readonly int interval;
        private readonly int dwellTime;
        private readonly bool isFluctuationEnable;
        private readonly int fluctuationTime;
        private DateTime phaseStart;
        private DateTime lastLog = DateTime.MinValue;

        /// <param name="isStartTemUseCurrentValue">True starts at the current temperature.</param>
        /// <param name="interval">Seconds between logged values.</param>
        /// <param name="dwellTime">Minutes at the end temperature.</param>
        /// <param name="isFluctuationEnable">True adds the fluctuation test.</param>
        /// <param name="fluctuationTime">Minutes of the fluctuation test.</param>
        public TemControlLoggingProcess(bool isStartTemUseCurrentValue, int interval, int dwellTime, bool isFluctuationEnable, int fluctuationTime, DateTime now)
        {
            this.interval = interval;
            this.dwellTime = dwellTime;
            this.isFluctuationEnable = isFluctuationEnable;
            this.fluctuationTime = fluctuationTime;
            this.CurrentPhase = isStartTemUseCurrentValue ? Phase.Ramp : Phase.ToStart;
            this.phaseStart = now;
        }

        public Phase CurrentPhase { get; private set; }

        /// <summary>
        /// Values are logged from the ramp to the end of the run.
        /// </summary>
        public bool IsLogging
        {
            get { return this.CurrentPhase == Phase.Ramp || this.CurrentPhase == Phase.Dwell || this.CurrentPhase == Phase.Fluctuation; }
        }

        /// <summary>
        /// Time left of the dwell or the fluctuation test; zero in the other phases.
        /// </summary>
        public TimeSpan GetRemaining(DateTime now)
        {
            int minutes = this.CurrentPhase == Phase.Dwell ? this.dwellTime : this.CurrentPhase == Phase.Fluctuation ? this.fluctuationTime : 0;
            TimeSpan left = TimeSpan.FromMinutes(minutes) - (now - this.phaseStart);
            return left > TimeSpan.Zero ? left : TimeSpan.Zero;
        }

        /// <summary>
        /// Moves to the next phase when the running one is over. True when the phase changed.
        /// </summary>
        public bool Update(DateTime now, bool isStable)
        {
            Phase next = this.CurrentPhase;
            switch (this.CurrentPhase)
            {
                case Phase.ToStart:
                    if (isStable)
                    {
                        next = Phase.Ramp;
                    }
                    break;
                case Phase.Ramp:
                    if (isStable)
                    {
                        next = Phase.Dwell;
                    }
                    break;
                case Phase.Dwell:
                    if (GetRemaining(now) == TimeSpan.Zero)
                    {
                        next = this.isFluctuationEnable ? Phase.Fluctuation : Phase.Done;
                    }
                    break;
                case Phase.Fluctuation:
                    if (GetRemaining(now) == TimeSpan.Zero)
                    {
                        next = Phase.Done;
                    }
                    break;
            }
            if (next == this.CurrentPhase)
            {
                return false;
            }
            this.CurrentPhase = next;
            this.phaseStart = now;
            return true;
        }

        /// <summary>
        /// True every Interval seconds while logging; the first call of the ramp is due at once.
        /// </summary>
        public bool IsLogDue(DateTime now)
        {
            if (!this.IsLogging || (now - this.lastLog).TotalSeconds < this.interval)
            {
                return false;
            }
            this.lastLog = now;
            return true;
        }
    }
}
