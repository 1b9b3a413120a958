/*
 * Holds the settings for a process test: process mode, repeat count, dwell and reading times, and
 * up to two lists of test points. Defaults are NUpNDown, one repeat and one reading. Times are
 * stored in seconds, and the minute properties convert on the fly. Implicit operators and a
 * constructor convert to and from DIProcessTestSettings, with point lists passing through
 * DIProcessTestSettings.ConvertToPoints and ConvertToDIPoints.
 */
#region 命名空间列表
using System;
using System.Collections.Generic;
using DRADETO.Documenting.Serialization;
using DRADETO.Documenting.Serialization.DITasks;
using DRADETO.Documenting.Types;
using System.Linq;
#endregion

namespace DRADETO.Documenting.Tasks
{
    public class TProcessTestSettings
    {
        #region 属性
        private ProcessMode _ProcessMode = ProcessMode.NUpNDown;
        private ushort _repeats = 1;
        private ushort _dwellTimeSeconds;
        private ushort _readingTimes = 1;
        private ushort _readingIntervalSeconds;
        /// <summary>
        /// Both point lists start empty, but neither the setters nor the constructors check for
        /// null, so they may hold null after assignment.
        /// </summary>
        private List<TPoint> _FirstTestPoints = new List<TPoint>();
        private List<TPoint> _SecondTestPoints = new List<TPoint>();

        public ProcessMode ProcessMode
        {
            get
            {
                return _ProcessMode;
            }
            set
            {
                _ProcessMode = value;
            }
        }

        public ushort Repeats
        {
            get
            {
                return _repeats;
            }
            set
            {
                _repeats = value;
            }
        }

        public ushort DwellTimeSeconds
        {
            get
            {
                return _dwellTimeSeconds;
            }
            set
            {
                _dwellTimeSeconds = value;
            }
        }

        public ushort DwellTimeMinutes
        {
            get
            {
                // Integer division truncates: 90 seconds reads as 1 minute and 59 seconds as 0.
                return (ushort)(DwellTimeSeconds / 60);
            }
            set
            {
                // Stores value × 60 seconds. 1092 minutes (65520 s) is the largest value that fits
                // a ushort, and larger values overflow the cast.
                DwellTimeSeconds = (ushort)(value * 60);
            }
        }

        public ushort ReadingTimes
        {
            get
            {
                return _readingTimes;
            }
            set
            {
                _readingTimes = value;
            }
        }

        public ushort ReadingIntervalSeconds
        {
            get
            {
                return _readingIntervalSeconds;
            }
            set
            {
                _readingIntervalSeconds = value;
            }
        }

        public ushort ReadingIntervalMinutes
        {
            get
            {
                // Truncates the same way as DwellTimeMinutes, so 150 seconds reads as 2 minutes.
                return (ushort)(ReadingIntervalSeconds / 60);
            }
            set
            {
                // Same 1092-minute limit as the DwellTimeMinutes setter.
                ReadingIntervalSeconds = (ushort)(value * 60);
            }
        }

        public List<TPoint> FirstTestPoints
        {
            get
            {

                return _FirstTestPoints;
            }
            set
            {
                _FirstTestPoints = value;
            }
        }

        public List<TPoint> SecondTestPoints
        {
            get
            {
                return _SecondTestPoints;
            }
            set
            {
                _SecondTestPoints = value;
            }
        }
        #endregion

        #region 构造函数

        public TProcessTestSettings(ProcessMode processMode, ushort repeats, ushort dwellTimeSeconds, ushort readingTimes, ushort readingIntervalSeconds,
            List<TPoint> firstPoints)
        {
            this.ProcessMode = processMode;
            this.Repeats = repeats;
            this.DwellTimeSeconds = dwellTimeSeconds;
            this.ReadingTimes = readingTimes;
            this.ReadingIntervalSeconds = readingIntervalSeconds;

            // The list is assigned by reference, not copied, and SecondTestPoints keeps its empty
            // default.
            FirstTestPoints = firstPoints;
        }

        public TProcessTestSettings(ProcessMode processMode, ushort repeats, ushort dwellTimeSeconds, ushort readingTimes, ushort readingIntervalSeconds,
            List<TPoint> firstPoints, List<TPoint> secondTestPoints)
            : this(processMode, repeats, dwellTimeSeconds, readingTimes, readingIntervalSeconds, firstPoints)
        {
            SecondTestPoints = secondTestPoints;
        }

        /// <summary>
        /// Copies the scalar fields and converts both point lists through
        /// DIProcessTestSettings.ConvertToPoints; diTestSettings must be non-null.
        /// </summary>
        public TProcessTestSettings(DIProcessTestSettings diTestSettings)
        {
            this.ProcessMode = diTestSettings.ProcessMode;
            this.Repeats = diTestSettings.Repeats;
            this.DwellTimeSeconds = diTestSettings.DwellTimeSeconds;
            this.ReadingTimes = diTestSettings.ReadingTimes;
            this.ReadingIntervalSeconds = diTestSettings.ReadingIntervalSeconds;

            FirstTestPoints = DIProcessTestSettings.ConvertToPoints(diTestSettings.FirstTestPoints);
            SecondTestPoints = DIProcessTestSettings.ConvertToPoints(diTestSettings.SecondTestPoints);
        }
        #endregion

        #region 隐式转换方法
        public static implicit operator TProcessTestSettings(DIProcessTestSettings diTestSettings)
        {
            TaskException.Assert(diTestSettings != null, "DIProcessTestSettings should not be null.");
            // A null input yields null after the assertion check.
            return diTestSettings == null ? null : new TProcessTestSettings(diTestSettings);
        }

        public static implicit operator DIProcessTestSettings(TProcessTestSettings testSettings)
        {
            TaskException.Assert(testSettings != null, "TProcessTestSettings should not be null.");
            // Builds a new DIProcessTestSettings from these settings through its constructor.
            return new DIProcessTestSettings(testSettings);
        }

        public static List<DIPoint> ConvertToDIPoints(List<TPoint> points)
        {
            // Null or empty input gives a new empty list, so callers never get null.
            if (points == null || points.Count == 0)
            {
                return new List<DIPoint>();
            }
            else
            {
                List<DIPoint> resultArr = new List<DIPoint>(points.Count);
                foreach (TPoint current in points)
                {
                    // Each point goes through the explicit TPoint-to-DIPoint conversion, and the
                    // list capacity is preset to the input count.
                    resultArr.Add((DIPoint)current);
                }
                return resultArr;
            }
        }
        #endregion
    }
}
