/*
 * Runs test readings for two units under test against one reference channel. Each reading takes
 * the reference value and the outputs of channel 0, channel 1 or both, depending on the current
 * point's UUTType. Those values go to the Record methods, and the point is finished once
 * ReadingIndex reaches ReadingCount. Skipping a point stores undefined values for every unit in it
 * that has no result yet. Recording resolves a composition point into its per-device sub-points,
 * stores results in the first or second result list with that instrument's error info, raises the
 * recorded event and caches the results.
 */
using System.Windows.Forms;

using SelreFen.Application.Core;

using DRADETO.Core;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Runtime;
using DRADETO.Resources;
using DRADETO.UI.Documenting.Test.Channels;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Documenting.Test.Methods
{
    internal class TwoUUTTestMethod : TestMethod
    {
        #region ====== 构造 ======

        /// <summary>
        /// Channel order sets the pairing: index 0 goes with Instruments[0] and the first result
        /// list, and index 1 with Instruments[1] and the second.
        /// </summary>
        public TwoUUTTestMethod(TestForm testForm, TRunningInfo runningInfo, RefTestChannel refChannel,
            TestChannel firstUUTCh, TestChannel secondUUTCh)
            : base(testForm, runningInfo, refChannel, new TestChannel[] { firstUUTCh, secondUUTCh })
        {

        }

        #endregion

        #region ====== 每次采集数据 ======
        /// <summary>
        /// 根据当前进度，记录各通道数据
        /// </summary>
        protected override bool ReadingCurrentTestPoint(bool isSkipped)
        {
            TRunningPoint currPoint = RunningInfo.RunningPoints.Current;

            if (isSkipped)
            {
                // Only units that take part in this point are considered.
                if (currPoint.UUTType == RunningPointUUTType.BothUUTWithRef || currPoint.UUTType == RunningPointUUTType.FirstUUTWithRef)
                {
                    TRunningPoint point = currPoint;
                    // A composition point carries one sub-point per device, and results are keyed
                    // by that sub-point; any other point is used as is.
                    if (point != null && point is TCompositionRunningPoint)
                    {
                        point = (currPoint as TCompositionRunningPoint).FirstDevicePoint;
                    }

                    TRunningProcessResultPoint resultPoint = RunningInfo.FirstRunningResultPointList[point as TProcessRunningPoint];
                    // Undefined values are written only when the unit has no result yet, so
                    // readings already taken are kept.
                    if (resultPoint == null)
                    {
                        // The Record method resolves the current point again on its own, so it
                        // gets the same sub-point.
                        RecordFirstUUTTestPoint(TValue.Undefined, TValue.Undefined);
                    }
                }
                if (currPoint.UUTType == RunningPointUUTType.BothUUTWithRef || currPoint.UUTType == RunningPointUUTType.SecondUUTWithRef)
                {
                    TRunningPoint point = currPoint;
                    if (currPoint != null && currPoint is TCompositionRunningPoint)
                    {
                        point = (currPoint as TCompositionRunningPoint).SecondDevicePoint;
                    }

                    TRunningProcessResultPoint resultPoint = RunningInfo.SecondRunningResultPointList[point as TProcessRunningPoint];
                    if (resultPoint == null)
                    {
                        RecordSecondUUTTestPoint(TValue.Undefined, TValue.Undefined);
                    }
                }
                // Moving ReadingIndex to ReadingCount marks the point as complete, so true is
                // returned.
                currPoint.ReadingIndex = currPoint.ReadingCount;
                return true;
            }
            else
            {
                // 读取参考通道
                TValue refValue = RefChannel != null ? RefChannel.IndicatingValue : TValue.Undefined;

                // 读取被检通道
                if (currPoint.UUTType == RunningPointUUTType.FirstUUTWithRef)
                {
                    RecordFirstUUTTestPoint(refValue, GetOutputs(UUTChannels[0]));
                }
                else if (currPoint.UUTType == RunningPointUUTType.SecondUUTWithRef)
                {
                    RecordSecondUUTTestPoint(refValue, GetOutputs(UUTChannels[1]));
                }
                else
                {
                    // Any other type lands here, and RecordBothUUTTestPoint records only for
                    // BothUUTWithRef.
                    RecordBothUUTTestPoint(refValue, GetOutputs(UUTChannels[0]), GetOutputs(UUTChannels[1]));
                }

                //读数点当前读数+1
                ++currPoint.ReadingIndex;

                //点未进入初采阶段或当前读数超过一组读数最大次数
                if (currPoint == null || (currPoint != null && currPoint.ReadingIndex >= currPoint.ReadingCount))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// 记录测试点
        /// </summary>
        protected void RecordFirstUUTTestPoint(TValue input, params TValue[] outputs)
        {
            // The Record methods always act on the current running point rather than on a point
            // passed in.
            TProcessRunningPoint point = (RunningInfo.RunningPoints.Current as TProcessRunningPoint);
            
            // 被检单机仪表类型设备或双机设备
            if (point.UUTType == RunningPointUUTType.FirstUUTWithRef || point.UUTType == RunningPointUUTType.BothUUTWithRef)
            {
                // Points that are not recordable are read but never stored.
                if (point != null && point.RecordAble)
                {
                    TProcessRunningPoint newPoint = point;
                    if (point is TCompositionRunningPoint)
                    {
                        newPoint = (point as TCompositionRunningPoint).FirstDevicePoint;
                        // If the composition has no sub-point for this device, nothing is recorded
                        // and no event is raised.
                        if (newPoint == null) return;
                    }

                    // The first device's results are judged with Instruments[0]'s error info and
                    // stored in the first result list.
                    System.Collections.Generic.List<TRunningProcessResultPoint> RunningResults = RecordPoint(newPoint, RunningInfo.FirstRunningResultPointList, RunningInfo.Task.Instruments[0].ErrorInfo, input, outputs);

                    // 触发事件
                    TriggerProcessRunningPointRecordedEvent(point, RunningResults, null);

                    // Results are cached after every recorded reading, not only at the end.
                    RecordResultCache();
                }
            }
        }

        /// <summary>
        /// 记录测试点
        /// </summary>
        protected void RecordSecondUUTTestPoint(TValue input, params TValue[] outputs)
        {
            TProcessRunningPoint point = (RunningInfo.RunningPoints.Current as TProcessRunningPoint);

            // 被检单机仪表类型设备或双机设备
            if (point.UUTType == RunningPointUUTType.SecondUUTWithRef || point.UUTType == RunningPointUUTType.BothUUTWithRef)
            {
                if (point != null && point.RecordAble)
                {
                    TProcessRunningPoint newPoint = point;
                    if (point is TCompositionRunningPoint)
                    {
                        newPoint = (point as TCompositionRunningPoint).SecondDevicePoint;
                        if (newPoint == null) return;
                    }

                    System.Collections.Generic.List<TRunningProcessResultPoint> RunningResults = RecordPoint(newPoint, RunningInfo.SecondRunningResultPointList, RunningInfo.Task.Instruments[1].ErrorInfo, input, outputs);

                    // 触发事件
                    TriggerProcessRunningPointRecordedEvent(point, null, RunningResults);

                    RecordResultCache();
                }
            }
        }

        /// <summary>
        /// 记录测试点
        /// </summary>
        protected void RecordBothUUTTestPoint(TValue input, TValue[] ch1Outputs, TValue[] ch2Outputs)
        {
            TProcessRunningPoint point = (RunningInfo.RunningPoints.Current as TProcessRunningPoint);

            // 被检双机设备
            if (point.UUTType == RunningPointUUTType.BothUUTWithRef)
            {
                if (point != null && point.RecordAble)
                {
                    TProcessRunningPoint newPoint = point;
                    if (point is TCompositionRunningPoint)
                    {
                        newPoint = (point as TCompositionRunningPoint).FirstDevicePoint;
                        // Both sub-points are resolved before anything is stored, so if either is
                        // missing, neither device gets a result.
                        if (newPoint == null) return;
                    }

                    TProcessRunningPoint newPoint2 = point;
                    if (point is TCompositionRunningPoint)
                    {
                        newPoint2 = (point as TCompositionRunningPoint).SecondDevicePoint;
                        if (newPoint2 == null) return;
                    }

                    // Both devices are scored against the same reference input, each with its own
                    // outputs and error info.
                    System.Collections.Generic.List<TRunningProcessResultPoint> RunningResults1 = RecordPoint(newPoint, RunningInfo.FirstRunningResultPointList, RunningInfo.Task.Instruments[0].ErrorInfo, input, ch1Outputs);
                    System.Collections.Generic.List<TRunningProcessResultPoint> RunningResults2 = RecordPoint(newPoint2, RunningInfo.SecondRunningResultPointList, RunningInfo.Task.Instruments[1].ErrorInfo, input, ch2Outputs);

                    // 触发事件
                    TriggerProcessRunningPointRecordedEvent(point, RunningResults1, RunningResults2);

                    // Runs once for the pair, after both results and the single event.
                    RecordResultCache();
                }
            }
        }

        /// <summary>
        /// 保存测试任务
        /// </summary>
        public override void SaveTaskResults(params bool[] ispasseds)
        {
            // The save dialog is disposed when the block ends, whatever its result.
            using (SaveInfoForm frm = new SaveInfoForm(RunningInfo, ispasseds))                
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // Only a confirmed save sets the test form's result to OK; otherwise it is
                    // left unchanged.
                    TestForm.DialogResult = DialogResult.OK;
                }
            }
        }
        #endregion
    }
}
