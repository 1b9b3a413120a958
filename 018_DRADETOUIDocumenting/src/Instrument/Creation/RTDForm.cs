using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.UI.Base.Main.ChannelChange;
using DRADETO.Windows.Forms;
using DRADETO.Documenting.Types;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Tools;
using DRADETO.Documenting.DataAccess;
using DRADETO.Documenting;
using DRADETO.UI.Documenting.Common;
using DRADETO.Resources;
using SelreFen.OS;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.SensorLib.Enums;
using SelreFen.Formulae.Temperature.RTDS;
using DRADETO.UI.Documenting.Instrument.Profile;
using System.IO;
using Newtonsoft.Json;

namespace DRADETO.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// Edits or creates a transmitter record with an RTD input. In New mode it starts from the
    /// saved profile; in Edit and Copy mode it starts from the given instrument.
    /// </summary>
    public class RTDForm : InstrumentInfoForm
    {
        private TRange range;
        private TErrorDataInfo tolerance;
        private Wire wires;

        //RTD
        private RTDSensorType sensorType;
        private double r0;
        private double a;
        private double b;
        private double c;
        private double resolution;
        List<TBaseError> errors;
        private bool isReadingError;
        /// <summary>
        /// Editable copy of the tolerance bands. It is rebuilt from `tolerance` by
        /// AnalyzeErrorDataInfo and written back by UpdateTolerance, so the two must be kept in
        /// step.
        /// </summary>
        private List<ToleranceSegmentInfo> segments = new List<ToleranceSegmentInfo>();

        private RTDProfile _Profile = new RTDProfile();
        /// <summary>
        /// A null value is ignored, so a profile file that deserializes to nothing leaves the
        /// default profile in place.
        /// </summary>
        public RTDProfile Profile { get => _Profile; private set { if (value != null)_Profile = value; } }

        public RTDForm(string title, TInstrument instrument, CreationMode mode, string oldName)
            : base(title, instrument, mode)
        {
            InitializeComponent();
          
            //analyzing the constructed suitable profile
            if (File.Exists(RTDProfile.FILEPATH))
                using (StreamReader sr = new StreamReader(RTDProfile.FILEPATH))
                {
                    JsonSerializer jss = new JsonSerializer();

                    // The `as` cast yields null if the file holds another type. The Profile setter
                    // then keeps the default.
                    Profile = jss.Deserialize(sr, typeof(RTDProfile)) as RTDProfile;
                }

            //Edit
            if (CreationMode == CreationMode.Edit || CreationMode == CreationMode.TaskEdit)
            {
                TaskName = instrument != null ? instrument.Name : string.Empty;
                liName.ItemStyle = ListItemStyle.None;
                liSN.ItemStyle = ListItemStyle.None;
            }
            //Copy +1
            else if (CreationMode == CreationMode.Copy) TaskName = TaskHelper.GetCopyTaskName(oldName);
            //New
            else TaskName = TaskHelper.GenerateNameIncreasedByNumber(Profile.Name);

            btnLoadDataFromSensorLib.Image = ImagesManager.File_Open;

            // With DialogResult None the form stays open on tap. It closes only when
            // BottomButton_Click sets OK after validation passes.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += BottomButton_Click;

            //Edit/Copy
            if (instrument != null && instrument is RTDInstrument)
            {
                RTDInstrument rtdInstrument = instrument as RTDInstrument;

                range = rtdInstrument.InputInfo;
                resolution = rtdInstrument.Resolution;
                tolerance = rtdInstrument.ErrorInfo.ErrorDataInfo;
                wires = rtdInstrument.RTDWiredType;

                sensorType = rtdInstrument.SensorInfo.SensorType;
                r0 = rtdInstrument.SensorInfo.R0;
                a = rtdInstrument.SensorInfo.A;
                b = rtdInstrument.SensorInfo.B;
                c = rtdInstrument.SensorInfo.C;

                liSN.TailText = rtdInstrument.SN;
                liLocation.TailText = rtdInstrument.Location;
                liNotes.TailText = rtdInstrument.Note;
                liOwner.TailText = rtdInstrument.Owner;
            }
            //New
            else
            {
                range = GetInputRange(Profile, TemperatureUnit.C);
                resolution = Profile.Resolution;

                // An empty ErrorID means the profile holds its own segment strings. Otherwise the
                // tolerance is loaded from the error table by id.
                if (Profile.ErrorID == Guid.Empty)
                    tolerance = new TErrorDataInfo(InstrumentCategory.RTD, ErrorSegmentMethod.SegmentPercentLrvUrv, DRADETO.Documenting.Types.ErrorMode.Reading,
                    Profile.SegmentPoints, Profile.ToleranceStrs, Profile.DisplayToleranceStrs, DRADETO.Documenting.Types.ErrorType.Normal, null);
                else tolerance = TableErrors.Load(Profile.ErrorID);

                wires = Profile.RTDWiredType;

                sensorType = Profile.SensorType;
                r0 = Profile.R0;
                a = Profile.A;
                b = Profile.B;
                c = Profile.C;
            }

            // The range is rebuilt with the current resolution so the displayed decimals follow
            // it. The same rebuild follows every range or resolution change.
            range = new TRange(IOType.Temperature, resolution, range.Lrv, range.Urv, range.Unit);

            liTolerance.OnDrawItem += liTolerance_OnDrawItem;

            // This must run after `tolerance` and `range` are set. It converts the segment points
            // into the range unit.
            AnalyzeErrorDataInfo();

            ReLayout(true);
        }

        private void ReLayout(bool initial)
        {
            SuspendLayout();
            pnlInfo.SuspendLayout();
            // The current scroll position is kept so a relayout does not jump the view.
            int pos = pnlInfo.GetScrollInfo().nPos;
            int h = 0;

            liName.TailText = TaskName;
            liRange.TailAdditionalText = range.UnitText;
            liRange.TailText = range.ToLowerUpperString();
            liResolution.TailText = TextConverter.Format(resolution, range.Decimals, false);
            liWires.TailText = StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(wires));
            liRtdType.TailText = SelreFen.Application.Core.EnumDescription.GetEnumDescription(sensorType);
            liR0.TailText = r0.ToString();
            liA.TailText = a.ToString();
            liB.TailText = b.ToString();
            liC.TailText = c.ToString();

            // The a, b and c coefficients apply only to CVD. For other types the scroll extent
            // ends at R0.
            if (sensorType == RTDSensorType.CVD)
            {
                liA.Visible = liB.Visible = liC.Visible = true;
                h = liC.Bottom;
            }
            else
            {
                liA.Visible = liB.Visible = liC.Visible = false;
                h = liR0.Bottom;
            }

            // The scroll maximum is the bottom of the last visible item plus the current offset,
            // because Bottom is measured in scrolled coordinates.
            pnlInfo.SetScrollInfo(new SCROLLINFO(pos, pnlInfo.Height, 0, h + pos));

            pnlInfo.ResumeLayout(!initial);
            ResumeLayout(!initial);
        }

        private void BottomButton_Click(object sender, EventArgs e)
        {
            if (IsNameEmpty()) return;

            // The tolerance bands must cover the whole range. For example, bands 0~100 and 100~200
            // accept range 0~150 but reject range −10~150.
            double low = segments[0].Low;
            double high = segments[segments.Count - 1].High;
            if (low > range.Lrv || high < range.Urv)
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_ErrorRangeNotGood"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Question, 5000);
                return;
            }

            RTDInstrument instrument = new RTDInstrument(InstrumentCategory.RTD, liName.TailText, liSN.TailText, liLocation.TailText,
                liOwner.TailText, liNotes.TailText, CreationFlag.None, range, Profile.Accuracy, tolerance, DateTime.Now, DateTime.Now,
                wires, sensorType, r0, a, b, c, resolution);


            //Edited
            if (CreationMode == CreationMode.Edit || CreationMode == CreationMode.TaskEdit)
            {
                if (RefInstrument != null)
                    RefInstrument.Edit(instrument);

                InstrumentManager.Update(RefInstrument);
            }
            //New
            else
            {
                // Only a genuinely new record rewrites the profile file, so the next new record
                // starts from these settings.
                if (CreationMode != CreationMode.Copy)//profile is enable for new create only.
                {
                    Profile.Name = TaskName;
                    Profile.InputLRV = range.Lrv;
                    Profile.InputURV = range.Urv;
                    Profile.InputDigits = range.Digits;
                    Profile.InputUnitId = range.Unit.Id;
                    Profile.SegmentPoints = tolerance.SegmentPoints;
                    Profile.ToleranceStrs = tolerance.SegmentErrorStrs;
                    Profile.DisplayToleranceStrs = tolerance.DisplaysegmentErrorStrs;
                    Profile.SensorType = sensorType;
                    Profile.RTDWiredType = wires;
                    Profile.R0 = r0;
                    Profile.A = a;
                    Profile.B = b;
                    Profile.C = c;
                    Profile.Resolution = resolution;
  
                    // false overwrites the file rather than appending to it.
                    using (StreamWriter sw = new StreamWriter(RTDProfile.FILEPATH, false))
                    {
                        JsonSerializer jss = new JsonSerializer();
                        jss.Serialize(sw, Profile);
                    }

                }

                InstrumentManager.Add(instrument);

            }
            DialogResult = DialogResult.OK;
        }

        private void liRange_Tapped(object sender, EventArgs e)
        {
            Unit oldUnit = range.Unit;

            // Before the range was edited, the segment points were in the old unit.
            range = EditRange(range, liRange.HeadText);
            range = new TRange(IOType.Temperature, resolution, range.Lrv, range.Urv, range.Unit);

            liRange.TailText = range.ToLowerUpperString();
            liRange.TailAdditionalText = range.UnitText;

            // Only a unit change needs the bands re-expressed. AnalyzeErrorDataInfo converts the
            // points into the new unit, then UpdateTolerance rewrites the strings with the new
            // unit text.
            if (range.Unit.Id != oldUnit.Id)
            {
                AnalyzeErrorDataInfo();
                UpdateTolerance();
            }
        }

        private void liTolerance_Tapped(object sender, EventArgs e)
        {
            ToleranceEditForm frm = new ToleranceEditForm(segments, InstrumentCategory.RTD, "", range.UnitText, isReadingError);
            DialogResult dr = frm.ShowDialog();
            // OK means the user entered bands by hand. Yes means a stored error was picked from
            // the table.
            if (dr == DialogResult.OK)
            {
                // Clearing ErrorID makes a later profile save keep the hand-entered strings
                // instead of a table reference.
                Profile.ErrorID = Guid.Empty;

                segments.Clear();
                segments.AddRange(frm.Segments);

                // A new id marks this tolerance as distinct from any stored table entry it may
                // have come from.
                tolerance.Id = Guid.NewGuid();

                UpdateTolerance();
                liTolerance.Refresh();
            }
            else if (dr == DialogResult.Yes)
            {
                // The chosen table entry is remembered in the profile and becomes the tolerance,
                // then it is split into segments.
                Profile.ErrorID = frm.SelectError.Id;

                tolerance = frm.SelectError;

                AnalyzeErrorDataInfo();
                UpdateTolerance();
                liTolerance.Refresh();
            }

            frm.Dispose();
        }

        private void liWires_Tapped(object sender, EventArgs e)
        {
            List<string> strs = new List<string>();
            Type type = wires.GetType();
            // Only the enum's value fields have FieldType equal to the enum type, so this skips
            // the special value field.
            FieldInfo[] fieldInfos = type.GetFields();
            for (int i = 0; i < fieldInfos.Length; i++)
                if (fieldInfos[i].FieldType == type)
                {
                    MemberInfo[] members = type.GetMember(fieldInfos[i].Name);
                    if (members != null && members.Length > 0)
                    {
                        object[] attributes = members[0].GetCustomAttributes(typeof(SelreFen.Application.Core.EnumDescription), false);
                        if (attributes != null && attributes.Length > 0)
                            strs.Add(StringsManager.GetString((attributes[0] as SelreFen.Application.Core.EnumDescription).Text));
                    }
                    else strs.Add(fieldInfos[i].Name);
                }

            using (RadioListForm frm = new RadioListForm(liWires.HeadText, strs.ToArray(), false))
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // The list index is offset by 2, so the first entry shown maps to the Wire
                    // value 2. This assumes the enum's fields are listed in ascending order
                    // starting at 2.
                    wires = (Wire)(frm.SelectedIndex + 2);
                    liWires.TailText = StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(wires));
                }
        }

        private void liTolerance_OnDrawItem(ucListItem listItem, Graphics g)
        {
            SolidBrush sb = new SolidBrush(listItem.ForeColor);

            Rectangle rolClient = listItem.ClientRectangle;

            // There is one text row per segment, each taking 1/n of the item height. SegmentPoints
            // holds n+1 boundaries, so index i+1 is always valid.
            int n = tolerance.SegmentErrorStrs.Length;
            int itemHeight = rolClient.Height / n;
            for (int i = 0; i < n; i++)
            {
                String text = String.Format("({0}~{1}){2}:   {3}",
                                        tolerance.SegmentPoints[i],
                                        tolerance.SegmentPoints[i + 1],
                                        range.UnitText,
                                        tolerance.DisplaysegmentErrorStrs.Length > i ? tolerance.DisplaysegmentErrorStrs[i] : tolerance.SegmentErrorStrs[i]);
                // When a tail image is present, the text area is narrowed by its width so the text
                // does not overlap it.
                g.DrawString(text, listItem.Font, sb, new Rectangle(rolClient.Left + 5, rolClient.Top + itemHeight * i, listItem.TailImage != null ? rolClient.Width - listItem.TailImage.Width : rolClient.Width, itemHeight), ucGenericPageList<TInstrument, TInstrument>.MiddleCenterFormat);
            }

            if (listItem.TailImage != null)
            {
                Rectangle dstRc = new Rectangle(listItem.Width - 1 - listItem.TailImage.Width, (listItem.Height - listItem.TailImage.Height) / 2, listItem.TailImage.Width, listItem.TailImage.Height);
                GraphicsHelper.DrawImageWithDefaultColorKey(g, listItem.TailImage, dstRc, new Rectangle(0, 0, listItem.TailImage.Width, listItem.TailImage.Height));
            }
        }

        /// <summary>
        /// Rebuilds the tolerance strings and boundaries from `segments`. Two bands 0~100 and
        /// 100~200 give the points {0, 100, 200}, which is one more entry than the number of
        /// strings.
        /// </summary>
        private void UpdateTolerance()
        {
            double[] points = new double[segments.Count + 1];
            string[] strs = new string[segments.Count];
            string[] displaystrs = new string[segments.Count];
            errors.Clear();

            for (int i = 0; i < segments.Count; i++)
            {
                // Only the first segment contributes its Low value. Every later Low is taken to
                // equal the previous High.
                if (i == 0) points[i] = segments[i].Low;
                points[i + 1] = segments[i].High;

                if (isReadingError)
                {
                    // In reading mode a zero fixed part drops the constant term. The display
                    // string also drops the |t| term when that coefficient is zero, e.g. "± (0.3)
                    // °C".
                    if (segments[i].FixedError == 0)
                    {
                        strs[i] = string.Format("± ({0}*|t|) {1}", segments[i].Tolerance, range.UnitText);
                        displaystrs[i] = string.Format("± ({0}*|t|) {1}", segments[i].Tolerance, range.UnitText);
                    }
                    else
                    {
                        strs[i] = string.Format("± ({0}+{1}*|t|) {2}", segments[i].FixedError, segments[i].Tolerance, range.UnitText);
                        if (segments[i].Tolerance == 0) displaystrs[i] = string.Format("± ({0}) {1}", segments[i].FixedError, range.UnitText);
                        else displaystrs[i] = string.Format("± ({0}+{1}*|t|) {2}", segments[i].FixedError, segments[i].Tolerance, range.UnitText);
                    }
                    // The reading-error list is kept in the same order as the strings, one entry
                    // per segment.
                    errors.Add(new TReadingError(segments[i].Tolerance, segments[i].FixedError, range.UnitText));
                }
                else
                {
                    strs[i] = string.Format("± {0} {1}", segments[i].FixedError, range.UnitText);
                    displaystrs[i] = string.Format("± {0} {1}", segments[i].FixedError, range.UnitText);

                    errors.Add(new TAbsoluteError(segments[i].FixedError, range.UnitText));
                }
            }

            tolerance.SegmentErrorStrs = strs;
            tolerance.DisplaysegmentErrorStrs = displaystrs;
            tolerance.SegmentPoints = points;
        }

        private void AnalyzeErrorDataInfo()
        {
            segments.Clear();

            // The error kind and the source unit are taken from the first segment only, and every
            // segment is treated the same way.
            errors = TErrorHelper.ConvertErrorStrToBaseError(tolerance.SegmentErrorStrs);

            Unit oldUnit = Units.GetUnitByName(errors[0].UnitText);
            isReadingError = errors[0] is TReadingError;

            for (int i = 0; i < tolerance.SegmentErrorStrs.Length; i++)
            {
                ToleranceSegmentInfo segment;
                // In reading mode the FixValue feeds the segment's Tolerance argument, and the
                // error's Tolerance feeds the fixed part.
                // Amounts carrying a unit are converted as spans, so offset units are not added
                // to them.
                double tolerance = ConvertSpan(isReadingError ? (errors[i] as TReadingError).FixValue : errors[i].Tolerance.ToDouble(), oldUnit, range.Unit);
                double fixed_err = isReadingError ? errors[i].Tolerance : 0;

                // The boundaries are converted from the unit named in the error strings into the
                // current range unit. The strings themselves still carry the old unit until
                // UpdateTolerance runs.
                segment = new ToleranceSegmentInfo(Unit.Convert(this.tolerance.SegmentPoints[i], oldUnit, range.Unit),
                                                   Unit.Convert(this.tolerance.SegmentPoints[i + 1], oldUnit, range.Unit),
                                                   tolerance, fixed_err);
                segments.Add(segment);
            }
        }

        private void liRtdType_Tapped(object sender, EventArgs e)
        {
            List<string> strs = new List<string>();
            Type type = sensorType.GetType();
            FieldInfo[] fieldInfos = type.GetFields();
            for (int i = 0; i < fieldInfos.Length; i++)
                if (fieldInfos[i].FieldType == type)
                {
                    MemberInfo[] members = type.GetMember(fieldInfos[i].Name);
                    if (members != null && members.Length > 0)
                    {
                        object[] attributes = members[0].GetCustomAttributes(typeof(SelreFen.Application.Core.EnumDescription), false);
                        if (attributes != null && attributes.Length > 0)
                            strs.Add((attributes[0] as SelreFen.Application.Core.EnumDescription).Text);
                    }
                    else strs.Add(fieldInfos[i].Name);
                }

            using (RadioListForm frm = new RadioListForm(liRtdType.HeadText, strs.ToArray(), false))
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // The list index is cast directly to the enum, which relies on the enum's
                    // values running 0,1,2… in field order.
                    sensorType = (RTDSensorType)frm.SelectedIndex;
                    ReLayout(false);
                }
        }

        private void liR0_Tapped(object sender, EventArgs e)
        {
            NumericBox nb = new NumericBox();
            nb.Value = r0;
            nb.Decimals = 6;
            nb.Title = liR0.HeadText;
            if (nb.ShowDialog() == DialogResult.OK)
            {
                // The value is rounded to the six decimals the box allows.
                r0 = Math.Round(nb.Value, nb.Decimals);
                liR0.TailText = nb.ValueText;
            }
            nb.Dispose();
        }

        private void liA_Tapped(object sender, EventArgs e)
        {
            using (NumericBox nb = new NumericBox())
            {
                nb.IsScientificNum = true;
                nb.Title = liA.HeadText;
                nb.Value = a;
                if (nb.ShowDialog() == DialogResult.OK)
                {
                    a = nb.Value;
                    liA.TailText = nb.Value.ToString();
                }
            }
        }

        private void liB_Tapped(object sender, EventArgs e)
        {
            using (NumericBox nb = new NumericBox())
            {
                nb.IsScientificNum = true;
                nb.Title = liB.HeadText;
                nb.Value = b;
                if (nb.ShowDialog() == DialogResult.OK)
                {
                    b = nb.Value;
                    liB.TailText = nb.Value.ToString();
                }
            }
        }

        private void liC_Tapped(object sender, EventArgs e)
        {
            using (NumericBox nb = new NumericBox())
            {
                nb.IsScientificNum = true;
                nb.Title = liC.HeadText;
                nb.Value = c;
                if (nb.ShowDialog() == DialogResult.OK)
                {
                    c = nb.Value;
                    liC.TailText = nb.Value.ToString();
                }
            }
        }

        private void btnLoadDataFromSensorLib_Tapped(object sender, EventArgs e)
        {
            List<SensorType> sensorTypes = new List<SensorType>();
            sensorTypes.Add(SensorType.X_Axis);
            sensorTypes.Add(SensorType.Z_Axis);

            // Only the two listed sensor kinds are offered in the sensor library.
            RTDSensorSelectForm frm = new RTDSensorSelectForm(true, sensorTypes, false);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                //Z_AXIS
                if (frm.Sensor is CVDEquation)
                {
                    sensorType = RTDSensorType.CVD;
                    r0 = (frm.Sensor as CVDEquation).R0;
                    a = (frm.Sensor as CVDEquation).A;
                    b = (frm.Sensor as CVDEquation).B;
                    c = (frm.Sensor as CVDEquation).C;
                }
                else
                {
                    sensorType = GetRtdSensorType(frm.Sensor.OfficalName);
                    r0 = (frm.Sensor as RTD).R0;
                }
                // The serial number comes from the chosen library sensor.
                liSN.TailText = frm.SN;
                ReLayout(false);
            }
            frm.Dispose();
        }

        /// <summary>
        /// Maps a library sensor name to a sensor type by substring. Any name that is not matched
        /// falls back to Pt(385).
        /// </summary>
        private RTDSensorType GetRtdSensorType(string officalName)
        {
            RTDSensorType type = RTDSensorType.Pt_385;
            // The element checks run in order, and the "M" check is reached only when "Pt", "Cu"
            // and "Ni" are all absent.
            if (officalName.Contains("Pt"))
            {
                if (officalName.Contains("(385)")) type = RTDSensorType.Pt_385;
                else if (officalName.Contains("(3910)")) type = RTDSensorType.Pt_3910;
                else if (officalName.Contains("(3911)")) type = RTDSensorType.Pt_3911;
                else if (officalName.Contains("(3916)")) type = RTDSensorType.Pt_3916;
                else if (officalName.Contains("(3926)")) type = RTDSensorType.Pt_3926;
            }
            else if (officalName.Contains("Cu"))
            {
                if (officalName.Contains("(426)")) type = RTDSensorType.Cu_426;
                else if (officalName.Contains("(427)")) type = RTDSensorType.Cu_427;
                else if (officalName.Contains("(428)")) type = RTDSensorType.Cu_428;
            }
            else if (officalName.Contains("Ni"))
            {
                // "1000" is tested before the bracketed codes, so a Ni name containing 1000 always
                // maps to Ni(618), the coefficient of the library's Ni1000.
                if (officalName.Contains("1000")) type = RTDSensorType.Ni_618;
                else if (officalName.Contains("(617)")) type = RTDSensorType.Ni_617;
                else if (officalName.Contains("(618)")) type = RTDSensorType.Ni_618;
                else if (officalName.Contains("(672)")) type = RTDSensorType.Ni_672;
            }
            else if (officalName.Contains("M"))
            {
                if (officalName.Contains("(428)")) type = RTDSensorType.M_428;
                else if (officalName.Contains("(426)")) type = RTDSensorType.M_426;
            }
            else if (officalName.Contains("П"))
            {
                if (officalName.Contains("(391)")) type = RTDSensorType.П_391;
            }

            return type;
        }

        private void liResolution_Tapped(object sender, EventArgs e)
        {
            string[] digitStrs = { "1", "0.1", "0.01" };
            using (RadioListForm frm = new RadioListForm(liResolution.HeadText, digitStrs, false))
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // The index gives the power of ten: 0 → 1, 1 → 0.1, 2 → 0.01, matching the
                    // order of digitStrs.
                    resolution = Math.Pow(0.1, frm.SelectedIndex);
                    range = new TRange(IOType.Temperature, resolution, range.Lrv, range.Urv, range.Unit);

                    ReLayout(false);
                }
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;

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
            this.liTolerance = new DRADETO.Windows.Forms.ucListItem();
            this.liRange = new DRADETO.Windows.Forms.ucListItem();
            this.liWires = new DRADETO.Windows.Forms.ucListItem();
            this.lblTolerance = new DRADETO.Windows.Forms.ucLabel();
            this.liC = new DRADETO.Windows.Forms.ucListItem();
            this.liRtdType = new DRADETO.Windows.Forms.ucListItem();
            this.liR0 = new DRADETO.Windows.Forms.ucListItem();
            this.liA = new DRADETO.Windows.Forms.ucListItem();
            this.liB = new DRADETO.Windows.Forms.ucListItem();
            this.btnLoadDataFromSensorLib = new DRADETO.Windows.Forms.ucToolButton();
            this.liResolution = new DRADETO.Windows.Forms.ucListItem();
            this.toolBar.SuspendLayout();
            this.pnlInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnLoadDataFromSensorLib);
            // 
            // pnlInfo
            // 
            this.pnlInfo.Controls.Add(this.liResolution);
            this.pnlInfo.Controls.Add(this.liB);
            this.pnlInfo.Controls.Add(this.liA);
            this.pnlInfo.Controls.Add(this.liRtdType);
            this.pnlInfo.Controls.Add(this.liR0);
            this.pnlInfo.Controls.Add(this.liC);
            this.pnlInfo.Controls.Add(this.liTolerance);
            this.pnlInfo.Controls.Add(this.liRange);
            this.pnlInfo.Controls.Add(this.lblTolerance);
            this.pnlInfo.Controls.Add(this.liWires);
            this.pnlInfo.Controls.SetChildIndex(this.liWires, 0);
            this.pnlInfo.Controls.SetChildIndex(this.lblTolerance, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liRange, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liTolerance, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liName, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liSN, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liLocation, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liNotes, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liOwner, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liC, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liR0, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liRtdType, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liA, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liB, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liResolution, 0);
            // 
            // liTolerance
            // 
            this.liTolerance.LocalizableHeadTextKeyword = "";
            this.liTolerance.Location = new System.Drawing.Point(4, 425);
            this.liTolerance.Name = "liTolerance";
            this.liTolerance.Size = new System.Drawing.Size(530, 85);
            this.liTolerance.TabIndex = 8;
            this.liTolerance.Tapped += new System.EventHandler(this.liTolerance_Tapped);
            // 
            // liRange
            // 
            this.liRange.HeadText = "Range";
            this.liRange.LocalizableHeadTextKeyword = "DRADETO_Task_Range";
            this.liRange.Location = new System.Drawing.Point(4, 275);
            this.liRange.Name = "liRange";
            this.liRange.Size = new System.Drawing.Size(530, 55);
            this.liRange.TabIndex = 7;
            this.liRange.Tapped += new System.EventHandler(this.liRange_Tapped);
            // 
            // liWires
            // 
            this.liWires.HeadText = "Wires";
            this.liWires.LocalizableHeadTextKeyword = "DRADETO_Task_Wires";
            this.liWires.Location = new System.Drawing.Point(4, 565);
            this.liWires.Name = "liWires";
            this.liWires.Size = new System.Drawing.Size(530, 55);
            this.liWires.TabIndex = 10;
            this.liWires.Tapped += new System.EventHandler(this.liWires_Tapped);
            // 
            // lblTolerance
            // 
            this.lblTolerance.Alignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.lblTolerance.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
            this.lblTolerance.LocalizableTextKeyword = "DRADETO_Task_Tolerance";
            this.lblTolerance.Location = new System.Drawing.Point(4, 385);
            this.lblTolerance.Name = "lblTolerance";
            this.lblTolerance.Size = new System.Drawing.Size(300, 40);
            this.lblTolerance.TabIndex = 11;
            this.lblTolerance.Text = "Tolerance";
            this.lblTolerance.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // liC
            // 
            this.liC.HeadText = "c";
            this.liC.LocalizableHeadTextKeyword = "";
            this.liC.Location = new System.Drawing.Point(4, 785);
            this.liC.Name = "liC";
            this.liC.Size = new System.Drawing.Size(530, 55);
            this.liC.TabIndex = 12;
            this.liC.Tapped += new System.EventHandler(this.liC_Tapped);
            // 
            // liRtdType
            // 
            this.liRtdType.HeadText = "RTD Type";
            this.liRtdType.LocalizableHeadTextKeyword = "DRADETO_Task_RTDType";
            this.liRtdType.Location = new System.Drawing.Point(4, 330);
            this.liRtdType.Name = "liRtdType";
            this.liRtdType.Size = new System.Drawing.Size(530, 55);
            this.liRtdType.TabIndex = 13;
            this.liRtdType.Tapped += new System.EventHandler(this.liRtdType_Tapped);
            // 
            // liR0
            // 
            this.liR0.HeadText = "R0";
            this.liR0.LocalizableHeadTextKeyword = "";
            this.liR0.Location = new System.Drawing.Point(4, 620);
            this.liR0.Name = "liR0";
            this.liR0.Size = new System.Drawing.Size(530, 55);
            this.liR0.TabIndex = 14;
            this.liR0.Tapped += new System.EventHandler(this.liR0_Tapped);
            // 
            // liA
            // 
            this.liA.HeadText = "a";
            this.liA.LocalizableHeadTextKeyword = "";
            this.liA.Location = new System.Drawing.Point(4, 675);
            this.liA.Name = "liA";
            this.liA.Size = new System.Drawing.Size(530, 55);
            this.liA.TabIndex = 15;
            this.liA.Tapped += new System.EventHandler(this.liA_Tapped);
            // 
            // liB
            // 
            this.liB.HeadText = "b";
            this.liB.LocalizableHeadTextKeyword = "";
            this.liB.Location = new System.Drawing.Point(4, 730);
            this.liB.Name = "liB";
            this.liB.Size = new System.Drawing.Size(530, 55);
            this.liB.TabIndex = 16;
            this.liB.Tapped += new System.EventHandler(this.liB_Tapped);
            // 
            // btnLoadDataFromSensorLib
            // 
            this.btnLoadDataFromSensorLib.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnLoadDataFromSensorLib.IsDownBorder = true;
            this.btnLoadDataFromSensorLib.Location = new System.Drawing.Point(8, 80);
            this.btnLoadDataFromSensorLib.Name = "btnLoadDataFromSensorLib";
            this.btnLoadDataFromSensorLib.Size = new System.Drawing.Size(80, 80);
            this.btnLoadDataFromSensorLib.TabIndex = 17;
            this.btnLoadDataFromSensorLib.TransParent = false;
            this.btnLoadDataFromSensorLib.Tapped += new System.EventHandler(this.btnLoadDataFromSensorLib_Tapped);
            // 
            // liResolution
            // 
            this.liResolution.HeadText = "Resolution";
            this.liResolution.LocalizableHeadTextKeyword = "DRADETO_Resolution";
            this.liResolution.Location = new System.Drawing.Point(4, 510);
            this.liResolution.Name = "liResolution";
            this.liResolution.Size = new System.Drawing.Size(530, 55);
            this.liResolution.TabIndex = 17;
            this.liResolution.Tapped += new System.EventHandler(this.liResolution_Tapped);
            // 
            // RTDForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Name = "RTDForm";
            this.Text = "RTDForm";
            this.toolBar.ResumeLayout(false);
            this.pnlInfo.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private DRADETO.Windows.Forms.ucListItem liTolerance;
        private DRADETO.Windows.Forms.ucListItem liRange;
        private DRADETO.Windows.Forms.ucListItem liWires;
        private DRADETO.Windows.Forms.ucLabel lblTolerance;
        private DRADETO.Windows.Forms.ucListItem liRtdType;
        private DRADETO.Windows.Forms.ucListItem liC;
        private DRADETO.Windows.Forms.ucListItem liB;
        private DRADETO.Windows.Forms.ucListItem liA;
        private DRADETO.Windows.Forms.ucListItem liR0;
        private DRADETO.Windows.Forms.ucToolButton btnLoadDataFromSensorLib;
        private DRADETO.Windows.Forms.ucListItem liResolution;
        #endregion

    }
}
