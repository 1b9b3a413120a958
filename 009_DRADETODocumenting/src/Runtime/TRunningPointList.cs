using System;
using System.Collections.Generic;
using SelreFen.Application.Core;
using DRADETO.Core.Module;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Runtime
{
    /// <summary>
    /// The points of a run in test order, built from the task's setpoints, process mode and
    /// repeats, with the point being tested (Current).
    /// </summary>
    public class TRunningPointList : List<TRunningPoint>
    {
        private int _currentIndex = 0;

        public event RunningPointChangedHandle OnRunningPointChanged;

        public TRunningPointList() { }

        /// <summary>
        /// One unit under test: its valid setpoints within the limits, run per repeat as the
        /// process mode says.
        /// </summary>
        public TRunningPointList(List<TPoint> setpoints, ProcessMode processMode, ushort repeats, ushort dwellTimeSeconds,
            ushort readingTimes, ushort readingIntervalSeconds, double lowerLimit, double upperLimit)
        {
            List<TPoint> points = ValidPoints(setpoints, lowerLimit, upperLimit);
            foreach (PlannedPoint planned in Plan(points.Count, processMode, repeats))
            {
                Add(new TProcessRunningPoint(Guid.NewGuid(), points[planned.Index].SetValue, planned.Repeat, planned.Index,
                    planned.Direction, dwellTimeSeconds, readingTimes, readingIntervalSeconds, RunningPointUUTType.FirstUUTWithRef));
            }
        }

        /// <summary>
        /// Two units under test: the lists hold the same points in the same order, each point
        /// valid for one or both; a point valid for neither is left out.
        /// </summary>
        public TRunningPointList(List<TPoint> firstSetpoints, List<TPoint> secondSetpoints, ProcessMode processMode, ushort repeats,
            ushort dwellTimeSeconds, ushort readingTimes, ushort readingIntervalSeconds, double lowerLimit, double upperLimit)
        {
            List<TPoint> first = new List<TPoint>();
            List<TPoint> second = new List<TPoint>();
            int count = Math.Max(firstSetpoints == null ? 0 : firstSetpoints.Count, secondSetpoints == null ? 0 : secondSetpoints.Count);
            for (int i = 0; i < count; i++)
            {
                TPoint a = firstSetpoints != null && i < firstSetpoints.Count && IsUsable(firstSetpoints[i], lowerLimit, upperLimit) ? firstSetpoints[i] : null;
                TPoint b = secondSetpoints != null && i < secondSetpoints.Count && IsUsable(secondSetpoints[i], lowerLimit, upperLimit) ? secondSetpoints[i] : null;
                if (a == null && b == null) continue;
                first.Add(a);
                second.Add(b);
            }
            foreach (PlannedPoint planned in Plan(first.Count, processMode, repeats))
            {
                TPoint a = first[planned.Index];
                TPoint b = second[planned.Index];
                TProcessRunningPoint pa = a == null ? null : new TProcessRunningPoint(Guid.NewGuid(), a.SetValue, planned.Repeat, planned.Index,
                    planned.Direction, dwellTimeSeconds, readingTimes, readingIntervalSeconds, RunningPointUUTType.FirstUUTWithRef);
                TProcessRunningPoint pb = b == null ? null : new TProcessRunningPoint(Guid.NewGuid(), b.SetValue, planned.Repeat, planned.Index,
                    planned.Direction, dwellTimeSeconds, readingTimes, readingIntervalSeconds, RunningPointUUTType.SecondUUTWithRef);
                Add(new TCompositionRunningPoint(pa, pb));
            }
        }

        /// <summary>
        /// One contact point, tested once on the switch channel.
        /// </summary>
        public TRunningPointList(TContactRunningPoint point, SwitchType switchType, BaseChannel switchChannel, TErrorInfo errorInfo,
            double lowerLimit, double upperLimit)
        {
            if (point != null && IsInLimits(point.SetValue, lowerLimit, upperLimit))
            {
                point.SwitchType = switchType;
                point.SWChannel = switchChannel ?? point.SWChannel;
                point.ErrorInfo = errorInfo;
                Add(point);
            }
        }

        /// <summary>
        /// Contact points within the limits, each tested once per repeat.
        /// </summary>
        public TRunningPointList(List<TContactRunningPoint> contactPoints, ushort repeats, ProcessMode processMode, SwitchType switchType,
            TErrorInfo errorInfo, double lowerLimit, double upperLimit)
        {
            AddContactPoints(contactPoints, repeats, switchType, errorInfo, lowerLimit, upperLimit);
        }

        /// <summary>
        /// The process points of the setpoints first, then the contact points.
        /// </summary>
        public TRunningPointList(List<TPoint> setpoints, List<TContactRunningPoint> contactPoints, ProcessMode processMode, ushort repeats,
            ushort dwellTimeSeconds, ushort readingTimes, ushort readingIntervalSeconds, SwitchType switchType, TErrorInfo errorInfo,
            double lowerLimit, double upperLimit)
            : this(setpoints, processMode, repeats, dwellTimeSeconds, readingTimes, readingIntervalSeconds, lowerLimit, upperLimit)
        {
            AddContactPoints(contactPoints, repeats, switchType, errorInfo, lowerLimit, upperLimit);
        }

        private void AddContactPoints(List<TContactRunningPoint> contactPoints, ushort repeats, SwitchType switchType,
            TErrorInfo errorInfo, double lowerLimit, double upperLimit)
        {
            if (contactPoints == null) return;
            int repeatCount = Math.Max((int)repeats, 1);
            for (int r = 0; r < repeatCount; r++)
            {
                for (int i = 0; i < contactPoints.Count; i++)
                {
                    TContactRunningPoint source = contactPoints[i];
                    if (source == null || !IsInLimits(source.SetValue, lowerLimit, upperLimit)) continue;
                    Add(new TContactRunningPoint(Guid.NewGuid(), source.SetValue, source.ProcessDirection, r, false, switchType,
                        source.LowLimit, source.HighLimit, source.SlewRate, source.ProcessMode, i, source.SWChannel, errorInfo));
                }
            }
        }

        /// <summary>
        /// The point being tested; null when the list is empty or run through.
        /// </summary>
        public TRunningPoint Current
        {
            get { return _currentIndex >= 0 && _currentIndex < Count ? this[_currentIndex] : null; }
        }

        public int CurrentIndex
        {
            get { return _currentIndex; }
        }

        public bool IsFirstTestPoint(TRunningPoint point)
        {
            return point != null && Count > 0 && this[0] == point;
        }

        public bool IsLastTestPoint(TRunningPoint point)
        {
            return point != null && Count > 0 && this[Count - 1] == point;
        }

        /// <summary>
        /// Goes to the next point (Test) or past the last one (OnRemoved, Current then null).
        /// False when there was no next point.
        /// </summary>
        public bool MoveToNext()
        {
            if (_currentIndex >= Count) return false;
            TRunningPoint pre = Current;
            _currentIndex++;
            RaiseChanged(pre, Current == null ? RunningPointChangedType.OnRemoved : RunningPointChangedType.Test);
            return Current != null;
        }

        /// <summary>
        /// Goes back one point; false at the first point.
        /// </summary>
        public bool MoveToPrevious()
        {
            if (_currentIndex <= 0) return false;
            TRunningPoint pre = Current;
            _currentIndex = Math.Min(_currentIndex, Count) - 1;
            RaiseChanged(pre, RunningPointChangedType.Test);
            return true;
        }

        /// <summary>
        /// Starts again at the first point.
        /// </summary>
        public void Reset()
        {
            TRunningPoint pre = Current;
            _currentIndex = 0;
            RaiseChanged(pre, RunningPointChangedType.Test);
        }

        private void RaiseChanged(TRunningPoint pre, RunningPointChangedType type)
        {
            if (OnRunningPointChanged != null)
                OnRunningPointChanged(this, Current, pre, type);
        }

        /// <summary>
        /// The process point of the unit under test (0 first, 1 second) at the repeat, direction
        /// and setpoint index; a shared point is returned whole. Null when there is none.
        /// </summary>
        public TProcessRunningPoint GetProcessRunningPoint(int instrumentIndex, int repeatIndex, ProcessDirection direction, int processIndex)
        {
            foreach (TRunningPoint current in this)
            {
                TProcessRunningPoint point = current as TProcessRunningPoint;
                if (point == null || point.RepeatIndex != repeatIndex || point.ProcessDirection != direction || point.ProcessIndex != processIndex)
                    continue;
                TCompositionRunningPoint composition = point as TCompositionRunningPoint;
                if (composition != null)
                {
                    TProcessRunningPoint own = instrumentIndex == 0 ? composition.FirstDevicePoint : composition.SecondDevicePoint;
                    if (own == null) continue;
                    return composition;
                }
                if (instrumentIndex == 0)
                    return point;
            }
            return null;
        }

        private static bool IsUsable(TPoint point, double lowerLimit, double upperLimit)
        {
            return point != null && point.IsValid && IsInLimits(point.SetValue, lowerLimit, upperLimit);
        }

        private static bool IsInLimits(TValue value, double lowerLimit, double upperLimit)
        {
            return value != null && !value.IsIllegalValue && value.Value >= lowerLimit && value.Value <= upperLimit;
        }

        private static List<TPoint> ValidPoints(List<TPoint> setpoints, double lowerLimit, double upperLimit)
        {
            List<TPoint> result = new List<TPoint>();
            if (setpoints != null)
            {
                foreach (TPoint point in setpoints)
                    if (IsUsable(point, lowerLimit, upperLimit)) result.Add(point);
            }
            return result;
        }

        private struct PlannedPoint
        {
            public int Index;
            public int Repeat;
            public ProcessDirection Direction;
        }

        /// <summary>
        /// The order of setpoint indexes: NUp runs the points up each repeat; NUpNDown runs them
        /// up and back down each repeat (the top point once); NUpN1Down runs up each repeat with
        /// a run down between two repeats.
        /// </summary>
        private static List<PlannedPoint> Plan(int pointCount, ProcessMode processMode, ushort repeats)
        {
            List<PlannedPoint> plan = new List<PlannedPoint>();
            int repeatCount = Math.Max((int)repeats, 1);
            for (int r = 0; r < repeatCount; r++)
            {
                for (int i = 0; i < pointCount; i++)
                    plan.Add(new PlannedPoint { Index = i, Repeat = r, Direction = ProcessDirection.UP });
                bool down = processMode == ProcessMode.NUpNDown
                    || (processMode == ProcessMode.NUpN1Down && r < repeatCount - 1);
                if (down)
                {
                    for (int i = pointCount - 2; i >= 0; i--)
                        plan.Add(new PlannedPoint { Index = i, Repeat = r, Direction = ProcessDirection.DOWN });
                }
            }
            return plan;
        }
    }
}
