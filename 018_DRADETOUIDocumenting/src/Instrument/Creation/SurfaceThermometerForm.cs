/*
 * Builds the form for creating, copying or editing a surface thermometer instrument, prefilled
 * from a JSON profile on disk or from the instrument being edited. The constructor fixes the task
 * name by creation mode, then seeds range, tolerance and scale interval, derives resolution from
 * the scale interval and rebuilds the range with it. Tolerance lives in two linked forms: the
 * tolerance object (boundary points plus error strings) and the segments list in the range's unit.
 * AnalyzeErrorDataInfo turns the strings into segments and UpdateTolerance turns segments back
 * into strings, so they must run in that order. The bottom button checks that the segments span
 * the range, then updates or adds the instrument, and for new instruments writes the profile back
 * as the next defaults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DRADETO.UI.Components;
using DRADETO.UI.Documenting.Instrument.Profile;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using DRADETO.Documenting.Types;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting;
using DRADETO.Documenting.Tools;

using Newtonsoft.Json;
using System.IO;

using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace DRADETO.UI.Documenting.Instrument.Creation
{
    public class SurfaceThermometerForm : InstrumentInfoForm
    {
        /// <summary>
        /// The setter ignores null, so a file whose deserialization yields null (the as-cast fails)
        /// leaves the default profile in place.
        /// </summary>
        public SurfaceThermometerProfile Profile
        {
            get { return this._Profile; }
            private set { if (value != null) this._Profile = value; }
        }
        /// <summary>
        /// The default profile is used when no profile file exists.
        /// </summary>
        private SurfaceThermometerProfile _Profile = new SurfaceThermometerProfile();

        /// <summary>
        /// Editable tolerance segments in range.Unit; filled by AnalyzeErrorDataInfo and replaced
        /// wholesale when the tolerance dialog returns OK.
        /// </summary>
        private List<ToleranceSegmentInfo> segments = new List<ToleranceSegmentInfo>();
        private TRange range;
        /// <summary>
        /// SegmentPoints holds one more entry than SegmentErrorStrs: points {0, 100, 200} describe
        /// two segments with one error string each.
        /// </summary>
        private TErrorDataInfo tolerance;
        private double scaleInterval;
        private double resolution;
        /// <summary>
        /// Parsed errors kept parallel to segments; first assigned in AnalyzeErrorDataInfo, which
        /// must therefore run before UpdateTolerance clears this list.
        /// </summary>
        private List<TBaseError> errors;
        /// <summary>
        /// Decided from the first parsed error only, so every segment is treated as the same error
        /// kind.
        /// </summary>
        private bool isReadingError;

        // The parent component container for all components.
        private IContainer components = null;
        // Include in InitializeComponent()
        private ucListItem liTolerance;
        private ucListItem liRange;
        private ucListItem liScaleInterval;
        private ucLabel lblTolerance;

        public SurfaceThermometerForm(string title, DRADETO.Documenting.Instruments.TInstrument instrument, DRADETO.UI.Documenting.Common.CreationMode mode, string oldName)
            : base(title, instrument, mode)
        {
            InitializeComponent();

            // The profile is read before the task name is chosen because the add-mode name is
            // derived from Profile.Name.
            if (File.Exists(SurfaceThermometerProfile.FILEPATH))
                using (StreamReader sr = new StreamReader(SurfaceThermometerProfile.FILEPATH))
                {
                    JsonSerializer js = new JsonSerializer();
                    this.Profile = js.Deserialize(sr, typeof(SurfaceThermometerProfile)) as SurfaceThermometerProfile;
                }

            // Edit modes keep the instrument's own name and show the name and serial items as
            // already complete.
            if (this.CreationMode == DRADETO.UI.Documenting.Common.CreationMode.Edit
                || this.CreationMode == DRADETO.UI.Documenting.Common.CreationMode.TaskEdit)
            {
                this.TaskName = instrument != null ? instrument.Name : string.Empty;
                this.liName.ItemStyle = ListItemStyle.Complete;
                this.liSN.ItemStyle = ListItemStyle.Complete;
            }
            else if (this.CreationMode == DRADETO.UI.Documenting.Common.CreationMode.Copy)
                this.TaskName = TaskHelper.GetCopyTaskName(oldName);
            else
                this.TaskName = TaskHelper.GenerateNameIncreasedByNumber(this.Profile.Name);

            this.SuspendLayout();

            // None keeps the button from closing the form itself; BottomButton_Click sets OK only
            // after its checks pass.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Click);

            this.liName.TailText = this.TaskName;

            // The type test alone already rejects null, so this branch only runs for an existing
            // surface instrument.
            if (instrument != null && instrument is SurfaceInstrument)
            {
                SurfaceInstrument si = instrument as SurfaceInstrument;
                this.range = si.InputInfo;
                this.tolerance = si.ErrorInfo.ErrorDataInfo;
                this.scaleInterval = si.ScaleInterval;
                this.liSN.TailText = si.SN;
                this.liLocation.TailText = si.Location;
                this.liNotes.TailText = si.Note;
                this.liOwner.TailText = si.Owner;
            }
            else
            {
                // With no instrument to copy from, the range and tolerance come from the saved
                // profile, with the range in Celsius.
                this.range = this.GetInputRange(this.Profile, TemperatureUnit.C);
                this.tolerance = new TErrorDataInfo(InstrumentCategory.SurfaceThermometer, ErrorSegmentMethod.ByPoint, ErrorMode.Absolute, this.Profile.SegmentPoints, this.Profile.ToleranceStrs, this.Profile.DisplayToleranceStrs, ErrorType.Normal, null);
                this.scaleInterval = this.Profile.ScaleInterval;
            }

            this.resolution = this.GetResolution(this.scaleInterval);
            // The limits and unit are kept and only the resolution is replaced; the same rebuild
            // is repeated whenever the range or scale interval changes.
            this.range = new TRange(IOType.Temperature, this.resolution, (double)(double)this.range.Lrv, (double)(double)this.range.Urv, this.range.Unit);
            this.liRange.TailAdditionalText = this.range.UnitText;
            this.liRange.TailText = this.range.ToLowerUpperString();

            // Must follow the final range, because segment boundaries and fixed errors are
            // converted into range.Unit.
            AnalyzeErrorDataInfo();

            // The tolerance item is custom-drawn because it shows one line per segment.
            this.liTolerance.OnDrawItem += new ucListItem.OnDrawItemHandler(liTolerance_OnDrawItem);
            this.liScaleInterval.TailText = string.Format("{0}", TextConverter.Format(scaleInterval, this.range.Decimals, false));
            this.liScaleInterval.TailAdditionalText = this.range.UnitText;

            this.ResumeLayout(false);
        }

        private void BottomButton_Click(object sender, EventArgs e)
        {
            if (this.IsNameEmpty())
                return;

            // Assumes at least one segment and reads the outer boundaries. With a range of -50 to
            // 500 and segments 0 to 500, 0 > -50 fails the check, a message is shown and the form
            // stays open.
            double lowpoint = segments[0].Low;
            double highpoint = segments[segments.Count - 1].High;

            if (lowpoint > (double)(double)range.Lrv || highpoint < (double)(double)range.Urv)
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_ErrorRangeNotGood"),
                    StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Question, 5000);
                return;
            }

            // Creation and modification times both take the current time; the instrument is built
            // before the mode is checked so both branches share it.
            SurfaceInstrument surfaceInstrument = new SurfaceInstrument(InstrumentCategory.SurfaceThermometer,
                this.TaskName, this.liSN.TailText, this.liLocation.TailText, this.liOwner.TailText, this.liNotes.TailText,
                CreationFlag.Global, this.range, this.Profile.Accuracy, this.tolerance, DateTime.Now, DateTime.Now,
                this.scaleInterval, this.resolution);

            if (this.CreationMode == DRADETO.UI.Documenting.Common.CreationMode.Edit
                || this.CreationMode == DRADETO.UI.Documenting.Common.CreationMode.TaskEdit)
            {
                // In edit modes the new values are copied into the referenced instrument, which is
                // then saved through InstrumentManager.
                if (RefInstrument != null)
                    RefInstrument.Edit(surfaceInstrument);
                InstrumentManager.Update(RefInstrument);
            }
            else
            {
                // Copies leave the profile untouched; plain additions overwrite the profile file
                // (append is false) so their settings become the next defaults.
                if (this.CreationMode != DRADETO.UI.Documenting.Common.CreationMode.Copy)
                {
                    this.Profile.Name = this.TaskName;
                    this.Profile.InputLRV = (double)(double)range.Lrv;
                    this.Profile.InputURV = (double)(double)range.Urv;
                    this.Profile.InputDigits = range.Digits;
                    this.Profile.InputUnitId = range.Unit.Id;
                    // Points and strings are stored in the current range unit;
                    // AnalyzeErrorDataInfo later recovers the unit from the strings' unit text.
                    this.Profile.SegmentPoints = tolerance.SegmentPoints;
                    this.Profile.ToleranceStrs = tolerance.SegmentErrorStrs;
                    this.Profile.DisplayToleranceStrs = tolerance.DisplaysegmentErrorStrs;
                    this.Profile.ScaleInterval = this.scaleInterval;

                    using (StreamWriter sw = new StreamWriter(SurfaceThermometerProfile.FILEPATH, false))
                    {
                        JsonSerializer js = new JsonSerializer();
                        js.Serialize(sw, this.Profile);
                    }
                }

                InstrumentManager.Add(surfaceInstrument);
            }

            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// After the range dialog the range is rebuilt with the current resolution, because the
        /// edited range may carry a different one.
        /// </summary>
        private void liRange_Tapped(object sender, EventArgs e)
        {
            Unit oldUnit = this.range.Unit;
            range = this.EditRange(range, liRange.HeadText);
            range = new TRange(IOType.Temperature, resolution, (double)(double)range.Lrv, (double)(double)range.Urv, range.Unit);
            liRange.TailText = range.ToLowerUpperString();
            liRange.TailAdditionalText = range.UnitText;

            // update between unit diffrent
            if (range.Unit.Id != oldUnit.Id)
            {
                liScaleInterval.TailAdditionalText = range.UnitText;
                AnalyzeErrorDataInfo();
                UpdateTolerance();
            }
        }

        private void liTolerance_Tapped(object sender, EventArgs e)
        {
            // The dialog receives the current segments, unit text and error kind; only on OK are
            // segments replaced, strings regenerated and the item repainted.
            ToleranceEditForm toleranceEditForm = new ToleranceEditForm(this.segments, InstrumentCategory.SurfaceThermometer, "", this.range.UnitText, this.isReadingError);
            if (toleranceEditForm.ShowDialog() == DialogResult.OK)
            {
                this.segments.Clear();
                this.segments.AddRange(toleranceEditForm.Segments);
                this.UpdateTolerance();
                this.liTolerance.Refresh();
            }
            // Disposed on both OK and cancel.
            toleranceEditForm.Dispose();
        }

        private void liScaleInterval_Tapped(object sender, EventArgs e)
        {
            // The scale interval is limited to 0.01 through 1000 in the range's unit.
            NumericBox numBox = new NumericBox();
            numBox.LowLimit = 0.01;
            numBox.HighLimit = 1000;
            numBox.Title = liScaleInterval.HeadText;
            // Shown rounded to two decimals; the dialog works in float, so the stored interval
            // takes on float precision after OK.
            numBox.Value = (float)Math.Round(scaleInterval, 2);
            numBox.Decimals = range.Decimals;
            numBox.Message = string.Format("({0}~{1}){2}", TextConverter.Format(numBox.LowLimit, 4, false), TextConverter.Format(numBox.HighLimit, 4, false), range.UnitText);

            if (numBox.ShowDialog() == DialogResult.OK)
            {
                // A new interval changes the resolution and so the range's formatting; the
                // tolerance segments are left unchanged.
                this.scaleInterval = numBox.Value;
                this.resolution = this.GetResolution(this.scaleInterval);
                this.range = new TRange(IOType.Temperature, this.resolution, (double)(double)this.range.Lrv, (double)(double)this.range.Urv, this.range.Unit);
                this.liRange.TailText = this.range.ToLowerUpperString();
                this.liScaleInterval.TailText = string.Format("{0}", TextConverter.Format(this.scaleInterval, this.range.Decimals, false));
            }

            numBox.Dispose();
        }

        private void liTolerance_OnDrawItem(ucListItem listItem, Graphics g)
        {
            // Draws one text row per segment, splitting the item height evenly: height 85 with
            // three segments gives rows of 28 pixels, the remainder left blank.
            SolidBrush sb = new SolidBrush(listItem.ForeColor);

            Rectangle itemBound = listItem.ClientRectangle;
            int segmentCount = this.tolerance.SegmentErrorStrs.Length;
            int segmentHeight = itemBound.Height / segmentCount;
            for (int segmentIndex = 0; segmentIndex < segmentCount; segmentIndex++)
            {
                // Row i shows boundaries i and i+1, so SegmentPoints must hold one more value than
                // the error strings.
                string text = string.Format("({0}~{1}){2}:   {3}",
                                            this.tolerance.SegmentPoints[segmentIndex],
                                            this.tolerance.SegmentPoints[segmentIndex + 1],
                                            this.range.UnitText,
                                            this.tolerance.DisplaysegmentErrorStrs.Length > segmentIndex ? this.tolerance.DisplaysegmentErrorStrs[segmentIndex] : this.tolerance.SegmentErrorStrs[segmentIndex]);

                // The text area leaves out the tail image's width so the text does not run under
                // the image.
                g.DrawString(text, listItem.Font, sb,
                    new Rectangle(itemBound.Left + 5, itemBound.Top + segmentHeight * segmentIndex, (listItem.TailImage != null ? itemBound.Width - listItem.TailImage.Width : itemBound.Width), segmentHeight),
                    ucGenericPageList<TInstrument, TInstrument>.MiddleCenterFormat);
            }

            if (listItem.TailImage != null)
            {
                // The tail image sits one pixel from the right edge, vertically centered in the
                // item.
                Rectangle imageBound = new Rectangle(listItem.Width - 1 - listItem.TailImage.Width, (listItem.Height - listItem.TailImage.Height) / 2, listItem.TailImage.Width, listItem.TailImage.Height);
                GraphicsHelper.DrawImageWithDefaultColorKey(g, listItem.TailImage, imageBound, new Rectangle(0, 0, listItem.TailImage.Width, listItem.TailImage.Height));
            }
        }

        /// <summary>
        /// 更新TolerenceInfo.
        /// </summary>
        private void UpdateTolerance()
        {
            // The first segment supplies both Low and High and later ones only High, so
            // neighbouring segments are assumed to share boundaries: (0,100),(100,300) gives
            // points {0, 100, 300}.
            double[] points = new double[this.segments.Count + 1];
            string[] errors = new string[this.segments.Count];
            string[] displayErrors = new string[this.segments.Count];
            this.errors.Clear();

            for (int segmentIndex = 0; segmentIndex < this.segments.Count; segmentIndex++)
            {
                if (segmentIndex == 0)
                    points[segmentIndex] = this.segments[segmentIndex].Low;
                points[segmentIndex + 1] = this.segments[segmentIndex].High;
                // A reading error is written as a fixed part plus a coefficient times |t|; a zero
                // fixed part drops the fixed term, and the display form also drops the |t| term
                // when the coefficient is zero, while the stored form keeps it.
                if (this.isReadingError)
                {
                    if (this.segments[segmentIndex].FixedError == 0)
                    {
                        errors[segmentIndex] = string.Format("± ({0}*|t|) {1}",
                            this.segments[segmentIndex].Tolerance,
                            this.range.UnitText);
                        displayErrors[segmentIndex] = string.Format("\u00B1 ({0}*|t|) {1}",
                            this.segments[segmentIndex].Tolerance,
                            this.range.UnitText);
                    }
                    else
                    {
                        errors[segmentIndex] = string.Format("± ({0}+{1}*|t|) {2}",
                            this.segments[segmentIndex].FixedError,
                            this.segments[segmentIndex].Tolerance,
                            this.range.UnitText);

                        if (this.segments[segmentIndex].Tolerance == 0)
                            displayErrors[segmentIndex] = string.Format("\u00B1 ({0}) {1}",
                                this.segments[segmentIndex].FixedError,
                                this.range.UnitText);
                        else
                            displayErrors[segmentIndex] = string.Format("\u00B1 ({0}+{1}*|t|) {2}",
                                this.segments[segmentIndex].FixedError,
                                this.segments[segmentIndex].Tolerance,
                                this.range.UnitText);
                    }

                    // The parsed error list is rebuilt in step with the strings so both describe
                    // the same segments.
                    TReadingError readingError = new TReadingError(this.segments[segmentIndex].Tolerance, this.segments[segmentIndex].FixedError, this.range.UnitText);
                    this.errors.Add(readingError);
                }
                else
                {
                    // An absolute error has only the fixed part, for example "± 0.5" followed by
                    // the unit text.
                    errors[segmentIndex] = string.Format("± {0} {1}",
                            this.segments[segmentIndex].FixedError,
                            this.range.UnitText);
                    displayErrors[segmentIndex] = string.Format("\u00B1 {0} {1}",
                                this.segments[segmentIndex].FixedError,
                                this.range.UnitText);
                    TAbsoluteError absrErr = new TAbsoluteError(this.segments[segmentIndex].FixedError, this.range.UnitText);
                    this.errors.Add(absrErr);
                }
            }

            // Written back into the shared tolerance object read by the drawing handler and by
            // BottomButton_Click.
            this.tolerance.SegmentErrorStrs = errors;
            this.tolerance.DisplaysegmentErrorStrs = displayErrors;
            this.tolerance.SegmentPoints = points;
        }

        private void AnalyzeErrorDataInfo()
        {
            this.segments.Clear();
            // Parses the stored strings; the first error's unit text names the unit in which
            // points and errors were stored, and at least one string is assumed.
            this.errors = TErrorHelper.ConvertErrorStrToBaseError(this.tolerance.SegmentErrorStrs);

            Unit eiUnit = Units.GetUnitByName(this.errors[0].UnitText);

            this.isReadingError = this.errors[0] is TReadingError;

            for (int errorIndex = 0; errorIndex < this.tolerance.SegmentErrorStrs.Length; errorIndex++)
            {
                // Absolute errors carry their size in Tolerance, reading errors in FixValue;
                // either is converted as a span, while the boundaries below go through
                // Unit.Convert as readings.
                double fixedError = this.isReadingError ? (this.errors[errorIndex] as TReadingError).FixValue : this.errors[errorIndex].Tolerance.ToDouble();
                fixedError = ConvertSpan(fixedError, eiUnit, this.range.Unit);
                // The |t| coefficient is a factor and is not converted between units; absolute
                // errors get zero.
                double tolerance = (double)(double)(this.isReadingError ? this.errors[errorIndex].Tolerance : 0);
                double realLow = Unit.Convert(this.tolerance.SegmentPoints[errorIndex], eiUnit, this.range.Unit);
                double realHigh = Unit.Convert(this.tolerance.SegmentPoints[errorIndex + 1], eiUnit, this.range.Unit);
                ToleranceSegmentInfo seg = new ToleranceSegmentInfo(realLow, realHigh, fixedError, tolerance);
                this.segments.Add(seg);
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the base form disposes the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.liTolerance = new DRADETO.Windows.Forms.ucListItem();
            this.liRange = new DRADETO.Windows.Forms.ucListItem();
            this.liScaleInterval = new DRADETO.Windows.Forms.ucListItem();
            this.lblTolerance = new DRADETO.Windows.Forms.ucLabel();
            this.pnlInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlInfo
            // 
            this.pnlInfo.Controls.Add(this.liScaleInterval);
            this.pnlInfo.Controls.Add(this.liTolerance);
            this.pnlInfo.Controls.Add(this.liRange);
            this.pnlInfo.Controls.Add(this.lblTolerance);
            this.pnlInfo.Controls.SetChildIndex(this.lblTolerance, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liName, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liSN, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liLocation, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liNotes, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liOwner, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liRange, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liTolerance, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liScaleInterval, 0);
            // 
            // liTolerance
            // 
            this.liTolerance.LocalizableHeadTextKeyword = "";
            this.liTolerance.Location = new System.Drawing.Point(4, 370);
            this.liTolerance.Name = "liTolerance";
            this.liTolerance.Size = new System.Drawing.Size(530, 85);
            this.liTolerance.TabIndex = 14;
            this.liTolerance.Tapped += new System.EventHandler(this.liTolerance_Tapped);
            // 
            // liRange
            // 
            this.liRange.HeadText = "Range";
            this.liRange.LocalizableHeadTextKeyword = "DRADETO_Task_Range";
            this.liRange.Location = new System.Drawing.Point(4, 275);
            this.liRange.Name = "liRange";
            this.liRange.Size = new System.Drawing.Size(530, 55);
            this.liRange.TabIndex = 13;
            this.liRange.Tapped += new System.EventHandler(this.liRange_Tapped);
            // 
            // liScaleInterval
            // 
            this.liScaleInterval.HeadText = "Scale Interval";
            this.liScaleInterval.LocalizableHeadTextKeyword = "DRADETO_Task_ScaleInterval";
            this.liScaleInterval.Location = new System.Drawing.Point(4, 455);
            this.liScaleInterval.Name = "liScaleInterval";
            this.liScaleInterval.Size = new System.Drawing.Size(530, 55);
            this.liScaleInterval.TabIndex = 15;
            this.liScaleInterval.Tapped += new System.EventHandler(this.liScaleInterval_Tapped);
            // 
            // lblTolerance
            // 
            this.lblTolerance.Alignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.lblTolerance.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
            this.lblTolerance.LocalizableTextKeyword = "DRADETO_Task_Tolerance";
            this.lblTolerance.Location = new System.Drawing.Point(4, 330);
            this.lblTolerance.Name = "lblTolerance";
            this.lblTolerance.Size = new System.Drawing.Size(300, 40);
            this.lblTolerance.TabIndex = 16;
            this.lblTolerance.Text = "Tolerance";
            this.lblTolerance.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.TextImage;
            // 
            // SurfaceThermometerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Name = "SurfaceThermometerForm";
            this.Text = "RTDForm";
            this.pnlInfo.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion Windows Form Designer generated code
    }
}
