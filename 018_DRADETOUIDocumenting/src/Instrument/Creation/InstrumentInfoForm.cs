/*
 * A borderless form for entering or editing an instrument's name, serial number, location, notes
 * and owner. Each field is edited by tapping its list item, which opens a keypad dialog seeded
 * with the current text and writes back only when the user confirms. The constructor takes a
 * creation mode, which picks the title keyword and decides whether the delete button is shown. The
 * name is also kept in TaskName, which IsNameEmpty checks before a caller proceeds. Helper methods
 * build input and output ranges from a profile, let the user edit a temperature range and unit in
 * a numeric dialog, and derive a display resolution from a scale interval.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DRADETO.Documenting;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Types;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Documenting.Instrument.Profile;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace DRADETO.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// 创建或编辑记录对象的窗口。
    /// </summary>
    public class InstrumentInfoForm : ucForm
    {
        #region Fields
        /// <summary>
        /// Instrument shown by this form; btnDelete_Tapped deletes the instrument with this
        /// object's Id.
        /// </summary>
        private TInstrument _refInstrument;
        /// <summary>
        /// Starts as New; the public constructor overwrites it before choosing the title.
        /// </summary>
        private CreationMode _creationMode = CreationMode.New;
        /// <summary>
        /// Starts empty, so IsNameEmpty reports an empty name until liName_Click or the setter
        /// supplies one.
        /// </summary>
        private string _taskName = string.Empty;

        /// <summary>
        /// Dispose releases this container only when it is not null.
        /// </summary>
        private IContainer components = null;
        protected ucToolBar toolBar;
        protected ucTitleBar titleBar;
        protected ucPanel pnlInfo;
        protected ucListItem liName;
        protected ucListItem liLocation;
        protected ucListItem liSN;
        protected ucListItem liNotes;
        protected ucLabel lblTitle;
        protected ucListItem liOwner;
        protected ucToolButton btnDelete;
        #endregion

        #region Properties
        /// <summary>
        /// 当前正在编辑的记录对象。
        /// </summary>
        public TInstrument RefInstrument
        {
            get { return _refInstrument; }
            internal set { _refInstrument = value; }
        }

        /// <summary>
        /// 窗口的操作模式。
        /// </summary>
        public CreationMode CreationMode
        {
            get { return _creationMode; }
            set { _creationMode = value; }
        }

        public String TaskName
        {
            get { return _taskName; }
            set { _taskName = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Builds the controls only, so the mode stays New, RefInstrument stays null, and the
        /// designer's title keyword remains.
        /// </summary>
        protected InstrumentInfoForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 创建窗口的实例。
        /// </summary>
        /// <param name="title">窗口的标题。</param>
        /// <param name="instrument">默认的仪表对象。</param>
        /// <param name="mode">窗口的操作模式。</param>
        public InstrumentInfoForm(String title, TInstrument instrument, CreationMode mode)
        {
            InitializeComponent();

            // The mode must be set before the branch below reads CreationMode.
            CreationMode = mode;
            RefInstrument = instrument;

            SuspendLayout();
            lblTitle.Transparent = false;
            lblTitle.BackColor = ThemesManager.Theme.LableTitleBackColor;
            lblTitle.ForeColor = ThemesManager.Theme.LableTitleForeColor;
            lblTitle.Text = title;
            btnDelete.Image = ImagesManager.File_Delete;
            // Hidden by default so that only the Edit branch below shows it.
            btnDelete.Visible = false;

            //设置界面标题
            if (CreationMode == CreationMode.Edit)
            {
                titleBar.LocalizableTitleKeyword = "DRADETO_Task_Edit";
                btnDelete.Visible = true;
            }
            else if (CreationMode == CreationMode.TaskEdit)
                titleBar.LocalizableTitleKeyword = "DRADETO_Task_Edit";
            else if (CreationMode == CreationMode.Copy)
                titleBar.LocalizableTitleKeyword = "DRADETO_Task_Copy";
            else
                titleBar.LocalizableTitleKeyword = "DRADETO_Task_Instrument_New2";

            ResumeLayout(false);
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Unlike the other four fields, IsEmptyable is left at the keypad's default here. On OK
        /// both TaskName and the item text take the typed value, up to 16 characters; on cancel
        /// neither changes.
        /// </summary>
        private void liName_Click(object sender, EventArgs e)
        {
            using (var box = new KeypadBox())
            {
                box.PadText = liName.TailText;
                box.MaxLength = 16;
                box.Title = liName.HeadText;

                if (box.ShowDialog() == DialogResult.OK)
                {
                    TaskName = box.PadText;
                    liName.TailText = box.PadText;
                }
            }
        }

        /// <summary>
        /// The serial number, location, notes and owner handlers follow one pattern: empty input is
        /// allowed, at most 16 characters, and only the item's text is updated on OK.
        /// </summary>
        private void liSN_Click(object sender, EventArgs e)
        {
            using (var box = new KeypadBox())
            {
                box.IsEmptyable = true;
                box.PadText = liSN.TailText;
                box.MaxLength = 16;
                box.Title = liSN.HeadText;
                
                if (box.ShowDialog() == DialogResult.OK)
                {
                    liSN.TailText = box.PadText;
                }
            }
        }

        private void liLocation_Click(object sender, EventArgs e)
        {
            using (var box = new KeypadBox())
            {
                box.IsEmptyable = true;
                box.PadText = liLocation.TailText;
                box.MaxLength = 16;
                box.Title = liLocation.HeadText;
                
                if (box.ShowDialog() == DialogResult.OK)
                {
                    liLocation.TailText = box.PadText;
                }
            }
        }

        private void liNotes_Click(object sender, EventArgs e)
        {
            using (var box = new KeypadBox())
            {
                box.IsEmptyable = true;
                box.PadText = liNotes.TailText;
                box.MaxLength = 16;
                box.Title = liNotes.HeadText;
                
                if (box.ShowDialog() == DialogResult.OK)
                {
                    liNotes.TailText = box.PadText;
                }
            }
        }

        private void liOwner_Click(object sender, EventArgs e)
        {
            using (var box = new KeypadBox())
            {
                box.IsEmptyable = true;
                
                box.PadText = liOwner.TailText;
                box.MaxLength = 16;
                box.Title = liOwner.HeadText;
                
                if (box.ShowDialog() == DialogResult.OK)
                {
                    liOwner.TailText = box.PadText;
                }
            }
        }

        /// <summary>
        /// On OK the instrument is deleted by Id and the form's DialogResult is set to Yes, which
        /// closes a modal form with a result a caller can tell apart from OK. Cancel leaves the
        /// form open.
        /// </summary>
        private void btnDelete_Tapped(object sender, EventArgs e)
        {
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_AskToDeleteSelectedInstruments"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Hand) == DialogResult.OK)
            {
                InstrumentManager.Delete(RefInstrument.Id);
                DialogResult = DialogResult.Yes;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Converts an amount, such as a tolerance, as a span: offset units are not added to it.
        /// The result is rounded to 10 decimals, so the conversion leaves no float noise.
        /// </summary>
        protected static double ConvertSpan(double amount, Unit from, Unit to)
        {
            // Subtracting the converted zero removes the offset. For a 10 °C span converted to °F
            // by the usual formula, 50 minus 32 gives 18.
            return Math.Round(Unit.Convert(amount, from, to) - Unit.Convert(0.0, from, to), 10);
        }

        /// <summary>
        /// 提取输入值区间。
        /// </summary>
        /// <param name="profile">包含数据的仪表资料对象。</param>
        /// <param name="defaultUnit">输入量的默认单位。</param>
        /// <returns></returns>
        public TRange GetInputRange(InstrumentProfile profile, Unit defaultUnit)
        {
            //量程
            Double lrv = profile.InputLRV;
            Double urv = profile.InputURV;

            //小数位数
            Int32 cdigits = profile.InputDigits;
            // One decimal count is used for both ends, so the lower and upper values display the
            // same precision.
            Int32 digits = TRange.GetDecimals(cdigits, lrv, urv);

            //单位
            Unit unit = Units.GetUnitById(profile.InputUnitId);
            // Falls back to the caller's unit when the profile's unit id does not resolve.
            if (unit == null)
                unit = defaultUnit;

            return new TRange(new TValue(lrv, digits), new TValue(urv, digits), unit);
        }

        /// <summary>
        /// 提取输出值的量程。
        /// </summary>
        /// <param name="profile">包含数据的仪表资料对象。</param>
        /// <param name="defaultUnit">输出值的默认单位。</param>
        /// <returns></returns>
        public TRange GetOutputRange(InstrumentProfile profile, Unit defaultUnit)
        {
            //量程
            Double lrv = profile.OutputLRV;
            // Mirrors GetInputRange using the profile's output fields.
            Double urv = profile.OutputURV;

            //小数位数
            Int32 cdigits = profile.OutputDigits;
            Int32 digits = TRange.GetDecimals(cdigits, lrv, urv);

            //单位
            Unit unit = Units.GetUnitById(profile.OutputUnitId);
            if (unit == null)
                unit = defaultUnit;

            return new TRange(new TValue(lrv, digits), new TValue(urv, digits), unit);
        }

        public bool IsNameEmpty()
        {
            // Checks TaskName, not the item's text, and shows a warning before returning true.
            if (String.IsNullOrEmpty(TaskName))
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_NameEmpty"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 用数字输入键盘去编辑<see cref="TRange"/>对象。
        /// </summary>
        /// <param name="range">编辑的量程对象。</param>
        /// <param name="title">窗口的标题。</param>
        /// <returns>量程对象。</returns>
        public TRange EditRange(TRange range, String title)
        {
            // Allowed range limits, expressed in °C and converted below to the range's unit.
            const double zeroC = -273d;
            const double maxC = 10000d;
            // The result is a new TRange built from the input's ends and unit, so when the dialog
            // is cancelled it carries the same values.
            var result = new TRange(range.Lrv, range.Urv, range.Unit);
            using (var box = new NumericRangeBox())
            {
                box.Unit = range.Unit;
                box.UnitVisible = true;
                // Lets the user switch the unit inside the dialog; RangeBox_UnitHandle converts
                // limits and values when that happens.
                box.UnitClickHandle = RangeBox_UnitHandle;
                box.IsLRVLessThanURV = true;

                //量程的取值范围，按输入的单位进行转换。
                box.LowLimit = Unit.Convert(zeroC, TemperatureUnit.C, range.Unit);
                box.HighLimit = Unit.Convert(maxC, TemperatureUnit.C, range.Unit);

                box.Values = new Double[] { (Double)range.Lrv, (Double)range.Urv };
                // Read after Values is assigned so that box.Lower and box.Upper hold the range's
                // ends; the same count is reused for the result.
                Int32 decimals = TRange.GetDecimals(range.Digits, box.Lower, box.Upper);
                box.Decimals = decimals;
                box.Title = title;
                // Shows the allowed limits and the unit name, so the user sees the bounds in the
                // current unit.
                box.Message = String.Format("({0}~{1}) {2}", TextConverter.Format(box.LowLimit, 3), TextConverter.Format(box.HighLimit, 3), box.Unit.Name);

                if (box.ShowDialog() == DialogResult.OK)
                {
                    // The result takes the unit chosen in the dialog, but its ends use the decimal
                    // count computed before the dialog opened.
                    result.Unit = box.Unit;
                    result.Lrv = new TValue(box.Lower, decimals);
                    result.Urv = new TValue(box.Upper, decimals);
                }
            }

            return result;
        }
        
        /// <summary>
        /// Offers °C, °F and K in a radio list whose titles follow the units list order, so
        /// SelectedIndex maps directly to a unit. The unit parameter is the unit being converted
        /// from.
        /// </summary>
        private void RangeBox_UnitHandle(NumericRangeBox rangeBox, DRADETO.Windows.Forms.ucButton btnUnit, Unit unit)
        {
            List<TemperatureUnit> units = new List<TemperatureUnit>(new TemperatureUnit[] { TemperatureUnit.C, TemperatureUnit.F, TemperatureUnit.K });
            String[] titles = new String[units.Count];
            for (int i = 0; i < units.Count; i++)
                titles[i] = units[i].Name;
            RadioListForm temperatureUnitForm = new RadioListForm(StringsManager.GetString("DRADETO_Display_Unit"), titles, false);
            try
            {
                if (temperatureUnitForm.ShowDialog() == DialogResult.OK)
                {
                    rangeBox.Unit = units[temperatureUnitForm.SelectedIndex];
                    btnUnit.Text = rangeBox.Unit.Name;
                    // Limits are converted without rounding; only the current values are rounded
                    // below.
                    rangeBox.LowLimit = Unit.Convert(rangeBox.LowLimit, unit, rangeBox.Unit);
                    rangeBox.HighLimit = Unit.Convert(rangeBox.HighLimit, unit, rangeBox.Unit);

                    //保留2位小数，量程为0.xx进行输入的时候要保证数据正确。
                    rangeBox.Values = new Double[] { 
                        Math.Round(Unit.Convert(rangeBox.Values[0], unit, rangeBox.Unit), 2), 
                        Math.Round(Unit.Convert(rangeBox.Values[1], unit, rangeBox.Unit), 2) 
                    };

                    rangeBox.Message = String.Format("({0}~{1}) {2}", TextConverter.Format(rangeBox.LowLimit, 3), TextConverter.Format(rangeBox.HighLimit, 3), rangeBox.Unit.Name);

                }
            }
            finally
            {
                // The finally block disposes the list form even if ShowDialog throws.
                if (temperatureUnitForm != null)
                    temperatureUnitForm.Dispose();
            }
        }


        /// <summary>
        /// 获得输出值的默认显示精度。
        /// </summary>
        /// <param name="scaleInterval"></param>
        /// <returns></returns>
        public double GetResolution(double scaleInterval)
        {
            // ToString uses the current culture, so where the decimal separator is not a period,
            // no period is found and the result is 0.1.
            String scaleString = scaleInterval.ToString();
            int decimalDigits = 1;
            if (scaleString.IndexOf(".") >= 0)
                decimalDigits = scaleString.Length - scaleString.IndexOf(".");
            // Caps the result at three decimals: 0.25 gives 0.001, and 0.125 would give 0.0001, so
            // 0.001 is returned instead.
            return (Math.Pow(0.1, decimalDigits) < 0.001) ? 0.001 : Math.Pow(0.1, decimalDigits);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer
        /// <summary>
        /// Designer layout on a 640×480 client area. The field panel starts at y 90 with items
        /// stacked every 55 pixels, lblTitle sits at y 55 between the title bar and the panel, and
        /// the tool bar holding btnDelete starts at x 540.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlInfo = new ucPanel();
            this.liOwner = new ucListItem();
            this.liNotes = new ucListItem();
            this.liLocation = new ucListItem();
            this.liSN = new ucListItem();
            this.liName = new ucListItem();
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.lblTitle = new ucLabel();
            this.btnDelete = new ucToolButton();
            this.pnlInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlInfo
            // 
            this.pnlInfo.AutoScroll = true;
            this.pnlInfo.Controls.Add(this.liOwner);
            this.pnlInfo.Controls.Add(this.liNotes);
            this.pnlInfo.Controls.Add(this.liLocation);
            this.pnlInfo.Controls.Add(this.liSN);
            this.pnlInfo.Controls.Add(this.liName);
            this.pnlInfo.Location = new System.Drawing.Point(0, 90);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.Size = new System.Drawing.Size(540, 390);
            // 
            // liOwner
            // 
            this.liOwner.HeadText = "Owner";
            this.liOwner.LocalizableHeadTextKeyword = "DRADETO_Task_Owner";
            this.liOwner.Location = new System.Drawing.Point(4, 220);
            this.liOwner.Name = "liOwner";
            this.liOwner.Size = new System.Drawing.Size(530, 55);
            this.liOwner.TabIndex = 4;
            this.liOwner.Tapped += new EventHandler(this.liOwner_Click);
            // 
            // liNotes
            // 
            this.liNotes.HeadText = "Notes";
            this.liNotes.LocalizableHeadTextKeyword = "DRADETO_RecordCommonNotes";
            this.liNotes.Location = new System.Drawing.Point(4, 165);
            this.liNotes.Name = "liNotes";
            this.liNotes.Size = new System.Drawing.Size(530, 55);
            this.liNotes.TabIndex = 3;
            this.liNotes.Tapped += new EventHandler(this.liNotes_Click);
            // 
            // liLocation
            // 
            this.liLocation.HeadText = "Location";
            this.liLocation.LocalizableHeadTextKeyword = "DRADETO_Task_Location";
            this.liLocation.Location = new System.Drawing.Point(4, 110);
            this.liLocation.Name = "liLocation";
            this.liLocation.Size = new System.Drawing.Size(530, 55);
            this.liLocation.TabIndex = 2;
            this.liLocation.Tapped += new EventHandler(this.liLocation_Click);
            // 
            // liSN
            // 
            this.liSN.HeadText = "Serial Number";
            this.liSN.LocalizableHeadTextKeyword = "DRADETO_Task_SN";
            this.liSN.Location = new System.Drawing.Point(4, 55);
            this.liSN.Name = "liSN";
            this.liSN.Size = new System.Drawing.Size(530, 55);
            this.liSN.TabIndex = 1;
            this.liSN.Tapped += new EventHandler(this.liSN_Click);
            // 
            // liName
            // 
            this.liName.HeadText = "Name";
            this.liName.LocalizableHeadTextKeyword = "DRADETO_RecordCommonName";
            this.liName.Location = new System.Drawing.Point(4, 0);
            this.liName.Name = "liName";
            this.liName.Size = new System.Drawing.Size(530, 55);
            this.liName.TabIndex = 0;
            this.liName.Tapped += new EventHandler(this.liName_Click);
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Task_Instrument_New2";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "Input Instrument Information";
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Controls.Add(this.btnDelete);
            // 
            // btnDelete
            // 
            this.btnDelete.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnDelete.IsUpBorder = true;
            this.btnDelete.Location = new System.Drawing.Point(8, 320);
            this.btnDelete.Name = "btnLoadDataFromSensorLib";
            this.btnDelete.Size = new System.Drawing.Size(80, 80);
            this.btnDelete.TabIndex = 17;
            this.btnDelete.TransParent = false;
            this.btnDelete.Tapped += new EventHandler(this.btnDelete_Tapped);
            // 
            // lblTitle
            // 
            this.lblTitle.Alignment = Alignment.MiddleLeft;
            this.lblTitle.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
            this.lblTitle.Location = new System.Drawing.Point(4, 55);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(530, 35);
            this.lblTitle.TabIndex = 3;
            this.lblTitle.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // InstrumentInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pnlInfo);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "InstrumentInfoForm";
            this.Text = "InstrumentInfoForm";
            this.pnlInfo.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
