/*
 * Provides the abstract base for testing views that show results in a table. Subclasses create the
 * table, register and unregister its events, and synchronize its data through three abstract
 * methods. Visible drives these methods: the table is created once on first show, and data is
 * resynchronized on every show. When the view is hidden, the current row is flagged as needing an
 * update. Each row's Flag holds a reading index in its low byte and status bits above it. Helpers
 * store a manually entered reading into a running result point and find the table row that belongs
 * to a running point.
 */
using System.Drawing;
using System.Windows.Forms;

using SelreFen.Application.Core;
using SelreFen.Formulae;
using SelreFen.Resources;
using SelreFen.OS;

using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Runtime;
using DRADETO.Resources;
using DRADETO.UI.Documenting.Test.Channels;
using DRADETO.Windows.Forms;
using DRADETO.Windows;

namespace DRADETO.UI.Documenting.Test.TestingViews
{
    abstract class ucTableTestingView : ucTestingView
    {
        #region consts & event defines …
        /// <summary>
        /// These flags use bits 8 and 9, so they never collide with the reading index in the low
        /// byte. For example, a Flag of 0x0302 means both flags are set and the reading index is 2.
        /// ROW_HEIGHT is 40 in decimal.
        /// </summary>
        protected const int FLAG_SYNCHRONIZED = 0x00000100;
        protected const int FLAG_UPDATEREQUIRED = 0x00000200;
        protected const int ROW_HEIGHT = 0x28;
        #endregion
        #region public properties …
        public override Image Image
        {
            get
            {
                return ImagesManager.TableView;
            }
        }
        /// <summary>
        /// On show, InitializeEvents(false) runs before InitializeEvents(true), so handlers are
        /// removed before they are added and are never attached twice. SynchronizeData runs on
        /// every show, not just the first.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                if (base.Visible != value)
                {
                    base.Visible = value;
                    if (value)
                    {
                        if (Table == null)
                        {
                            // The table is created at a fixed size of 538 by 390 pixels, just
                            // below the top edge of the test form.
                            CreatTable(TestForm, new Point(0, 1), new Size(538, 390));
                            InitializeEvents(false);
                            InitializeEvents(true);
                        }
                        SynchronizeData();
                    }
                    else
                    {
                        if (CurrentRow != null)
                        {
                            // Hiding clears the synchronized bit, sets the update-required bit and
                            // forgets the current row. The row is therefore marked stale until the
                            // view is shown again.
                            CurrentRow.Flag &= ~FLAG_SYNCHRONIZED;
                            CurrentRow.Flag |= FLAG_UPDATEREQUIRED;
                            CurrentRow = null;
                        }
                    }
                    if (Table != null) Table.Visible = base.Visible;
                    if (TableHead != null) TableHead.Visible = base.Visible;
                }
            }
        }
        #endregion

        #region protected properties …
        protected ucTable Table {
            get;
            set;
        }
        protected ucTable TableHead {
            get;
            set;
        }

        private TableRow _CurrentRow = null;
        /// <summary>
        /// The property is virtual, so subclasses can react whenever the highlighted row changes,
        /// including when the Visible setter resets it to null.
        /// </summary>
        protected virtual TableRow CurrentRow
        {
            get
            {
                return _CurrentRow;
            }
            set
            {
                _CurrentRow = value;
            }
        }
        #endregion

        #region protected methods …
        /// <summary>
        /// Only the low 8 bits are kept, so the index ranges from 0 to 255. A Flag of 0x0103 gives
        /// 3.
        /// </summary>
        protected int GetReadingIndex(TableRow row)
        {
            return (row.Flag & 0xFF);
        }
        #endregion

        #region protected abstract methods …
        protected abstract void CreatTable(Control parent, Point location, Size sz);
        protected abstract void InitializeEvents(bool isRegister);
        protected abstract void SynchronizeData();
        #endregion

        /// <summary>
        /// activedFont belongs to this view and is disposed in Dispose. The two colours are read
        /// from the current theme when the view is constructed.
        /// </summary>
        protected System.Drawing.Font activedFont = new Font("Arial", 16.0f, FontStyle.Bold);
        protected Color StabledColor = ThemesManager.Theme.StabledTextClr;
        protected Color AlarmColor = ThemesManager.Theme.AlarmTextClr;

        public ucTableTestingView(TestForm testForm, Test.Channels.RefTestChannel refChannel, Test.Channels.TestChannel uutChannel)
            : base(testForm, refChannel, uutChannel)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The table's events are unregistered first. Both tables are then emptied and
                // hidden, and only after that is the font released.
                InitializeEvents(false);
                if (Table != null)
                {
                    Table.RemoveAllRows();
                    Table.Visible = false;
                }
                if (TableHead != null)
                {
                    TableHead.RemoveAllRows();
                    TableHead.Visible = false;
                }
                if (activedFont != null)
                {
                    activedFont.Dispose();
                    activedFont = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Nothing happens when the point or its process result is null, or when readingIndex is
        /// not below ReadingCount. Otherwise newValue is stored as the single output reading at
        /// that index, keeping the input process value already recorded there. The error is then
        /// recomputed from the set value, input value and output value. errorInfo is dereferenced
        /// and must not be null.
        /// </summary>
        protected void SetRunningResultValue(TRunningProcessResultPoint runningReusltPoint, int readingIndex, TValue newValue, TErrorInfo errorInfo)
        {
            if (runningReusltPoint != null)
            {
                if ((runningReusltPoint.ProcessResultPoint != null && readingIndex < runningReusltPoint.RunningPoint.ReadingCount))
                {
                    runningReusltPoint.ProcessResultPoint.RecordProcessValuesForMultiReadings(
                        readingIndex, 
                        runningReusltPoint.ProcessResultPoint.InputProcessValues[readingIndex], 
                        new TValue[] { newValue });
                    
                    runningReusltPoint.ErrorResult = errorInfo.CalculateError(
                        runningReusltPoint.RunningPoint.SetValue,
                        runningReusltPoint.ProcessResultPoint.InputValue,
                        runningReusltPoint.ProcessResultPoint.OutputValue);
                }
            }
        }

        /// <summary>
        /// Returns the first row bound to this running point. A single-reading point matches any
        /// such row. A multi-reading point also needs the row's low byte to equal ReadingIndex. For
        /// example, with ReadingCount 3 and ReadingIndex 1, a row with Flag 0x101 matches but 0x102
        /// does not. Returns null for null arguments or when no row matches.
        /// </summary>
        protected TableRow GetCorrespondingRow(ucTable table, TRunningPoint runningPoint)
        {
            if (table != null && runningPoint != null)
            {
                foreach(var row in table.Rows)
                {
                    if (row.BindingObject == runningPoint)
                    {
                        if (runningPoint.ReadingCount == 1)
                            return row;
                        else if ((row.Flag & 0xFF) == runningPoint.ReadingIndex)
                            return row;
                    }
                }
            }

            return null;
        }
    }
}
