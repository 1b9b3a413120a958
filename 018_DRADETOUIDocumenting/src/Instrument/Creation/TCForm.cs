/*
 * Edits a thermocouple instrument record in one of several creation modes: new, copy, edit or task
 * edit. The constructor loads saved defaults from a JSON profile file. It then fills the working
 * fields (range, resolution, tolerance, TC type, CJC settings) from the passed instrument or from
 * those defaults, and shows them in list items. Tap handlers open sub-dialogs that change single
 * fields. Tolerance lives in two shapes that must stay in step: the editable `segments` list and
 * the string arrays inside `tolerance`. AnalyzeErrorDataInfo converts the strings into segments,
 * and UpdateTolerance converts segments back into strings. The bottom button checks the tolerance
 * coverage, builds a TCInstrument, and either updates the referenced instrument or adds a new one;
 * for a new (non-copy) record it also saves the values as the next defaults.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Resources;
using DRADETO.UI.Documenting.Common;
using DRADETO.Windows.Forms;

using DRADETO.UI.Documenting.Instrument.Profile;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Tools;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Types;
using SelreFen.Application.Core;
using SelreFen.Conversion;

using Newtonsoft.Json;
using System.IO;
using System.Reflection;

namespace DRADETO.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// Relies on inherited members not declared here: pnlInfo, the name/SN/location/notes/owner
    /// items, toolBar, TaskName, CreationMode, RefInstrument, EditRange, GetInputRange and
    /// ConvertSpan.
    /// </summary>
    public class TCForm : InstrumentInfoForm
    {
        #region Parameter Declarations
        #region Components parameter declarations
        private System.ComponentModel.IContainer components = null;
        private ucListItem liCJCType;
        private ucListItem liTolerance;
        private ucListItem liRange;
        private ucListItem liTCType;
        private ucLabel lblTolerance;
        private ucListItem liResolution;
        #endregion

        #region Class parameter declarations

        #region Data parameter declarations
        /// <summary>
        /// Working copy of the user's default TC settings, replaced by the JSON file contents when
        /// that file exists. The setter ignores null, so a failed or mistyped deserialization keeps
        /// the freshly built default.
        /// </summary>
        private TCProfile _Profile = new TCProfile();
        public TCProfile Profile {
            get { return _Profile; } private set { if(value != null) _Profile = value; }
        }
        #endregion

        #region Information parameter declarations
        /// <summary>
        /// Working range in the unit the user chose; it is rebuilt with the current resolution
        /// after every change, so its Decimals govern every number the form prints.
        /// </summary>
        private TRange range;
        private TErrorDataInfo tolerance;
        private TCType tcType;
        private DRADETO.Module.Electric.CJCType cjcType;
        /// <summary>
        /// Fixed cold-junction value in the range unit; it is only shown while cjcType is Fixed but
        /// is kept across other selections.
        /// </summary>
        private double cjcFixed;
        private double resolution;
        #endregion

        #region UI Elements parameter declarations
        /// <summary>
        /// Editable form of the tolerance in the range unit: AnalyzeErrorDataInfo rebuilds it, the
        /// tolerance editor replaces it, and UpdateTolerance turns it back into strings.
        /// </summary>
        private List<ToleranceSegmentInfo> segments = new List<ToleranceSegmentInfo>();
        /// <summary>
        /// Stays null until AnalyzeErrorDataInfo first runs, so UpdateTolerance (which clears it)
        /// must never be called before that.
        /// </summary>
        private List<TBaseError> errors;
        #endregion

        #region Other parameter declarations
        /// <summary>
        /// Taken from the first parsed error and applied to every segment; it decides whether a
        /// proportional |t| term is formatted.
        /// </summary>
        private bool isReadingError;
        #endregion

        #endregion
        #endregion

        #region Class private members
        
        #region Form internal methods
        /// <summary>
        /// Disposes the designer container when one exists, then lets the base form release its own
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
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
            this.liCJCType = new DRADETO.Windows.Forms.ucListItem();
            this.liTolerance = new DRADETO.Windows.Forms.ucListItem();
            this.liRange = new DRADETO.Windows.Forms.ucListItem();
            this.liTCType = new DRADETO.Windows.Forms.ucListItem();
            this.lblTolerance = new DRADETO.Windows.Forms.ucLabel();
            this.liResolution = new DRADETO.Windows.Forms.ucListItem();
            this.pnlInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlInfo
            // 
            this.pnlInfo.Controls.Add(this.liResolution);
            this.pnlInfo.Controls.Add(this.liCJCType);
            this.pnlInfo.Controls.Add(this.liTCType);
            this.pnlInfo.Controls.Add(this.liTolerance);
            this.pnlInfo.Controls.Add(this.liRange);
            this.pnlInfo.Controls.Add(this.lblTolerance);
            this.pnlInfo.Controls.SetChildIndex(this.lblTolerance, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liRange, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liTolerance, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liTCType, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liCJCType, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liName, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liSN, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liLocation, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liNotes, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liOwner, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liResolution, 0);
            // 
            // liCJCType
            // 
            this.liCJCType.HeadText = "CJC Type";
            this.liCJCType.LocalizableHeadTextKeyword = "DRADETO_Task_CJCType";
            this.liCJCType.Location = new System.Drawing.Point(5, 565);
            this.liCJCType.Name = "liCJCType";
            this.liCJCType.Size = new System.Drawing.Size(530, 55);
            this.liCJCType.TabIndex = 14;
            this.liCJCType.Tapped += new System.EventHandler(this.liCJCType_Tapped);
            // 
            // liTolerance
            // 
            this.liTolerance.LocalizableHeadTextKeyword = "";
            this.liTolerance.Location = new System.Drawing.Point(5, 425);
            this.liTolerance.Name = "liTolerance";
            this.liTolerance.Size = new System.Drawing.Size(530, 85);
            this.liTolerance.TabIndex = 12;
            this.liTolerance.Tapped += new System.EventHandler(this.liTolerance_Tapped);
            // 
            // liRange
            // 
            this.liRange.HeadText = "Range";
            this.liRange.LocalizableHeadTextKeyword = "DRADETO_Task_Range";
            this.liRange.Location = new System.Drawing.Point(5, 275);
            this.liRange.Name = "liRange";
            this.liRange.Size = new System.Drawing.Size(530, 55);
            this.liRange.TabIndex = 11;
            this.liRange.Tapped += new System.EventHandler(this.liRange_Tapped);
            // 
            // liTCType
            // 
            this.liTCType.HeadText = "TC Type";
            this.liTCType.LocalizableHeadTextKeyword = "DRADETO_Task_TCType";
            this.liTCType.Location = new System.Drawing.Point(5, 330);
            this.liTCType.Name = "liTCType";
            this.liTCType.Size = new System.Drawing.Size(530, 55);
            this.liTCType.TabIndex = 13;
            this.liTCType.Tapped += new System.EventHandler(this.liTCType_Tapped);
            // 
            // lblTolerance
            // 
            this.lblTolerance.Alignment = DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.lblTolerance.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
            this.lblTolerance.LocalizableTextKeyword = "DRADETO_Task_Tolerance";
            this.lblTolerance.Location = new System.Drawing.Point(5, 385);
            this.lblTolerance.Name = "lblTolerance";
            this.lblTolerance.Size = new System.Drawing.Size(300, 40);
            this.lblTolerance.TabIndex = 15;
            this.lblTolerance.Text = "Tolerance";
            this.lblTolerance.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // liResolution
            // 
            this.liResolution.HeadText = "Resolution";
            this.liResolution.LocalizableHeadTextKeyword = "DRADETO_Resolution";
            this.liResolution.Location = new System.Drawing.Point(5, 510);
            this.liResolution.Name = "liResolution";
            this.liResolution.Size = new System.Drawing.Size(530, 55);
            this.liResolution.TabIndex = 18;
            this.liResolution.Tapped += new System.EventHandler(this.liResolution_Tapped);
            // 
            // TCForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Name = "TCForm";
            this.Text = "RTDForn";
            this.pnlInfo.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
        #region Class public members
        /// <summary>
        /// 熱電偶儀器資訊編輯作業
        /// </summary>
        /// <param name="title">視窗標題</param>
        /// <param name="device">儀器資料</param>
        /// <param name="mode">創建模式</param>
        /// <param name="oldName">原名稱</param>
        public TCForm(string title, TInstrument device, CreationMode mode, string oldName) :
            base(title, device, mode)
        {
            #region Screen control controls
            //建立此介面之控制元件
            InitializeComponent();

            //讀取使用者自訂之預設值
            if (File.Exists(TCProfile.FILEPATH))
            {
                // Newtonsoft reads the whole file; the `as` cast yields null on a type mismatch,
                // and the Profile setter then leaves the default in place.
                using (StreamReader reader = new StreamReader(TCProfile.FILEPATH))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    this.Profile =
                        serializer.Deserialize(reader, typeof(TCProfile)) as TCProfile;
                }
            }

            //如果為編輯模式則需要顯示原訊息，否則給定預設值
            if (CreationMode == CreationMode.Edit || CreationMode == CreationMode.TaskEdit)
            {
                // Edit modes keep the existing name and make the name and serial-number items
                // selectable; a null device gives an empty name.
                TaskName = (device != null) ? device.Name : string.Empty;
                liName.ItemStyle = ListItemStyle.Selectable;
                liSN.ItemStyle = ListItemStyle.Selectable;
            }
            else if (CreationMode == CreationMode.Copy)
                TaskName = TaskHelper.GetCopyTaskName(oldName);
            else TaskName = TaskHelper.GenerateNameIncreasedByNumber(Profile.Name);
            
            //暫停螢幕控制
            SuspendLayout();

            //根據使用模式，顯示訊息
            toolBar.BottomButton.DialogResult = DialogResult.None;
            // The button's DialogResult was cleared just above, so tapping it does not close the
            // form; BottomButton_Click sets DialogResult.OK itself only after validating and
            // saving.
            toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Click);
            liName.TailText = TaskName;
            // The `is` test is false for null too, so any device that is not a TCInstrument falls
            // through to the profile defaults.
            if (device != null && device is TCInstrument)
            {
                TCInstrument instrument = device as TCInstrument;
                this.range = instrument.InputInfo;
                this.resolution = instrument.Resolution;
                this.tolerance = instrument.ErrorInfo.ErrorDataInfo;
                this.tcType = instrument.TCType;
                this.cjcType = instrument.CJCType;
                this.cjcFixed = instrument.FixedCJC;

                liSN.TailText = instrument.SN;
                liLocation.TailText = instrument.Location;
                liNotes.TailText = instrument.Note;
                liOwner.TailText = instrument.Owner;
            }
            else
            {
                // Defaults start in Celsius. When the profile holds no stored error id, a by-point
                // tolerance is built from the saved strings; otherwise the stored error definition
                // is loaded by that id.
                this.range = GetInputRange(Profile, SelreFen.Application.Core.TemperatureUnit.C);
                this.resolution = Profile.Resolution;
                if(Profile.ErrorID == Guid.Empty) this.tolerance = new TErrorDataInfo(
                        InstrumentCategory.TC, ErrorSegmentMethod.ByPoint,
                        ErrorMode.Absolute, Profile.SegmentPoints, Profile.ToleranceStrs,
                        Profile.DisplayToleranceStrs, ErrorType.Reading, null);
                else this.tolerance = (TErrorDataInfo)
                    DRADETO.Documenting.DataAccess.TableErrors.Load(Profile.ErrorID);

                this.tcType = Profile.TCType;
                this.cjcType = Profile.CJCType;
                this.cjcFixed = Profile.FixedCJC;
            }

            //依解析度重建輸入範圍
            this.range = new TRange(IOType.Temperature, resolution, range.Lrv, range.Urv, range.Unit);

            //顯示訊息至列表
            liRange.TailAdditionalText = this.range.UnitText;
            // Range and resolution text use the Decimals of the range just rebuilt from
            // `resolution`, so a resolution of 0.1 prints the limits with one decimal.
            liRange.TailText = this.range.ToLowerUpperString();
            liResolution.TailText = this.resolution.Format(this.range.Decimals);

            //統整容忍度字串。
            AnalyzeErrorDataInfo();
            // The tolerance item is owner-drawn because it shows one line per segment rather than
            // a single tail text.
            liTolerance.OnDrawItem += new ucListItem.OnDrawItemHandler(liTolerance_OnDrawItem);
            
            liTCType.TailText = tcType.ToString();
            // The CJC label is the localized enum description; only the Fixed type also shows its
            // value with the range unit.
            liCJCType.TailText = StringsManager.GetString(cjcType.GetEnumDescription());
            if (cjcType == DRADETO.Module.Electric.CJCType.Fixed)
                liCJCType.TailAdditionalText = string.Format("{0}{1}", cjcFixed.Format(range.Decimals), range.UnitText);
            else liCJCType.TailAdditionalText = "";

            //啟動螢幕控制
            ResumeLayout(false);
            #endregion
        }
        #endregion
        #region Events private
        //存檔動作
        private void BottomButton_Click(object sender, EventArgs e)
        {
            //檢查是否有輸入名稱，如無則不進行動作
            if (IsNameEmpty()) return;

            //檢查容忍度範圍是否有符合規定
            double LimitHigh = this.segments[0].Low, LimitLow = this.segments[this.segments.Count - 1].High;
            // LimitHigh holds the first segment's low edge and LimitLow the last segment's high
            // edge. The check needs these to cover the range: first low ≤ Lrv and last high ≥ Urv.
            // Example: for a range of 0..1000, segments -50..400 and 400..1200 pass, while a first
            // segment starting at 10 is rejected. It reads the first and last entries, so segments
            // must not be empty here.
            if (LimitHigh > range.Lrv || LimitLow < range.Urv)
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_ErrorRangeNotGood"),
                    StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK,
                    MessageBoxIcon.Question, 5000);
                // Returning without setting DialogResult keeps the form open so the range or
                // tolerance can be corrected.
                return;
            }
            #region process
            //建置試用設備並寫入參數
            TCInstrument instrument = new TCInstrument(InstrumentCategory.TC,
                this.TaskName, liSN.TailText, liLocation.TailText, liOwner.TailText,
                liNotes.TailText, CreationFlag.None, range, Profile.Accuracy, tolerance,
                DateTime.Now, DateTime.Now, tcType, cjcType, cjcFixed, resolution);

            //判斷模式做存檔處理
            if (CreationMode == CreationMode.Edit ||
                CreationMode == CreationMode.TaskEdit)
            {
                // In edit modes the new TCInstrument only carries values into RefInstrument; the
                // referenced object is what gets persisted.
                if (RefInstrument != null) RefInstrument.Edit(instrument);
                DRADETO.Documenting.InstrumentManager.Update(RefInstrument);
            }
            else //創建模式
            {
                // Copy mode skips saving defaults, so copying a record never changes what the next
                // new TC form starts with.
                if (CreationMode != CreationMode.Copy)
                {
                    //如果不是在複製模式，則儲存自訂預設值
                    Profile.Name = TaskName;
                    // Every shown value is written back into the profile, so the next new form
                    // reopens with these settings.
                    Profile.InputLRV = range.Lrv;
                    Profile.InputURV = range.Urv;
                    Profile.InputDigits = range.Digits;
                    Profile.InputUnitId = range.Unit.Id;
                    Profile.SegmentPoints = tolerance.SegmentPoints;
                    Profile.ToleranceStrs = tolerance.SegmentErrorStrs;
                    Profile.DisplayToleranceStrs = tolerance.DisplaysegmentErrorStrs;
                    Profile.TCType = tcType;
                    Profile.CJCType = cjcType;
                    Profile.FixedCJC = cjcFixed;
                    Profile.Resolution = resolution;
                    // `false` overwrites the defaults file instead of appending to it.
                    using (StreamWriter writer = new StreamWriter(TCProfile.FILEPATH, false))
                    {
                        JsonSerializer serializer = new JsonSerializer();
                        serializer.Serialize(writer, Profile);
                    }
                }
                // Both the new and copy modes add the built instrument as a separate record.
                DRADETO.Documenting.InstrumentManager.Add(instrument);
            }

            //關閉視窗
            DialogResult = DialogResult.OK;
            #endregion
        }
        //編輯範圍
        private void liRange_Tapped(object sender, EventArgs e)
        {
            // The old unit is kept to detect a unit change and to convert the values that depend
            // on it.
            Unit oldUnit = range.Unit;
            range = EditRange(range, liRange.HeadText);
            // Rebuilt with the form's resolution, as in the constructor, so the decimals follow
            // the resolution and not the range editor.
            range = new TRange(IOType.Temperature, resolution, range.Lrv, range.Urv, range.Unit);
            //變更列表訊息
            liRange.TailText = range.ToLowerUpperString();
            liRange.TailAdditionalText = range.UnitText;
             
            // Only a unit change needs conversion; for example, a fixed CJC of 25 in °C becomes 77
            // in °F before it is redisplayed.
            if (range.Unit.Id != oldUnit.Id)
            {
                if (cjcType == DRADETO.Module.Electric.CJCType.Fixed)
                {
                    cjcFixed = Unit.Convert(cjcFixed, oldUnit, range.Unit);
                    liCJCType.TailAdditionalText = string.Format("{0}{1}", cjcFixed.Format(range.Decimals), range.UnitText);
                }

                // The order matters: AnalyzeErrorDataInfo converts segment points and fixed errors
                // from the tolerance's stored unit into the new range unit. UpdateTolerance then
                // rewrites the strings with the new unit text, so segments and strings agree
                // again.
                AnalyzeErrorDataInfo();
                //改變容忍度參數
                UpdateTolerance();
            }
        }
        //編輯容忍度
        private void liTolerance_Tapped(object sender, EventArgs e)
        {
            // The editor receives the current segments and the reading/absolute flag; its result
            // code tells whether custom segments were entered (OK) or a stored definition was
            // picked (Yes).
            ToleranceEditForm editForm = new ToleranceEditForm(segments,
                InstrumentCategory.TC, tcType.ToString(), range.UnitText, isReadingError);
            DialogResult dialogResult = editForm.ShowDialog();
            if (dialogResult == DialogResult.OK)
            {
                // 因改為自訂容忍度，故不必判斷是否與預設相同
                Profile.ErrorID = Guid.Empty;
                
                //改變segments
                segments.Clear();
                // Custom segments replace the old ones, and the fresh Id marks the tolerance as
                // distinct from any stored definition it was loaded from.
                segments.AddRange(editForm.Segments);

                tolerance.Id = Guid.NewGuid();
                
                //統整容忍度字串。
                UpdateTolerance();
                // Refresh repaints the item through liTolerance_OnDrawItem, which reads the
                // strings UpdateTolerance just wrote.
                this.liTolerance.Refresh();
            }
            else if (dialogResult == DialogResult.Yes)
            {
                // The picked definition's id goes into the profile, so saved defaults reference
                // it. Its strings are parsed into range-unit segments and then reformatted.
                Profile.ErrorID = editForm.SelectError.Id;
                tolerance = editForm.SelectError;
                AnalyzeErrorDataInfo();
                //統整容忍度字串。
                UpdateTolerance();
                this.liTolerance.Refresh();
            }
            // The editor is disposed whatever the result, including cancel.
            editForm.Dispose();
        }
        //更改MVolt訊號轉換方式
        private void liTCType_Tapped(object sender, EventArgs e)
        {
            List<string> from = new List<string>();
            Type enumType = typeof(TCType);
            // Only fields whose type is the enum itself are listed, which filters out the enum's
            // underlying value field.
            FieldInfo[] fs = enumType.GetFields();
            foreach (var f in fs)
                if (f.FieldType.Equals(enumType)) from.Add(f.Name);

            using (RadioListForm listForm = new RadioListForm(liTCType.HeadText, from.ToArray()))
            {
                if (listForm.ShowDialog() == DialogResult.OK)
                {
                    // The selected index is cast straight to the enum, so list position must match
                    // each member's numeric value.
                    tcType = (TCType)listForm.SelectedIndex;
                    liTCType.TailText = tcType.ToString();
                }
            }
        }
        //变更补偿模式
        private void liCJCType_Tapped(object sender, EventArgs e)
        {
            List<string> from = new List<string>();
            Type enumType = typeof(DRADETO.Module.Electric.CJCType);
            FieldInfo[] fs = enumType.GetFields();
            foreach (var f in fs)
                if (f.FieldType.Equals(enumType))
                {
                    // Labels are the localized EnumDescription texts; the chosen index is then
                    // cast to CJCType in the same way as for the TC type.
                    MemberInfo[] memInfos = enumType.GetMember(f.Name);
                    if (memInfos != null && memInfos.Length > 0)
                    {
                        object[] objs = memInfos[0].GetCustomAttributes(typeof(EnumDescription), false);
                        if (objs != null && objs.Length > 0)
                            from.Add(StringsManager.GetString(((EnumDescription)objs[0]).Text));
                    }
                    else from.Add(f.Name);
                }

            using (RadioListForm listForm = new RadioListForm(StringsManager.GetString("DRADETO_Sensor_TCCJCType"), from.ToArray()))
            {
                if (listForm.ShowDialog() == DialogResult.OK)
                {
                    DRADETO.Module.Electric.CJCType t = (DRADETO.Module.Electric.CJCType)listForm.SelectedIndex;
                    // Fixed needs a value first. Its limits are -10..50 °C converted to the range
                    // unit (14..122 in °F). Cancelling the number box leaves the previous CJC type
                    // unchanged.
                    if (t == DRADETO.Module.Electric.CJCType.Fixed)
                    {
                        NumericBox box = new NumericBox();
                        box.Value = cjcFixed;
                        box.Decimals = range.Decimals;
                        box.TextSelected = true;
                        box.LowLimit = Unit.Convert(-10, TemperatureUnit.C, range.Unit);
                        box.HighLimit = Unit.Convert(50, TemperatureUnit.C, range.Unit);
                        box.Title = string.Format("({0} ~ {1}) {2}", box.LowLimit.Format(range.Decimals),
                            box.HighLimit.Format(range.Decimals), range.UnitText);
                        if (box.ShowDialog() == DialogResult.OK)
                        {
                            cjcType = t;
                            cjcFixed = box.Value;
                            liCJCType.TailText = StringsManager.GetString(cjcType.GetEnumDescription());
                            liCJCType.TailAdditionalText = string.Format("{0}{1}", cjcFixed.Format(range.Decimals), range.UnitText);
                        }
                        // The number box is disposed after either result.
                        box.Dispose();
                    }
                    else
                    {
                        // Non-fixed types clear the value text but keep cjcFixed, so switching
                        // back to Fixed offers the old value.
                        cjcType = t;
                        liCJCType.TailAdditionalText = "";
                        liCJCType.TailText = StringsManager.GetString(cjcType.GetEnumDescription());
                    }
                }
            }
        }
        //ListItem描繪點狀容忍度
        private void liTolerance_OnDrawItem(ucListItem listItem, Graphics g)
        {
            // The item height is split evenly among segments with integer division; for example,
            // 85 px with 3 segments gives 28 px rows. Row i reads points i and i+1, so
            // SegmentPoints needs one more entry than SegmentErrorStrs.
            int pCount = tolerance.SegmentErrorStrs.Length;
            SolidBrush sb = new SolidBrush(listItem.ForeColor);
            Rectangle drawBound = listItem.ClientRectangle;
            int itemHeight = drawBound.Height / pCount;
            for(int i = 0; i < pCount; i++)
            {
                // The display string is used when one exists for this index; otherwise the full
                // tolerance string is shown.
                string text = string.Format("({0}~{1}){2}:   {3}", tolerance.SegmentPoints[i],
                    tolerance.SegmentPoints[i + 1], range.UnitText,
                    (tolerance.DisplaysegmentErrorStrs.Length > i) ? tolerance.DisplaysegmentErrorStrs[i] :
                    tolerance.SegmentErrorStrs[i]);
                g.DrawString(text, listItem.Font, sb, new Rectangle(drawBound.Left + 5, drawBound.Top + itemHeight * i,
                    (listItem.TailImage != null) ? (drawBound.Width - listItem.TailImage.Width) : drawBound.Width,
                    itemHeight), ucGenericPageList<TInstrument, TInstrument>.MiddleCenterFormat);
            }
            // The tail image is drawn against the right edge and centered vertically, in the width
            // the text rows left free.
            if (listItem.TailImage != null)
            {
                Rectangle imageBound = new Rectangle(listItem.Width - 1 - listItem.TailImage.Width,
                        (listItem.Height - listItem.TailImage.Height) / 2, listItem.TailImage.Width, listItem.TailImage.Height);
                GraphicsHelper.DrawImageWithDefaultColorKey(g, listItem.TailImage, imageBound,
                    new Rectangle(0, 0, listItem.TailImage.Width, listItem.TailImage.Height));
            }
        }
        #endregion

        #region Tools private
        //統整容忍度segments為資料，可重複使用之函數
        private void UpdateTolerance()
        {
            // There is one more split point than segments: the first segment's Low, then each
            // segment's High. For example, segments 0..400 and 400..1200 give {0, 400, 1200}.
            // Later Lows are dropped, so each segment is taken to start where the previous one
            // ends.
            double[] splitPoints = new double[segments.Count + 1];
            string[] tols = new string[segments.Count];
            string[] displayTols = new string[segments.Count];
            errors.Clear();
            for (int i = 0; i < segments.Count; i++)
            {
                if (i == 0) splitPoints[i] = segments[i].Low;
                splitPoints[i + 1] = segments[i].High;
                // For a reading error, fixed 1.5 and factor 0.004 in °C give "± (1.5+0.004*|t|)
                // °C". With a zero factor, the display text shortens to "± (1.5) °C" while the
                // stored text keeps the zero term. With a zero fixed part, both texts show only
                // the factor.
                if (isReadingError)
                {
                    if (segments[i].FixedError == 0)
                    {
                        tols[i] = string.Format("± ({0}*|t|) {1}", segments[i].Tolerance, range.UnitText);
                        displayTols[i] = string.Format("± ({0}*|t|) {1}", segments[i].Tolerance, range.UnitText);
                    }
                    else 
                    {
                        tols[i] = string.Format("± ({0}+{1}*|t|) {2}", segments[i].FixedError,
                            segments[i].Tolerance, range.UnitText);
                        if (segments[i].Tolerance == 0)
                            displayTols[i] = string.Format("± ({0}) {1}", segments[i].FixedError,
                                range.UnitText);
                        else displayTols[i] = string.Format("± ({0}+{1}*|t|) {2}", segments[i].FixedError,
                                segments[i].Tolerance, range.UnitText);
                    }

                    // The parsed error list is rebuilt alongside the strings so both describe the
                    // same segments.
                    errors.Add(new TReadingError((TValue)segments[i].Tolerance,
                        segments[i].FixedError, range.UnitText));
                }
                else
                {
                    // Absolute errors use only FixedError; the segment's Tolerance factor is
                    // ignored.
                    tols[i] = string.Format("± {0} {1}", segments[i].FixedError, range.UnitText);
                    displayTols[i] = string.Format("± {0} {1}", segments[i].FixedError, range.UnitText);
                    errors.Add(new TAbsoluteError((TValue)segments[i].FixedError, range.UnitText));

                }
            }
            // The strings are written into the shared tolerance object that the owner-drawn item
            // and the save step both read.
            tolerance.SegmentErrorStrs = tols;
            tolerance.DisplaysegmentErrorStrs = displayTols;
            tolerance.SegmentPoints = splitPoints;
        }

        private void AnalyzeErrorDataInfo()
        {
            // Only the first parsed error decides the kind and unit for all segments, so mixed
            // kinds are treated as the first one.
            errors = TErrorHelper.ConvertErrorStrToBaseError(tolerance.SegmentErrorStrs);
            isReadingError = errors[0] is TReadingError;
            Unit errorUnit = Units.GetUnitByName(errors[0].UnitText);

            //把舊的segment刪掉
            segments.Clear();
            //由errors逆向工程得回segment
            for (int i = 0; i < tolerance.SegmentErrorStrs.Length; i++)
            {
                // The fixed part is FixValue for reading errors and the tolerance value for
                // absolute ones; it is converted with ConvertSpan, while segment edges use
                // Unit.Convert.
                double fixedError = (isReadingError) ?
                    ((TReadingError)errors[i]).FixValue :
                    (errors[i]).Tolerance.ToDouble();
                fixedError = ConvertSpan(fixedError, errorUnit, range.Unit);

                // The proportional factor is copied without conversion and is zero for absolute
                // errors.
                double tol = (isReadingError) ?
                    errors[i].Tolerance.ToDouble() : 0;

                // Segment i spans points i and i+1, converted from the error's unit into the range
                // unit.
                ToleranceSegmentInfo info = new ToleranceSegmentInfo(
                    Unit.Convert(tolerance.SegmentPoints[i],
                        errorUnit, range.Unit),
                    Unit.Convert(tolerance.SegmentPoints[i + 1],
                        errorUnit, range.Unit), fixedError, tol);

                segments.Add(info);
            }
        }

        private void liResolution_Tapped(object sender, EventArgs e)
        {
            string[] items = { "1", "0.1", "0.01" };
            RadioListForm radioForm = new RadioListForm(liResolution.HeadText, items);
            if (radioForm.ShowDialog() == DialogResult.OK)
            {
                // The list position is the power of 0.1, so index 0, 1 and 2 give 1, 0.1 and 0.01.
                resolution = Math.Pow(0.1, radioForm.SelectedIndex);
                // The range is rebuilt so its Decimals follow the new resolution. Every text
                // formatted with those decimals is then refreshed: resolution, range limits and
                // the fixed CJC value.
                range = new TRange(IOType.Temperature, resolution, range.Lrv, range.Urv, range.Unit);

                liResolution.TailText = resolution.Format(range.Decimals);
                liRange.TailText = range.ToLowerUpperString();
                //cjcType
                if (cjcType == DRADETO.Module.Electric.CJCType.Fixed)
                    liCJCType.TailAdditionalText = string.Format("{0}{1}", cjcFixed.Format(range.Decimals),
                        range.UnitText);
                else liCJCType.TailAdditionalText = "";
            }
            // The radio form is disposed after either result.
            radioForm.Dispose();
        }
        #endregion
        #endregion
    }
}
