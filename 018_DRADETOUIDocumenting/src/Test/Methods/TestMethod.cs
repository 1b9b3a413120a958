using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Documenting;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Results;
using DRADETO.Documenting.Runtime;
using DRADETO.Documenting.Types;
using DRADETO.UI.Documenting.Test.Channels;
using SelreFen.Application.Core;

namespace DRADETO.UI.Documenting.Test.Methods
{
    /// <summary>
    /// How a test goes through its running points: reads the channels at the current point,
    /// moves between points, runs the points by itself in the automatic mode, keeps a cache of the
    /// results so far, and saves the results at the end.
    /// </summary>
    internal abstract class TestMethod : IDisposable
    {
        /// <summary>
        /// Folder of the results of a run not yet saved (one file per instrument); a run found there
        /// is offered for continuation when the documenting screen opens.
        /// </summary>
        public static string ResultCachePath
        {
            get { return Path.Combine(Path.Combine(FilePath.Profiles, "task"), "cache"); }
        }

        public event ProcessRunningPointRecordedHandler OnProcessRunningPointRecorded;

        protected TestForm TestForm { get; private set; }
        protected TRunningInfo RunningInfo { get; private set; }
        protected RefTestChannel RefChannel { get; private set; }
        protected TestChannel[] UUTChannels { get; private set; }

        public bool IsAutoRunning
        {
            get { return RunningInfo.IsAutoRunning; }
        }

        private Timer _autoTimer;
        private int _lastReadingTick;

        protected TestMethod(TestForm testForm, TRunningInfo runningInfo, RefTestChannel refChannel, TestChannel[] uutChannels)
        {
            TestForm = testForm;
            RunningInfo = runningInfo;
            RefChannel = refChannel;
            UUTChannels = uutChannels ?? new TestChannel[0];

            _autoTimer = new Timer();
            _autoTimer.Interval = 1000;
            _autoTimer.Tick += new EventHandler(AutoTimer_Tick);
            RunningInfo.OnRunningStateChanged += new RunningStateChangedHandle(RunningInfo_OnRunningStateChanged);
        }

        /// <summary>
        /// Reads the channels once at the current point; true when the point has all its readings.
        /// </summary>
        public bool ReadingCurrentTestPoint()
        {
            if (RunningInfo.RunningPoints.Current == null)
                return false;
            _lastReadingTick = Environment.TickCount;
            return ReadingCurrentTestPoint(false);
        }

        /// <summary>
        /// Records one reading of the current point, or Undefined for all its readings when skipped.
        /// </summary>
        protected abstract bool ReadingCurrentTestPoint(bool isSkipped);

        /// <summary>
        /// Goes to the next point; after the last one the run is finished.
        /// </summary>
        public bool MoveToNextTestPoint()
        {
            if (RunningInfo.RunningPoints.MoveToNext())
            {
                RunningInfo.RunningPoints.Current.ReadingIndex = 0;
                _lastReadingTick = Environment.TickCount;
                return true;
            }
            RunningInfo.State = TRunningState.Finished;
            return false;
        }

        public bool MoveToPreviousTestPoint()
        {
            if (!RunningInfo.RunningPoints.MoveToPrevious())
                return false;
            RunningInfo.RunningPoints.Current.ReadingIndex = 0;
            _lastReadingTick = Environment.TickCount;
            return true;
        }

        /// <summary>
        /// Leaves the current point without readings and goes to the next.
        /// </summary>
        public void SkipTestPoint()
        {
            if (RunningInfo.RunningPoints.Current == null)
                return;
            ReadingCurrentTestPoint(true);
            MoveToNextTestPoint();
        }

        /// <summary>
        /// Stops taking readings at the current point (pause).
        /// </summary>
        public void StopCurrentTestPoint()
        {
            _autoTimer.Enabled = false;
        }

        /// <summary>
        /// Takes the readings of the current point again from the first.
        /// </summary>
        public void RestartCurrentTestPoint()
        {
            if (RunningInfo.RunningPoints.Current != null)
                RunningInfo.RunningPoints.Current.ReadingIndex = 0;
            _lastReadingTick = Environment.TickCount;
        }

