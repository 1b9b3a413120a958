/*
 * Tests of the documenting screens: instrument creation forms, the task detail screen, result
 * export, result deletion and the run save screen. Some tests drive a form with Finger and then
 * read back what InstrumentManager, ResultManager or TaskManager stored. Others build instruments,
 * tasks and results in code and hand them to a screen or to a static export call. xUnit creates a
 * new instance for each test, so the constructor points the static DBSource at a fresh temporary
 * file every time. That is why checks such as Assert.Single, taking the first header, or a task
 * count of zero can count on an empty database. The "Documenting DB" collection keeps the tests
 * that share that static path from running in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DRADETO.Documenting;
using DRADETO.Documenting.DataAccess;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Results;
using DRADETO.Documenting.Runtime;
using DRADETO.Documenting.Serialization.DIInstruments;
using DRADETO.Documenting.Tasks;
using DRADETO.Documenting.Types;
using DRADETO.UI.Components;
using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Documenting.Instrument.Creation;
using DRADETO.UI.Documenting.Results;
using DRADETO.UI.Documenting.Tasks;
using DRADETO.UI.Documenting.Tasks.TaskDetail;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using Tests.Windows;
using Xunit;

namespace Tests.DocumentingScreens
{
    [Collection("Documenting DB")]
    public class DeviceAndDataCenterTests
    {
        /// <summary>
        /// Each test gets its own database file; without this, instruments saved by one test would
        /// change the counts and first-header lookups of the next.
        /// </summary>
        public DeviceAndDataCenterTests()
        {
            DocumentingDB.DBSource = Path.Combine(Path.GetTempPath(), "doc-screens-" + Guid.NewGuid().ToString("N") + ".db");
        }

        [Fact]
        public void NewRtdSavedFromItsScreenIsFoundAsAnRtd()
        {
            // A new RTD with no source instrument; tapping the bottom button unchanged saves the
            // form's defaults.
            using (RTDForm form = new RTDForm("RTD", null, CreationMode.New, string.Empty))
            {
                Finger.Tap(Finger.FindAll<ucToolBar>(form)[0].BottomButton);
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }

            // With SearchAll off, only the RTD category is searched; in the fresh database the one
            // saved RTD is the only match.
            InstrumentSearchCondition condition = new InstrumentSearchCondition { SearchAll = false, Category = (int)InstrumentCategory.RTD };
            List<DIInstrumentHeader> found = InstrumentManager.LoadSearchInstrumentHeaders(0, 10, condition);
            Assert.Single(found);
            RTDInstrument rtd = Assert.IsType<RTDInstrument>(InstrumentManager.Load(found[0].Id));
            // The untouched form saves a range of 0 to 100, compared to six decimal places after
            // the casts.
            Assert.Equal(0, (double)rtd.InputInfo.Lrv, 6);
            Assert.Equal(100, (double)rtd.InputInfo.Urv, 6);
        }

        [Fact]
        public void RtdToleranceIsKeptWhenItsRangeMovesToFahrenheit()
        {
            using (RTDForm form = new RTDForm("RTD", null, CreationMode.New, string.Empty))
                Finger.Tap(Finger.FindAll<ucToolBar>(form)[0].BottomButton);
            // The first header is the RTD just saved, since the database held nothing else.
            TInstrument rtd = InstrumentManager.Load(InstrumentManager.LoadInstrumentHeaders(0, 1)[0].Id);

            using (RTDForm form = new RTDForm("RTD", rtd, CreationMode.Edit, rtd.Name))
            {
                form.Show();
                // The range box opens on tapping liRange; inside it the unit list is answered with
                // its second radio button, which the unit assertion below expects to be
                // Fahrenheit, and the box is then confirmed. Each handler is registered before the
                // tap that opens its form and is disposed by its using block.
                using (Finger.WhenOpens<NumericRangeBox>(box =>
                {
                    using (Finger.WhenOpens<RadioListForm>(f => Finger.Tap(Finger.FindAll<ucRadioButton>(f)[1])))
                        Finger.Tap(box.Controls["btnUnit"]);
                    Finger.Tap(Finger.FindAll<ucToolBar>(box)[0].BottomButton);
                }))
                {
                    Finger.Tap(Finger.FindAll<ucListItem>(form).Find(i => i.Name == "liRange"));
                }
                Finger.Tap(Finger.FindAll<ucToolBar>(form)[0].BottomButton);
            }

            // The default "± (0.1+0.002*|t|) °C": the fixed 0.1 °C is 0.18 °F, the |t| coefficient has no unit.
            TReadingError error = Assert.IsType<TReadingError>(TErrorHelper.Parse(InstrumentManager.Load(rtd.Id).ErrorInfo.ErrorDataInfo.SegmentErrorStrs[0]));
            // A tolerance is a difference, so it converts by 9/5 alone, without the 32 offset: 0.1
            // × 1.8 = 0.18.
            Assert.Equal(0.18, error.FixValue, 6);
            Assert.Equal(0.002, (double)error.Tolerance.Value, 6);
            Assert.Equal(TemperatureUnit.F.Name, error.UnitText);
        }

        [Fact]
        public void HartOutputIsPickedByNameSavedAndOpenedAgain()
        {
            using (TransmitterForm form = new TransmitterForm("Transmitter", null, CreationMode.New, string.Empty))
            {
                form.Show();
                ucListItem output = Finger.FindAll<ucListItem>(form).Find(i => i.Name == "liOutput");
                using (Finger.WhenOpens<TransmitterOutputForm>(f =>
                {
                    // The HART tab and then the percent option, matched by its localized text.
                    Finger.Tap(Finger.FindAll<ucTabButton>(f).Find(b => b.Text == "HART"));
                    Finger.Tap(Finger.FindAll<ucRadioButton>(f).Find(b => b.Text == DRADETO.Resources.StringsManager.GetString("PERCENT")));
                }))
                {
                    Finger.Tap(output);
                }
                Assert.Equal(DRADETO.Resources.StringsManager.GetString("PERCENT"), output.TailText);
                // Opening the output form again after a choice must still succeed; Opens returns
                // the form it saw open, or null.
                Assert.NotNull(Finger.Opens<TransmitterOutputForm>(() => Finger.Tap(output)));
                Finger.Tap(Finger.FindAll<ucToolBar>(form)[0].BottomButton);
            }

            InstrumentSearchCondition condition = new InstrumentSearchCondition { SearchAll = false, Category = (int)InstrumentCategory.Transmitter };
            TransmitterInstrument saved = Assert.IsType<TransmitterInstrument>(InstrumentManager.Load(InstrumentManager.LoadSearchInstrumentHeaders(0, 10, condition)[0].Id));
            // The form's choice is saved as both the transmitter type and the HART process type.
            Assert.Equal(TransmitterType.HART, saved.TransmitterType);
            Assert.Equal(HartProcessType.PERCENT, saved.HartProcessType);
        }

        [Fact]
        public void LastStandardVoltageOutputIsOneToFiveVolts()
        {
            using (TransmitterForm form = new TransmitterForm("Transmitter", null, CreationMode.New, string.Empty))
            {
                form.Show();
                ucListItem output = Finger.FindAll<ucListItem>(form).Find(i => i.Name == "liOutput");
                // The last radio button tagged with a TRange is the last standard range offered;
                // it is expected to show as 1 to 5 with four decimals, in volts.
                using (Finger.WhenOpens<TransmitterOutputForm>(f => Finger.Tap(Finger.FindAll<ucRadioButton>(f).FindLast(b => b.Tag is TRange))))
                    Finger.Tap(output);
                Assert.Equal("1.0000~5.0000", output.TailText);
                Assert.Equal(ElectricUnit.V.Name, output.TailAdditionalText);
            }
        }

        [Fact]
        public void TaskScreenOpensForTheInstrumentPicked()
        {
            using (RTDForm form = new RTDForm("RTD", null, CreationMode.New, string.Empty))
            {
                Finger.Tap(Finger.FindAll<ucToolBar>(form)[0].BottomButton);
            }
            TInstrument rtd = InstrumentManager.Load(InstrumentManager.LoadInstrumentHeaders(0, 1)[0].Id);

            using (AddDUTForm form = new AddDUTForm(rtd, null, CreationMode.New))
            {
                form.Show();
                // Saving the device under test from AddDUTForm must open the task detail screen.
                Assert.NotNull(Finger.Opens<TaskDetailForm>(() => Finger.Tap(Finger.FindAll<ucToolBar>(form)[0].BottomButton)));
            }
        }

        [Fact]
        public void ResultIsExportedToTheUsbDiskWithEachPointJudged()
        {
            // A 0 to 200 °C range with a 0.01 resolution kept to two decimals.
            TRange range = new TRange(IOType.Temperature, new TValue(0.01, 2), 0, 200, TemperatureUnit.C);
            TErrorDataInfo tolerance = new TErrorDataInfo(InstrumentCategory.RTD, ErrorSegmentMethod.Simple, ErrorMode.Absolute,
                null, new[] { "± 0.5 °C" }, new[] { "± 0.5 °C" }, ErrorType.Normal, null);
            TInstrument instrument = new SurfaceInstrument(InstrumentCategory.SurfaceThermometer, "ST7", "SN7", "Lab", "QA", "",
                CreationFlag.None, range, "0.5", tolerance, DateTime.Now, DateTime.Now, 1, 0.1);
            InstrumentManager.Add(instrument);
            string taskName = "Export" + Guid.NewGuid().ToString("N").Substring(0, 8);
            TProcessTestSettings process = new TProcessTestSettings(ProcessMode.NUp, 1, 60, 1, 0,
                new List<TPoint> { new TPoint(Guid.NewGuid(), true, new TValue(50, 1)), new TPoint(Guid.NewGuid(), true, new TValue(150, 1)) });
            TStandardSettings standard = new TStandardSettings(0, 0.05f, 120, 0.1f, 5f, true, 0.05f, 60);
            TTask task = new TTask(taskName, "", new TTestInfo(process, standard), new List<TInstrument> { instrument });
            TProcessResultPointList points = new TProcessResultPointList();
            // The two values at 50 differ by 0.30, within ± 0.5, and at 150 by 0.80, outside it;
            // the exported rows must show PASS and FAIL.
            points.Add(new List<TProcessResultPoint>
            {
                new TProcessResultPoint(Point(50), new TValue(50.00, 2), new TValue(50.30, 2)),
                new TProcessResultPoint(Point(150), new TValue(150.00, 2), new TValue(150.80, 2))
            });
            // The result's timestamp, formatted as yyyyMMdd_HHmmss, becomes the suffix of the
            // exported file name below.
            TResult result = new TResult(TResultType.AsLeft, false, "Ann", new DateTime(2026, 1, 2, 3, 4, 5), Guid.NewGuid(),
                new TResultData(new List<TProcessResultPointList> { points }, null), task, instrument, null);
            ResultManager.Add(result);

            // Records whether the folder already existed, so the finally block removes it only if
            // this test created it.
            bool created = !Directory.Exists("\\Hard Disk");
            Directory.CreateDirectory("\\Hard Disk");
            string file = "\\Hard Disk\\" + taskName + "_20260102_030405.csv";
            try
            {
                ResultInfoForm.Export(ResultManager.Load(result.Id));

                string[] lines = File.ReadAllLines(file);
                // Rows begin with the point's number and arrow and its set point to one decimal
                // place, and end with the verdict.
                Assert.Contains(lines, l => l.StartsWith("\"1↑\",\"50.0\"") && l.EndsWith("\"PASS\""));
                Assert.Contains(lines, l => l.StartsWith("\"2↑\",\"150.0\"") && l.EndsWith("\"FAIL\""));
            }
            finally
            {
                // The export is removed even when an assertion fails.
                File.Delete(file);
                if (created) Directory.Delete("\\Hard Disk");
            }
        }

        [Fact]
        public void ResultTickedOnTheSecondPageOfATaskIsTheOneDeleted()
        {
            TRange range = new TRange(IOType.Temperature, new TValue(0.01, 2), 0, 200, TemperatureUnit.C);
            TErrorDataInfo tolerance = new TErrorDataInfo(InstrumentCategory.RTD, ErrorSegmentMethod.Simple, ErrorMode.Absolute,
                null, new[] { "± 0.5 °C" }, new[] { "± 0.5 °C" }, ErrorType.Normal, null);
            TInstrument instrument = new SurfaceInstrument(InstrumentCategory.SurfaceThermometer, "ST8", "SN8", "Lab", "QA", "",
                CreationFlag.None, range, "0.5", tolerance, DateTime.Now, DateTime.Now, 1, 0.1);
            TProcessTestSettings process = new TProcessTestSettings(ProcessMode.NUp, 1, 60, 1, 0,
                new List<TPoint> { new TPoint(Guid.NewGuid(), true, new TValue(50, 1)) });
            TTask task = new TTask("Paged", "", new TTestInfo(process, new TStandardSettings(0, 0.05f, 120, 0.1f, 5f, true, 0.05f, 60)),
                new List<TInstrument> { instrument });
            List<Guid> ids = new List<Guid>();
            // Nine results, one per day, so their order by date is known and ids[0] is the oldest.
            for (int day = 1; day <= 9; day++)
            {
                TResult result = new TResult(TResultType.AsLeft, true, "Ann", new DateTime(2026, 1, day), Guid.NewGuid(),
                    new TResultData(new List<TProcessResultPointList> { new TProcessResultPointList() }, null), task, instrument, null);
                ResultManager.Add(result);
                ids.Add(result.Id);
            }

            using (ResultDeleteMgrForm form = new ResultDeleteMgrForm(null, ResultMgrFormType.Task, task.Id))
            {
                form.Show();
                // Nine rows of 60 in a 420 high list: row 8 (the oldest, 1 January) is on the list's second page.
                ucListBox list = Finger.FindAll<ucListBox>(form)[0];
                // Scrolling by 120 moves the list by two rows, so the tap at y = 390 lands at 510
                // in list terms; 510 / 60 = 8.5 falls in row 8.
                list.ScrollerPos = 120;
                Finger.Tap(list, new System.Drawing.Point(100, 390));
                // Confirms the deletion prompt that the bottom button raises.
                using (Finger.WhenOpens<IMessageBox>(m => Finger.Tap(m.Controls["btn" + DialogResult.OK])))
                    Finger.Tap(Finger.FindAll<ucToolBar>(form)[0].BottomButton);
            }

            Assert.Null(ResultManager.Load(ids[0]));
            // Only the ticked result is gone: the oldest id no longer loads and eight of the nine
            // remain.
            Assert.Equal(8, ResultManager.GetTaskResultCount(task.Id));
        }

        [Fact]
        public void SavingARunKeepsTheSecondInstrumentsResultsWhenTheFirstHasNone()
        {
            TRange range = new TRange(IOType.Temperature, new TValue(0.01, 2), 0, 100, TemperatureUnit.C);
            TErrorDataInfo tolerance = new TErrorDataInfo(InstrumentCategory.SurfaceThermometer, ErrorSegmentMethod.Simple, ErrorMode.Absolute,
                null, new[] { "± 0.5 °C" }, new[] { "± 0.5 °C" }, ErrorType.Normal, null);
            List<TInstrument> instruments = new List<TInstrument>();
            for (int i = 1; i <= 2; i++)
            {
                instruments.Add(new SurfaceInstrument(InstrumentCategory.SurfaceThermometer, "ST" + i, "SN" + i, "Lab", "QA", "",
                    CreationFlag.None, range, "0.5", tolerance, DateTime.Now, DateTime.Now, 1, 0.01));
                // Both instruments are stored so that results can be saved against their ids.
                InstrumentManager.Add(instruments[i - 1]);
            }
            List<TPoint> setpoints = new List<TPoint> { new TPoint(Guid.NewGuid(), true, new TValue(40, 1)) };
            TTask task = new TTask("Two", "", new TTestInfo(new TProcessTestSettings(ProcessMode.NUp, 1, 0, 1, 0, setpoints),
                new TStandardSettings(0, 0.05f, 0, 0.1f, 5f, true, 0.05f, 0)), instruments);
            TRunningPointList points = new TRunningPointList(setpoints, ProcessMode.NUp, 1, 0, 1, 0, 0, 100);
            TRunningInfo run = new TRunningInfo(null, StabilityCriteria.Reference, task, points, null, null);
            // Only the second instrument was read.
            TProcessRunningPoint point = (TProcessRunningPoint)points[0];
            // Only the second instrument's list gets a reading, 0.20 above 40; the first
            // instrument's list stays empty.
            run.SecondRunningResultPointList[point] = new TRunningProcessResultPoint(point, instruments[1].ErrorInfo, new TValue(40.00, 2), new TValue(40.20, 2));

            using (DRADETO.UI.Documenting.Test.SaveInfoForm form = new DRADETO.UI.Documenting.Test.SaveInfoForm(run, false, true))
            {
                form.Show();
                Finger.Tap(Finger.FindAll<ucToolBar>(form)[0].BottomButton);
            }
            // The second instrument's result is stored even though the first one produced none.
            Assert.Equal(1, ResultManager.GetInstrumentResultCount(instruments[1].Id));
        }

        [Fact]
        public void NoTaskIsSavedForTwoInstrumentsOfDifferentUnits()
        {
            List<TInstrument> instruments = new List<TInstrument>();
            foreach (TemperatureUnit unit in new[] { TemperatureUnit.C, TemperatureUnit.F })
            {
                // The tolerance strings carry no unit, so the two instruments differ only in the
                // unit of their ranges.
                TErrorDataInfo tolerance = new TErrorDataInfo(InstrumentCategory.SurfaceThermometer, ErrorSegmentMethod.Simple, ErrorMode.Absolute,
                    null, new[] { "± 0.5" }, new[] { "± 0.5" }, ErrorType.Normal, null);
                instruments.Add(new SurfaceInstrument(InstrumentCategory.SurfaceThermometer, "ST" + unit, "SN", "Lab", "QA", "", CreationFlag.None,
                    new TRange(IOType.Temperature, new TValue(0.01, 2), 0, 100, unit), "0.5", tolerance, DateTime.Now, DateTime.Now, 1, 0.01));
            }
            // Neither the task nor its instruments are stored beforehand.
            TTask task = new TTask();
            task.Instruments.AddRange(instruments);

            // The message box the mixed units raise is answered with OK, and the form must still
            // not close with OK.
            using (TaskDetailForm form = new TaskDetailForm(task, CreationMode.New))
            using (Finger.WhenOpens<IMessageBox>(box => Finger.Tap(box.Controls["btnOK"])))
            {
                form.Show();
                Finger.Tap(Finger.FindAll<ucToolBar>(form)[0].BottomButton);
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
            }
            // Nothing reached the database: the fresh file holds no task.
            Assert.Equal(0, TaskManager.GetTaskCount());
        }

        /// <summary>
        /// Builds an upward running point at the given set point, used as the key of each exported
        /// result point.
        /// </summary>
        private static TProcessRunningPoint Point(double setpoint)
        {
            return new TProcessRunningPoint(Guid.NewGuid(), new TValue(setpoint, 1), 0, 1, ProcessDirection.UP, 0, 1, 0, RunningPointUUTType.FirstUUTWithRef);
        }
    }
}
