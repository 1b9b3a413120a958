/*
 * Edits a list of step points between fixed low and high limits. The constructor copies the
 * caller's list, so the caller's list is untouched and the edited one is read through Points.
 * Every change replaces the whole list and calls ShowPoints to refresh both rows. Tapping the
 * count row regenerates evenly spaced points and discards any typed values. Tapping the points row
 * hands the list to SetpointsEditForm and copies back its result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace DRADETO.Apps.StepTest
{
    /// <summary>
    /// Sets the step points of a step test: a count of points spread evenly over the range, or each
    /// point typed in the setpoint editor. Points is read after the form closes with OK.
    /// </summary>
    public class SetpointsAvgConfigForm : ucForm
    {
        /// <summary>
        /// The same cap applies to the count box and to the setpoint editor.
        /// </summary>
        private const int MaxPointNumber = 14;

        private System.ComponentModel.IContainer components = null;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListItem liCount;
        private ucListItem liPoints;

        private readonly double low;
        private readonly double high;
        private readonly int decimals;
        private readonly Unit unit;
        private List<double> points;

        public SetpointsAvgConfigForm(double low, double high, int decimals, Unit unit, List<double> points)
        {
            InitializeComponent();
            SuspendLayout();
            this.low = low;
            this.high = high;
            this.decimals = decimals;
            this.unit = unit;
            // A copy, so edits and a later cancel never change the list the caller passed in.
            this.points = new List<double>(points);
            // The title shows the allowed range with the configured decimals and the unit name.
            this.titleBar.Title = string.Format("({0} ~ {1}) {2}", TextConverter.Format(low, decimals, false), TextConverter.Format(high, decimals, false), unit.Name);
            ShowPoints();
            ResumeLayout(false);
        }

        /// <summary>
        /// The step points, as set.
        /// </summary>
        public List<double> Points
        {
            get { return this.points; }
        }

        /// <summary>
        /// count points from low to high at equal distances, rounded to the decimals.
        /// </summary>
        public static List<double> GetAveragePoints(double low, double high, int count, int decimals)
        {
            List<double> result = new List<double>(count);
            for (int i = 0; i < count; i++)
            {
                // The multiplication runs before the division, in double arithmetic. For example,
                // low 20, high 80, count 4 and decimals 1 give 20, 40, 60, 80. The count box never
                // passes fewer than 2, so count - 1 is at least 1 on that path and both ends are
                // always included.
                result.Add(Math.Round(low + (high - low) * i / (count - 1), decimals));
            }
            return result;
        }

        private void ShowPoints()
        {
            // The points are joined with ", " in list order.
            StringBuilder text = new StringBuilder();
            foreach (double point in this.points)
            {
                if (text.Length > 0)
                {
                    text.Append(", ");
                }
                text.Append(TextConverter.Format(point, this.decimals, false));
            }
            // The count row is derived from the list, so it also follows point counts set in the
            // editor.
            this.liCount.TailText = this.points.Count.ToString();
            this.liPoints.TailText = text.ToString();
            this.liPoints.TailAdditionalText = this.unit.Name;
        }

        private void liCount_Click(object sender, EventArgs e)
        {
            using (NumericBox box = new NumericBox())
            {
                box.Style = TextStyle.Integer;
                box.Decimals = 0;
                // The limits 2..MaxPointNumber keep a spread with both ends present. The box opens
                // on the current count.
                box.LowLimit = 2;
                box.HighLimit = MaxPointNumber;
                box.Value = this.points.Count;
                box.Title = this.liCount.HeadText;
                box.Message = string.Format("({0} ~ {1})", box.LowLimit, box.HighLimit);
                if (box.ShowDialog() == DialogResult.OK)
                {
                    // Replaces any typed points with evenly spread ones; cancelling the box keeps
                    // the list as it was.
                    this.points = GetAveragePoints(this.low, this.high, (int)box.Value, this.decimals);
                    ShowPoints();
                }
            }
        }

        private void liPoints_Click(object sender, EventArgs e)
        {
            using (SetpointsEditForm form = new SetpointsEditForm(this.low, this.high, this.decimals, this.unit, this.points))
            {
                form.MaxPointNumber = MaxPointNumber;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // Copied so this form does not share a list with the closed editor.
                    this.points = new List<double>(form.Points);
                    ShowPoints();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.liCount = new ucListItem();
            this.liPoints = new ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // liCount
            // 
            this.liCount.HeadText = "Number of points";
            this.liCount.LocalizableHeadTextKeyword = "";
            this.liCount.Location = new Point(5, 60);
            this.liCount.Name = "liCount";
            this.liCount.Size = new Size(530, 55);
            this.liCount.TabIndex = 1;
            this.liCount.Tapped += new EventHandler(this.liCount_Click);
            // 
            // liPoints
            // 
            this.liPoints.HeadText = "Setpoints";
            this.liPoints.LocalizableHeadTextKeyword = "DRADETO_SetPoint";
            this.liPoints.Location = new Point(5, 115);
            this.liPoints.Name = "liPoints";
            this.liPoints.Size = new Size(530, 55);
            this.liPoints.TabIndex = 2;
            this.liPoints.Tapped += new EventHandler(this.liPoints_Click);
            // 
            // SetpointsAvgConfigForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.liPoints);
            this.Controls.Add(this.liCount);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SetpointsAvgConfigForm";
            this.Text = "SetpointsAvgConfigForm";
            this.ResumeLayout(false);
        }
    }
}
