/*
 * Runs the dialog that creates, copies or edits a temperature controller instrument: its input
 * range, scale interval, tolerance segments and zero to two electrical contacts, each with a lower
 * and an upper value. The constructor first loads suggested values from a JSON profile file if one
 * exists. It then seeds the fields from the given instrument or from that profile, rebuilds the
 * range with the resolution derived from the scale interval, parses the tolerance strings into
 * editable segments and lays the list out. Each tap handler opens an input dialog, updates the
 * shared fields (range, tolerance, segments, errors, contact values) and calls ReLayout to refresh
 * the texts. The bottom button checks tolerance coverage and the contact setpoints, then updates
 * the referenced instrument or adds a new one, saving the profile for new, non-copy tasks.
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
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using Newtonsoft.Json;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;
using DRADETO.Resources;
using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Documenting.Instrument.Profile;

namespace DRADETO.UI.Documenting.Instrument.Creation
{
	/// <summary>
	/// 温控器任务创建窗体。
	/// </summary>
	public class TemperatureControllerForm : InstrumentInfoForm
	{
        #region ComponentDesigner UserInterface

        private IContainer components = null;

        private ucListItem liRange;
        /// <summary>
        /// Offers the options "0", "1" and "2"; its SelectedIndex is used directly as the contact
        /// count, so the option order must match the counts.
        /// </summary>
        private ucListOptionsItem liContactCount;
        private ucListItem liScaleInterval;
        private ucListItem liSecondContactLower;
        private ucListItem liSecondContact;
        private ucListItem liFirstContactUpper;
        private ucListItem liSecondContactUpper;
        private ucListItem liFirstContactLower;
        private ucListItem liFirstContact;
        /// <summary>
        /// Drawn by liTolerance_OnDrawItem with one text row per tolerance segment, which is why it
        /// is taller than the other items.
        /// </summary>
        private ucListItem liTolerance;
        private ucLabel lblTolerance;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each SetChildIndex(x, 0) call moves x to the front of the panel's control order, so the
        /// last item handled ends up frontmost; the inherited name, SN, location, notes and owner
        /// items are interleaved with this form's items. Items are stacked 55 pixels apart at fixed
        /// positions, and ReLayout takes the Bottom of the last visible item to size the scroll
        /// range.
        /// </summary>
        private void InitializeComponent()
        {
            this.liContactCount = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liRange = new DRADETO.Windows.Forms.ucListItem();
            this.liScaleInterval = new DRADETO.Windows.Forms.ucListItem();
            this.liSecondContactLower = new DRADETO.Windows.Forms.ucListItem();
            this.liSecondContact = new DRADETO.Windows.Forms.ucListItem();
            this.liFirstContactUpper = new DRADETO.Windows.Forms.ucListItem();
            this.liSecondContactUpper = new DRADETO.Windows.Forms.ucListItem();
            this.liFirstContactLower = new DRADETO.Windows.Forms.ucListItem();
            this.liFirstContact = new DRADETO.Windows.Forms.ucListItem();
            this.liTolerance = new DRADETO.Windows.Forms.ucListItem();
            this.lblTolerance = new DRADETO.Windows.Forms.ucLabel();
            this.pnlInfo.SuspendLayout();
            this.SuspendLayout();
            this.pnlInfo.Controls.Add(this.liTolerance);
            this.pnlInfo.Controls.Add(this.liSecondContactLower);
            this.pnlInfo.Controls.Add(this.liSecondContact);
            this.pnlInfo.Controls.Add(this.liFirstContactUpper);
            this.pnlInfo.Controls.Add(this.liSecondContactUpper);
            this.pnlInfo.Controls.Add(this.liFirstContactLower);
            this.pnlInfo.Controls.Add(this.liFirstContact);
            this.pnlInfo.Controls.Add(this.liScaleInterval);
            this.pnlInfo.Controls.Add(this.liContactCount);
            this.pnlInfo.Controls.Add(this.liRange);
            this.pnlInfo.Controls.Add(this.lblTolerance);
            this.pnlInfo.Controls.SetChildIndex(this.lblTolerance, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liRange, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liContactCount, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liScaleInterval, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liName, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liSN, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liLocation, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liNotes, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liOwner, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liFirstContact, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liFirstContactLower, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liSecondContactUpper, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liFirstContactUpper, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liSecondContact, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liSecondContactLower, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liTolerance, 0);
            // 
            // liContactCount
            // 
            this.liContactCount.Border = true;
            this.liContactCount.HeadText = "Electrical Contact Count";
            this.liContactCount.LocalizableHeadTextKeyword = "DRADETO_Task_ContactCount";
            this.liContactCount.LocalizeableOptionsTextKeywords = null;
            this.liContactCount.Location = new System.Drawing.Point(4, 510);
            this.liContactCount.Name = "liContactCount";
            this.liContactCount.OptionCount = 3;
            this.liContactCount.OptionsTexts = new string[] {
        "0",
        "1",
        "2"};
            this.liContactCount.Size = new System.Drawing.Size(530, 55);
            this.liContactCount.TabIndex = 12;
            this.liContactCount.Text = "ucListOptionsItem1";
            this.liContactCount.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liContactCount_OnOptionsSelectedChanged);
            // 
            // liRange
            // 
            this.liRange.HeadText = "Range";
            this.liRange.LocalizableHeadTextKeyword = "DRADETO_Task_Range";
            this.liRange.Location = new System.Drawing.Point(4, 275);
            this.liRange.Name = "liRange";
            this.liRange.Size = new System.Drawing.Size(530, 55);
            this.liRange.TabIndex = 10;
            this.liRange.Tapped += new System.EventHandler(this.liRange_Click);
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
            // liSecondContactLower
            // 
            this.liSecondContactLower.HeadText = "Second Electrical Contact Lower";
            this.liSecondContactLower.LocalizableHeadTextKeyword = "DRADETO_Task_SecondContact_Lower";
            this.liSecondContactLower.Location = new System.Drawing.Point(4, 785);
            this.liSecondContactLower.Name = "liSecondContactLower";
            this.liSecondContactLower.Size = new System.Drawing.Size(530, 55);
            this.liSecondContactLower.TabIndex = 22;
            this.liSecondContactLower.Tapped += new System.EventHandler(this.liSecondContactLower_Tapped);
            // 
            // liSecondContact
            // 
            this.liSecondContact.HeadText = "Second Electrical Contact";
            this.liSecondContact.LocalizableHeadTextKeyword = "DRADETO_Task_SecondContact";
            this.liSecondContact.Location = new System.Drawing.Point(4, 730);
            this.liSecondContact.Name = "liSecondContact";
            this.liSecondContact.Size = new System.Drawing.Size(530, 55);
            this.liSecondContact.TabIndex = 21;
            this.liSecondContact.Tapped += new System.EventHandler(this.liSecondContact_Tapped);
            // 
            // liFirstContactUpper
            // 
            this.liFirstContactUpper.HeadText = "First Electrical Contact Upper";
            this.liFirstContactUpper.LocalizableHeadTextKeyword = "DRADETO_Task_FirstContact_Upper";
            this.liFirstContactUpper.Location = new System.Drawing.Point(4, 675);
            this.liFirstContactUpper.Name = "liFirstContactUpper";
            this.liFirstContactUpper.Size = new System.Drawing.Size(530, 55);
            this.liFirstContactUpper.TabIndex = 20;
            this.liFirstContactUpper.Tapped += new System.EventHandler(this.liFirstContactUpper_Tapped);
            // 
            // liSecondContactUpper
            // 
            this.liSecondContactUpper.HeadText = "Second Electrical Contact Upper";
            this.liSecondContactUpper.LocalizableHeadTextKeyword = "DRADETO_Task_SecondContact_Upper";
            this.liSecondContactUpper.Location = new System.Drawing.Point(4, 840);
            this.liSecondContactUpper.Name = "liSecondContactUpper";
            this.liSecondContactUpper.Size = new System.Drawing.Size(530, 55);
            this.liSecondContactUpper.TabIndex = 19;
            this.liSecondContactUpper.Tapped += new System.EventHandler(this.liSecondContactUpper_Tapped);
            // 
            // liFirstContactLower
            // 
            this.liFirstContactLower.HeadText = "First Electrical Contact Lower";
            this.liFirstContactLower.LocalizableHeadTextKeyword = "DRADETO_Task_FirstContact_Lower";
            this.liFirstContactLower.Location = new System.Drawing.Point(4, 620);
            this.liFirstContactLower.Name = "liFirstContactLower";
            this.liFirstContactLower.Size = new System.Drawing.Size(530, 55);
            this.liFirstContactLower.TabIndex = 18;
            this.liFirstContactLower.Tapped += new System.EventHandler(this.liFirstContactLower_Tapped);
            // 
            // liFirstContact
            // 
            this.liFirstContact.HeadText = "First Electrical Contact";
            this.liFirstContact.LocalizableHeadTextKeyword = "DRADETO_Task_FirstContact";
            this.liFirstContact.Location = new System.Drawing.Point(4, 565);
            this.liFirstContact.Name = "liFirstContact";
            this.liFirstContact.Size = new System.Drawing.Size(530, 55);
            this.liFirstContact.TabIndex = 17;
            this.liFirstContact.Tapped += new System.EventHandler(this.liFirstContact_Tapped);
            // 
            // liTolerance
            // 
            this.liTolerance.LocalizableHeadTextKeyword = "";
            this.liTolerance.Location = new System.Drawing.Point(4, 370);
            this.liTolerance.Name = "liTolerance";
            this.liTolerance.Size = new System.Drawing.Size(530, 85);
            this.liTolerance.TabIndex = 23;
            this.liTolerance.Tapped += new System.EventHandler(this.liTolerance_Tapped);
            // 
            // lblTolerance
            // 
            this.lblTolerance.Alignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.lblTolerance.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
            this.lblTolerance.LocalizableTextKeyword = "DRADETO_Task_Tolerance";
            this.lblTolerance.Location = new System.Drawing.Point(4, 330);
            this.lblTolerance.Name = "lblTolerance";
            this.lblTolerance.Size = new System.Drawing.Size(300, 40);
            this.lblTolerance.TabIndex = 24;
            this.lblTolerance.Text = "Tolerance";
            this.lblTolerance.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Auto;
            // 
            // TemperatureControllerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Name = "TemperatureControllerForm";
            this.Text = "RTDForm";
            this.pnlInfo.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region 创建私有字段“_Profile”并保存创建建议
        /// <summary>
        /// 获取\设置范围创建建议。
        /// <para>赋值空，则不更新</para>
        /// </summary>
        public TemperatureControllerProfile Profile
        {
            get { return _Profile; }
            // A null value is ignored, so a deserialization that yields null (or another type
            // through the as cast) keeps the default profile.
            private set { if (value != null) _Profile = value; }
        }

        /// <summary>
        /// Used with its default values when no profile file exists.
        /// </summary>
        private TemperatureControllerProfile _Profile = new TemperatureControllerProfile();
        #endregion

        /// <summary>
        /// Input range in the unit the user chose; whenever it changes it is rebuilt with the
        /// current resolution, and its Decimals and UnitText format every value shown.
        /// </summary>
        private TRange range;
        /// <summary>
        /// Number of electrical contacts, 0 to 2, kept equal to liContactCount.SelectedIndex.
        /// </summary>
        private int contactCount;
        /// <summary>
        /// Contact setpoints and their lower/upper values, held in range's unit and converted when
        /// that unit changes.
        /// </summary>
        private double firstContact, firstContactLower, firstContactUpper, secondContact, secondContactUpper, secondContactLower;
        /// <summary>
        /// Tolerance as parallel arrays: n error strings in SegmentErrorStrs and n+1 boundary
        /// values in SegmentPoints, where segment i spans points i to i+1.
        /// </summary>
        private TErrorDataInfo tolerance;
        /// <summary>
        /// Editable form of the tolerance, ordered from low to high; BottomButton_Click reads the
        /// Low of the first segment and the High of the last.
        /// </summary>
        private List<ToleranceSegmentInfo> segments = new List<ToleranceSegmentInfo>();
        /// <summary>
        /// Parsed error objects, first created by AnalyzeErrorDataInfo; UpdateTolerance clears and
        /// refills this list, so it needs AnalyzeErrorDataInfo to have run first.
        /// </summary>
        private List<TBaseError> errors;
        /// <summary>
        /// Taken from the first parsed error and applied to every segment, both when parsing and
        /// when rebuilding the strings.
        /// </summary>
        private bool isReadingError;
        private double scaleInterval;
        /// <summary>
        /// Derived from scaleInterval by GetResolution and passed to every TRange the form builds.
        /// </summary>
        private double resolution;

        public TemperatureControllerForm(string title, TInstrument instrument, CreationMode mode, string oldName)
            : base(title, instrument, mode)
        {
            // Must run before any list item is touched below.
            InitializeComponent();

            // Profile
            if (File.Exists(TemperatureControllerProfile.FILEPATH))
                using (StreamReader sr = new StreamReader(TemperatureControllerProfile.FILEPATH))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    // Replaces the default profile only when the file parses to a profile object.
                    this.Profile = serializer.Deserialize(sr, typeof(TemperatureControllerProfile)) as TemperatureControllerProfile;
                }

            // taskname
            if (CreationMode == CreationMode.Edit || CreationMode == CreationMode.TaskEdit)
            {
                // Edit modes keep the instrument's name, and the name and SN items switch to label
                // style.
                this.TaskName = instrument != null ? instrument.Name : string.Empty;

                this.liName.ItemStyle = ListItemStyle.Label;
                this.liSN.ItemStyle = ListItemStyle.Label;
            }
            else if (CreationMode == CreationMode.Copy)
                this.TaskName = TaskHelper.GetCopyTaskName(oldName);
            else
                this.TaskName = TaskHelper.GenerateNameIncreasedByNumber(this.Profile.Name);

            // other
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            // DialogResult is None, so a tap does not close the form; BottomButton_Click sets
            // DialogResult to OK only after all its checks pass.
            this.toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Click);

            // 根据给定实例初始化界面
            if (instrument != null && instrument is TemperatureControllerInstrument)
            {
                TemperatureControllerInstrument temperature = instrument as TemperatureControllerInstrument;

                // Range and tolerance come from the instrument being edited or copied.
                range = temperature.InputInfo;
                tolerance = temperature.ErrorInfo.ErrorDataInfo;

                this.scaleInterval = temperature.ScaleInterval;
                this.contactCount = temperature.ContactCount;
                this.firstContact = temperature.FirstContact;
                this.secondContact = temperature.SecondContact;
                this.firstContactLower = temperature.FirstContactLower;
                this.firstContactUpper = temperature.FirstContactUpper;
                this.secondContactLower = temperature.SecondContactLower;
                this.secondContactUpper = temperature.SecondContactUpper;

                // These tail texts are read back when the instrument is built, so they carry the
                // SN, location, notes and owner through the edit.
                liSN.TailText = temperature.SN;
                liLocation.TailText = temperature.Location;
                liNotes.TailText = temperature.Note;
                liOwner.TailText = temperature.Owner;

            }
            else // 新建实例并初始化
            {
                // A new task starts from the profile: the range is in degrees C, and the tolerance
                // is built from the profile's segment points and strings as a reading-type error.
                range = GetInputRange(this.Profile, TemperatureUnit.C);

                // 此处给误差赋初值
                tolerance = new TErrorDataInfo(InstrumentCategory.TemperatureController, ErrorSegmentMethod.Simple, ErrorMode.Absolute, Profile.SegmentPoints, Profile.ToleranceStrs, Profile.DisplayToleranceStrs, ErrorType.Reading, null);
                this.scaleInterval = Profile.ScaleInterval;
                this.contactCount = Profile.ContactCount;
                this.firstContact = Profile.FirstContact;
                this.secondContact = Profile.SecondContact;
                this.firstContactLower = Profile.FirstContactLower;
                this.firstContactUpper = Profile.FirstContactUpper;
                this.secondContactLower = Profile.SecondContactLower;
                this.secondContactUpper = Profile.SecondContactUpper;
            }

            // The resolution is derived from the scale interval, and the range is rebuilt with the
            // same bounds and unit so that it carries this resolution.
            this.resolution = GetResolution(this.scaleInterval);
            this.range = new TRange(IOType.Temperature, this.resolution, (double)this.range.Lrv, (double)this.range.Urv, this.range.Unit);

            // Must run after the range is final, because it converts the segment points and fixed
            // errors into range.Unit; it also creates the errors list.
            AnalyzeErrorDataInfo();

            // The tolerance item is drawn by hand because it shows one row per segment.
            this.liTolerance.OnDrawItem += new ucListItem.OnDrawItemHandler(liTolerance_OnDrawItem);

            // Passing true lets the first layout resume without forcing an immediate layout pass.
            this.ReLayout(true);
        }

        /// <summary>
        /// Splits the item height evenly into one row per segment and writes "(low~high)unit:
        /// error" in each row. For example, with height 85, points {0, 10, 50} and two strings,
        /// itemHeight is 42, giving rows at Top+0 and Top+42 for (0~10) and (10~50).
        /// </summary>
        private void liTolerance_OnDrawItem(ucListItem listItem, Graphics g)
        {
            SolidBrush foreBrush = new SolidBrush(listItem.ForeColor);
            Rectangle bounds = listItem.ClientRectangle;

            int segmentCount = tolerance.SegmentErrorStrs.Length;
            int itemHeight = bounds.Height / segmentCount;

            // 在端点值小的上方画出容差信息
            for (int i = 0; i < segmentCount; i++)
            {
                // 效果：(0~10)：±0.2 degC
                string text = string.Format("({0}~{1}){2}:   {3}",
                    tolerance.SegmentPoints[i], tolerance.SegmentPoints[i + 1], this.range.UnitText, tolerance.SegmentErrorStrs[i]);

                // The text rectangle is shortened by the tail image width so the text stays clear
                // of the arrow.
                g.DrawString(text, listItem.Font, foreBrush,
                     new Rectangle(bounds.Left + 5, bounds.Top + itemHeight * i, listItem.TailImage != null ? bounds.Width - listItem.TailImage.Width : bounds.Width, itemHeight),
                     ucGenericPageList<TInstrument, TInstrument>.MiddleCenterFormat);
            }

            // 箭头
            if (listItem.TailImage != null)
            {
                // The arrow is right-aligned with a one-pixel margin and centred vertically; for
                // example, a 20-pixel image in an 85-pixel item gets Top = (85 - 20) / 2 = 32.
                Rectangle tailRectangle = new Rectangle(listItem.Width - 1 - listItem.TailImage.Width, (listItem.Height - listItem.TailImage.Height) / 2, listItem.TailImage.Width, listItem.TailImage.Height);

                GraphicsHelper.DrawImageWithDefaultColorKey(g, listItem.TailImage, tailRectangle, new Rectangle(0, 0, listItem.TailImage.Width, listItem.TailImage.Height));
            }
        }

        /// <summary>
        /// Rewrites every tail text from the fields, shows only the contact items that contactCount
        /// needs, and resizes the panel's scroll range to end at the last visible item. initial
        /// controls whether layout is performed immediately on resume.
        /// </summary>
        private void ReLayout(bool initial)
        {
            this.SuspendLayout();
            pnlInfo.SuspendLayout();
            // The current scroll position is saved so the rebuilt scroll info keeps the view where
            // it was.
            int scrollY = pnlInfo.GetScrollInfo().nPos;
            int maxBottom = 0;

            // 仪表名
            liName.TailText = this.TaskName;
            // 量程
            liRange.TailAdditionalText = range.UnitText;
            liRange.TailText = range.ToLowerUpperString();
            liScaleInterval.TailText = string.Format("{0}", TextConverter.Format(scaleInterval, range.Decimals, false));
            liScaleInterval.TailAdditionalText = range.UnitText;
            // Keeps the option list in step with the field, including on the first layout.
            liContactCount.SelectedIndex = this.contactCount;

            // With no contacts, all six contact items are hidden and the content ends at the
            // contact count item.
            if (this.contactCount == 0)
            {
                this.liFirstContact.Visible = this.liFirstContactLower.Visible = this.liFirstContactUpper.Visible = this.liSecondContact.Visible = this.liSecondContactLower.Visible = this.liSecondContactUpper.Visible = false;
                maxBottom = liContactCount.Bottom;
            }
            else if (this.contactCount == 1)
            {
                // One contact shows only the first contact's three items, each formatted with the
                // range's decimals and unit.
                this.liFirstContact.Visible = this.liFirstContactLower.Visible = this.liFirstContactUpper.Visible = true;
                this.liSecondContact.Visible = this.liSecondContactLower.Visible = this.liSecondContactUpper.Visible = false;


                this.liFirstContact.TailText = TextConverter.Format(this.firstContact, this.range.Decimals, false);
                this.liFirstContact.TailAdditionalText = this.range.UnitText;
                this.liFirstContactLower.TailText = TextConverter.Format(this.firstContactLower, this.range.Decimals, false);
                this.liFirstContactLower.TailAdditionalText = this.range.UnitText;
                this.liFirstContactUpper.TailText = TextConverter.Format(this.firstContactUpper, this.range.Decimals, false);
                this.liFirstContactUpper.TailAdditionalText = this.range.UnitText;

                // liFirstContactUpper is placed lowest of the three first-contact items, so its
                // Bottom ends the content.
                maxBottom = liFirstContactUpper.Bottom;
            }
            else if (this.contactCount == 2)
            {
                this.liFirstContact.Visible = this.liFirstContactLower.Visible = this.liFirstContactUpper.Visible = true;
                // With two contacts all six items show; liSecondContactUpper has the largest Y
                // position, so its Bottom ends the content.
                this.liSecondContact.Visible = this.liSecondContactLower.Visible = this.liSecondContactUpper.Visible = true;

                this.liFirstContact.TailText = TextConverter.Format(this.firstContact, this.range.Decimals, false);
                this.liFirstContact.TailAdditionalText = this.range.UnitText;
                this.liFirstContactLower.TailText = TextConverter.Format(this.firstContactLower, this.range.Decimals, false);
                this.liFirstContactLower.TailAdditionalText = this.range.UnitText;
                this.liFirstContactUpper.TailText = TextConverter.Format(this.firstContactUpper, this.range.Decimals, false);
                this.liFirstContactUpper.TailAdditionalText = this.range.UnitText;
                this.liSecondContact.TailText = TextConverter.Format(this.secondContact, this.range.Decimals, false);
                this.liSecondContact.TailAdditionalText = this.range.UnitText;
                this.liSecondContactLower.TailText = TextConverter.Format(this.secondContactLower, this.range.Decimals, false);
                this.liSecondContactLower.TailAdditionalText = this.range.UnitText;
                this.liSecondContactUpper.TailText = TextConverter.Format(this.secondContactUpper, this.range.Decimals, false);
                this.liSecondContactUpper.TailAdditionalText = this.range.UnitText;

                maxBottom = this.liSecondContactUpper.Bottom;
            }

            // The arguments are position, page size (panel height), minimum 0 and maximum
            // maxBottom plus the saved position, so the bottom of the last visible item, as
            // currently placed, sets the scroll extent.
            pnlInfo.SetScrollInfo(new SCROLLINFO(scrollY, pnlInfo.Height, 0, maxBottom + scrollY));
            // On the initial pass layout is not forced; later passes lay out immediately.
            pnlInfo.ResumeLayout(!initial);
            this.ResumeLayout(!initial);
        }

        /// <summary>
        /// bottomButton 点击执行事件。
        /// </summary>
        private void BottomButton_Click(object sender, EventArgs e)
        {
            // The tolerance segments must together span the whole input range.
            double minError = segments[0].Low;
            double maxError = segments[segments.Count - 1].High;

            // For example, segments covering 0~300 with a range of -50~300 give minError 0 > -50,
            // so the message is shown and nothing is saved.
            if (minError > (double)range.Lrv || maxError < (double)range.Urv)
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_ErrorRangeNotGood"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Question, 5000);
                return;
            }

            // Only the setpoints of the contacts in use are checked against the range; with a
            // count of 0 this check passes.
            if ((this.contactCount == 1 && (this.firstContact < (double)this.range.Lrv || this.firstContact > (double)this.range.Urv)) ||
                (this.contactCount == 2 && (this.firstContact < (double)this.range.Lrv || this.firstContact > (double)this.range.Urv || this.secondContact < (double)this.range.Lrv || this.secondContact > (double)this.range.Urv)))
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Task_SetpointOutRange"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // empty检查
            if (IsNameEmpty())
                return;

            // Built from the form's fields and item texts, with the profile's accuracy and the
            // current time as both date arguments.
            TemperatureControllerInstrument instrument = new TemperatureControllerInstrument(InstrumentCategory.TemperatureController, this.TaskName, this.liSN.TailText, liLocation.TailText, liOwner.TailText,liNotes.TailText, CreationFlag.Normal, this.range,
                Profile.Accuracy, this.tolerance, DateTime.Now, DateTime.Now, this.contactCount, this.firstContact, this.firstContactLower, this.firstContactUpper,this.secondContact,this.secondContactLower,this.secondContactUpper,this.scaleInterval,this.resolution);
            // Edit modes apply the new values to the referenced instrument and update it through
            // InstrumentManager instead of adding a new one.
            if (CreationMode == CreationMode.Edit || CreationMode == CreationMode.TaskEdit)
            {
                if (this.RefInstrument != null)
                    this.RefInstrument.Edit(instrument);
                InstrumentManager.Update(this.RefInstrument);
            }
            else
            {
                // 最后更新建议值
                if (CreationMode != CreationMode.Copy)
                {
                    // Only new, non-copy tasks save their values as the next suggestion; the file
                    // is overwritten (append is false).
                    this.Profile.Name = this.TaskName;
                    this.Profile.InputLRV = (double)this.range.Lrv;
                    this.Profile.InputURV = (double)this.range.Urv;
                    this.Profile.InputDigits = range.Digits;
                    this.Profile.InputUnitId = range.Unit.Id;
                    this.Profile.ContactCount = this.contactCount;
                    this.Profile.FirstContact = this.firstContact;
                    this.Profile.SecondContact = this.secondContact;
                    this.Profile.FirstContactLower = this.firstContactLower;
                    this.Profile.FirstContactUpper = this.firstContactUpper;
                    this.Profile.SecondContactLower = this.secondContactLower;
                    this.Profile.SecondContactUpper = this.secondContactUpper;
                    this.Profile.SegmentPoints = this.tolerance.SegmentPoints;
                    this.Profile.ToleranceStrs = this.tolerance.SegmentErrorStrs;
                    this.Profile.ScaleInterval = this.scaleInterval;
                    using (StreamWriter sw = new StreamWriter(TemperatureControllerProfile.FILEPATH, false))
                    {
                        JsonSerializer serializer = new JsonSerializer();
                        serializer.Serialize(sw, this.Profile);
                    }
                }

                // New and copied tasks are both added as new instruments.
                InstrumentManager.Add(instrument);
            }

            // Setting OK here is what closes the dialog after a successful save.
            DialogResult = DialogResult.OK;
        }
        #region Item Tap Event

        #region 输入量程

        /// <summary>
        /// 输入量程。
        /// </summary>
        private void liRange_Click(object sender, EventArgs e)
        {
            // The old unit is kept so the contact values and tolerance can be converted if the
            // user changes the unit.
            Unit oldUnit = range.Unit;
            range = EditRange(range, liRange.HeadText);
            // Rebuilding applies the resolution derived from the scale interval to the edited
            // bounds and unit.
            range = new TRange(IOType.Temperature, resolution, (double)range.Lrv, (double)range.Urv, range.Unit);

            // Order matters: AnalyzeErrorDataInfo reads the tolerance strings, still in the old
            // unit, and converts the points and fixed errors into the new unit; UpdateTolerance
            // then rewrites the strings and points in the new unit.
            if (range.Unit.Id != oldUnit.Id)
            {
                this.firstContact = Unit.Convert(this.firstContact, oldUnit, this.range.Unit);
                this.secondContact = Unit.Convert(this.secondContact, oldUnit, this.range.Unit);
                this.firstContactLower = Unit.Convert(this.firstContactLower, oldUnit, this.range.Unit);
                this.firstContactUpper = Unit.Convert(this.firstContactUpper, oldUnit, this.range.Unit);
                this.secondContactUpper = Unit.Convert(this.secondContactUpper, oldUnit, this.range.Unit);
                this.secondContactLower = Unit.Convert(this.secondContactLower, oldUnit, this.range.Unit);

                AnalyzeErrorDataInfo();
                UpdateTolerance();
            }

            // Each of the six values outside the new range is reset to Lrv, the upper values
            // included; for example, with a range of 0~100, an upper value of 150 becomes 0.
            if (this.firstContact < (double)this.range.Lrv || this.firstContact > (double)this.range.Urv)
                this.firstContact = (double)this.range.Lrv;
            if (this.secondContact < (double)this.range.Lrv || this.secondContact > (double)this.range.Urv)
                this.secondContact = (double)this.range.Lrv;
            if (this.firstContactLower < (double)this.range.Lrv || this.firstContactLower > (double)this.range.Urv)
                this.firstContactLower = (double)this.range.Lrv;
            if (this.firstContactUpper < (double)this.range.Lrv || this.firstContactUpper > (double)this.range.Urv)
                this.firstContactUpper = (double)this.range.Lrv;
            if (this.secondContactUpper < (double)this.range.Lrv || this.secondContactUpper > (double)this.range.Urv)
                this.secondContactUpper = (double)this.range.Lrv;
            if (this.secondContactLower < (double)this.range.Lrv || this.secondContactLower > (double)this.range.Urv)
                this.secondContactLower = (double)this.range.Lrv;

            ReLayout(false);
        }
        #endregion

        #region 输入容差
        /// <summary>
        /// The edit form gets the current segments and the reading/absolute choice; the segments
        /// are replaced only on OK, then UpdateTolerance rebuilds the strings and points and
        /// Refresh repaints the hand-drawn item.
        /// </summary>
        private void liTolerance_Tapped(object sender, EventArgs e)
        {
            ToleranceEditForm form = new ToleranceEditForm(this.segments, InstrumentCategory.TemperatureController,"", this.range.UnitText, this.isReadingError);
            if (form.ShowDialog() == DialogResult.OK)
            {
                this.segments.Clear();
                this.segments.AddRange(form.Segments);
                UpdateTolerance();
                this.liTolerance.Refresh();
            }
            // The form is disposed whether or not the edit was accepted.
            form.Dispose();
        }

        #endregion

        #region 输入Scale Contact Count

        /// <summary>
        /// 电气接点个数改变时重新布局。
        /// </summary>
        private void liContactCount_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // The option index is the count itself (0, 1 or 2), and ReLayout shows or hides the
            // contact items to match.
            this.contactCount = this.liContactCount.SelectedIndex;

            ReLayout(false);
        }

        private void liScaleInterval_Tapped(object sender, EventArgs e)
        {
            NumericBox numeric = new NumericBox();
            // The scale interval is limited to 0.01..1000 in the range's unit.
            numeric.LowLimit = 0.01;
            numeric.HighLimit = 1000;
            numeric.Title = liScaleInterval.HeadText;
            // Rounded to two places and passed through float before being shown; for example,
            // 0.125 rounds to 0.12 under Math.Round's default to-even rule.
            numeric.Value = (double)(float)Math.Round(this.scaleInterval, 2);
            numeric.Decimals = this.range.Decimals; ;
            // The limits in the message are formatted with four decimals, not the range's
            // decimals.
            numeric.Message = string.Format("({0}~{1}){2}",
                TextConverter.Format(numeric.LowLimit, 4, false), TextConverter.Format(numeric.HighLimit, 4, false), this.range.UnitText);

            if (numeric.ShowDialog() == DialogResult.OK)
            {
                this.scaleInterval = numeric.Value;
                // A new interval changes the resolution, so the range is rebuilt and both the
                // range and interval texts are refreshed directly rather than through ReLayout.
                this.resolution = GetResolution(this.scaleInterval);
                this.range = new TRange(IOType.Temperature, this.resolution, (double)this.range.Lrv, (double)this.range.Urv, this.range.Unit);
                this.liRange.TailText = this.range.ToLowerUpperString();
                this.liScaleInterval.TailText = string.Format("{0}", TextConverter.Format(this.scaleInterval, this.range.Decimals, false));
            }

            numeric.Dispose();
        }
        #endregion
        #endregion

        #region 私有方法
        /// <summary>
        /// Rebuilds the tolerance arrays and the errors list from the segments: points take the
        /// first segment's Low and then each segment's High, so the segments are treated as
        /// contiguous. For example, segments (0~50) and (50~150) give points {0, 50, 150} and two
        /// strings.
        /// </summary>
        private void UpdateTolerance()
        {
            double[] points = new double[segments.Count + 1];
            string[] tolerances = new string[segments.Count];

            // Requires errors to exist, which AnalyzeErrorDataInfo ensures by creating it in the
            // constructor.
            this.errors.Clear();

            for (int i = 0; i < segments.Count; i++)
            {
                if (i == 0)
                    points[i] = segments[i].Low;
                points[i + 1] = segments[i].High;

                // Reading errors combine a fixed part with a coefficient of |t|; absolute errors
                // use only the fixed part.
                if (isReadingError)
                {
                    //  (±(0.1 * |t|) degC)
                    if (segments[i].FixedError == 0)
                    {
                        // With no fixed part the string shows only the coefficient, e.g. "±
                        // (0.005*|t|) unit".
                        tolerances[i] = string.Format("± ({0}*|t|) {1}", segments[i].Tolerance, range.UnitText);

                        errors.Add(new TReadingError((double)segments[i].Tolerance, 0, range.UnitText));
                    }
                    else
                    {
                        //  (±(0.1 + 0.1 * |t|) degC)
                        tolerances[i] = string.Format("± ({0}+{1}*|t|) {2}", segments[i].FixedError, segments[i].Tolerance, range.UnitText);

                        // With a fixed part, e.g. fixed 0.1 and coefficient 0.005, the string is
                        // "± (0.1+0.005*|t|) unit".
                        errors.Add(new TReadingError((double)segments[i].Tolerance, segments[i].FixedError, range.UnitText));
                    }
                }
                else
                {//固定误差
                    // Absolute error, e.g. "± 0.2 unit" for a fixed error of 0.2.
                    tolerances[i] = string.Format("± {0} {1}", segments[i].FixedError, range.UnitText);

                    errors.Add(new TAbsoluteError(segments[i].FixedError, range.UnitText));
                }
            }

            // The strings and points are written back together so the draw handler and the saved
            // instrument see matching arrays.
            this.tolerance.SegmentErrorStrs = tolerances;
            this.tolerance.SegmentPoints = points;
        }

        /// <summary>
        /// Parses the tolerance strings into error objects and turns each segment into a
        /// ToleranceSegmentInfo expressed in range.Unit. The unit and the reading/absolute kind
        /// come from the first parsed error and are applied to every segment.
        /// </summary>
        private void AnalyzeErrorDataInfo()
        {
            this.segments.Clear();

            this.errors = TErrorHelper.ConvertErrorStrToBaseError(this.tolerance.SegmentErrorStrs);

            Unit unit = Units.GetUnitByName(errors[0].UnitText);

            isReadingError = errors[0] is TReadingError;

            for (int i = 0; i < this.tolerance.SegmentErrorStrs.Length; i++)
            {
                ToleranceSegmentInfo info;

                // For reading errors the fixed part is FixValue; for absolute errors the whole
                // tolerance value is the fixed error.
                double fixedError = isReadingError ? (errors[i] as TReadingError).FixValue : errors[i].Tolerance.ToDouble();
                // Converted with ConvertSpan rather than Unit.Convert, because it is an error
                // width, not a point on the scale.
                fixedError = ConvertSpan(fixedError, unit, range.Unit);
                // The coefficient of |t| is copied without unit conversion; absolute errors get 0.
                double tolerance = (double)(isReadingError ? errors[i].Tolerance : (TValue)0d);

                // Segment i spans points i and i+1, each converted from the parsed unit into the
                // range's unit.
                info = new ToleranceSegmentInfo(Unit.Convert(this.tolerance.SegmentPoints[i], unit, range.Unit), Unit.Convert(this.tolerance.SegmentPoints[i+1], unit, range.Unit), fixedError, tolerance);

                this.segments.Add(info);
            }
        }

        #endregion

        /// <summary>
        /// Sets the first contact within the range, then moves its lower/upper values to the range
        /// ends if they no longer lie below/above it.
        /// </summary>
        private void liFirstContact_Tapped(object sender, EventArgs e)
        {
            NumericBox numeric = new NumericBox();
            numeric.LowLimit = (double)this.range.Lrv;
            numeric.HighLimit = (double)this.range.Urv;
            // Rounded to three places and passed through float before being shown in the dialog.
            numeric.Value = (double)(float)Math.Round(this.firstContact, 3);
            numeric.Decimals = this.range.Decimals;
            numeric.TextSelected = true;
            numeric.Title = this.liFirstContact.HeadText;
            numeric.Message = string.Format("({0}~{1}){2}",
                TextConverter.Format(numeric.LowLimit, this.range.Decimals, false), TextConverter.Format(numeric.HighLimit, this.range.Decimals, false), this.range.UnitText);

            if (numeric.ShowDialog() == DialogResult.OK)
            {
                this.firstContact = numeric.Value;

                // For example, with range 0~200, lower 40 and upper 60, a new contact of 70 keeps
                // lower 40 but resets upper to 200.
                if (this.firstContact <= this.firstContactLower || this.firstContactLower < (double)this.range.Lrv)
                    this.firstContactLower = (double)this.range.Lrv;

                if (this.firstContact >= this.firstContactUpper || this.firstContactUpper > (double)this.range.Urv)
                    this.firstContactUpper = (double)this.range.Urv;

                this.ReLayout(false);
            }

            numeric.Dispose();
        }

        /// <summary>
        /// The lower value may lie anywhere from the range's lower end up to the first contact.
        /// </summary>
        private void liFirstContactLower_Tapped(object sender, EventArgs e)
        {
            NumericBox numeric = new NumericBox();
            numeric.LowLimit = (double)this.range.Lrv;
            numeric.HighLimit = this.firstContact;
            numeric.Title = this.liFirstContactLower.HeadText;
            numeric.Value = (double)(float)Math.Round(this.firstContactLower, 3);
            numeric.Decimals = this.range.Decimals;
            numeric.TextSelected = true;
            numeric.Message = string.Format("({0}~{1}){2}",
                 TextConverter.Format(numeric.LowLimit, this.range.Decimals, false), TextConverter.Format(numeric.HighLimit, this.range.Decimals, false), this.range.UnitText);

            if (numeric.ShowDialog() == DialogResult.OK)
            {
                this.firstContactLower = numeric.Value;
                this.liFirstContactLower.TailText = TextConverter.Format(this.firstContactLower, this.range.Decimals, false);
                this.ReLayout(false);
            }

            numeric.Dispose();
        }

        /// <summary>
        /// The upper value may lie anywhere from the first contact up to the range's upper end.
        /// </summary>
        private void liFirstContactUpper_Tapped(object sender, EventArgs e)
        {
            NumericBox numeric = new NumericBox();
            numeric.LowLimit = this.firstContact;
            numeric.HighLimit = (double)this.range.Urv;
            numeric.Title = this.liFirstContactUpper.HeadText;
            numeric.Value = (double)(float)Math.Round(this.firstContactUpper, 3);
            numeric.Decimals = this.range.Decimals;
            numeric.TextSelected = true;
            numeric.Message = string.Format("({0}~{1}){2}",
                 TextConverter.Format(numeric.LowLimit, this.range.Decimals, false), TextConverter.Format(numeric.HighLimit, this.range.Decimals, false), this.range.UnitText);

            if (numeric.ShowDialog() == DialogResult.OK)
            {
                this.firstContactUpper = numeric.Value;
                this.liFirstContactUpper.TailText = TextConverter.Format(this.firstContactUpper, this.range.Decimals, false);
                this.ReLayout(false);
            }

            numeric.Dispose();
        }

        /// <summary>
        /// Same rules as the first contact, applied to the second contact's setpoint and its lower
        /// and upper values.
        /// </summary>
        private void liSecondContact_Tapped(object sender, EventArgs e)
        {
            NumericBox numeric = new NumericBox();
            numeric.LowLimit = (double)this.range.Lrv;
            numeric.HighLimit = (double)this.range.Urv;
            numeric.Title = this.liSecondContact.HeadText;
            numeric.Value = (double)(float)Math.Round(this.secondContact, 3);
            numeric.Decimals = this.range.Decimals;
            numeric.TextSelected = true;
            numeric.Message = string.Format("({0}~{1}){2}",
                 TextConverter.Format(numeric.LowLimit, this.range.Decimals, false), TextConverter.Format(numeric.HighLimit, this.range.Decimals, false), this.range.UnitText);

            if (numeric.ShowDialog() == DialogResult.OK)
            {
                this.secondContact = numeric.Value;

                // For example, with range 0~200 and lower 80, a new contact of 80 is not above it,
                // so lower resets to 0.
                if (this.secondContact <= this.secondContactLower || this.secondContactLower < (double)this.range.Lrv)
                    this.secondContactLower = (double)this.range.Lrv;

                if (this.secondContact >= this.secondContactUpper || this.secondContactUpper > (double)this.range.Urv)
                    this.secondContactUpper = (double)this.range.Urv;

                this.ReLayout(false);
            }

            numeric.Dispose();
        }

        /// <summary>
        /// Limited to the span from the range's lower end to the second contact.
        /// </summary>
        private void liSecondContactLower_Tapped(object sender, EventArgs e)
        {
            NumericBox numeric = new NumericBox();
            numeric.LowLimit = (double)this.range.Lrv;
            numeric.HighLimit = this.secondContact;
            numeric.Title = this.liSecondContactLower.HeadText;
            numeric.Value = (double)(float)Math.Round(this.secondContactLower, 3);
            numeric.Decimals = this.range.Decimals;
            numeric.TextSelected = true;
            numeric.Message = string.Format("({0}~{1}){2}",
                 TextConverter.Format(numeric.LowLimit, this.range.Decimals, false), TextConverter.Format(numeric.HighLimit, this.range.Decimals, false), this.range.UnitText);

            if (numeric.ShowDialog() == DialogResult.OK)
            {
                this.secondContactLower = numeric.Value;
                this.liSecondContactLower.TailText = TextConverter.Format(this.secondContactLower, this.range.Decimals, false);
                this.ReLayout(false);
            }

            numeric.Dispose();
        }

        /// <summary>
        /// Limited to the span from the second contact to the range's upper end.
        /// </summary>
        private void liSecondContactUpper_Tapped(object sender, EventArgs e)
        {
            NumericBox numeric = new NumericBox();
            numeric.LowLimit = this.secondContact;
            numeric.HighLimit = (double)this.range.Urv;
            numeric.Title = this.liSecondContactUpper.HeadText;
            numeric.Value = (double)(float)Math.Round(this.secondContactUpper, 3);
            numeric.Decimals = this.range.Decimals;
            numeric.TextSelected = true;
            numeric.Message = string.Format("({0}~{1}){2}",
                 TextConverter.Format(numeric.LowLimit, this.range.Decimals, false), TextConverter.Format(numeric.HighLimit, this.range.Decimals, false), this.range.UnitText);

            if (numeric.ShowDialog() == DialogResult.OK)
            {
                this.secondContactUpper = numeric.Value;
                this.liSecondContactUpper.TailText = TextConverter.Format(this.secondContactUpper, this.range.Decimals, false);
                this.ReLayout(false);
            }

            numeric.Dispose();
        }
	}
}
