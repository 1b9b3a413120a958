/*
 * Lets the user edit a list of tolerance segments, each a value range with a fixed error and, for
 * reading errors, a tolerance factor, or pick an industrial error class from a paged list. The
 * constructor copies the given segments, chooses which tabs show, and builds each row twice: once
 * in pnlSegments with the tolerance button and once in pnlBasics with only the fixed part. Every
 * edit handler changes the shared segments list and then calls RefreshItems to rebuild both
 * panels. Changing the count goes through the SegmentsCount setter, which regenerates the
 * boundaries before the rows are rebuilt. The bottom button sets the result to OK, while tapping a
 * list entry sets SelectError and the result to Yes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Documenting.DataAccess;
using DRADETO.Documenting.DIErrors;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Tools;
using DRADETO.Documenting.Types;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;

namespace DRADETO.UI.Documenting.Instrument.Creation
{
    public class ToleranceEditForm : ucForm
    {
        /// <summary>
        /// Bounds for the segment count, enforced by the up and down buttons and by the limits of
        /// the count dialog.
        /// </summary>
        private const int MinSegmentNumber = 1;
        private const int MaxSegmentNumber = 3;
        #region Window Designer

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        private ucToolBar toolBar;
        private ucPanel pnlSegments;
        private ucToolButton btnCountDown;
        private ucToolButton btnCount;
        private ucToolButton btnCountUp;
        private ucTabButton btnCustom;
        private ucTabButton btnIndustry;
        private ucTabButton btnBasic;
        private ucPanel pnlBasics;

        /// <summary>
        /// Lays out the tab buttons along the top, the two segment panels sharing the same 540 by
        /// 425 area below them, and the count buttons in the right-hand toolbar; InitialListBox
        /// later places the list box in that same area.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new UI.Components.ucToolBar();
            this.btnCountDown = new ucToolButton();
            this.btnCount = new ucToolButton();
            this.btnCountUp = new ucToolButton();
            this.pnlSegments = new ucPanel();
            this.btnCustom = new ucTabButton();
            this.btnIndustry = new ucTabButton();
            this.btnBasic = new ucTabButton();
            this.pnlBasics = new ucPanel();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnCountDown);
            this.toolBar.Controls.Add(this.btnCount);
            this.toolBar.Controls.Add(this.btnCountUp);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // btnCountDown
            //
            this.btnCountDown.IsDownBorder = true;
            this.btnCountDown.Location = new System.Drawing.Point(8, 240);
            this.btnCountDown.Name = "btnCountDown";
            this.btnCountDown.Size = new System.Drawing.Size(80, 80);
            this.btnCountDown.TabIndex = 23;
            this.btnCountDown.TransParent = true;
            this.btnCountDown.Tapped += new System.EventHandler(this.btnCountDown_Click);
            // 
            // btnCount
            //
            this.btnCount.IsDownBorder = true;
            this.btnCount.Location = new System.Drawing.Point(8, 160);
            this.btnCount.Name = "btnCount";
            this.btnCount.Size = new System.Drawing.Size(80, 80);
            this.btnCount.TabIndex = 22;
            this.btnCount.TransParent = true;
            this.btnCount.Tapped += new System.EventHandler(this.btnCount_Click);
            // 
            // btnCountUp
            //
            this.btnCountUp.IsDownBorder = true;
            this.btnCountUp.Location = new System.Drawing.Point(8, 80);
            this.btnCountUp.Name = "btnCountUp";
            this.btnCountUp.Size = new System.Drawing.Size(80, 80);
            this.btnCountUp.TabIndex = 21;
            this.btnCountUp.TransParent = true;
            this.btnCountUp.Tapped += new System.EventHandler(this.btnCountUp_Click);
            // 
            // pnlSegments
            // 
            this.pnlSegments.AutoScroll = true;
            this.pnlSegments.Location = new System.Drawing.Point(0, 55);
            this.pnlSegments.Name = "pnlSegments";
            this.pnlSegments.Size = new System.Drawing.Size(540, 425);
            // 
            // btnCustom
            // 
            this.btnCustom.Location = new System.Drawing.Point(195, 0);
            this.btnCustom.Name = "btnCustom";
            this.btnCustom.Size = new System.Drawing.Size(150, 55);
            this.btnCustom.TabIndex = 2;
            this.btnCustom.TransParent = false;
            this.btnCustom.Tapped += new System.EventHandler(this.btnCustom_Tapped);
            // 
            // btnIndustry
            // 
            this.btnIndustry.Location = new System.Drawing.Point(345, 0);
            this.btnIndustry.Name = "btnIndustry";
            this.btnIndustry.Size = new System.Drawing.Size(150, 55);
            this.btnIndustry.TabIndex = 3;
            this.btnIndustry.TransParent = false;
            this.btnIndustry.Tapped += new System.EventHandler(this.btnIndustry_Tapped);
            // 
            // btnBasic
            // 
            this.btnBasic.Location = new System.Drawing.Point(45, 0);
            this.btnBasic.Name = "btnBasic";
            this.btnBasic.Size = new System.Drawing.Size(150, 55);
            this.btnBasic.TabIndex = 3;
            this.btnBasic.TransParent = false;
            this.btnBasic.Tapped += new System.EventHandler(this.btnBasic_Tapped);
            // 
            // pnlBasics
            // 
            this.pnlBasics.AutoScroll = true;
            this.pnlBasics.Location = new System.Drawing.Point(0, 55);
            this.pnlBasics.Name = "pnlBasics";
            this.pnlBasics.Size = new System.Drawing.Size(540, 425);
            // 
            // ToleranceEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.btnIndustry);
            this.Controls.Add(this.btnCustom);
            this.Controls.Add(this.pnlSegments);
            this.Controls.Add(this.pnlBasics);
            this.Controls.Add(this.btnBasic);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ToleranceEditForm";
            this.Text = "ToleranceEditForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Industrial error class picked from the list; it stays null unless OnItemClicked sets it.
        /// </summary>
        public TErrorDataInfo SelectError
        {
            get { return _selectError; }
            set { _selectError = value; }
        }
        /// <summary>
        /// Working list edited by the form, to be read after an OK result. The setter replaces the
        /// list without touching segmentsCount or the panels.
        /// </summary>
        public List<ToleranceSegmentInfo> Segments
        {
            get { return segments; }
            set { segments = value; }
        }
        private int SegmentsCount
        {
            get { return segmentsCount; }
            set
            {
                // Only a changed value does anything. Order matters: RefreshSegmentInfos still
                // sees the old count in segmentsCount to decide which segments keep their errors,
                // so the field is updated after it, and RefreshItems needs the new count to build
                // one row per segment.
                if (segmentsCount != value)
                {
                    // Asks for value + 1 points between 0 and 100, because each of the value
                    // segments reads points[i] and points[i + 1].
                    double[] points = TaskHelper.GetTestPoints(0, 100, 0, value + 1, 0, 0);
                    RefreshSegmentInfos(points, value);
                    segmentsCount = value;
                    RefreshItems();
                }
            }
        }

        #endregion
        #region Fields
        /// <summary>
        /// Unit shown after the upper bound and after the fixed error in each row.
        /// </summary>
        private string unitText;
        private List<ToleranceSegmentInfo> segments = new List<ToleranceSegmentInfo>();
        /// <summary>
        /// True for reading errors: enables the tolerance column and the Basic and Industry tabs.
        /// </summary>
        private bool isreading = false;
        /// <summary>
        /// Kept equal to segments.Count by the constructor and by the SegmentsCount setter.
        /// </summary>
        private int segmentsCount = 0;
        /// <summary>
        /// Created by InitialListBox in the constructor; the tab handlers assume it exists.
        /// </summary>
        private ucListBox _listBox = null;
        private TErrorDataInfo _selectError = null;
        /// <summary>
        /// Category and type mark filter the industrial list and decide whether the Industry tab
        /// shows.
        /// </summary>
        private InstrumentCategory category;
        private string typeMark;
        #endregion

        #region Method
        public ToleranceEditForm(List<ToleranceSegmentInfo> _segments, InstrumentCategory _category, string typeMark, string _unitText, bool _isReadingError)
        {
            InitializeComponent();
            this.SuspendLayout();

            // 底部按钮
            toolBar.BottomButton.DialogResult = DialogResult.None;
            // DialogResult None lets BottomButton_Click set the result itself, after it has zeroed
            // tolerances when needed.
            toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Click);
            // 放大和缩小按钮的图片设置
            btnCountDown.Image = ImagesManager.SpinDown;
            btnCountUp.Image = ImagesManager.SpinUp;

            // data
            category = _category;
            this.typeMark = typeMark;
            unitText = _unitText;
            isreading = _isReadingError;
            // The form keeps its own list, so Clear and AddRange leave the caller's list as it is,
            // though the segment objects are shared until a count change replaces them.
            Segments.Clear();
            Segments.AddRange(_segments);
            // Writes the field, not the property: the setter would see a change from 0 and
            // overwrite the given boundaries with generated points.
            segmentsCount = Segments.Count;
            btnCount.Text = SegmentsCount.ToString();

            // 配置栏按钮的值
            btnIndustry.Text = StringsManager.GetString("DRADETO_Task_IndustrialClass");
            btnCustom.Text = StringsManager.GetString(EnumDescription.GetEnumDescription(category));

            // The Industry tab shows for surface thermometers, or for other categories when at
            // least one error class matches the category and type mark.
            bool isShow = false;
            if (isreading)
            {
                if (category == InstrumentCategory.SurfaceThermometer)
                    isShow = true;
                else
                    isShow = TableErrors.GetCountByMark((int)category, this.typeMark) > 0;

                this.btnIndustry.Visible = isShow;
                if (isShow) this.btnIndustry.Visible = true;
                else
                {
                    this.btnIndustry.Visible = false;
                    // Without the Industry tab, Basic and Custom are widened to 250 px and placed
                    // side by side to fill the bar.
                    this.btnBasic.Size = new Size(250, 55);
                    this.btnBasic.Location = new Point(20, 0);
                    this.btnCustom.Size = new Size(250, 55);
                    this.btnCustom.Location = new Point(270, 0);
                }
                // A list whose tolerances are all 0 is treated as a basic error, so the Basic tab
                // opens; any nonzero tolerance opens Custom. An empty list also counts as all
                // zero.
                bool bZero = true;
                foreach (ToleranceSegmentInfo seg in segments)
                {
                    if (seg.Tolerance != 0)
                    {
                        bZero = false;
                        break;
                    }
                }
                this.btnBasic.Text = StringsManager.GetString("DRADETO_Task_BasicError");
                this.btnCustom.Active = !bZero;
                this.btnBasic.Active = bZero;
                // Both panels are filled before the list box is made; only the panel matching the
                // active tab stays visible.
                RefreshItems();
                InitialListBox();
                this.pnlSegments.Visible = !bZero;
                this._listBox.Visible = false;
                this.pnlBasics.Visible = bZero;
            }
            else
            {
                // Without reading errors only Custom is offered, centred in the bar: 145 + 250 / 2
                // = 270, the middle of the 540 px area left of the toolbar.
                this.btnIndustry.Visible = false;
                this.btnBasic.Visible = false;
                this.btnCustom.Size = new Size(250, 55);
                this.btnCustom.Location = new Point(145, 0);
                this.btnCustom.Active = true;
                RefreshItems();
                InitialListBox();
                this.pnlSegments.Visible = true;
                this._listBox.Visible = false;
                this.pnlBasics.Visible = false;
            }
            this.ResumeLayout(false);
        }

        private void RefreshItems()
        {
            // Rebuilds every row from scratch, so a handler that changes segments only has to call
            // this. Each index gets one row in pnlSegments and one in pnlBasics at the same y:
            // rows are 70 px high on an 80 px pitch, so 3 segments give a scroll range of 240.
            pnlSegments.Controls.Clear();
            pnlSegments.SuspendLayout();
            pnlBasics.Controls.Clear();
            pnlBasics.SuspendLayout();
            int height = 0;
            // Loops over SegmentsCount, so segments must hold at least that many entries.
            for (int i = 0; i < SegmentsCount; i++)
            {
                ucPanel item = CreateItem(i, false);
                item.Location = new Point(5, height);
                item.Parent = pnlSegments;

                ucPanel item1 = CreateItem(i, true);
                item1.Location = new Point(5, height);
                item1.Parent = pnlBasics;
                height += 80;
            }
            pnlBasics.SetScrollInfo(new SCROLLINFO(pnlBasics.Height, 0, height));
            pnlBasics.ResumeLayout();
            pnlSegments.SetScrollInfo(new SCROLLINFO(pnlSegments.Height, 0, height));
            pnlSegments.ResumeLayout();
        }

        public ucPanel CreateItem(int index, bool readingBasic)
        {
            // Builds one 530 by 70 row laid out left to right as serial number, lower bound, upper
            // bound with unit, '± (', fixed error, then a tail that depends on the mode. Each
            // button's Tag holds index + 1, which the handlers turn back into an index.
            ucPanel panel = new ucPanel();
            panel.Border = true;
            panel.Size = new Size(530, 70);
            panel.AutoScroll = false;

            ucLabel labelSerial = new ucLabel();
            labelSerial.Location = new Point(5, 15);
            labelSerial.Size = new Size(30, 40);
            labelSerial.Text = (index + 1).ToString();
            labelSerial.Parent = panel;

            ucButton btnLow = new ucButton();
            btnLow.Location = new Point(35, 5);
            btnLow.Font = new Font("Lucida Sans Unicode", 13f, FontStyle.Bold);
            btnLow.Size = new Size(90, 60);
            btnLow.Alignment = Alignment.MiddleCenter;
            btnLow.Text = "(" + " " + segments[index].Low.ToString() + " " + "~";
            btnLow.Tapped += new EventHandler(btnLow_Tapped);
            btnLow.Tag = index + 1;
            // Only the first segment's lower bound can be edited; later lower bounds follow the
            // previous upper bound through btnHigh_Click.
            if (index == 0) btnLow.Enabled = true;
            else btnLow.Enabled = false;
            btnLow.Parent = panel;

            ucButton btnHigh = new ucButton();
            btnHigh.Location = new Point(125, 5);
            btnHigh.Font = new Font("Lucida Sans Unicode", 13f, FontStyle.Bold);
            btnHigh.Tag = index + 1;
            btnHigh.Size = new Size(90, 60);
            btnHigh.Alignment = Alignment.MiddleCenter;
            btnHigh.Enabled = true;
            btnHigh.Tapped += new EventHandler(btnHigh_Click);
            btnHigh.Text = segments[index].High.ToString() + ")" + " " + unitText;
            btnHigh.Parent = panel;

            ucLabel labelPM = new ucLabel();
            labelPM.Location = new Point(215, 5);
            labelPM.Size = new Size(40, 60);
            labelPM.Text = "± (";
            labelPM.Alignment = Alignment.MiddleCenter;
            labelPM.Font = new Font("Lucida Sans Unicode", 13f, FontStyle.Bold);
            labelPM.Parent = panel;

            ucButton btnFixed = new ucButton();
            btnFixed.Location = new Point(255, 5);
            btnFixed.Size = new Size(75, 60);
            btnFixed.Font = new Font("Lucida Sans Unicode", 13f, FontStyle.Bold);
            btnFixed.Enabled = true;
            btnFixed.Tag = index + 1;
            btnFixed.Tapped += new EventHandler(btnFixed_Click);
            btnFixed.Text = segments[index].FixedError.ToString();
            btnFixed.Parent = panel;

            // Reading rows in the custom panel end with the unit, '+', a tolerance button and '*
            // |t| )', reading for example '± ( 0.15 unit + 0.004 * |t| )'; basic rows and
            // non-reading rows close with just the unit and ')'.
            if (isreading)
            {
                if (readingBasic)
                {
                    ucLabel labelUnit1 = new ucLabel();
                    labelUnit1.Location = new Point(330, 5);
                    labelUnit1.Size = new Size(60, 60);
                    labelUnit1.Font = new Font("Lucida Sans Unicode", 13f, FontStyle.Bold);
                    labelUnit1.Text = unitText + " " + ")";
                    labelUnit1.Alignment = Alignment.MiddleCenter;
                    labelUnit1.Parent = panel;
                }
                else
                {
                    ucLabel labelPM1 = new ucLabel();
                    labelPM1.Location = new Point(330, 5);
                    labelPM1.Font = new Font("Lucida Sans Unicode", 13f, FontStyle.Bold);
                    labelPM1.Size = new Size(60, 60);
                    labelPM1.Text = unitText + " " + "+";
                    labelPM1.Alignment = Alignment.MiddleCenter;
                    labelPM1.Parent = panel;

                    ucButton btnFlexible = new ucButton();
                    btnFlexible.Location = new Point(390, 5);
                    btnFlexible.Size = new Size(75, 60);
                    btnFlexible.Font = new Font("Lucida Sans Unicode", 13f, FontStyle.Bold);
                    btnFlexible.Enabled = true;
                    btnFlexible.Tag = index + 1;
                    btnFlexible.Tapped += new EventHandler(btnFlexible_Click);
                    btnFlexible.Text = segments[index].Tolerance.ToString();
                    btnFlexible.Parent = panel;

                    ucLabel labelTolerance = new ucLabel();
                    labelTolerance.Location = new Point(465, 5);
                    labelTolerance.Size = new Size(60, 60);
                    labelTolerance.Font = new Font("Lucida Sans Unicode", 13f, FontStyle.Bold);
                    labelTolerance.Text = "* |t| )";
                    labelTolerance.Alignment = Alignment.MiddleCenter;
                    labelTolerance.Parent = panel;
                }
            }
            else
            {
                ucLabel labelUnit1 = new ucLabel();
                labelUnit1.Location = new Point(330, 5);
                labelUnit1.Size = new Size(60, 60);
                labelUnit1.Font = new Font("Lucida Sans Unicode", 13f, FontStyle.Bold);
                labelUnit1.Text = unitText + " " + ")";
                labelUnit1.Alignment = Alignment.MiddleCenter;
                labelUnit1.Parent = panel;
            }
            return panel;
        }

        private void RefreshSegmentInfos(double[] points, int count)
        {
            // Rebuilds segments with count entries whose bounds come from points, truncated to
            // int. Entries below the old segmentsCount keep their fixed error and tolerance, while
            // new ones get 0.15 and 0.004; hand-edited bounds are replaced in both cases. For
            // example, going from 2 to 3 keeps the errors of segments 0 and 1 and adds segment 2
            // with the defaults.
            List<ToleranceSegmentInfo> pre = new List<ToleranceSegmentInfo>(segments);
            // The snapshot in pre is needed because segments is cleared before the loop reads the
            // old entries.
            segments.Clear();
            for (int i = 0; i < count; i++)
            {
                if (i < segmentsCount)
                {
                    segments.Add(new ToleranceSegmentInfo((int)points[i], (int)points[i + 1], pre[i].FixedError, pre[i].Tolerance));
                }
                else
                {
                    segments.Add(new ToleranceSegmentInfo((int)points[i], (int)points[i + 1], 0.15, 0.004));
                }
            }
        }
        #endregion

        #region Events

        private void btnLow_Tapped(object sender, EventArgs e)
        {
            // Edits a segment's lower bound, which in practice is the first row's, since only that
            // button is enabled. Nothing changes on cancel, and the dialog is disposed on both
            // paths.
            int index = (int)(sender as ucButton).Tag - 1;
            NumericBox nb = new NumericBox();
            nb.Title = StringsManager.GetString("DRADETO_Edit");
            nb.Value = segments[index].Low;
            if (nb.ShowDialog() == DialogResult.OK)
            {
                double low = (double)nb.Value;
                segments[index].Low = low;
                RefreshItems();
            }
            nb.Dispose();
        }

        private void btnHigh_Click(object sender, EventArgs e)
        {
            int index = (int)(sender as ucButton).Tag - 1;
            NumericBox nb = new NumericBox();
            nb.Title = StringsManager.GetString("DRADETO_Edit");
            nb.Value = segments[index].High;
            if (nb.ShowDialog() == DialogResult.OK)
            {
                double high = (double)nb.Value;
                segments[index].High = high;
                // Keeps segments contiguous: the new upper bound also becomes the next segment's
                // lower bound, except for the last segment, which has no successor.
                if (index < Segments.Count - 1)
                    segments[index + 1].Low = high;
                RefreshItems();
            }
            nb.Dispose();
        }

        private void btnFixed_Click(object sender, EventArgs e)
        {
            // Offers preset fixed errors or a custom value rounded to four decimals (0.123456
            // becomes 0.1235); the choice is written only on OK.
            int index = (int)(sender as ucButton).Tag - 1;
            double[] values = new double[] { 0.1, 0.15, 0.3, 0.5, 1, 2.5 };
            string[] strValues = new string[values.Length];
            for (int i = 0; i < strValues.Length; i++)
            {
                strValues[i] = string.Format("{0}", TextConverter.Format(values[i], 3, false));
            }
            double value = 0;
            using (RadioListForm form = new RadioListForm("", strValues, true))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    if (form.IsCustomOption)
                        value = Math.Round(form.CustomValue, 4);
                    else
                        value = values[form.SelectedIndex];
                    segments[index].FixedError = value;
                    RefreshItems();
                }
            }
        }

        private void btnFlexible_Click(object sender, EventArgs e)
        {
            // Same flow as btnFixed_Click, but for the tolerance factor and with smaller presets.
            int index = (int)(sender as ucButton).Tag - 1;
            double[] values = new double[] { 0.001, 0.002, 0.004, 0.005, 0.0075, 0.01 };
            string[] strValues = new string[values.Length];
            for (int i = 0; i < strValues.Length; i++)
            {
                strValues[i] = string.Format("{0}", TextConverter.Format(values[i], 3, false));
            }
            double value = 0;
            using (RadioListForm form = new RadioListForm("", strValues, true))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    if (form.IsCustomOption)
                        value = Math.Round(form.CustomValue, 4);
                    else
                        value = values[form.SelectedIndex];
                    segments[index].Tolerance = value;
                    RefreshItems();
                }
            }
        }

        private void btnCountUp_Click(object sender, EventArgs e)
        {
            // Refuses with an error sound at the maximum. Otherwise it updates the label first and
            // then the property, whose setter regenerates the segments and rows.
            int count = SegmentsCount;
            if (count >= MaxSegmentNumber)
            {
                Sound.Error();
                return;
            }
            count++;
            btnCount.Text = count.ToString();
            SegmentsCount = count;
        }

        private void btnCount_Click(object sender, EventArgs e)
        {
            // Typed entry bounded to the same range as the up and down buttons, with the title
            // showing that range, such as '(1 ~ 3)'.
            NumericBox nb = new NumericBox();
            nb.Style = TextStyle.Integer;
            nb.Value = SegmentsCount;
            nb.Decimals = 0;
            nb.LowLimit = MinSegmentNumber;
            nb.HighLimit = MaxSegmentNumber;
            nb.Title = string.Format("({0} ~ {1})", (int)nb.LowLimit, (int)nb.HighLimit);
            if (nb.ShowDialog() == DialogResult.OK)
            {
                // ValueF is truncated to int, and the setter does nothing if the count did not
                // change.
                int count = (int)nb.ValueF;
                btnCount.Text = count.ToString();
                SegmentsCount = count;
            }
            nb.Dispose();
        }

        private void btnCountDown_Click(object sender, EventArgs e)
        {
            // Mirror of btnCountUp_Click: refuses at the minimum, otherwise lowers the count by
            // one.
            int count = SegmentsCount;
            if (count <= MinSegmentNumber)
            {
                Sound.Error();
                return;
            }
            count--;
            btnCount.Text = count.ToString();
            SegmentsCount = count;
        }

        private void BottomButton_Click(object sender, EventArgs e)
        {
            // In Basic mode the tolerance column is hidden, so every tolerance is cleared and the
            // saved segments carry only their fixed error; the constructor reads that same
            // all-zero state back as Basic.
            if (btnBasic.Active)
            {
                foreach (ToleranceSegmentInfo seg in segments)
                    seg.Tolerance = 0;
            }
            DialogResult = DialogResult.OK;
        }
        #endregion

        private void InitialListBox()
        {
            // Creates the paged industrial list over the same area as the segment panels; drawing,
            // loading, clicks and tail images all go through the four delegates set here.
            _listBox = new ucListBox(true);
            _listBox.GetData = new ucListBox.GetDataHandler(GetData);
            _listBox.DrawItem = new ucListBox.DrawItemHandler(DrawItem);
            _listBox.OnItemClicked = new ucListBox.OnItemClickedHanlder(OnItemClicked);
            _listBox.GetTailImage = new ucListBox.GetTailImageHandler(GetTailImage);
            _listBox.Location = new Point(0, 55);
            _listBox.Size = new Size(540, 425);
            _listBox.Visible = true;
            // The total item count uses the same filter as GetData: category only for surface
            // thermometers, and category plus type mark for the others.
            _listBox.TotalItemCount = category == InstrumentCategory.SurfaceThermometer
                ? TableErrors.GetCategoryCount((int)category)
                : TableErrors.GetCountByMark((int)category, this.typeMark);
            _listBox.Parent = this;
        }

        private void DrawItem(Graphics g, LBItem lbItem)
        {
            // Draws an entry in four cells: two columns of (width minus tail image) / 2 and two
            // rows of half the height. For example, a 540 px item gives a 530 px rectangle, and
            // with a 30 px tail image each column is 250 px and the mark cell 225 px.
            Rectangle itemRect = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);
            DITErrorDataInfo result = lbItem.BindingContext as DITErrorDataInfo;

            Font firstFont = lbItem.TextFont;
            Font nameFont = lbItem.SecondTextFont;
            Brush brush = lbItem.TextBrush;


            int imagewidth = (itemRect.Width - lbItem.TailImage.Width) / 2;
            // 设置项名称区的高度
            int hightwidth = itemRect.Height / 2;

            // 绘制测量结果项
            g.DrawString(StringsManager.GetString(EnumDescription.GetEnumDescription(result.Category)),
                firstFont, brush, new Rectangle(itemRect.Left + 4, itemRect.Top, imagewidth, hightwidth),
                ucGenericPageList<DITErrorDataInfo, DITErrorDataInfo>.MiddleLeftFormat);

            // 绘制溯识号项
            g.DrawString(result.Mark,
                firstFont, brush, new Rectangle(itemRect.Left + imagewidth, itemRect.Top, imagewidth - 25, hightwidth),
                ucGenericPageList<DITErrorDataInfo, DITErrorDataInfo>.MiddleRightFormat);

            // 绘制测量等级
            g.DrawString(result.Level,
                firstFont, brush, new Rectangle(itemRect.Left + 4, itemRect.Top + hightwidth, imagewidth, hightwidth),
                ucGenericPageList<DITErrorDataInfo, DITErrorDataInfo>.MiddleLeftFormat);

            // 绘制名称 
            g.DrawString(result.Name,
                nameFont, brush,
                new Rectangle(itemRect.Left + imagewidth, itemRect.Top + hightwidth, imagewidth, hightwidth),
                ucGenericPageList<DITErrorDataInfo, DITErrorDataInfo>.MiddleRightFormat);
        }

        /// <summary>
        /// Surface-thermometer classes are paged by category only. Every other category is also
        /// filtered by typeMark.
        /// </summary>
        private List<object> GetData(int index, int count)
        {
            // Both branches convert the typed page to List<object> for the list box; the two
            // loaders take index and count in different argument positions.
            List<object> results = null;
            if (category == InstrumentCategory.SurfaceThermometer) // 温度
            {
                List<DITErrorDataInfo> errorInfo = TableErrors.LoadCategoryPage((int)category, index, count);
                results = errorInfo.ConvertAll<object>(delegate(DITErrorDataInfo error) { return error; });
            }
            else
            {
                List<DITErrorDataInfo> normalerrorInfo = TableErrors.LoadPageByMark(index, count, (int)category, this.typeMark);
                results = normalerrorInfo.ConvertAll<object>(delegate(DITErrorDataInfo error) { return error; });
            }
            return results;
        }

        private void OnItemClicked(LBItem item)
        {
            // Loads the full record for the clicked entry and sets the result to Yes, which
            // differs from the OK of the bottom button; the check image toggles first.
            SelectError = (TErrorDataInfo)TableErrors.Load((item.BindingContext as DITErrorDataInfo).Id);
            if (item.TailImage == ImagesManager.List_UnChecked)
                item.TailImage = ImagesManager.List_Checked;
            else
                item.TailImage = ImagesManager.List_UnChecked;
            DialogResult = DialogResult.Yes;
        }

        private Image GetTailImage(LBItem item)
        {
            // Every entry starts unchecked.
            return ImagesManager.List_UnChecked;
        }

        /// <summary>
        /// The tab handlers make sure only one tab is focused and only one of the three views is
        /// visible. BottomButton_Click relies on btnBasic.Active to know which view is saving.
        /// </summary>
        private void btnCustom_Tapped(object sender, EventArgs e)
        {
            // A tap on the already active tab does nothing. Custom shows pnlSegments together with
            // the count controls and the bottom button.
            if (!btnCustom.Active)
            {
                this.btnCustom.Active = true;
                this.btnBasic.Active = false; 
                this.btnIndustry.Active = false; 
                this.toolBar.BottomButton.Visible = true;
                btnCount.Visible = btnCountUp.Visible = btnCountDown.Visible = true;
                pnlSegments.Visible = true;
                this.pnlBasics.Visible = false;
                this._listBox.Visible = false;
            }
        }

        /// <summary>
        /// Industry hides the bottom button and count controls, since a choice here ends the form
        /// through OnItemClicked.
        /// </summary>
        private void btnIndustry_Tapped(object sender, EventArgs e)
        {
            if (!btnIndustry.Active)
            {
                this.btnCustom.Active = false;
                this.btnBasic.Active = false;
                this.btnIndustry.Active = true;
                this.toolBar.BottomButton.Visible = false;
                btnCount.Visible = btnCountUp.Visible = btnCountDown.Visible = false;
                pnlSegments.Visible = false;
                this.pnlBasics.Visible = false;
                this._listBox.Visible = true;
            }
        }

        /// <summary>
        /// Basic shares the count controls with Custom but shows pnlBasics, whose rows have no
        /// tolerance button.
        /// </summary>
        private void btnBasic_Tapped(object sender, EventArgs e)
        {
            if (!btnBasic.Active)
            {
                this.btnCustom.Active = false;
                this.btnBasic.Active = true;
                this.btnIndustry.Active = false;
                this.toolBar.BottomButton.Visible = true;
                btnCount.Visible = btnCountUp.Visible = btnCountDown.Visible = true;
                pnlSegments.Visible = false;
                this.pnlBasics.Visible = true;
                this._listBox.Visible = false;
            }
        }
    }
}
