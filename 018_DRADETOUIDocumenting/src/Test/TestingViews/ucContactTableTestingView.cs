/*
 * Builds a contact-result table with one row per TContactRunningPoint in the run, skipping other
 * point kinds, and binds each row to its point. SynchronizeData fills in the open and close action
 * values and the pass mark from the run's contact result lists, and highlights the current point's
 * number cell. It runs whenever the running point list reports a change, through a handler that
 * InitializeEvents attaches or detaches.
 */
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Core.Module;
using DRADETO.Documenting.Runtime;
using DRADETO.Resources;
using DRADETO.UI.Documenting.Test.Channels;
using DRADETO.Windows.Forms;
using SelreFen.OS;

namespace DRADETO.UI.Documenting.Test.TestingViews
{
    /// <summary>
    /// Table of the contact actions caught at the contact points: one row per contact point
    /// (contact, repeat, direction) with its open and close values.
    /// </summary>
    internal class ucContactTableTestingView : ucTableTestingView
    {
        protected SwitchTestChannel SecondSwitchTestChannel { get; private set; }

        public ucContactTableTestingView(TestForm testForm, RefTestChannel refChannel, SwitchTestChannel swTestCh, SwitchTestChannel secondSwTestCh)
            : base(testForm, refChannel, swTestCh)
        {
            SecondSwitchTestChannel = secondSwTestCh;
        }

        protected override void CreatTable(Control parent, Point location, Size sz)
        {
            Table = new ucTable();
            Table.Location = location;
            Table.Size = sz;
            Table.ColumnHeadAlwaysVisible = true;
            Table.AddColumn("No.", 60);
            Table.AddColumn(StringsManager.GetString("DRADETO_Setpoint"), 120);
            Table.AddColumn("Open", 120);
            Table.AddColumn("Close", 120);
            // The last column takes the space left after the fixed 420 pixels (60 plus three
            // columns of 120); a 538-wide table leaves 118.
            Table.AddColumn(StringsManager.GetString("DRADETO_Task_Passed"), sz.Width - 420);
            foreach (TRunningPoint point in RunningInfo.RunningPoints)
            {
                TContactRunningPoint contact = point as TContactRunningPoint;
                if (contact == null)
                    continue;
                // Row numbers are one-based process-repeat pairs: ProcessIndex 0 with RepeatIndex
                // 2 reads 1-3.
                Table.AddRow(ROW_HEIGHT, string.Format("{0}-{1}", contact.ProcessIndex + 1, contact.RepeatIndex + 1), contact.SetValue.ToString());
                // SynchronizeData later reads the bound point back to find the row's results.
                Table.Rows[Table.RowCount - 1].BindingObject = contact;
            }
            Table.Parent = parent;
        }

        protected override void InitializeEvents(bool isRegister)
        {
            // Removing before adding keeps repeated registrations from stacking handlers; with
            // isRegister false the handler is only removed.
            RunningInfo.RunningPoints.OnRunningPointChanged -= new RunningPointChangedHandle(RunningPoints_OnRunningPointChanged);
            if (isRegister)
                RunningInfo.RunningPoints.OnRunningPointChanged += new RunningPointChangedHandle(RunningPoints_OnRunningPointChanged);
        }

        protected override void SynchronizeData()
        {
            if (Table == null)
                return;
            foreach (TableRow row in Table.Rows)
            {
                TContactRunningPoint point = row.BindingObject as TContactRunningPoint;
                // Process index 1 reads the second contact result list and every other index reads
                // the first. A null list leaves the row's values blank.
                TRunningContactResultPointList results = RunningInfo.ContactRunningResultPointListArray[point.ProcessIndex == 1 ? 1 : 0];
                TRunningContactResultPoint open = results != null ? results[point.RepeatIndex, SwitchStatus.Open] : null;
                TRunningContactResultPoint close = results != null ? results[point.RepeatIndex, SwitchStatus.Close] : null;
                row[2].Text = open != null ? open.ContactResultPoint.ActionValue.ToString() : string.Empty;
                row[3].Text = close != null ? close.ContactResultPoint.ActionValue.ToString() : string.Empty;
                bool recorded = open != null || close != null;
                // An action not yet recorded does not fail the row. The row shows Fail only when a
                // recorded action failed, and shows nothing until at least one action is recorded.
                bool passed = (open == null || open.ErrorResult.IsPassed) && (close == null || close.ErrorResult.IsPassed);
                row[4].Text = recorded ? (passed ? "Pass" : "Fail") : string.Empty;
                row[4].ForeColor = recorded && !passed ? AlarmColor : TableCell.DefaultForeColor;
                // Only the number cell is highlighted for the current running point.
                row[0].BackColor = point == RunningInfo.RunningPoints.Current ? TableCell.ActiveBackColor : TableCell.DefaultBackColor;
            }
            Table.Invalidate();
        }

        private void RunningPoints_OnRunningPointChanged(TRunningPointList sender, TRunningPoint curPoint, TRunningPoint prePoint, RunningPointChangedType changedType)
        {
            // The refresh goes through UIHelper.UIThreadSafe with the form, rather than touching
            // the table directly inside the handler.
            UIHelper.UIThreadSafe(TestForm, delegate { SynchronizeData(); });
        }
    }
}
