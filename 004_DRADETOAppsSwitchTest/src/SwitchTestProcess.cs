using DRADETO.Core.Module;

namespace DRADETO.Apps.SwitchTest
{
    /// <summary>
    /// The legs of a switch test and the switch points found on them. The up stroke runs start to end
    /// and returns to the start unrecorded before the next cycle; the up-down stroke records both
    /// ways. On each recording leg the first action of each tested channel is kept; a channel that did
    /// not act gets a null entry.
    /// </summary>
    public class SwitchTestProcess
    {
        private readonly object sync = new object();
        private readonly SwitchTestConfig config;
        private SwitchPoint chaPoint;
        private SwitchPoint chbPoint;

        public SwitchTestProcess(SwitchTestConfig config)
        {
            this.config = config;
            this.Data = new SwitchTestData();
        }

        /// <summary>
        /// The points found so far.
        /// </summary>
        public SwitchTestData Data { get; private set; }

        /// <summary>
        /// Index of the running leg.
        /// </summary>
        public int LegIndex { get; private set; }

        /// <summary>
        /// Up stroke: up and return per cycle, without the last return. Up-down: up and down per cycle.
        /// </summary>
        public int LegCount
        {
            get { return this.config.Stroke == 0 ? this.config.Repeats * 2 - 1 : this.config.Repeats * 2; }
        }

        /// <summary>
        /// True when every leg is done.
        /// </summary>
        public bool IsFinished
        {
            get { return this.LegIndex >= this.LegCount; }
        }

        /// <summary>
        /// Whether the running leg records switch actions (the up stroke's returns do not).
        /// </summary>
        public bool IsRecordingLeg
        {
            get { return this.config.Stroke != 0 || this.LegIndex % 2 == 0; }
        }

        /// <summary>
        /// Temperature the running leg heads for: the end on even legs, the start on odd ones.
        /// </summary>
        public float LegTarget
        {
            get { return this.LegIndex % 2 == 0 ? this.config.TempEnd : this.config.TempStart; }
        }

        /// <summary>
        /// Takes a switch action of a channel at the temperature; only the first of the channel on a
        /// recording leg counts.
        /// </summary>
        public void AddAction(bool isChannelA, SwitchStatus status, double value)
        {
            lock (this.sync)
            {
                if (this.IsFinished || !this.IsRecordingLeg)
                {
                    return;
                }
                if (isChannelA && this.config.ChaSwitchEnable && this.chaPoint == null)
                {
                    this.chaPoint = new SwitchPoint(status, (float)value);
                }
                else if (!isChannelA && this.config.ChbSwitchEnable && this.chbPoint == null)
                {
                    this.chbPoint = new SwitchPoint(status, (float)value);
                }
            }
        }

        /// <summary>
        /// Ends the running leg, keeping its points, and starts the next. False when the test is done.
        /// </summary>
        public bool NextLeg()
        {
            lock (this.sync)
            {
                if (this.IsFinished)
                {
                    return false;
                }
                if (this.IsRecordingLeg)
                {
                    if (this.config.ChaSwitchEnable)
                    {
                        this.Data.ChaSwitchData.Add(this.chaPoint);
                    }
                    if (this.config.ChbSwitchEnable)
                    {
                        this.Data.ChbSwitchData.Add(this.chbPoint);
                    }
                }
                this.chaPoint = null;
                this.chbPoint = null;
                this.LegIndex++;
                return !this.IsFinished;
            }
        }
    }
}
