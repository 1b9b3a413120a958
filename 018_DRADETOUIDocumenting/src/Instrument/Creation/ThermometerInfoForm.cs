/*
 * Gathers and checks the range, tolerance and scale interval of a thermometer record, then leaves
 * building the record to the subclass. Construction runs in a fixed order. First come the shared
 * values from a same-category record or the profile, then the subclass's LoadValues. Next, the
 * resolution is derived from the scale interval, the range is rebuilt with that resolution, and a
 * segmented tolerance is parsed into editable segments. Tapping a row opens an editor that writes
 * back into the shared fields range, tolerance, segments and errors. The bottom button checks
 * coverage, asks the subclass for the record and stores it; for a new record it also saves the
 * profile as JSON.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using DRADETO.Documenting;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Tools;
using DRADETO.Documenting.Types;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Documenting.Instrument.Profile;
using DRADETO.Windows.Forms;

using Newtonsoft.Json;

using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace DRADETO.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// Common part of the plain thermometer forms (liquid-in-glass, bimetallic, filled-system,
    /// thermistor): range, tolerance segments and, where the instrument has one, the scale
    /// interval. A new record takes its defaults from the category's profile file, which is
    /// rewritten with the entered values when the record is saved (not for a copy). A tolerance
    /// without segment points is an accuracy class in percent of the span, picked from
    /// <see cref="TContactThermometerInstrument.AccuracyArray"/>.
    /// </summary>
    public abstract class ThermometerInfoForm : InstrumentInfoForm
    {
        /// <summary>
        /// Compared with the passed instrument's category. A record of another category is ignored,
        /// and the profile supplies the defaults instead.
        /// </summary>
        private readonly InstrumentCategory category;
        private readonly string profilePath;
        /// <summary>
        /// When false, the scale interval row is hidden and the resolution is never derived from
        /// it.
        /// </summary>
        private readonly bool hasScaleInterval;

        /// <summary>
        /// The category's profile: the defaults of a new record.
        /// </summary>
        protected InstrumentProfile Profile { get; private set; }

        protected TRange range;
        protected TErrorDataInfo tolerance;
        protected string accuracy;
        /// <summary>
        /// Set once in the constructor from whether the tolerance has segment points. It decides
        /// which editor opens on a tap and how the tolerance row is drawn.
        /// </summary>
        private bool isAccuracyClass;
        protected double scaleInterval;
        protected double resolution;
        /// <summary>
        /// Editable copy of the tolerance, with bounds and errors in the range's unit.
        /// UpdateTolerance turns it back into points and strings.
        /// </summary>
        private List<ToleranceSegmentInfo> segments = new List<ToleranceSegmentInfo>();
        /// <summary>
        /// Assigned only by AnalyzeErrorDataInfo, so it stays unset for an accuracy class. That is
        /// why UpdateTolerance is reached only on the segmented path.
        /// </summary>
        private List<TBaseError> errors;
        /// <summary>
        /// True when the first parsed error is a reading error. Every segment is then handled as a
        /// reading error.
        /// </summary>
        private bool isReadingError;

        private IContainer components = null;
        protected ucListItem liRange;
        protected ucLabel lblTolerance;
        protected ucListItem liTolerance;
        protected ucListItem liScaleInterval;

        /// <summary>
        /// Builds the form for a new, copied or edited record of the category.
        /// </summary>
        protected ThermometerInfoForm(string title, TInstrument instrument, CreationMode mode, string oldName,
            InstrumentCategory category, InstrumentProfile profile, string profilePath, bool hasScaleInterval)
            : base(title, instrument, mode)
        {
            this.category = category;
            this.profilePath = profilePath;
            this.hasScaleInterval = hasScaleInterval;
            this.Profile = profile;
            InitializeComponent();

            // An edited record keeps its own name, and its name and serial rows are shown as
            // already complete.
            if (this.CreationMode == CreationMode.Edit || this.CreationMode == CreationMode.TaskEdit)
            {
                this.TaskName = instrument != null ? instrument.Name : string.Empty;
                this.liName.ItemStyle = ListItemStyle.Complete;
                this.liSN.ItemStyle = ListItemStyle.Complete;
            }
            else if (this.CreationMode == CreationMode.Copy)
                this.TaskName = TaskHelper.GetCopyTaskName(oldName);
            else
                this.TaskName = TaskHelper.GenerateNameIncreasedByNumber(profile.Name);

            this.SuspendLayout();
            // Setting None stops the bottom button from closing the form on its own.
            // BottomButton_Click sets OK only after a successful save.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Click);
            this.liName.TailText = this.TaskName;

            // Only a record of this same category supplies values. Otherwise the range comes from
            // the profile with TemperatureUnit.C, and the tolerance becomes an absolute, by-point
            // one built from the profile's points and strings.
            if (instrument != null && instrument.Category == category)
            {
                this.range = instrument.InputInfo;
                this.tolerance = instrument.ErrorInfo.ErrorDataInfo;
                this.resolution = instrument.Resolution;
                this.accuracy = instrument.Accuracy;
                this.liSN.TailText = instrument.SN;
                this.liLocation.TailText = instrument.Location;
                this.liNotes.TailText = instrument.Note;
                this.liOwner.TailText = instrument.Owner;
            }
            else
            {
                this.range = this.GetInputRange(profile, TemperatureUnit.C);
                this.tolerance = new TErrorDataInfo(category, ErrorSegmentMethod.ByPoint, ErrorMode.Absolute, profile.SegmentPoints,
                    profile.ToleranceStrs, profile.DisplayToleranceStrs, ErrorType.Normal, null);
                this.accuracy = profile.Accuracy;
            }
            this.isAccuracyClass = this.tolerance.SegmentPoints == null;
            // Runs after the shared values are set, so a subclass can add its own values or
            // replace shared ones. For example, the thermistor takes its resolution from the
            // profile here.
            LoadValues(instrument != null && instrument.Category == category ? instrument : null);

            if (this.hasScaleInterval)
                this.resolution = this.GetResolution(this.scaleInterval);
            // The range is rebuilt so it carries the current resolution. Every later change to the
            // range or the interval repeats this step.
            this.range = new TRange(IOType.Temperature, this.resolution, (double)this.range.Lrv, (double)this.range.Urv, this.range.Unit);
            this.liRange.TailText = this.range.ToLowerUpperString();
            this.liRange.TailAdditionalText = this.range.UnitText;
            this.liScaleInterval.Visible = this.hasScaleInterval;
            ShowScaleInterval();

            // Parsing needs segment points, so an accuracy class skips it and leaves segments
            // empty.
            if (!this.isAccuracyClass)
                AnalyzeErrorDataInfo();
            this.liTolerance.OnDrawItem += new ucListItem.OnDrawItemHandler(liTolerance_OnDrawItem);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Takes the category's own values from the edited instrument, or from the profile when
        /// instrument is null (scale interval, contacts, wires, ...).
        /// </summary>
        protected abstract void LoadValues(TInstrument instrument);

        /// <summary>
        /// Builds the record from the entered values.
        /// </summary>
        protected abstract TInstrument CreateInstrument(CreationFlag flag);

        /// <summary>
        /// Puts the category's own entered values into Profile before it is written back.
        /// </summary>
        protected abstract void FillProfile();

        private void BottomButton_Click(object sender, EventArgs e)
        {
            if (this.IsNameEmpty())
                return;

            // The tolerance segments must cover the whole range.
            if (!isAccuracyClass && (segments[0].Low > (double)range.Lrv || segments[segments.Count - 1].High < (double)range.Urv))
            {
                // Example: a range of 0~100 with segments 0~50 and 50~90 ends at 90, which is
                // below 100. The message shows, and the form stays open with nothing saved.
                IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_ErrorRangeNotGood"),
                    StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Question, 5000);
                return;
            }

            // The record is built before branching. An edit copies it into RefInstrument and
            // updates that record; a new or copied record is added as it is.
            TInstrument instrument = CreateInstrument(CreationFlag.None);
            if (this.CreationMode == CreationMode.Edit || this.CreationMode == CreationMode.TaskEdit)
            {
                if (RefInstrument != null)
                {
                    RefInstrument.Edit(instrument);
                    InstrumentManager.Update(RefInstrument);
                }
            }
            else
            {
                // A copy is added without touching the profile, so copying never changes the
                // defaults offered to the next new record.
                if (this.CreationMode != CreationMode.Copy)
                {
                    // FillProfile runs first, so the subclass's values are already in Profile
                    // before the shared fields are set and the file is written.
                    FillProfile();
                    InstrumentProfile profile = this.Profile;
                    profile.Name = this.TaskName;
                    profile.Accuracy = this.accuracy;
                    profile.InputLRV = (double)range.Lrv;
                    profile.InputURV = (double)range.Urv;
                    profile.InputDigits = range.Digits;
                    profile.InputUnitId = range.Unit.Id;
                    profile.SegmentPoints = tolerance.SegmentPoints;
                    profile.ToleranceStrs = tolerance.SegmentErrorStrs;
                    profile.DisplayToleranceStrs = tolerance.DisplaysegmentErrorStrs;
                    // Passing false overwrites the whole file. The next form of this category
                    // reads these values back through ReadProfile.
                    using (StreamWriter sw = new StreamWriter(profilePath, false))
                    {
                        JsonSerializer js = new JsonSerializer();
                        js.Serialize(sw, profile);
                    }
                }
                InstrumentManager.Add(instrument);
            }

            // Setting OK closes the modal form. The early returns above leave it open so the user
            // can correct the entry.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Reads a profile file, or returns null when there is none.
        /// </summary>
        protected static T ReadProfile<T>(string path) where T : class
        {
            // A missing file gives null, which the subclass constructors replace with a new
            // default profile.
            if (!File.Exists(path))
                return null;
            using (StreamReader sr = new StreamReader(path))
            {
                JsonSerializer js = new JsonSerializer();
                return js.Deserialize(sr, typeof(T)) as T;
            }
        }

        private void ShowScaleInterval()
        {
            // Formats with the range's decimals, so it must run after the range has been rebuilt.
            this.liScaleInterval.TailText = TextConverter.Format(this.scaleInterval, this.range.Decimals, false);
            this.liScaleInterval.TailAdditionalText = this.range.UnitText;
        }

        private void liRange_Tapped(object sender, EventArgs e)
        {
            // The old unit is kept to tell afterwards whether the edit changed the unit.
            Unit oldUnit = this.range.Unit;
            range = this.EditRange(range, liRange.HeadText);
            // Rebuilt so the current resolution applies to whatever range the editor returns.
            range = new TRange(IOType.Temperature, resolution, (double)range.Lrv, (double)range.Urv, range.Unit);
            liRange.TailText = range.ToLowerUpperString();
            liRange.TailAdditionalText = range.UnitText;

            // On a unit change, an accuracy class only gets its text redone in the new unit.
            // Segments are instead reparsed from the tolerance strings, which are still in the old
            // unit. This converts their bounds and errors into the new unit, and UpdateTolerance
            // then writes them back with the new unit text.
            if (range.Unit.Id != oldUnit.Id && isAccuracyClass)
                SetAccuracyClass(this.accuracy);
            else if (range.Unit.Id != oldUnit.Id)
            {
                liScaleInterval.TailAdditionalText = range.UnitText;
                AnalyzeErrorDataInfo();
                UpdateTolerance();
            }
        }

        private void liTolerance_Tapped(object sender, EventArgs e)
        {
            if (isAccuracyClass)
            {
                // Offers every class in AccuracyArray as text. The chosen text becomes both the
                // accuracy and the single tolerance string.
                string[] classes = Array.ConvertAll(TContactThermometerInstrument.AccuracyArray, c => c.ToString());
                using (RadioListForm form = new RadioListForm(lblTolerance.Text, classes))
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        SetAccuracyClass(classes[form.SelectedIndex]);
                        this.liTolerance.Refresh();
                    }
                }
                return;
            }
            // The editor works on the current segments in the range's unit. They are replaced only
            // when it returns OK, and then converted back into points and strings.
            using (ToleranceEditForm form = new ToleranceEditForm(this.segments, this.category, "", this.range.UnitText, this.isReadingError))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    this.segments.Clear();
                    this.segments.AddRange(form.Segments);
                    this.UpdateTolerance();
                    this.liTolerance.Refresh();
                }
            }
        }

        private void liScaleInterval_Tapped(object sender, EventArgs e)
        {
            using (NumericBox numBox = new NumericBox())
            {
                // Accepted intervals run from 0.01 to 1000, in the range's unit.
                numBox.LowLimit = 0.01;
                numBox.HighLimit = 1000;
                numBox.Title = liScaleInterval.HeadText;
                // The current interval is shown rounded to two places; for example, 0.257 appears
                // as 0.26.
                numBox.Value = (float)Math.Round(scaleInterval, 2);
                numBox.Decimals = range.Decimals;
                numBox.Message = string.Format("({0}~{1}){2}", TextConverter.Format(numBox.LowLimit, 4, false), TextConverter.Format(numBox.HighLimit, 4, false), range.UnitText);
                if (numBox.ShowDialog() == DialogResult.OK)
                {
                    this.scaleInterval = numBox.Value;
                    // A new interval changes the resolution and therefore the range, which is
                    // rebuilt before both rows are redrawn.
                    this.resolution = this.GetResolution(this.scaleInterval);
                    this.range = new TRange(IOType.Temperature, this.resolution, (double)this.range.Lrv, (double)this.range.Urv, this.range.Unit);
                    this.liRange.TailText = this.range.ToLowerUpperString();
                    ShowScaleInterval();
                }
            }
        }

        /// <summary>
        /// Sets the tolerance to the accuracy class: that percent of the span over the whole range.
        /// </summary>
        private void SetAccuracyClass(string accuracyClass)
        {
            // Example: class 1.5 gives "± 1.5%*FS " followed by the unit text, used as both the
            // stored and the shown string. Because the points are null, no segments are drawn.
            this.accuracy = accuracyClass;
            string text = string.Format("± {0}%*FS {1}", accuracyClass, this.range.UnitText);
            this.tolerance = new TErrorDataInfo(this.category, ErrorSegmentMethod.Simple, ErrorMode.Percent, null,
                new string[] { text }, new string[] { text }, ErrorType.Normal, null);
        }

        private void liTolerance_OnDrawItem(ucListItem listItem, Graphics g)
        {
            using (SolidBrush sb = new SolidBrush(listItem.ForeColor))
            {
                Rectangle itemBound = listItem.ClientRectangle;
                if (isAccuracyClass)
                {
                    // Uses the display string when there is one, and otherwise falls back to the
                    // stored string.
                    string text = this.tolerance.DisplaysegmentErrorStrs != null && this.tolerance.DisplaysegmentErrorStrs.Length > 0
                        ? this.tolerance.DisplaysegmentErrorStrs[0] : this.tolerance.SegmentErrorStrs[0];
                    g.DrawString(text, listItem.Font, sb, itemBound,
                        ucGenericPageList<TInstrument, TInstrument>.MiddleCenterFormat);
                    return;
                }
                int segmentCount = this.tolerance.SegmentErrorStrs.Length;
                int segmentHeight = itemBound.Height / segmentCount;
                for (int segmentIndex = 0; segmentIndex < segmentCount; segmentIndex++)
                {
                    // Segment i runs from point i to point i+1, so the points array always has one
                    // more entry than the strings.
                    string text = string.Format("({0}~{1}){2}:   {3}",
                        this.tolerance.SegmentPoints[segmentIndex],
                        this.tolerance.SegmentPoints[segmentIndex + 1],
                        this.range.UnitText,
                        this.tolerance.DisplaysegmentErrorStrs.Length > segmentIndex ? this.tolerance.DisplaysegmentErrorStrs[segmentIndex] : this.tolerance.SegmentErrorStrs[segmentIndex]);
                    g.DrawString(text, listItem.Font, sb,
                        new Rectangle(itemBound.Left + 5, itemBound.Top + segmentHeight * segmentIndex, itemBound.Width, segmentHeight),
                        ucGenericPageList<TInstrument, TInstrument>.MiddleCenterFormat);
                }
            }
        }

        /// <summary>
        /// Writes the edited segments back into the tolerance strings and points.
        /// </summary>
        private void UpdateTolerance()
        {
            // n segments give n+1 points: the first segment's Low, then each segment's High. Inner
            // Lows are not kept, so each segment is taken to start where the previous one ended.
            double[] points = new double[this.segments.Count + 1];
            string[] errorStrs = new string[this.segments.Count];
            // errors is rebuilt in step with the strings, one entry per segment.
            this.errors.Clear();

            for (int i = 0; i < this.segments.Count; i++)
            {
                ToleranceSegmentInfo seg = this.segments[i];
                if (i == 0)
                    points[i] = seg.Low;
                points[i + 1] = seg.High;
                if (this.isReadingError)
                {
                    // Example: a fixed part of 0.2 with a tolerance of 0.005 gives "±
                    // (0.2+0.005*|t|)" plus the unit. A fixed part of 0 is left out, giving "±
                    // (0.005*|t|)".
                    errorStrs[i] = seg.FixedError == 0
                        ? string.Format("± ({0}*|t|) {1}", seg.Tolerance, this.range.UnitText)
                        : string.Format("± ({0}+{1}*|t|) {2}", seg.FixedError, seg.Tolerance, this.range.UnitText);
                    this.errors.Add(new TReadingError(seg.Tolerance, seg.FixedError, this.range.UnitText));
                }
                else
                {
                    // An absolute error keeps only FixedError: 0.5 gives "± 0.5" followed by the
                    // unit text.
                    errorStrs[i] = string.Format("± {0} {1}", seg.FixedError, this.range.UnitText);
                    this.errors.Add(new TAbsoluteError(seg.FixedError, this.range.UnitText));
                }
            }

            this.tolerance.SegmentErrorStrs = errorStrs;
            // The display strings get their own array, so a later change to one array leaves the
            // other alone.
            this.tolerance.DisplaysegmentErrorStrs = (string[])errorStrs.Clone();
            this.tolerance.SegmentPoints = points;
        }

        /// <summary>
        /// Splits the tolerance strings into editable segments in the range's unit.
        /// </summary>
        private void AnalyzeErrorDataInfo()
        {
            this.segments.Clear();
            // The first parsed error sets the source unit and the kind of error for every segment.
            this.errors = TErrorHelper.ConvertErrorStrToBaseError(this.tolerance.SegmentErrorStrs);
            Unit eiUnit = Units.GetUnitByName(this.errors[0].UnitText);
            this.isReadingError = this.errors[0] is TReadingError;

            for (int i = 0; i < this.tolerance.SegmentErrorStrs.Length; i++)
            {
                // For a reading error, FixValue is the fixed part and Tolerance is the factor on
                // |t|. For an absolute error, Tolerance is the fixed part and the factor is 0.
                double fixedError = this.isReadingError ? (this.errors[i] as TReadingError).FixValue : this.errors[i].Tolerance.ToDouble();
                // Errors go through ConvertSpan, while the bounds below go through Unit.Convert.
                // Both convert from the errors' unit into the range's unit.
                fixedError = ConvertSpan(fixedError, eiUnit, this.range.Unit);
                double tol = this.isReadingError ? (double)this.errors[i].Tolerance : 0;
                double low = Unit.Convert(this.tolerance.SegmentPoints[i], eiUnit, this.range.Unit);
                double high = Unit.Convert(this.tolerance.SegmentPoints[i + 1], eiUnit, this.range.Unit);
                this.segments.Add(new ToleranceSegmentInfo(low, high, fixedError, tol));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds the range, tolerance label, tolerance and scale interval rows to the inherited info
        /// panel, stacked downward from y 275.
        /// </summary>
        private void InitializeComponent()
        {
            this.liRange = new DRADETO.Windows.Forms.ucListItem();
            this.lblTolerance = new DRADETO.Windows.Forms.ucLabel();
            this.liTolerance = new DRADETO.Windows.Forms.ucListItem();
            this.liScaleInterval = new DRADETO.Windows.Forms.ucListItem();
            this.pnlInfo.SuspendLayout();
            this.SuspendLayout();

            this.pnlInfo.Controls.Add(this.liScaleInterval);
            this.pnlInfo.Controls.Add(this.liTolerance);
            this.pnlInfo.Controls.Add(this.liRange);
            this.pnlInfo.Controls.Add(this.lblTolerance);

            this.liRange.HeadText = "Range";
            this.liRange.LocalizableHeadTextKeyword = "DRADETO_Task_Range";
            this.liRange.Location = new System.Drawing.Point(4, 275);
            this.liRange.Name = "liRange";
            this.liRange.Size = new System.Drawing.Size(530, 55);
            this.liRange.Tapped += new System.EventHandler(this.liRange_Tapped);

            this.lblTolerance.Alignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.lblTolerance.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
            this.lblTolerance.LocalizableTextKeyword = "DRADETO_Task_Tolerance";
            this.lblTolerance.Location = new System.Drawing.Point(4, 330);
            this.lblTolerance.Name = "lblTolerance";
            this.lblTolerance.Size = new System.Drawing.Size(300, 40);
            this.lblTolerance.Text = "Tolerance";

            this.liTolerance.Location = new System.Drawing.Point(4, 370);
            this.liTolerance.Name = "liTolerance";
            this.liTolerance.Size = new System.Drawing.Size(530, 85);
            this.liTolerance.Tapped += new System.EventHandler(this.liTolerance_Tapped);

            this.liScaleInterval.HeadText = "Scale Interval";
            this.liScaleInterval.LocalizableHeadTextKeyword = "DRADETO_Task_ScaleInterval";
            this.liScaleInterval.Location = new System.Drawing.Point(4, 455);
            this.liScaleInterval.Name = "liScaleInterval";
            this.liScaleInterval.Size = new System.Drawing.Size(530, 55);
            this.liScaleInterval.Tapped += new System.EventHandler(this.liScaleInterval_Tapped);

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.pnlInfo.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
