/*
 * Covers the documenting model. It checks tolerance judgments of process result points against an
 * instrument's error info, parsing of segmented tolerance formulas, and the up-and-down running
 * point plan. It also covers the static managers that store tasks, results and instruments in the
 * current DBSource. The constructor points DocumentingDB.DBSource at a new temp file, so each test
 * starts on an empty database, and the collection attribute keeps tests that share this setting
 * from running in parallel. NewTransmitter and NewTask build the fixtures that the storage tests
 * save and load back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DRADETO.Documenting;
using DRADETO.Documenting.DataAccess;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Results;
using DRADETO.Documenting.Runtime;
using DRADETO.Documenting.Tasks;
using DRADETO.Documenting.Types;
using SelreFen.Application.Core;
using Xunit;

namespace Tests.Documenting
{
    [Collection("Documenting DB")]
    public class DocumentingModelTests
    {
        public DocumentingModelTests()
        {
            // Because each test starts empty, absolute counts such as zero tasks after a delete
            // hold.
            DocumentingDB.DBSource = Path.Combine(Path.GetTempPath(), "doc-tests-" + Guid.NewGuid().ToString("N") + ".db");
        }

        /// <summary>
        /// A 0-100 °C transmitter with a 4-20 mA linear output and a tolerance of ± 0.5 % of span.
        /// </summary>
        private static TransmitterInstrument NewTransmitter(string name)
        {
            TRange input = new TRange(IOType.Temperature, new TValue(0.01, 2), 0, 100, TemperatureUnit.C);
            TRange output = new TRange(IOType.Electrical, new TValue(0.001, 3), 4, 20, ElectricUnit.mA);
            // 0.5 % of full scale over the 100 °C span gives ± 0.5 °C, the tolerance the tests
            // expect.
            TErrorDataInfo tolerance = new TErrorDataInfo(InstrumentCategory.Transmitter, ErrorSegmentMethod.Simple, ErrorMode.Absolute,
                null, new[] { "± 0.5%*FS °C" }, new[] { "± 0.5%*FS °C" }, ErrorType.Normal, null);
            return new TransmitterInstrument(InstrumentCategory.Transmitter, name, "SN-" + name, "Lab", "QA", "", CreationFlag.None,
                input, output, XferFunType.Linear, "0.5", tolerance, DateTime.Now, DateTime.Now, TransmitterType.Analog, HartProcessType.AO, 0.01);
        }

        private static TTask NewTask(string name, TInstrument instrument)
        {
            // The third point is marked invalid, and the load test checks that this flag survives
            // storage.
            List<TPoint> points = new List<TPoint>
            {
                new TPoint(Guid.NewGuid(), true, new TValue(0, 1)),
                new TPoint(Guid.NewGuid(), true, new TValue(50, 1)),
                new TPoint(Guid.NewGuid(), false, new TValue(100, 1))
            };
            TProcessTestSettings process = new TProcessTestSettings(ProcessMode.NUpNDown, 2, 60, 1, 0, points);
            TStandardSettings standard = new TStandardSettings(0, 0.05f, 120, 0.1f, 5f, true, 0.05f, 60);
            return new TTask(name, "note", new TTestInfo(process, standard), new List<TInstrument> { instrument });
        }

        [Fact]
        public void PointIsJudgedAgainstItsTolerance()
        {
            TransmitterInstrument instrument = NewTransmitter("TT1");
            TProcessRunningPoint point = new TProcessRunningPoint(Guid.NewGuid(), new TValue(50, 1), 0, 1, ProcessDirection.UP, 0, 1, 0, RunningPointUUTType.FirstUUTWithRef);

            // 12.064 mA is 50.4 °C: 0.4 °C off, within ± 0.5 °C.
            ErrorResult good = new TProcessResultPoint(point, new TValue(50.00, 2), new TValue(12.064, 3)).GetErrorResult(instrument.ErrorInfo);
            // 12.096 mA is 50.6 °C: outside.
            ErrorResult bad = new TProcessResultPoint(point, new TValue(50.00, 2), new TValue(12.096, 3)).GetErrorResult(instrument.ErrorInfo);

            // The output maps linearly, so (12.064 - 4) / 16 × 100 = 50.4 °C. The bad reading
            // gives (12.096 - 4) / 16 × 100 = 50.6 °C, an error of 0.6, which exceeds 0.5.
            Assert.True(good.IsPassed);
            Assert.Equal(0.4, good.Error.Value, 6);
            Assert.Equal(0.5, good.Tolerance.Value, 6);
            Assert.False(bad.IsPassed);
            // With an undefined reference value the point does not pass, even with an in-range
            // reading.
            Assert.False(new TProcessResultPoint(point, TValue.Undefined, new TValue(12, 3)).GetErrorResult(instrument.ErrorInfo).IsPassed);
        }

        [Fact]
        public void ReadingToleranceGrowsWithTheValueAndSegmentsApply()
        {
            TRange range = new TRange(IOType.Temperature, new TValue(0.01, 2), -50, 400, TemperatureUnit.C);
            TErrorDataInfo data = new TErrorDataInfo(InstrumentCategory.RTD, ErrorSegmentMethod.ByPoint, ErrorMode.Absolute,
                new double[] { -50, 0, 400 }, new[] { "± 0.2 °C", "± (0.15+0.002*|t|) °C" }, null, ErrorType.Normal, null);
            // ByPoint splits the range at -50, 0 and 400, so the first formula covers -50 to 0 and
            // the second covers 0 to 400.
            TErrorInfo info = TErrorInfo.ParseDataInfo(data, range, range, null);

            Assert.Equal(0.2, info.GetTolerance(-20), 6);
            // At 100 the second segment gives 0.15 + 0.002 × |100| = 0.35.
            Assert.Equal(0.35, info.GetTolerance(100), 6);
            // 100.34 is 0.34 off, inside 0.35, while 99.60 is 0.40 off and fails.
            Assert.True(info.CalculateError(new TValue(100, 0), new TValue(100, 2), new TValue(100.34, 2)).IsPassed);
            Assert.False(info.CalculateError(new TValue(100, 0), new TValue(100, 2), new TValue(99.60, 2)).IsPassed);
        }

        [Fact]
        public void RoundTripPlanRunsUpAndDownEachRepeat()
        {
            List<TPoint> points = new List<TPoint>
            {
                new TPoint(Guid.NewGuid(), true, new TValue(0, 1)),
                new TPoint(Guid.NewGuid(), true, new TValue(50, 1)),
                new TPoint(Guid.NewGuid(), true, new TValue(100, 1))
            };
            TRunningPointList list = new TRunningPointList(points, ProcessMode.NUpNDown, 2, 0, 1, 0, -30, 80);

            // 100 is above the upper limit: 0, 50 up then 0 down, twice.
            Assert.Equal(6, list.Count);
            // Index 2 is the one down point, at set point index 0. The top point 50 is not
            // repeated going down, and indexes 3 to 5 form repeat 1.
            Assert.Equal(ProcessDirection.DOWN, list[2].ProcessDirection);
            Assert.Equal(0, list[2].ProcessIndex);
            Assert.Equal(1, list[5].RepeatIndex);
            // GetProcessRunningPoint returns the stored instance itself, here list[3], the first
            // up point of repeat 1.
            Assert.Same(list[3], list.GetProcessRunningPoint(0, 1, ProcessDirection.UP, 0));
        }

        [Fact]
        public void TaskIsSavedFoundLoadedAndDeleted()
        {
            TTask task = NewTask("Pressure loop 7", NewTransmitter("TT7"));
            TableTasks.Add(task);

            // The search matches a fragment of the task name together with the serial number of
            // its instrument, SN-TT7 from NewTransmitter.
            TaskSearchCondition condition = new TaskSearchCondition { SearchAll = false, Name = "loop 7", DeviceSN = "SN-TT7" };
            List<DRADETO.Documenting.Serialization.DITasks.DITask> found = TaskManager.LoadSearchTaskHeaders(0, 10, condition);
            Assert.Single(found);
            Assert.Equal(0, TaskManager.GetSearchTaskCount(new TaskSearchCondition { SearchAll = false, Name = "other" }));

            // Load rebuilds the full task from the header's Id, including the concrete instrument
            // type, its output range and its tolerance.
            TTask loaded = TaskManager.Load(found[0].Id);
            Assert.Equal("Pressure loop 7", loaded.Name);
            Assert.Equal(3, loaded.TestInfo.ProcessSetting.FirstTestPoints.Count);
            Assert.False(loaded.TestInfo.ProcessSetting.FirstTestPoints[2].IsValid);
            Assert.Equal(ProcessMode.NUpNDown, loaded.TestInfo.ProcessSetting.ProcessMode);
            TransmitterInstrument instrument = Assert.IsType<TransmitterInstrument>(loaded.Instruments[0]);
            Assert.Equal(20, instrument.OutputInfo.Urv.Value);
            Assert.Equal(ElectricUnit.mA, instrument.OutputInfo.Unit);
            // MaxTolerance is 0.5 % of the 100 °C span, that is 0.5 °C.
            Assert.Equal(0.5, instrument.ErrorInfo.MaxTolerance.Value, 6);

            TaskManager.Delete(task.Id);
            Assert.Null(TaskManager.Load(task.Id));
            Assert.Equal(0, TaskManager.GetTaskCount());
        }

        [Fact]
        public void ResultIsSavedAndFoundByItsSearchCondition()
        {
            TransmitterInstrument instrument = NewTransmitter("TT9");
            // The instrument is stored on its own as well as inside the task, so the instrument
            // search below can find it.
            InstrumentManager.Add(instrument);
            TTask task = NewTask("Loop 9", instrument);
            TableTasks.Add(task);
            TProcessRunningPoint point = new TProcessRunningPoint(Guid.NewGuid(), new TValue(50, 1), 0, 1, ProcessDirection.UP, 0, 1, 0, RunningPointUUTType.FirstUUTWithRef);
            TProcessResultPointList points = new TProcessResultPointList();
            points.Add(new List<TProcessResultPoint> { new TProcessResultPoint(point, new TValue(50.00, 2), new TValue(12.096, 3)) });
            TResultData data = new TResultData(new List<TProcessResultPointList> { points }, null);
            // The result holds one list with one point, the failing 12.096 mA reading, so the
            // result counts as not passed.
            ResultManager.Add(new TResult(TResultType.AsFound, false, "Ann", DateTime.Now, Guid.NewGuid(), data, task, instrument, null));
            // Marks the instrument as executed, which the IsExecuted search below relies on.
            InstrumentManager.UpdateExecuteInfo(instrument.Id, true, DateTime.Now);

            ResultSearchCondition condition = new ResultSearchCondition { SearchAll = false, DeviceName = "TT9", IsPassed = false, ResultType = TResultType.AsFound };
            Assert.Equal(1, ResultManager.GetSearchResultCount(condition));
            // No stored result passed, so a search for passed results finds none.
            Assert.Equal(0, ResultManager.GetSearchResultCount(new ResultSearchCondition { SearchAll = false, IsPassed = true }));
            var header = ResultManager.LoadSearchResultHeaders(0, 5, condition)[0];
            Assert.Equal("Loop 9", header.TaskName);

            TResult loaded = ResultManager.Load(header.Id);
            TProcessResultPoint saved = loaded.ResultData.ProcessResultPointLists[0][0][0];
            Assert.Equal(12.096, saved.OutputValue.Value, 6);
            // The stored reading, judged against the instrument loaded with the result, still
            // fails.
            Assert.False(saved.GetErrorResult(loaded.Instrument.ErrorInfo).IsPassed);
            Assert.Equal(1, ResultManager.GetTaskResultCount(task.Id));
            Assert.True(InstrumentManager.Load(instrument.Id).IsExecuted);
            Assert.Equal(1, InstrumentManager.GetSearchInstrumentCount(new InstrumentSearchCondition { SearchAll = false, IsExecuted = true }));
        }

        [Fact]
        public void InstrumentIsSavedFoundAndLoadedWithItsKind()
        {
            TRange range = new TRange(IOType.Temperature, new TValue(0.01, 2), -50, 400, TemperatureUnit.C);
            TErrorDataInfo tolerance = new TErrorDataInfo(InstrumentCategory.RTD, ErrorSegmentMethod.Simple, ErrorMode.Absolute,
                null, new[] { "± (0.15+0.002*|t|) °C" }, null, ErrorType.Normal, null);
            // A four-wire Pt 385 RTD with an R0 of 100.02 over -50 to 400 °C.
            RTDInstrument rtd = new RTDInstrument(InstrumentCategory.RTD, "PT-3", "R-0003", "Lab", "QA", "", CreationFlag.None, range, "A",
                tolerance, DateTime.Now, DateTime.Now, Wire.Four, RTDSensorType.Pt_385, 100.02, 0, 0, 0, 0.01);
            InstrumentManager.Add(rtd);
            InstrumentManager.Add(NewTransmitter("TT3"));

            InstrumentSearchCondition condition = new InstrumentSearchCondition { SearchAll = false, Category = (int)InstrumentCategory.RTD };
            Assert.Equal(1, InstrumentManager.GetSearchInstrumentCount(condition));
            // Two instruments are stored in all, but only one is in the RTD category.
            Assert.Equal(2, InstrumentManager.GetInstrumentCount());
            Guid id = InstrumentManager.LoadSearchInstrumentHeaders(0, 10, condition)[0].Id;

            RTDInstrument loaded = Assert.IsType<RTDInstrument>(InstrumentManager.Load(id));
            Assert.Equal(Wire.Four, loaded.RTDWiredType);
            Assert.Equal(100.02, loaded.SensorInfo.R0);
            // The largest tolerance over the range is at 400 °C: 0.15 + 0.002 × 400 = 0.95.
            Assert.Equal(0.95, loaded.ErrorInfo.MaxTolerance.Value, 6);

            InstrumentManager.DeleteInstruments(new[] { id.ToString() });
            Assert.Null(InstrumentManager.Load(id));
        }
    }
}
