using System;
using SelreFen.Application.Core;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Runtime
{
    /// <summary>
    /// One point of a run: the setpoint, its place (repeat, direction, index of the setpoint),
    /// the dwell time and the readings to take there.
    /// </summary>
    public class TRunningPoint
    {
        private int _readingIndex;

        public Guid Id { get; set; }

        public TValue SetValue { get; set; }

        public int RepeatIndex { get; set; }

        public int ProcessIndex { get; set; }

        public ProcessDirection ProcessDirection { get; set; }

        public ushort DwellTimeSeconds { get; set; }

        public ushort ReadingCount { get; set; }

        public ushort ReadingIntervalSeconds { get; set; }

        public RunningPointUUTType UUTType { get; set; }

        /// <summary>
        /// Set when the automatic run passed this point without testing it.
        /// </summary>
        public bool IsAutoSkipped { get; set; }

        /// <summary>
        /// False for points that only steer the block (nothing is recorded there).
        /// </summary>
        public bool RecordAble { get; set; }

        /// <summary>
        /// The reading being taken, from 0; setting another value raises OnReadingIndexChanged.
        /// </summary>
        public int ReadingIndex
        {
            get { return _readingIndex; }
            set
            {
                if (_readingIndex != value)
                {
                    _readingIndex = value;
                    if (OnReadingIndexChanged != null)
                        OnReadingIndexChanged(this, _readingIndex);
                }
            }
        }

        /// <summary>
        /// True when the last reading of the point is reached.
        /// </summary>
        public bool IsReadingCompleted
        {
            get { return ReadingIndex >= ReadingCount - 1; }
        }

        public event RunningPointReadingIndexChangedHandler OnReadingIndexChanged;

        public TRunningPoint(Guid id, TValue setValue, int repeatIndex, int processIndex, ProcessDirection direction,
            ushort dwellTimeSeconds, ushort readingCount, ushort readingIntervalSeconds)
        {
            Id = id;
            SetValue = setValue;
            RepeatIndex = repeatIndex;
            ProcessIndex = processIndex;
            ProcessDirection = direction;
            DwellTimeSeconds = dwellTimeSeconds;
            ReadingCount = readingCount;
            ReadingIntervalSeconds = readingIntervalSeconds;
            RecordAble = true;
        }
    }
}
