/*
 * Builds a results table with two fixed columns plus three columns (output, error, pass) per
 * result list. It has one row for every reading of each process running point, numbered per
 * process point. Each row keeps its point in BindingObject and its reading index in Flag.
 * SynchronizeData rereads the result lists whenever the running point changes and whenever a
 * process point is recorded. It fills the cells, colours failures, and marks and scrolls to the
 * row of the reading now being taken. Derived views can override ResultLists to show more UUTs
 * side by side.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Documenting.Runtime;
using DRADETO.Resources;
using DRADETO.UI.Documenting.Test.Channels;
using DRADETO.UI.Documenting.Test.Methods;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.OS;

namespace DRADETO.UI.Documenting.Test.TestingViews
{
    /// <summary>
    /// Table of the readings of one unit under test: one row per reading of each process point
    /// (set value, reference input, UUT output, error, pass). The current row is highlighted.
    /// </summary>
    internal class ucSingleTableTestingView : ucTableTestingView
    {
        /// <summary>
        /// Gives the number of columns per result list; CreatTable and SynchronizeData use it to
        /// place each list's output, error and pass cells.
        /// </summary>
        private const int COLUMNS_PER_UUT = 3;

        public ucSingleTableTestingView(TestForm testForm, RefTestChannel refChannel, TestChannel uutChannel)
            : base(testForm, refChannel, uutChannel)
        {
        }

        /// <summary>
        /// The result lists shown side by side, one per UUT channel.
        /// </summary>
        protected virtual TRunningProcessResultPointList[] ResultLists
        {
            // Returns a new array on each call, holding only the first result list here.
            // CreatTable and SynchronizeData both size their loops from its length, so the columns
            // made at creation match the lists read later only if an override returns the same
            // count each time.
            get { return new TRunningProcessResultPointList[] { RunningInfo.FirstRunningResultPointList }; }
        }

        protected override void CreatTable(Control parent, Point location, Size sz)
        {
            TRunningProcessResultPointList[] lists = ResultLists;
            Table = new ucTable();
            Table.Location = location;
            Table.Size = sz;
            Table.ColumnHeadAlwaysVisible = true;
            // The 190 fixed pixels are the No. and set point columns. A 538-wide table with one
            // list gives (538 - 190) / 1 / 3 = 116 per column, and two lists give 58.
            int uutWidth = (sz.Width - 190) / lists.Length / COLUMNS_PER_UUT;
            Table.AddColumn("No.", 50);
            Table.AddColumn(StringsManager.GetString("DRADETO_Setpoint"), 140);
            for (int i = 0; i < lists.Length; i++)
            {
                Table.AddColumn(StringsManager.GetString("DRADETO_Task_Output"), uutWidth);
                Table.AddColumn(StringsManager.GetString("DRADETO_HART_Error_"), uutWidth);
                Table.AddColumn(StringsManager.GetString("DRADETO_Task_Passed"), uutWidth);
            }

            // Only process points are counted, so all readings of a point share one number and
            // skipped points leave no gap.
            int number = 0;
            foreach (TRunningPoint point in RunningInfo.RunningPoints)
            {
                if (!(point is TProcessRunningPoint))
                    continue;
                number++;
                for (int reading = 0; reading < point.ReadingCount; reading++)
                {
                    Table.AddRow(ROW_HEIGHT, number.ToString(), point.SetValue.ToString());
                    TableRow row = Table.Rows[Table.RowCount - 1];
                    row.BindingObject = point;
                    // Flag records which reading of the point this row shows, from 0 to
                    // ReadingCount - 1.
                    row.Flag = reading;
                }
            }
            Table.Parent = parent;
        }

        protected override void InitializeEvents(bool isRegister)
        {
            // Both handlers are removed before either is added, so calling with true twice still
            // subscribes once. The test method handler is skipped when there is no TestMethod.
            RunningInfo.RunningPoints.OnRunningPointChanged -= new RunningPointChangedHandle(RunningPoints_OnRunningPointChanged);
            if (TestMethod != null)
                TestMethod.OnProcessRunningPointRecorded -= new ProcessRunningPointRecordedHandler(TestMethod_OnProcessRunningPointRecorded);
            if (isRegister)
            {
                RunningInfo.RunningPoints.OnRunningPointChanged += new RunningPointChangedHandle(RunningPoints_OnRunningPointChanged);
                if (TestMethod != null)
                    TestMethod.OnProcessRunningPointRecorded += new ProcessRunningPointRecordedHandler(TestMethod_OnProcessRunningPointRecorded);
            }
        }

        /// <summary>
        /// Writes the recorded values into the rows and marks the row of the reading being taken.
        /// </summary>
        protected override void SynchronizeData()
        {
            if (Table == null)
                return;
            TRunningProcessResultPointList[] lists = ResultLists;
            TRunningPoint current = RunningInfo.RunningPoints.Current;
            foreach (TableRow row in Table.Rows)
            {
                TProcessRunningPoint point = row.BindingObject as TProcessRunningPoint;
                int reading = GetReadingIndex(row);
                for (int i = 0; i < lists.Length; i++)
                {
                    // The results of a point shared by two devices are kept under each device's point.
                    TProcessRunningPoint devicePoint = point;
                    TCompositionRunningPoint composition = point as TCompositionRunningPoint;
                    if (composition != null)
                        devicePoint = i == 0 ? composition.FirstDevicePoint : composition.SecondDevicePoint;
                    // A missing list or device point leaves all three cells for that list blank.
                    TRunningProcessResultPoint result = lists[i] != null && devicePoint != null ? lists[i][devicePoint] : null;
                    // The cells for list i start at column 2 + i * 3, so the second list uses
                    // columns 5, 6 and 7.
                    int column = 2 + i * COLUMNS_PER_UUT;
                    List<TValue> outputs = result != null && result.ProcessResultPoint != null ? result.ProcessResultPoint.OutputProcessValues : null;
                    // Outputs are stored per reading. A reading not yet taken lies past the end of
                    // the list and shows blank, and so does a NaN output.
                    TValue output = outputs != null && reading < outputs.Count ? outputs[reading] : null;
                    row[column].Text = output != null && !output.IsNaN ? output.ToString() : string.Empty;
                    // The error and pass cells show only once a non-NaN error exists; a failed
                    // result turns the pass cell to the alarm colour.
                    bool hasError = result != null && result.ErrorResult != null && !result.ErrorResult.Error.IsNaN;
                    row[column + 1].Text = hasError ? result.ErrorResult.Error.ToString() : string.Empty;
                    row[column + 2].Text = hasError ? (result.ErrorResult.IsPassed ? "Pass" : "Fail") : string.Empty;
                    row[column + 2].ForeColor = hasError && !result.ErrorResult.IsPassed ? AlarmColor : TableCell.DefaultForeColor;
                }
                // A row is current only for the current point and its ReadingIndex. With no
                // current point, -1 matches no row, since Flag is never negative.
                bool isCurrent = point == current && reading == (current != null ? current.ReadingIndex : -1);
                row[0].BackColor = isCurrent ? TableCell.ActiveBackColor : TableCell.DefaultBackColor;
                if (isCurrent)
                {
                    // The current row is recorded and scrolled into view.
                    CurrentRow = row;
                    Table.EnableRowVisible(row);
                }
            }
            Table.Invalidate();
        }

        private void RunningPoints_OnRunningPointChanged(TRunningPointList sender, TRunningPoint curPoint, TRunningPoint prePoint, RunningPointChangedType changedType)
        {
            UIHelper.UIThreadSafe(TestForm, delegate { SynchronizeData(); });
        }

        private void TestMethod_OnProcessRunningPointRecorded(TestMethod testMethod, TProcessRunningPoint processRunningPoint,
            List<TRunningProcessResultPoint> firstResultList, List<TRunningProcessResultPoint> secondResultList)
        {
            // Both events refresh the whole table through UIHelper.UIThreadSafe. The point and
            // result lists passed with the event go unread, because SynchronizeData rereads
            // everything.
            UIHelper.UIThreadSafe(TestForm, delegate { SynchronizeData(); });
        }
    }
}
