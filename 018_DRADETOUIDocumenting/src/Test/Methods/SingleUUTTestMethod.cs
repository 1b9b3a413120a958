using System.Collections.Generic;
using DRADETO.Documenting.Runtime;
using DRADETO.UI.Documenting.Test.Channels;
using SelreFen.Application.Core;

namespace DRADETO.UI.Documenting.Test.Methods
{
    /// <summary>
    /// One unit under test read through one channel against the reference: each reading records
    /// the reference value as input and the UUT's value as output.
    /// </summary>
    internal class SingleUUTTestMethod : TestMethod
    {
        public SingleUUTTestMethod(TestForm testForm, TRunningInfo runningInfo, RefTestChannel refChannel, TestChannel uutChannel)
            : base(testForm, runningInfo, refChannel, new TestChannel[] { uutChannel })
        {
        }

        protected SingleUUTTestMethod(TestForm testForm, TRunningInfo runningInfo, RefTestChannel refChannel, TestChannel[] uutChannels)
            : base(testForm, runningInfo, refChannel, uutChannels)
        {
        }

        protected override bool ReadingCurrentTestPoint(bool isSkipped)
        {
            TRunningPoint point = RunningInfo.RunningPoints.Current;
            if (isSkipped)
            {
                // A skipped point gets one undefined record and counts as complete.
                RecordTestPoint(TValue.Undefined, TValue.Undefined);
                point.ReadingIndex = point.ReadingCount;
                return true;
            }

            RecordTestPoint(RefChannel != null ? RefChannel.IndicatingValue : TValue.Undefined, GetOutputs(UUTChannels[0]));
            // Advanced after recording, so each record is stored under the index of its reading.
            point.ReadingIndex += 1;
            return point.ReadingIndex >= point.ReadingCount;
        }

        /// <summary>
        /// Records the reading at the current process point into the first result list.
        /// </summary>
        protected void RecordTestPoint(TValue input, params TValue[] outputs)
        {
            TProcessRunningPoint runningPoint = RunningInfo.RunningPoints.Current as TProcessRunningPoint;
            if (runningPoint != null && runningPoint.RecordAble && RunningInfo.FirstRunningResultPointList != null)
            {
                List<TRunningProcessResultPoint> results = RecordPoint(runningPoint, RunningInfo.FirstRunningResultPointList,
                    RunningInfo.Task.Instruments[0].ErrorInfo, input, outputs);
                TriggerProcessRunningPointRecordedEvent(runningPoint, results, null);
                RecordResultCache();
            }
        }
    }
}
