/*
 * Shows a switch test on three controls laid over the same 538 by 478 area of the test form: a
 * connection picture, a temperature-over-time graph and an action table. The caller shows one at a
 * time through the SetXVisible methods. ClearGraphView starts a new curve and enables drawing,
 * DrawPoint and DrawMarker feed it, and StopDrawing freezes the curve while markers can still be
 * added. DrawRunningTable fills the table from the run's first contact result list and sets the
 * pass state that GetIsPassed returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Core.Module;
using DRADETO.Documenting.Results;
using DRADETO.Documenting.Runtime;
using DRADETO.Documenting.Types;
using DRADETO.Resources;
using DRADETO.UI.Documenting.Test.Channels;
using DRADETO.Windows.Forms;
using DRADETO.Windows.Forms.Chart;

namespace DRADETO.UI.Documenting.Test.TestingViews
{
    /// <summary>
    /// The switch test page: the connection picture before the start, the block temperature over
    /// time with the open/close markers while running, and the table of the actions (open, close
    /// and dead band per repeat) at the end.
    /// </summary>
    internal class ucSwitchTestingView : ucTestingView
    {
        private ucPictureBox _picture;
        private Panel _graph;
        private ucTable _table;
        /// <summary>
        /// Stores curve points in raw (time, value) units; they are scaled only when painted.
        /// </summary>
        private readonly List<PointF> _points = new List<PointF>();
        private readonly List<Marker> _markers = new List<Marker>();
        /// <summary>
        /// True between ClearGraphView and StopDrawing; DrawPoint ignores points at any other time.
        /// </summary>
        private bool _isDrawing;
        /// <summary>
        /// Holds the result of the last DrawRunningTable; it is false after ClearTableView and
        /// before any table is drawn.
        /// </summary>
        private bool _isPassed;

        public override Image Image
        {
            // Returns the graph icon while the table is showing, and the table icon otherwise.
            get { return _table != null && _table.Visible ? ImagesManager.GraphicView : ImagesManager.TableView; }
        }

        public override bool Visible
        {
            get { return base.Visible; }
            set
            {
                base.Visible = value;
                // Hiding the view hides all three controls, but showing it shows none of them; the
                // caller then picks one with the Set...Visible methods.
                if (!value)
                {
                    SetPictureVisible(false);
                    SetGraphVisible(false);
                    SetTableVisible(false);
                }
            }
        }

        public ucSwitchTestingView(TestForm testForm, RefTestChannel refChannel, SwitchTestChannel swTestChannel)
            : base(testForm, refChannel, swTestChannel)
        {
            _picture = new ucPictureBox();
            _picture.Location = new Point(0, 1);
            _picture.Size = new Size(538, 478);
            _picture.Image = RunningInfo.ConnectionGraph;
            _picture.Visible = false;
            // Each control is parented to the test form itself, not to this view, filling x 0 to
            // 538 beside the function buttons.
            _picture.Parent = testForm;

            _graph = new Panel();
            _graph.Location = new Point(0, 1);
            _graph.Size = new Size(538, 478);
            _graph.BackColor = ThemesManager.Theme.BackColor;
            _graph.Visible = false;
            _graph.Paint += new PaintEventHandler(Graph_Paint);
            _graph.Parent = testForm;

            _table = new ucTable();
            _table.Location = new Point(0, 1);
            _table.Size = new Size(538, 478);
            _table.ColumnHeadAlwaysVisible = true;
            _table.AddColumn("No.", 60);
            _table.AddColumn("Open", 160);
            _table.AddColumn("Close", 160);
            _table.AddColumn(StringsManager.GetString("DRADETO_Task_Deadband"), 158);
            _table.Visible = false;
            _table.Parent = testForm;
        }

        public void SetPictureVisible(bool visible)
        {
            _picture.Visible = visible;
        }

        public void SetGraphVisible(bool visible)
        {
            _graph.Visible = visible;
        }

        public void SetTableVisible(bool visible)
        {
            _table.Visible = visible;
        }

        public void ClearGraphView()
        {
            _points.Clear();
            _markers.Clear();
            _isDrawing = true;
            _graph.Invalidate();
        }

        public void ClearTableView()
        {
            _table.RemoveAllRows();
            _isPassed = false;
        }

        /// <summary>
        /// Adds a temperature at the time (s) to the curve.
        /// </summary>
        public void DrawPoint(double time, double value, bool isAdjust)
        {
            // NaN readings are dropped so they cannot spoil the min and max scaling in
            // Graph_Paint.
            if (!_isDrawing || double.IsNaN(value))
                return;
            _points.Add(new PointF((float)time, (float)value));
            _graph.Invalidate();
        }

        public void DrawMarker(Marker marker, bool isAdjust)
        {
            // Markers are added even after StopDrawing, unlike curve points.
            _markers.Add(marker);
            _graph.Invalidate();
        }

        public void StopDrawing()
        {
            _isDrawing = false;
        }

        /// <summary>
        /// Fills the table with the last repeats' open and close values and their dead band; passed
        /// when every recorded action is within the switch's tolerance.
        /// </summary>
        public void DrawRunningTable(List<ActionPoint> openPoints, List<ActionPoint> closePoints, TContactResultPointList resultPoints, SwitchType switchType, int repeats)
        {
            _table.RemoveAllRows();
            TRunningContactResultPointList results = RunningInfo.ContactRunningResultPointListArray[0];
            // Passed starts true only when the first result list exists and holds at least one
            // recorded result; any failed recorded action below turns it false.
            bool passed = results != null && results.ActualRunningResultPointCount > 0;
            for (int i = 0; i < repeats; i++)
            {
                TRunningContactResultPoint open = results != null ? results[i, SwitchStatus.Open] : null;
                TRunningContactResultPoint close = results != null ? results[i, SwitchStatus.Close] : null;
                // A repeat with neither action recorded gets no row, so the row numbers can skip.
                if (open == null && close == null)
                    continue;
                // The dead band is the absolute gap between the open and close values, shown with
                // the open value's decimals. For example, open 80.25 and close 78.50 with two
                // decimals give 1.75. It stays blank unless both actions exist.
                string deadband = open != null && close != null
                    ? Math.Abs(open.ContactResultPoint.ActionValue.Value - close.ContactResultPoint.ActionValue.Value).ToString("F" + open.ContactResultPoint.ActionValue.Decimals)
                    : string.Empty;
                _table.AddRow(ROW_HEIGHT, (i + 1).ToString(),
                    open != null ? open.ContactResultPoint.ActionValue.ToString() : string.Empty,
                    close != null ? close.ContactResultPoint.ActionValue.ToString() : string.Empty,
                    deadband);
                if ((open != null && !open.ErrorResult.IsPassed) || (close != null && !close.ErrorResult.IsPassed))
                    passed = false;
            }
            _isPassed = passed;
        }

        public bool GetIsPassed()
        {
            return _isPassed;
        }

        private const int ROW_HEIGHT = 0x28;

        private void Graph_Paint(object sender, PaintEventArgs e)
        {
            // At least two points are needed to draw a line.
            if (_points.Count < 2)
                return;
            // The time bounds come from the first and last points, which relies on points arriving
            // in time order; the value bounds come from scanning every point.
            float minT = _points[0].X, maxT = _points[_points.Count - 1].X;
            float minV = float.MaxValue, maxV = float.MinValue;
            foreach (PointF p in _points)
            {
                minV = Math.Min(minV, p.Y);
                maxV = Math.Max(maxV, p.Y);
            }
            // Zero spans are widened to avoid dividing by zero: a flat time range gets a span of
            // one, and a value span under 1 is padded by 0.5 on each side.
            if (maxT <= minT) maxT = minT + 1;
            if (maxV - minV < 1) { minV -= 0.5f; maxV += 0.5f; }
            // For points (0, 20.0) and (10, 20.4), the value range is padded to 19.5 to 20.9. The
            // area is 518 by 458 from (10, 10), so (10, 20.4) maps to x 528 and y 468 - 0.9 / 1.4
            // * 458, about 173.6.
            Rectangle area = new Rectangle(10, 10, _graph.Width - 20, _graph.Height - 20);
            // Screen y grows downward, so values are measured up from the bottom of the area.
            Func<double, double, PointF> map = (t, v) => new PointF(
                area.Left + (float)((t - minT) / (maxT - minT) * area.Width),
                area.Bottom - (float)((v - minV) / (maxV - minV) * area.Height));
            PointF[] line = new PointF[_points.Count];
            for (int i = 0; i < _points.Count; i++)
                line[i] = map(_points[i].X, _points[i].Y);
            using (Pen pen = new Pen(ThemesManager.Theme.LabelForeClr))
                e.Graphics.DrawLines(pen, line);
            // Markers use the same mapping, so a marker outside the curve's time or value range
            // lands outside the plotted area.
            foreach (Marker marker in _markers)
            {
                PointF p = map(marker.Time, marker.Value);
                using (Brush brush = new SolidBrush(marker.Color))
                    e.Graphics.FillEllipse(brush, p.X - 5, p.Y - 5, 10, 10);
            }
        }

        /// <summary>
        /// The three controls hang on the form rather than on this view, so they are disposed here
        /// explicitly along with the view.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _picture.Dispose();
                _graph.Dispose();
                _table.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
