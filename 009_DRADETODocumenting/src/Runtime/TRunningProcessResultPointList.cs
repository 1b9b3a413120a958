using System.Collections.Generic;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Results;

namespace DRADETO.Documenting.Runtime
{
    /// <summary>
    /// The results being recorded for one unit under test, per repeat, in the order recorded.
    /// </summary>
    public class TRunningProcessResultPointList
    {
        private readonly List<List<TRunningProcessResultPoint>> _repeats = new List<List<TRunningProcessResultPoint>>();

        public TInstrument Instrument { get; set; }

        public TRunningProcessResultPointList(TInstrument instrument)
        {
            Instrument = instrument;
        }

        /// <summary>
        /// The results of a repeat (an empty list is added when the repeat has none yet).
        /// </summary>
        public List<TRunningProcessResultPoint> this[int repeatIndex]
        {
            get
            {
                while (_repeats.Count <= repeatIndex)
                    _repeats.Add(new List<TRunningProcessResultPoint>());
                return _repeats[repeatIndex];
            }
        }

        /// <summary>
        /// The result at the running point; setting one replaces the result there.
        /// </summary>
        public TRunningProcessResultPoint this[TProcessRunningPoint runningPoint]
        {
            get
            {
                List<TRunningProcessResultPoint> results = this[runningPoint.RepeatIndex];
                int index = Find(results, runningPoint);
                return index == -1 ? null : results[index];
            }
            set
            {
                List<TRunningProcessResultPoint> results = this[runningPoint.RepeatIndex];
                int index = Find(results, runningPoint);
                if (index == -1)
                    results.Add(value);
                else
                    results[index] = value;
            }
        }

        public int RepeatCount
        {
            get { return _repeats.Count; }
        }

        /// <summary>
        /// Results recorded in all repeats.
        /// </summary>
        public int ActualRunningResultPointCount
        {
            get
            {
                int count = 0;
                foreach (List<TRunningProcessResultPoint> repeat in _repeats)
                    count += repeat.Count;
                return count;
            }
        }

        /// <summary>
        /// The index of the result at the same repeat, direction and setpoint index; -1 when none.
        /// </summary>
        public static int Find(List<TRunningProcessResultPoint> results, TProcessRunningPoint runningPoint)
        {
            for (int i = 0; i < results.Count; i++)
            {
                TProcessRunningPoint point = results[i].RunningPoint;
                if (point == runningPoint
                    || (point.RepeatIndex == runningPoint.RepeatIndex && point.ProcessDirection == runningPoint.ProcessDirection
                        && point.ProcessIndex == runningPoint.ProcessIndex))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// The recorded points for saving: one list per repeat, repeats without results left out.
        /// </summary>
        public TProcessResultPointList ConvertToResultPointList()
        {
            TProcessResultPointList list = new TProcessResultPointList();
            foreach (List<TRunningProcessResultPoint> repeat in _repeats)
            {
                List<TProcessResultPoint> points = new List<TProcessResultPoint>();
                foreach (TRunningProcessResultPoint current in repeat)
                {
                    if (current != null && current.ProcessResultPoint != null)
                        points.Add(current.ProcessResultPoint);
                }
                if (points.Count > 0)
                    list.Add(points);
            }
            return list;
        }
    }
}
