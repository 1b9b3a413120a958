/*
 * Holds a private copy of the caller's setpoints and keeps a set of point buttons in step with it.
 * The count buttons add or drop the last point and then rebuild every point button through
 * ShowPoints. Tapping a point opens a NumericBox limited to the range, then writes the accepted
 * value back into the copy and onto that button alone. The title bar and the box both use
 * RangeText, so they show the same range and unit. Nothing is written back to the caller's list;
 * the caller reads Points after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace DRADETO.UI.Components
{
    /// <summary>
    /// Edits a list of setpoints inside lrv..urv: the count is stepped down and up (1 to
    /// MaxPointNumber; a new point repeats the last one) and a tapped point is typed anew. The
    /// bottom button of the tool bar confirms with OK; Points then holds the list.
    /// </summary>
    public class SetpointsEditForm : ucForm
    {
        private const int RowHeight = 50;
        private readonly double lrv;
        private readonly double urv;
        private readonly int decimals;
        private readonly Unit unit;
        private readonly List<double> points;
        private readonly ucTitleBar titleBar;
        private readonly ucButton btnCountDown;
        private readonly ucButton btnCount;
        private readonly ucButton btnCountUp;
        private readonly ucPanel pnlPoints;
        private readonly ucToolBar toolBar;

        public SetpointsEditForm(double lrv, double urv, int decimals, Unit unit, List<double> points)
        {
            this.lrv = lrv;
            this.urv = urv;
            this.decimals = decimals;
            this.unit = unit;
            // A copy, so edits never reach the caller's list. Null gives an empty list: count down
            // then refuses, and count up starts the first point at lrv. A list longer than
            // MaxPointNumber is kept whole, and count up then only refuses.
            this.points = new List<double>(points ?? new List<double>());
            // Fourteen fills the two columns of seven that ShowPoints lays out.
            MaxPointNumber = 14;

            SuspendLayout();
            FormBorderStyle = FormBorderStyle.None;
            ClientSize = new Size(640, 480);
            BackColor = ThemesManager.Theme.BackColor;
            Name = "SetpointsEditForm";

            titleBar = new ucTitleBar();
            titleBar.Location = new Point(0, 0);
            titleBar.Name = "titleBar";
            titleBar.Title = RangeText();

            btnCountDown = CreateButton("btnCountDown", new Rectangle(10, 65, 80, 50));
            btnCountDown.Image = ImagesManager.SpinDown;
            btnCountDown.Tapped += new EventHandler(btnCountDown_Tapped);
            btnCount = CreateButton("btnCount", new Rectangle(100, 65, 120, 50));
            btnCountUp = CreateButton("btnCountUp", new Rectangle(230, 65, 80, 50));
            btnCountUp.Image = ImagesManager.SpinUp;
            btnCountUp.Tapped += new EventHandler(btnCountUp_Tapped);

            pnlPoints = new ucPanel();
            pnlPoints.Location = new Point(0, 125);
            // A height of 355 leaves room for seven rows of RowHeight (7 × 50 = 350) below the
            // count row. The width stops at the tool bar, which is placed at x 540.
            pnlPoints.Size = new Size(540, 355);
            pnlPoints.Name = "pnlPoints";
            pnlPoints.TransParent = true;

            toolBar = new ucToolBar();
            toolBar.Location = new Point(540, 0);
            toolBar.Name = "toolBar";

            Controls.Add(titleBar);
            Controls.Add(btnCountDown);
            Controls.Add(btnCount);
            Controls.Add(btnCountUp);
            Controls.Add(pnlPoints);
            Controls.Add(toolBar);
            // Builds the first set of point buttons and the count text before layout resumes.
            ShowPoints();
            ResumeLayout(false);
        }

        /// <summary>
        /// The most points the list may hold.
        /// </summary>
        public int MaxPointNumber { get; set; }

        /// <summary>
        /// The setpoints, as edited.
        /// </summary>
        [Browsable(false)]
        public List<double> Points
        {
            get { return points; }
        }

        private string RangeText()
        {
            // A null unit leaves the unit part empty, so the text ends with the closing bracket
            // and a space.
            return string.Format("({0} ~ {1}) {2}", TextConverter.Format(lrv, decimals, false),
                TextConverter.Format(urv, decimals, false), unit != null ? unit.Name : string.Empty);
        }

        private ucButton CreateButton(string name, Rectangle bounds)
        {
            ucButton btn = new ucButton();
            btn.Name = name;
            btn.Bounds = bounds;
            btn.Border = true;
            btn.ForeColor = ThemesManager.Theme.HighlightTextClr;
            btn.Font = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold);
            return btn;
        }

        /// <summary>
        /// One button per point, seven to a column.
        /// </summary>
        private void ShowPoints()
        {
            pnlPoints.SuspendLayout();
            pnlPoints.Controls.Clear();
            // Up to seven points take one wide column; eight or more take two narrower ones. Gap
            // spreads the space left over in the 540-pixel panel evenly: with 3 points gap = (540
            // − 320) / 2 = 110, and with 10 points gap = (540 − 480) / 3 = 20.
            int width = points.Count <= 7 ? 320 : 240;
            int columns = points.Count <= 7 ? 1 : 2;
            int gap = (540 - width * columns) / (columns + 1);
            for (int i = 0; i < points.Count; i++)
            {
                ucIndexButton btn = new ucIndexButton();
                btn.Name = "btnPoint" + i;
                // The list index, which point_Tapped reads back to know which point to edit.
                btn.Tag = i;
                btn.Border = true;
                btn.ForeColor = ThemesManager.Theme.HighlightTextClr;
                btn.Font = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold);
                // Index i goes to column i / 7 and row i % 7. With 10 points, point 9 (shown as
                // (10)) sits at x = 20 + 260 = 280 and y = 2 × 50 = 100. Each button is four
                // pixels shorter than its row to leave a gap.
                btn.Bounds = new Rectangle(gap + (i / 7) * (width + gap), (i % 7) * RowHeight, width, RowHeight - 4);
                btn.IndexText = string.Format("({0})", i + 1);
                btn.Text = TextConverter.Format(points[i], decimals);
                btn.Tapped += new EventHandler(point_Tapped);
                pnlPoints.Controls.Add(btn);
            }
            btnCount.Text = points.Count.ToString();
            pnlPoints.ResumeLayout(false);
            pnlPoints.InitializeScrollBar();
        }

        private void point_Tapped(object sender, EventArgs e)
        {
            // The Tag still matches the list, because every change of count rebuilds all the
            // buttons.
            int index = (int)((ucIndexButton)sender).Tag;
            using (NumericBox box = new NumericBox())
            {
                box.Title = RangeText();
                // The limits and the starting value are rounded to the shown decimals. A range of
                // 0..99.999 with 2 decimals offers 0..100.00, and the box starts from the value
                // the button shows.
                box.LowLimit = Math.Round(lrv, decimals);
                box.HighLimit = Math.Round(urv, decimals);
                box.Decimals = decimals;
                box.Value = Math.Round(points[index], decimals);
                box.TextSelected = true;
                if (box.ShowDialog() == DialogResult.OK)
                {
                    // Only OK stores the value. Only this button's text changes, since the count
                    // and layout stay the same.
                    points[index] = box.Value;
                    ((ucIndexButton)sender).Text = TextConverter.Format(points[index], decimals);
                }
            }
        }

        private void btnCountUp_Tapped(object sender, EventArgs e)
        {
            if (points.Count >= MaxPointNumber)
            {
                Sound.Error();
                return;
            }
            // A new point repeats the last one, or starts at lrv when the list is empty. The
            // rebuild switches from one column to two when the eighth point is added.
            points.Add(points.Count > 0 ? points[points.Count - 1] : lrv);
            ShowPoints();
        }

        private void btnCountDown_Tapped(object sender, EventArgs e)
        {
            // At least one point always stays; a tap below that only sounds an error.
            if (points.Count <= 1)
            {
                Sound.Error();
                return;
            }
            points.RemoveAt(points.Count - 1);
            ShowPoints();
        }
    }
}