        /// <summary>
        /// Stores the results through the save dialog; the test form closes with OK when saved.
        /// </summary>
        public virtual void SaveTaskResults(params bool[] ispasseds)
        {
            using (SaveInfoForm frm = new SaveInfoForm(RunningInfo, ispasseds))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                    TestForm.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Whether each instrument passed: every recorded point within its tolerance.
        /// </summary>
        public bool[] GetIsPasseds()
        {
            bool[] passeds = new bool[Math.Max(1, RunningInfo.Task.InstrumentsCount)];
            for (int i = 0; i < passeds.Length; i++)
            {
                TRunningProcessResultPointList list = i == 0 ? RunningInfo.FirstRunningResultPointList : RunningInfo.SecondRunningResultPointList;
                passeds[i] = IsPassed(list);
                // One instrument read through two channels passes only when both do.
                if (i == 0 && passeds.Length == 1 && RunningInfo.SecondRunningResultPointList != null)
                    passeds[0] = passeds[0] && IsPassed(RunningInfo.SecondRunningResultPointList);
            }
            return passeds;
        }

        private static bool IsPassed(TRunningProcessResultPointList list)
        {
            if (list == null)
                return true;
            for (int r = 0; r < list.RepeatCount; r++)
            {
                foreach (TRunningProcessResultPoint point in list[r])
                {
                    if (point != null && (point.ErrorResult == null || !point.ErrorResult.IsPassed))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The values a UUT channel gives for one reading: its indication, and its sensor value
        /// when it has one.
        /// </summary>
        protected TValue[] GetOutputs(TestChannel channel)
        {
            if (channel == null)
                return new TValue[] { TValue.Undefined };
            if (channel.IsPrimitiveValueSupplied)
                return new TValue[] { channel.IndicatingValue, channel.PrimitiveValue };
            return new TValue[] { channel.IndicatingValue };
        }

        /// <summary>
        /// Adds a reading to the result of this point, or makes its result from the first reading,
        /// and works out its error. Returns the results of the point's repeat.
        /// </summary>
        protected List<TRunningProcessResultPoint> RecordPoint(TProcessRunningPoint runningPoint, TRunningProcessResultPointList runningResultPointList,
            TErrorInfo errorInfo, TValue input, params TValue[] outputs)
        {
            List<TRunningProcessResultPoint> results = runningResultPointList[runningPoint.RepeatIndex];
            int index = TRunningProcessResultPointList.Find(results, runningPoint);
            if (index != -1)
            {
                TRunningProcessResultPoint resultPoint = results[index];
                TProcessResultPoint processResultPoint = resultPoint.ProcessResultPoint;
                processResultPoint.RecordProcessValuesForMultiReadings(runningPoint.ReadingIndex, input, outputs);
                resultPoint.ErrorResult = errorInfo.CalculateError(runningPoint.SetValue, processResultPoint.InputValue, processResultPoint.OutputValue);
            }
            else
            {
                runningResultPointList[runningPoint] = new TRunningProcessResultPoint(runningPoint, errorInfo, input, outputs);
            }
            return runningResultPointList[runningPoint.RepeatIndex];
        }

        protected void TriggerProcessRunningPointRecordedEvent(TProcessRunningPoint runningPoint,
            List<TRunningProcessResultPoint> firstResultList, List<TRunningProcessResultPoint> secondResultList)
        {
            if (OnProcessRunningPointRecorded != null)
                OnProcessRunningPointRecorded(this, runningPoint, firstResultList, secondResultList);
        }

        /// <summary>
        /// Writes the results so far into the cache folder, one file per instrument, so that a run
        /// cut off (power loss) can be continued.
        /// </summary>
        protected void RecordResultCache()
        {
            try
            {
                if (!Directory.Exists(ResultCachePath))
                    Directory.CreateDirectory(ResultCachePath);
                for (int i = 0; i < RunningInfo.Task.InstrumentsCount && i < 2; i++)
                {
                    TResultData data = new TResultData(RunningInfo.ConvertToProcessResultPointLists(i), RunningInfo.ConvertToContactResultPointLists());
                    TResult result = new TResult(TResultType.AsFound, false, string.Empty, DateTime.Now, Guid.Empty, data,
                        RunningInfo.Task, RunningInfo.Task.Instruments[i], new List<TStandard>());
                    using (FileStream stream = new FileStream(Path.Combine(ResultCachePath, string.Format("result{0}.cache", i)), FileMode.Create))
                    {
                        ProtoBuf.Serializer.Serialize(stream, (DRADETO.Documenting.Serialization.DIResults.DIResult)result);
                    }
                }
            }
            catch (Exception ex)
            {
                SelreFen.IO.Log.LogHelper.WriteError(typeof(TestMethod), ex.ToString());
            }
        }

        private void RunningInfo_OnRunningStateChanged(object sender, TRunningState newState, TRunningState oldState)
        {
            // Only the automatic mode takes readings by itself.
            _lastReadingTick = Environment.TickCount;
            _autoTimer.Enabled = newState == TRunningState.AutoRunning;
        }

        /// <summary>
        /// Automatic mode: once the point is stable (as the task's stability criteria say) and the
        /// dwell time is over, takes a reading every reading interval, and goes on when the point
        /// has all its readings.
        /// </summary>
        private void AutoTimer_Tick(object sender, EventArgs e)
        {
            TRunningPoint point = RunningInfo.RunningPoints.Current;
            if (RunningInfo.State != TRunningState.AutoRunning || point == null)
                return;
            if (point.IsAutoSkipped)
            {
                SkipTestPoint();
                return;
            }
            if (!IsStable())
            {
                _lastReadingTick = Environment.TickCount;
                return;
            }
            // The first reading waits the dwell time from the point being stable, the next ones the
            // reading interval from the reading before.
            int waitSeconds = point.ReadingIndex > 0 ? point.ReadingIntervalSeconds : point.DwellTimeSeconds;
            if (Environment.TickCount - _lastReadingTick < waitSeconds * 1000)
                return;
            if (ReadingCurrentTestPoint())
                MoveToNextTestPoint();
        }

        private bool IsStable()
        {
            bool refStable = RefChannel == null || RefChannel.Stabled;
            bool uutStable = true;
            foreach (TestChannel channel in UUTChannels)
            {
                if (channel != null && !channel.Stabled)
                    uutStable = false;
            }
            switch (RunningInfo.StabilityCriteria)
            {
                case StabilityCriteria.DUT:
                    return uutStable;
                case StabilityCriteria.Both:
                    return refStable && uutStable;
                default:
                    return refStable;
            }
        }

        public void Dispose()
        {
            RunningInfo.OnRunningStateChanged -= new RunningStateChangedHandle(RunningInfo_OnRunningStateChanged);
            _autoTimer.Dispose();
        }
    }
}
