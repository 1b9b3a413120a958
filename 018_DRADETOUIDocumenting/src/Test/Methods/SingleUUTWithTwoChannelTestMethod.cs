/*
 * Runs a test for one unit under test that is read through two channels, recording each reading of
 * the reference value and both unit outputs. Each reading goes into RunningInfo's first result
 * list with the instrument's error info. When the first instrument is a DigitGaugeInstrument and a
 * second list exists, it also goes into the second list with the analog error info and the second
 * output. Afterwards it raises the recorded event with the lists it touched and records the result
 * cache.
 */
using System.Collections.Generic;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Results;
using DRADETO.Documenting.Runtime;
using DRADETO.Documenting.Types;
using DRADETO.UI.Documenting.Test.Channels;
using SelreFen.Application.Core;

namespace DRADETO.UI.Documenting.Test.Methods
{
    class SingleUUTWithTwoChannelTestMethod : SingleUUTTestMethod
    {
		/// <summary>
		/// The two UUT channels go into the base channel array in order: index 0 feeds the first
		/// output and index 1 the second.
		/// </summary>
		public SingleUUTWithTwoChannelTestMethod(TestForm testForm, TRunningInfo runningInfo, RefTestChannel refChannel, TestChannel uutChannel, TestChannel secondUUTChannel)
			: base(testForm, runningInfo, refChannel, new TestChannel[2] { uutChannel, secondUUTChannel })
        {
        }

        protected override bool ReadingCurrentTestPoint(bool isSkipped)
        {
            TRunningPoint processRunningPoint = RunningInfo.RunningPoints.Current;
            // A skipped point records undefined values once and jumps ReadingIndex to
            // ReadingCount, so the point counts as finished.
            if (isSkipped) {
                this.RecordTestPoint(TValue.Undefined,TValue.Undefined, TValue.Undefined);
                processRunningPoint.ReadingIndex = processRunningPoint.ReadingCount;
                return true;
            }
            else
            {
                // Values are recorded under the current ReadingIndex before it is advanced. A
                // missing channel gives an undefined value.
                this.RecordTestPoint(this.RefChannel != null ? this.RefChannel.IndicatingValue : TValue.Undefined,
                                    this.UUTChannels[0] != null? this.UUTChannels[0].IndicatingValue : TValue.Undefined,
                                     this.UUTChannels[1] != null ? this.UUTChannels[1].IndicatingValue : TValue.Undefined);
                processRunningPoint.ReadingIndex += 1;

                // Returns true once every reading is taken. With ReadingCount 3, successive calls
                // leave ReadingIndex at 1, 2 and 3, and only the third returns true.
                if (processRunningPoint == null || (processRunningPoint != null && processRunningPoint.ReadingIndex >= processRunningPoint.ReadingCount))
                    return true;
                else
                    return false;
            }
        }

        protected void RecordTestPoint(TValue input,TValue output, TValue secondOutput)
        {
            TProcessRunningPoint runningPoint = RunningInfo.RunningPoints.Current as TProcessRunningPoint;
            // Only recordable process points are stored. Other points still have their reading
            // index advanced by ReadingCurrentTestPoint but store nothing.
            if (runningPoint != null && runningPoint.RecordAble)
            {
                //1.record channel values
                TInstrument instrument = RunningInfo.Task.Instruments[0];
                // Each stays null when its list is not written, and is passed that way to the
                // recorded event.
                List<TRunningProcessResultPoint> beforeRecordedResultPoint = null;
                List<TRunningProcessResultPoint> afterRecordedResultPoint = null;

                if (RunningInfo.FirstRunningResultPointList != null)
                    beforeRecordedResultPoint = RecordPoint(runningPoint, RunningInfo.FirstRunningResultPointList, instrument.ErrorInfo, input, output);

                if (RunningInfo.SecondRunningResultPointList != null && instrument is DRADETO.Documenting.Instruments.DigitGaugeInstrument)
                {
                    DRADETO.Documenting.Instruments.DigitGaugeInstrument meter = instrument as DRADETO.Documenting.Instruments.DigitGaugeInstrument;
                    TErrorInfo errorInfo = meter.AnalogErrorInfo;
                    afterRecordedResultPoint = RecordPoint(runningPoint, RunningInfo.SecondRunningResultPointList, errorInfo, input, secondOutput);
                }

                //2.record running process result point information
                TriggerProcessRunningPointRecordedEvent(runningPoint, beforeRecordedResultPoint, afterRecordedResultPoint);

                //3.record cache;
                RecordResultCache();
            }
        }

        protected List<TRunningProcessResultPoint> RecordPoint(TProcessRunningPoint runningPoint, TRunningProcessResultPointList runningResultPointList, TErrorInfo errorInfo, TValue input, TValue output)
        {
            // Results are kept per repeat, so the lookup runs within the list for this point's
            // RepeatIndex.
            List<TRunningProcessResultPoint> results = runningResultPointList[runningPoint.RepeatIndex];
            int index = TRunningProcessResultPointList.Find(results, runningPoint);
            // An existing entry gets this reading added at ReadingIndex, and its error is
            // recomputed from the set value and the point's current input and output values. A
            // first reading creates the entry instead.
            if (index != -1)
            {
                TRunningProcessResultPoint resultPoint = results[index];
                TProcessResultPoint processResultPoint = resultPoint.ProcessResultPoint;
                processResultPoint.RecordProcessValuesForMultiReadings(runningPoint.ReadingIndex, input, output);
                resultPoint.ErrorResult = errorInfo.CalculateError(runningPoint.SetValue, processResultPoint.InputValue,
                    processResultPoint.OutputValue);
            }
            else
            {
                TRunningProcessResultPoint nrpoint = new TRunningProcessResultPoint(runningPoint, errorInfo, input,output);
                runningResultPointList[runningPoint] = nrpoint;
            }
            return results;
        }
    }
}
