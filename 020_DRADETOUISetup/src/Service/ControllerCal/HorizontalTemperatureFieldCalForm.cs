/*
 * Drives phase one of a temperature field calibration as a touch form. For each set point it
 * steers the controller to the target and collects readings from the virtual reference channel and
 * the controller into four buffers. Once all four buffers are stable, it stores their current
 * values in a shared TemperatureFieldDataSave. Values are kept in Celsius and shown in the system
 * unit, in a table with one header row and one row per set point. btnNextStep_Click is the single
 * stepping routine: Load calls it to start, RefChannel_OnPVValueChanged calls it to record and
 * advance, and ControlStop returns the form to idle with calIndex at -1. OnOkClick checks that
 * every point is complete and hands the data save to TemperatureFieldCalAutoForm for phase two.
 */
using DRADETO.Communication;
using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Module.Controller;
using static DRADETO.Module.Controller.LiveData;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.UI.Base.VirtualReference;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace DRADETO.UI.Setup.Service.ControllerCal
{
    /// <summary>
    /// Two constructors exist: one starts from a fresh set point list, the other resumes from saved
    /// data and marks complete points so the run skips them.
    /// </summary>
    public class HorizontalTemperatureFieldCalForm : ucForm
    {
        private System.ComponentModel.IContainer components = null;

        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private ucToolButton btnAutoTest;
        private ucToolButton btnRestart;

        /// <summary>
        /// Both constructors set this to the length of the set point array, so the 5 only stands
        /// until then; it sizes the four cell arrays and bounds calIndex.
        /// </summary>
        internal readonly int calpointsCount = 5;

        /// <summary>
        /// Set when setting a target fails more than five times in a row, or when the controller
        /// drops to ControlStatus.None; Status checks it before anything else.
        /// </summary>
        private bool error = false;

        private const string NotExistString = "--------";

        private const string FactoryDataString = "********";

        /// <summary>
        /// Set only by btnDataSave_Click and never cleared, so after the end message Status reports
        /// Finished unless error is set.
        /// </summary>
        private bool finished = false;
        private Font valueFont = new Font("Lucida Sans Unicode", 12f, FontStyle.Regular);
        /// <summary>
        /// The active colors mark the row being measured; the record step and ControlStop put cells
        /// back to the default pair.
        /// </summary>
        private Color activeBackColor = ThemesManager.Theme.TableCellActivedBackClr;
        private Color defautBackColor = ThemesManager.Theme.TableCellDafaultBackClr;
        private Color activeForeColor = ThemesManager.Theme.TableCellActivedForeClr;
        private Color defautForeColor = ThemesManager.Theme.TableCellDafaultForeClr;

        /// <summary>
        /// Both channels are passed on to SetExtReferenceControl and to the phase-two form; this
        /// form reads only their sensor names and serial numbers.
        /// </summary>
        private IChannel extChannel = null;
        private IChannel moveChannel = null;


        /// <summary>
        /// Row 0 is the header, so data row i+1 holds set point i.
        /// </summary>
        private ucTable table = new ucTable();

        /// <summary>
        /// Element i of each array is the cell in column 0, 1, 2 or 3 of table row i+1;
        /// InitializeTable fills them.
        /// </summary>
        private TableCell[] setpointsCell = null;
        private TableCell[] extpointsCell = null;
        private TableCell[] movepointsCell = null;
        private TableCell[] dtpointsCell = null;

        /// <summary>
        /// Holds the set points and the three measured arrays in Celsius; NaN in any measured slot
        /// marks that point as not yet calibrated.
        /// </summary>
        private TemperatureFieldDataSave tempFieldDataSave = new TemperatureFieldDataSave();

        /// <summary>
        /// Sample buffers for the external, moving-sensor, internal and difference readings; both
        /// constructors replace them, passing a second argument of 600 for the customer role and
        /// otherwise 60 times TempFieldDwellMinutes.
        /// </summary>
        private DataAcquisitionClass extValues = new DataAcquisitionClass(3, 600);
        private DataAcquisitionClass moveValues = new DataAcquisitionClass(3, 600);
        private DataAcquisitionClass intValues = new DataAcquisitionClass(3, 600);
        private DataAcquisitionClass dtValues = new DataAcquisitionClass(3, 600);

        /// <summary>
        /// Indexes of points whose three measured values are all finite; the start branch of
        /// btnNextStep_Click skips them.
        /// </summary>
        private List<int> caledIndexes = new List<int>();

        /// <summary>
        /// Holds -1 while idle, 0 to calpointsCount-1 while a point is controlled and measured, and
        /// calpointsCount once the last point was recorded.
        /// </summary>
        private int calIndex = -1;

        /// <summary>
        /// CustomerCalibration hides the Dt column, attaches no cell edit handlers and uses a fixed
        /// 600 for the buffers.
        /// </summary>
        private CalibrationRole role = CalibrationRole.CustomerCalibration;

        /// <summary>
        /// m_opt and _isSave are only carried forward into the calibration data and the phase-two
        /// form.
        /// </summary>
        private float m_opt = 62.5f;
        private bool _isSave = false;
        /// <summary>
        /// Unit for display and entry; stored values are Celsius, so reads and writes of the data
        /// save go through a conversion.
        /// </summary>
        private TemperatureUnit sysUnit = TemperatureUnit.C;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the title bar and tool bar and wires btnRestart and the Load and Closing
        /// handlers; btnAutoTest's Tapped handler is attached and swapped at run time instead.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();  
            this.btnAutoTest = new ucToolButton();
            this.btnRestart = new ucToolButton();
            this.toolBar.SuspendLayout();
            this.SuspendLayout(); 
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            this.titleBar.HomeButtonVisible = true;
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnRestart);
            this.toolBar.Controls.Add(this.btnAutoTest);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            //
            // btnAutoTest
            //
            this.btnAutoTest.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnAutoTest.IsUpBorder = true;
            this.btnAutoTest.Location = new System.Drawing.Point(8, 316);
            this.btnAutoTest.Name = "btnAutoTest";
            this.btnAutoTest.Size = new System.Drawing.Size(80, 80);
            this.btnAutoTest.TabIndex = 2;
            this.btnAutoTest.TransParent = false;

            //
            // btnRestart
            //
            this.btnRestart.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnRestart.IsDownBorder = true;
            this.btnRestart.Location = new System.Drawing.Point(8, 80);
            this.btnRestart.Name = "btnRestart";
            this.btnRestart.Size = new System.Drawing.Size(80, 80);
            this.btnRestart.TabIndex = 3;
            this.btnRestart.TransParent = false;
            this.btnRestart.Tapped += new EventHandler(btnRestart_Tapped);
            // 
            // HorizontalTemperatureFieldCalForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "HorizontalTemperatureFieldCalForm";
            this.Text = "HorizontalTemperatureFieldCalForm";
            this.Load += new System.EventHandler(this.HorizontalTemperatureFieldCalForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.HorizontalTemperatureFieldCalForm_Closing);
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #region entity

        private static HorizontalTemperatureFieldCalForm entity = null;
        public static HorizontalTemperatureFieldCalForm Entity
        {
            get { return entity; }
            internal set { entity = value; }
        }

        #endregion

        /// <summary>
        /// Derives the state from error, finished and calIndex, in that order. Error wins; then
        /// finished, or an index past the last point, gives Finished; an index inside the range
        /// gives Running; and -1 gives None. Example with 5 points: calIndex 2 is Running and 5 is
        /// Finished.
        /// </summary>
        public CalStatus Status
        {
            get
            {
                if (this.error)
                {
                    return CalStatus.Error;
                }
                else if (this.finished || this.CalIndex >= calpointsCount)
                {
                    return CalStatus.Finished;
                }
                else if (this.CalIndex >= 0 && this.CalIndex < calpointsCount)
                {
                    return CalStatus.Running;
                }
                else
                    return CalStatus.None;
            }
        }

        /// <summary>
        /// Reads and writes the title bar text directly.
        /// </summary>
        public string Title
        {
            set
            {
                this.titleBar.Title = value;
            }
            get
            {
                return this.titleBar.Title;
            }
        }

        /// <summary>
        /// These four expose the data save arrays, in Celsius and indexed by set point.
        /// </summary>
        public float[] SetPoints
        {
            get { return this.tempFieldDataSave.HoSetPoints; }
        }

        public float[] ExtPoints
        {
            get { return this.tempFieldDataSave.HoExtRefValues; }
        }

        public float[] MovePoints
        {
            get { return this.tempFieldDataSave.HoMoveValues; }
        }

        public float[] DtPoints
        {
            get { return this.tempFieldDataSave.HoIntDiffValues; }
        }

        public TemperatureFieldDataSave TempFieldDataSave
        {
            get { return this.tempFieldDataSave; }
        }

        /// <summary>
        /// Read-only view of calIndex; Status and the event handlers use it to tell idle (-1) from
        /// running.
        /// </summary>
        public int CalIndex
        {
            get { return this.calIndex; }
        }

        /// <summary>
        /// 高精度恒温槽轴向温场标定
        /// </summary>
        public HorizontalTemperatureFieldCalForm(IChannel extCh, IChannel moveCh, CalibrationRole _role, float m_opt,
            float heightOfTmAt0, float heightOfTmAt60, bool isSave,float[] sps)
        {
            this.InitializeComponent();
            // The controller is cast to TemperatureChannel; its unit decides how every value in
            // this form is shown and entered.
            sysUnit = (Controller.Entity as TemperatureChannel).TemperatureUnit;

            role = _role;
            // Example: a role other than customer with TempFieldDwellMinutes of 15.01 gives 900.6,
            // and the cast to int makes that 900.
            extValues = new DataAcquisitionClass(3, _role == CalibrationRole.CustomerCalibration ? 600 : (int)(60 * DRADETO.Module.Controller.Controller.Entity.TempFieldDwellMinutes));
            moveValues = new DataAcquisitionClass(3, _role == CalibrationRole.CustomerCalibration ? 600 : (int)(60 * DRADETO.Module.Controller.Controller.Entity.TempFieldDwellMinutes));
            intValues = new DataAcquisitionClass(3, _role == CalibrationRole.CustomerCalibration ? 600 : (int)(60 * DRADETO.Module.Controller.Controller.Entity.TempFieldDwellMinutes));
            dtValues = new DataAcquisitionClass(3, _role == CalibrationRole.CustomerCalibration ? 600 : (int)(60 * DRADETO.Module.Controller.Controller.Entity.TempFieldDwellMinutes));

            _isSave = isSave;

            float[] setpoints = sps; 
            // The point count comes from the array and overrides the field's default; all four
            // cell arrays are sized from it before InitializeTable fills them.
            this.calpointsCount = setpoints.Length;
            this.setpointsCell = new TableCell[this.calpointsCount];
            this.extpointsCell = new TableCell[this.calpointsCount];
            this.movepointsCell = new TableCell[this.calpointsCount];
            this.dtpointsCell = new TableCell[this.calpointsCount];

            // InitializePhaseOne runs first, and the Ho arrays are then overwritten below, so
            // after construction they hold a copy of sps and NaN everywhere else.
            this.tempFieldDataSave.InitializePhaseOne(setpoints);

            extChannel = extCh;
            moveChannel = moveCh;

            // Sensor name and serial number are copied into the data save when available; the
            // empty catch lets the form open even when the sensor details cannot be read.
            if (moveChannel is RTDChannel)
            {
                RTDChannel rtdCh = moveChannel as RTDChannel;
                try
                {
                    this.tempFieldDataSave.TgrdSensorName = rtdCh.Sensor.Name;
                    this.tempFieldDataSave.TgrdSN = rtdCh.Sensor.Sn;
                }
                catch { }
            }

            if (extChannel is ExternalReferenceChannel)
            {
                ExternalReferenceChannel extRefCh = extChannel as ExternalReferenceChannel;
                try
                {
                    this.tempFieldDataSave.TexSensorName = extRefCh.TemperatureParams.SensorName;
                    this.tempFieldDataSave.TexSN = extRefCh.TemperatureParams.Sensor.Sn;
                }
                catch { }
            }

            // The set points are copied, so later changes to the caller's array do not reach the
            // data save; the measured arrays start as NaN, which CheckShowValues treats as not
            // calibrated.
            this.tempFieldDataSave.HoSetPoints = CopyFloatArray(setpoints);
            this.tempFieldDataSave.HoMoveValues = GetEmtryCalPoints(this.calpointsCount);
            this.tempFieldDataSave.HoExtRefValues = GetEmtryCalPoints(this.calpointsCount);
            this.tempFieldDataSave.HoIntDiffValues = GetEmtryCalPoints(this.calpointsCount);
            this.tempFieldDataSave.HeightOfTmAt0 = heightOfTmAt0;
            this.tempFieldDataSave.HeightOfTmAt60 = heightOfTmAt60;

            this.m_opt = m_opt;

            this.SuspendLayout();
            this.btnAutoTest.Image = ImagesManager.AutoTest;
            // btnAutoTest starts out wired to btnNextStep_Click; the top tool button asks to
            // abort, and the bottom button moves on to phase two.
            this.btnAutoTest.Tapped += new EventHandler(this.btnNextStep_Click);
            this.btnRestart.Image = ImagesManager.Restart;
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += new EventHandler(OnCancelClick);
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(OnOkClick);
            this.toolBar.BottomButton.Image = ImagesManager.NextPoint;
            // The table is parented here rather than in InitializeComponent. InitializeTable must
            // run before ShowData, because ShowData writes through the cell arrays that
            // InitializeTable fills.
            this.table.Location = new Point(40, 60);
            this.table.Visible = true;
            this.table.Parent = this;
            this.table.ColumnHeadHeight = 0;
            this.table.ColumnHeadAlwaysVisible = false;
            this.table.Font = this.valueFont;
            this.table.RowFont = this.valueFont;
            this.InitializeTable();
            this.ShowData();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 继续标定
        /// </summary>
        public HorizontalTemperatureFieldCalForm(IChannel extCh, IChannel moveCh, CalibrationRole _role, float m_opt, bool isSave, TemperatureFieldDataSave dataSave)
        {
            this.InitializeComponent();
            sysUnit = (Controller.Entity as TemperatureChannel).TemperatureUnit;

            role = _role;
            extValues = new DataAcquisitionClass(3, _role == CalibrationRole.CustomerCalibration ? 600 : (int)(60 * DRADETO.Module.Controller.Controller.Entity.TempFieldDwellMinutes));
            moveValues = new DataAcquisitionClass(3, _role == CalibrationRole.CustomerCalibration ? 600 : (int)(60 * DRADETO.Module.Controller.Controller.Entity.TempFieldDwellMinutes));
            intValues = new DataAcquisitionClass(3, _role == CalibrationRole.CustomerCalibration ? 600 : (int)(60 * DRADETO.Module.Controller.Controller.Entity.TempFieldDwellMinutes));
            dtValues = new DataAcquisitionClass(3, _role == CalibrationRole.CustomerCalibration ? 600 : (int)(60 * DRADETO.Module.Controller.Controller.Entity.TempFieldDwellMinutes));

            _isSave = isSave;

            // Resumes from saved data: the point count and set points come from dataSave, which
            // becomes this form's data save and is not reinitialised.
            float[] setpoints = dataSave.HoSetPoints;
            this.calpointsCount = setpoints.Length;
            this.setpointsCell = new TableCell[this.calpointsCount];
            this.extpointsCell = new TableCell[this.calpointsCount];
            this.movepointsCell = new TableCell[this.calpointsCount];
            this.dtpointsCell = new TableCell[this.calpointsCount];

            this.tempFieldDataSave = dataSave;

            extChannel = extCh;
            moveChannel = moveCh;
            this.m_opt = m_opt;

            if (moveChannel is RTDChannel)
            {
                RTDChannel rtdCh = moveChannel as RTDChannel;
                try
                {
                    this.tempFieldDataSave.TgrdSensorName = rtdCh.Sensor.Name;
                    this.tempFieldDataSave.TgrdSN = rtdCh.Sensor.Sn;
                }
                catch { }
            }

            if (extChannel is ExternalReferenceChannel)
            {
                ExternalReferenceChannel extRefCh = extChannel as ExternalReferenceChannel;
                try
                {
                    this.tempFieldDataSave.TexSensorName = extRefCh.TemperatureParams.SensorName;
                    this.tempFieldDataSave.TexSN = extRefCh.TemperatureParams.Sensor.Sn;
                }
                catch { }
            }

            this.SuspendLayout();
            this.btnAutoTest.Image = ImagesManager.AutoTest;
            this.btnAutoTest.Tapped += new EventHandler(this.btnNextStep_Click);
            this.btnRestart.Image = ImagesManager.Restart;
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += new EventHandler(OnCancelClick);
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(OnOkClick);
            this.toolBar.BottomButton.Image = ImagesManager.NextPoint;
            this.table.Location = new Point(40, 60);
            this.table.Visible = true;
            this.table.Parent = this;
            this.table.ColumnHeadHeight = 0;
            this.table.ColumnHeadAlwaysVisible = false;
            this.table.Font = this.valueFont;
            this.table.RowFont = this.valueFont;
            this.InitializeTable();
            this.ShowData();
            // Points whose three values are already finite are recorded as done, so the start step
            // that Load triggers goes straight to the first incomplete point. Example: with values
            // for points 0 and 1 only, the run starts at index 2.
            for (int i = 0; i < calpointsCount; i++)
            {
                if (CheckShowValues(i))
                {
                    caledIndexes.Add(i);
                }
            }
            this.ResumeLayout(false);
        }

        /// <summary>
        /// After confirmation, stops control only if a point is running, resets the manager's phase
        /// and sets DialogResult to Cancel; declining changes nothing.
        /// </summary>
        private void OnCancelClick(object sender, EventArgs e)
        {
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_AskAbort"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                if (this.calIndex >= 0)
                    ControlStop();
                TempFieldCalibartionMgr.Phase = CalPhase.None;
                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Rewrites every data row from the data save, converting from Celsius. The difference
        /// column uses ConvertDiffFromCelsius, which scales without an offset: a 1 °C difference is
        /// 1.8 °F, while an absolute 1 °C is 33.8 °F.
        /// </summary>
        private void ShowData()
        {
            for (int i = 0; i < this.calpointsCount; i++)
            {
                this.table.SetCellText(this.setpointsCell[i], TextConverter.Format(sysUnit.ConvertFromCelsius(this.tempFieldDataSave.HoSetPoints[i]), 3), this.defautForeColor);
                this.table.SetCellText(this.extpointsCell[i], TextConverter.Format(sysUnit.ConvertFromCelsius(this.tempFieldDataSave.HoExtRefValues[i]), 3), this.defautForeColor);
                this.table.SetCellText(this.movepointsCell[i], TextConverter.Format(sysUnit.ConvertFromCelsius(this.tempFieldDataSave.HoMoveValues[i]), 3), this.defautForeColor);
                this.table.SetCellText(this.dtpointsCell[i], TextConverter.Format(TemperatureUnit.ConvertDiffFromCelsius(this.tempFieldDataSave.HoIntDiffValues[i], sysUnit), 3), this.defautForeColor);
            }
            this.table.Update();
        }

        /// <summary>
        /// Builds four columns and a header row of height 60 (45 + 15), then adds one row of height
        /// 45 per point and maps row i+1 to index i in the cell arrays.
        /// </summary>
        private void InitializeTable()
        {
            this.table.Size = new System.Drawing.Size(480, 380);
            this.table.Clear();
            // The customer role gets three columns 150 wide and a Dt column of width 0; other
            // roles get four columns of 120.
            int tabW1 = role == CalibrationRole.CustomerCalibration ? 150 : 120;
            this.table.AddColumn("Setpoint", tabW1);
            this.table.AddColumn("ExtValues", tabW1);
            this.table.AddColumn("MoveSensors", tabW1);
            this.table.AddColumn("Dt", role == CalibrationRole.CustomerCalibration ? 0 : tabW1);
            var rowH = 45;
            // The move header's localized text takes HeightOfTmAt0 as {0}, so only the unit is
            // supplied, as {1}, after the line break.
            this.table.AddRow(rowH + 15, String.Format("{0} \r\n{1}", StringsManager.GetString("DRADETO_SetPoint"), sysUnit.Name),
                String.Format("{0} \r\n{1}", StringsManager.GetString("DRADETO_Calibration_TempField_ExTemp"), sysUnit.Name),
                String.Format(StringsManager.GetString("DRADETO_Calibration_TempField_MoveLowTemp") + "\r\n{1}", this.tempFieldDataSave.HeightOfTmAt0, sysUnit.Name),
                String.Format("{0} \r\n{1}", StringsManager.GetString("DRADETO_Calibration_TempField_DiffTemp"), sysUnit.Name));
            for (var i = 0; i < this.calpointsCount; i++)
            {
                this.table.AddRow(rowH, string.Empty);
            }

            // The loop starts at 1 to step over the header row.
            for (var i = 1; i < this.calpointsCount + 1; i++)
            {
                this.setpointsCell[i - 1] = this.table[i][0];
                this.extpointsCell[i - 1] = this.table[i][1];
                this.movepointsCell[i - 1] = this.table[i][2];
                this.dtpointsCell[i - 1] = this.table[i][3];
            }

            for (var i = 0; i < this.calpointsCount; i++)
            {
                TableCell scell = this.setpointsCell[i];
                TableCell extcell = this.extpointsCell[i];
                TableCell movecell = this.movepointsCell[i];
                TableCell dtcell = this.dtpointsCell[i];
                Font cellFont;

                dtpointsCell[i].Font = movecell.Font = extcell.Font = scell.Font = cellFont = this.valueFont;
                // Edit handlers are attached only for roles other than customer; removing before
                // adding keeps a single subscription per cell if the table is built again.
                if (role != CalibrationRole.CustomerCalibration)
                {
                    this.extpointsCell[i].OnTableCellClick -= new EventHandler(this.infoTable_OnTableCellClicked);
                    this.extpointsCell[i].OnTableCellClick += new EventHandler(this.infoTable_OnTableCellClicked);
                    this.movepointsCell[i].OnTableCellClick -= new EventHandler(this.infoTable_OnTableCellClicked);
                    this.movepointsCell[i].OnTableCellClick += new EventHandler(this.infoTable_OnTableCellClicked);
                    this.dtpointsCell[i].OnTableCellClick -= new EventHandler(this.OnDiffCell_Click);
                    this.dtpointsCell[i].OnTableCellClick += new EventHandler(this.OnDiffCell_Click);
                }
            }
        }

        /// <summary>
        /// Lets the user type an external or moving-sensor value for a point while no point is
        /// running.
        /// </summary>
        private void infoTable_OnTableCellClicked(object sender, EventArgs e)
        {
            // Edits are refused while a point is being measured, because the live handler writes
            // to the same cells.
            if (this.CalIndex >= 0)
                return;

            TableCell cell = sender as TableCell;
            if (cell != null)
            {
                NumericBox numeric = new NumericBox();

                // The current cell text seeds the dialog; text that does not parse as a number
                // makes it start at NaN.
                try
                {
                    numeric.Value = Single.Parse(cell.Text);
                }
                catch
                {
                    numeric.Value = double.NaN;
                }

                numeric.Decimals = 3;
                // The entry limits are the controller range widened by 5 °C on both sides and
                // converted to the display unit; for example, a range of 30 to 150 °C allows 25 to
                // 155 when the unit is °C.
                numeric.LowLimit = sysUnit.ConvertFromCelsius((DRADETO.Module.Controller.Controller.Entity as TemperatureChannel).InnerLRV - 5);
                numeric.HighLimit = sysUnit.ConvertFromCelsius((DRADETO.Module.Controller.Controller.Entity as TemperatureChannel).InnerURV + 5);
                numeric.IsScientificNum = false;
                // Flag 1 writes HoExtRefValues and flag 2 writes HoMoveValues; only external and
                // move cells carry this handler, so one of the two branches always matches.
                int flag = 1;
                int index = 1;
                if (this.extpointsCell.Contains(cell))
                {
                    numeric.Title = StringsManager.GetString("DRADETO_Calibration_TempField_ExTemp");
                    flag = 1;
                    index = this.extpointsCell.ToList<TableCell>().IndexOf(cell);
                }
                else if (this.movepointsCell.Contains(cell))
                {
                    numeric.Title = String.Format(StringsManager.GetString("DRADETO_Calibration_TempField_MoveLowTemp"), this.tempFieldDataSave.HeightOfTmAt0);
                    flag = 2;
                    index = this.movepointsCell.ToList<TableCell>().IndexOf(cell);
                }
                numeric.Message = string.Format("({0}~{1}){2}", TextConverter.Format(numeric.LowLimit, 3), TextConverter.Format(numeric.HighLimit, 3), sysUnit.Name);
                if (numeric.ShowDialog() == DialogResult.OK)
                {
                    // The cell shows the rounded value, but the stored value is the unrounded
                    // ValueF converted to Celsius.
                    this.table.SetCellText(cell, TextConverter.Format((float)Math.Round(numeric.ValueF, 3), 3), this.defautForeColor);

                    switch (flag)
                    {
                        case 1:
                            this.tempFieldDataSave.HoExtRefValues[index] = sysUnit.ConvertToCelsius(numeric.ValueF);
                            break;
                        case 2:
                            this.tempFieldDataSave.HoMoveValues[index] = sysUnit.ConvertToCelsius(numeric.ValueF);
                            break;
                    }

                    // Once the point has all three values finite, it is recorded as done and the
                    // data save is written for the role; an incomplete point is changed in memory
                    // only.
                    if (CheckShowValues(index))
                    {
                        caledIndexes.Add(index);
                        tempFieldDataSave.Save(role);
                    }
                }
                numeric.Dispose();
            }
        }

        /// <summary>
        /// Same flow as the value editor but for the difference column, with limits of ±15 °C
        /// converted as a difference, which is ±27 in °F.
        /// </summary>
        private void OnDiffCell_Click(object sender, EventArgs e)
        {
            if (this.CalIndex >= 0)
                return;

            TableCell cell = sender as TableCell;
            if (cell != null)
            {
                NumericBox numeric = new NumericBox();

                try
                {
                    numeric.Value = Single.Parse(cell.Text);
                }
                catch
                {
                    numeric.Value = double.NaN;
                }

                numeric.Decimals = 3;
                numeric.LowLimit = TemperatureUnit.ConvertDiffFromCelsius(-15f, sysUnit);
                numeric.HighLimit = TemperatureUnit.ConvertDiffFromCelsius(15f, sysUnit);
                numeric.IsScientificNum = false;

                numeric.Title = StringsManager.GetString("DRADETO_Calibration_TempField_DiffTemp");
                numeric.Message = string.Format("({0}~{1}){2}", TextConverter.Format(numeric.LowLimit, 3), TextConverter.Format(numeric.HighLimit, 3), sysUnit.Name);
                if (numeric.ShowDialog() == DialogResult.OK)
                {
                    this.table.SetCellText(cell, TextConverter.Format((float)Math.Round(numeric.ValueF, 3), 3), this.defautForeColor);

                    // The stored value is converted back with ConvertDiffToCelsius, so an entry of
                    // 1.8 °F is stored as 1 °C.
                    int index = this.dtpointsCell.ToList<TableCell>().IndexOf(cell);

                    this.tempFieldDataSave.HoIntDiffValues[index] = TemperatureUnit.ConvertDiffToCelsius(numeric.ValueF, sysUnit);

                    if (CheckShowValues(index))
                    {
                        caledIndexes.Add(index);
                        tempFieldDataSave.Save(role);
                    }
                }
                numeric.Dispose();
            }
        }

        /// <summary>
        /// Writes nothing. Returns true only when every point has finite external, move and
        /// difference values; returns false on the first NaN or infinity, or on any exception such
        /// as an array shorter than calpointsCount.
        /// </summary>
        public bool SaveData()
        {
            try
            {
                for (int i = 0; i < this.calpointsCount; i++)
                {
                    if ((Single.IsNaN(this.tempFieldDataSave.HoExtRefValues[i]) || Single.IsInfinity(this.tempFieldDataSave.HoExtRefValues[i])))
                    {
                        return false;
                    }
                    if ((Single.IsNaN(this.tempFieldDataSave.HoMoveValues[i]) || Single.IsInfinity(this.tempFieldDataSave.HoMoveValues[i])))
                    {
                        return false;
                    }
                    if ((Single.IsNaN(this.tempFieldDataSave.HoIntDiffValues[i]) || Single.IsInfinity(this.tempFieldDataSave.HoIntDiffValues[i])))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch
            {
                return false;
            } 
        } 
 
        private void OnOkClick(object sender, EventArgs e) 
        { 
            // Measurement mode and the detached handlers stay in effect even if the prompt below
            // is declined or the data is incomplete.
            Controller.Entity.SetMeasure();
            RegisterEvents(false);

            TemperatureFieldCalibrationData calData = null; 
            // Reads the controller's stored axial correction for this role; it is used only when
            // its point count matches the set points.
            Controller.Commands.GetAxialTempCorrection(out calData, this.role); 

            if (SaveData())
            {
                string title = String.Format("{0}", StringsManager.GetString("DRADETO_Calibration_TempField_Phase2"));
                using (SettingMessageForm messageForm = new SettingMessageForm(title, String.Format(StringsManager.GetString("DRADETO_Calibration_TempField_AutoMessagePhaseTwo"), tempFieldDataSave.HeightOfTmAt60), ImagesManager.TemperatureFieldCalibration_PhaseTwoMessage))
                {
                    // Declining the instruction dialog returns without starting phase two and
                    // without marking phase one finished.
                    if (messageForm.ShowDialog() != DialogResult.OK) return;
                }

                // Without usable data, a new record is built in Celsius with today's date, the set
                // points and NaN in its three value arrays.
                if (calData == null || calData.CalPointCount != this.tempFieldDataSave.HoSetPoints.Length)
                {
                    calData = new TemperatureFieldCalibrationData((ushort)TemperatureUnit.C.Id, this.m_opt, Controller.Entity.Livedata.EnvironmentTemperature,
                                        this.tempFieldDataSave.HoSetPoints, GetEmtryCalPoints(this.tempFieldDataSave.HoSetPoints.Length), GetEmtryCalPoints(this.tempFieldDataSave.HoSetPoints.Length),
                                        GetEmtryCalPoints(this.tempFieldDataSave.HoSetPoints.Length), DateTimeEx.Now.Date);
                }

                // diffArray holds move minus external for each point and is handed to the
                // phase-two form when phase two starts anew.
                float[] diffArray = GetDiffPoints(tempFieldDataSave.HoExtRefValues, tempFieldDataSave.HoMoveValues);
                // A phase two already under way is resumed with only the data save; if opening
                // that form throws, execution falls through to a new phase two.
                if (this.tempFieldDataSave.IsPhaseOneFinished && this.tempFieldDataSave.CheckPhaseTwoSetpoints())
                {
                    try
                    {
                        using (TemperatureFieldCalAutoForm phaseTwoForm = new TemperatureFieldCalAutoForm(extChannel, moveChannel, role, m_opt, _isSave, tempFieldDataSave))
                        {
                            phaseTwoForm.Title = title;
                            DialogResult result = phaseTwoForm.ShowDialog();
                            if (result == DialogResult.OK)
                            {
                                base.DialogResult = DialogResult.OK;
                            }
                        }
                        return;
                    }
                    catch
                    {
                    }
                }

                // Phase one is marked finished and saved before the phase-two form opens, so a
                // later visit can take the resume branch above.
                tempFieldDataSave.IsPhaseOneFinished = true;
                tempFieldDataSave.Save(role);
                using (TemperatureFieldCalAutoForm chamberCalibrationForm = new TemperatureFieldCalAutoForm(extChannel, moveChannel, calData, diffArray, role, m_opt, _isSave, tempFieldDataSave))
                {
                    chamberCalibrationForm.Title = title;
                    DialogResult result = chamberCalibrationForm.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        // An OK result from the phase-two form becomes this form's result; any
                        // other result sets nothing here.
                        base.DialogResult = DialogResult.OK;
                    }
                }
            }
            else
            {
                // Any missing or non-finite value blocks phase two and shows an information
                // message.
                IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_TempField_MsgTempFieldStepOneDataError"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Returns an array of NaN of the given length, the marker for a value not yet measured; a
        /// length of 0 gives an empty array.
        /// </summary>
        private static float[] GetEmtryCalPoints(int length)
        {
            List<float> pList = new List<float>();
            for (int i = 0; i < length; i++)
            {
                pList.Add(Single.NaN);
            }
            return pList.ToArray();
        }

        /// <summary>
        /// Subtracts the external reading from the moving-sensor reading for each point; for
        /// example, 100.020 and 100.050 give 0.030. The length follows extPoints, so a shorter
        /// movePoints throws.
        /// </summary>
        public static float[] GetDiffPoints(float[] extPoints, float[] movePoints)
        {
            float[] diffArray = new float[extPoints.Length];
            for (int i = 0; i < extPoints.Length; i++)
            {
                diffArray[i] = movePoints[i] - extPoints[i];
            }
            return diffArray;
        }

        /// <summary>
        /// Returns an independent copy of the array.
        /// </summary>
        private static float[] CopyFloatArray(float[] source)
        {
            float[] dest = new float[source.Length];
            Array.Copy(source, dest, source.Length);
            return dest;
        }

        /// <summary>
        /// Single step of a run, used both by the button and by the stability check. With calIndex
        /// below 0 it starts a run; otherwise it records the current point and moves to the next
        /// one, and after the last point it finishes the run.
        /// </summary>
        private void btnNextStep_Click(object sender, EventArgs e)
        {
            if (this.calIndex < 0)
            {
                this.error = false;
                // The button now stops the run instead of starting it; the handler is swapped
                // rather than added, so one tap never triggers both.
                this.calIndex = 0;
                this.toolBar.BottomButton.Image = ImagesManager.NextPoint;
                this.btnAutoTest.Tapped -= new EventHandler(this.btnNextStep_Click);
                this.btnAutoTest.Image = ImagesManager.Stop;
                this.btnAutoTest.Tapped += new EventHandler(this.btnStop_Click);

                // Buffers are cleared so that readings from an earlier run do not count toward
                // stability.
                this.intValues.Clear();
                this.extValues.Clear();
                this.moveValues.Clear();
                this.dtValues.Clear();

                // Registering also enables the table; from here on, RefChannel_OnPVValueChanged
                // feeds the buffers.
                this.RegisterEvents(true);

                // The control options are a copy of the current ones with the dwell and both
                // tolerances replaced and setpoint limits turned off; the slew rate is
                // MaxSlewRateCelsius divided by 60, so 6 gives 0.1 per second.
                ControlOptions controlOptions = new ControlOptions(Controller.Entity.CtrlOptions);
                controlOptions.StabilizationDwellMinutes = Controller.Entity.ControllerCalDwellMinutes;
                controlOptions.StabilityToleranceCelsius = Controller.Entity.TempFieldTolerance;
                controlOptions.TargetToleranceCelsius = Controller.Entity.TempFieldTolerance;
                controlOptions.SlewRateCelsiusPerSeconds = ControlConfigSettings.MaxSlewRateCelsius / 60.0;
                controlOptions.SetpointLimits.Enabled = false;
                Controller.Entity.SetControlParams(controlOptions);

                // The virtual reference is switched to external-reference control with the
                // difference reference between the two channels; ControlStop and the finishing
                // step switch it back to Internal.
                VirtualReferenceChannel.Entity.SetExtReferenceControl(true, extChannel, moveChannel, TemperatureReference.Diff);

                // Complete points are skipped; if all of them are complete, calIndex reaches
                // calpointsCount and the run stops straight away.
                while (this.caledIndexes.Contains(this.calIndex))
                {
                    this.calIndex++;
                }

                if (this.calIndex < calpointsCount)
                {
                    int num = 0;
                    // The target, sent in the display unit, is retried. After six failures in a
                    // row the user is asked: Retry starts a fresh count of six, and Cancel stops
                    // the run.
                    while (!Controller.Entity.SetTargetValueWithoutLimit(sysUnit.ConvertFromCelsius((double)this.tempFieldDataSave.HoSetPoints[this.CalIndex]), 0, null))
                    {
                        num++;
                        // Each failed attempt is logged with its count and the Celsius set point.
                        TempCalRunningDataSave.Entity.LogMessage(string.Format("{0} : Temperature field calibration retry {1},setpoint:{2}", typeof(HorizontalTemperatureFieldCalForm), num, this.tempFieldDataSave.HoSetPoints[this.CalIndex]));
                        if (num > 5)
                        {
                            this.error = true;
                            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Controller_MsgControlErrorRetry"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Retry)
                            {
                                this.error = false;
                                num = 0;
                            }
                            else
                            {
                                ControlStop();
                                return;
                            }
                        }
                    }
                    // Row CalIndex+1 is this point's data row because row 0 is the header. The
                    // bottom button stays disabled until ControlStop or the end message re-enables
                    // it, so phase two cannot start in the middle of a run.
                    this.table.EnableRowVisible(this.table[this.CalIndex + 1]);
                    this.toolBar.BottomButton.Enabled = false;
                }
                else
                {
                    ControlStop();
                }
            }
            else
            {
                if (this.calIndex < calpointsCount)
                {
                    // The buffers' current values become this point's result and are saved at
                    // once, so a recorded point survives an interrupted run.
                    this.tempFieldDataSave.HoExtRefValues[calIndex] = (float)this.extValues.CurrentValue;
                    this.tempFieldDataSave.HoMoveValues[calIndex] = (float)this.moveValues.CurrentValue;
                    this.tempFieldDataSave.HoIntDiffValues[calIndex] = (float)this.dtValues.CurrentValue;
                    this.tempFieldDataSave.Save(role);

                    this.table.SetCellInfo(this.extpointsCell[calIndex], TextConverter.Format(sysUnit.ConvertFromCelsius(this.extValues.CurrentValue), 3),
                        this.defautForeColor, this.defautBackColor, this.valueFont);
                    this.table.SetCellInfo(this.movepointsCell[calIndex], TextConverter.Format(sysUnit.ConvertFromCelsius(this.moveValues.CurrentValue), 3),
                        this.defautForeColor, this.defautBackColor, this.valueFont);
                    this.table.SetCellInfo(this.setpointsCell[calIndex], this.setpointsCell[calIndex].Text, this.defautForeColor, this.defautBackColor, this.valueFont);
                    this.table.SetCellInfo(this.dtpointsCell[calIndex], TextConverter.Format(TemperatureUnit.ConvertDiffFromCelsius(this.dtValues.CurrentValue, sysUnit), 3),
                        this.defautForeColor, this.defautBackColor, this.valueFont);

                    // Removing before adding keeps a single entry per index and moves it to the
                    // end of the list.
                    if (caledIndexes.Contains(calIndex))
                    {
                        caledIndexes.Remove(calIndex);
                    }
                    caledIndexes.Add(calIndex);

                    // The next point is simply the following index; skipping complete points
                    // happens only when a run starts.
                    this.calIndex++;

                    this.intValues.Clear();
                    this.extValues.Clear();
                    this.moveValues.Clear();
                    this.dtValues.Clear();

                    if (this.calIndex < calpointsCount)
                    {
                        int num = 0;
                        while (!Controller.Entity.SetTargetValueWithoutLimit(sysUnit.ConvertFromCelsius((double)this.tempFieldDataSave.HoSetPoints[this.CalIndex]), 0, null))
                        {
                            num++;
                            TempCalRunningDataSave.Entity.LogMessage(string.Format("{0} : Temperature field calibration retry {1},setpoint:{2}", typeof(HorizontalTemperatureFieldCalForm), num, this.tempFieldDataSave.HoSetPoints[this.CalIndex]));
                            if (num > 5)
                            {
                                this.error = true;
                                if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Controller_MsgControlErrorRetry"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Retry)
                                {
                                    this.error = false;
                                    num = 0;
                                }
                                else
                                {
                                    ControlStop();
                                    return;
                                }
                            }
                        }
                        this.table.EnableRowVisible(this.table[this.CalIndex + 1]);
                    }
                }

                // After the last point, the handlers are detached, the running log is closed, the
                // reference goes back to Internal and the controller is put into measurement. The
                // end message is then shown through btnDataSave_Click, whose handler replaces the
                // stop handler.
                if (this.calIndex >= calpointsCount)
                {
                    RegisterEvents(false);
                    TempCalRunningDataSave.Entity.Close(); 
                    VirtualReferenceChannel.Entity.SetExtReferenceControl(false, extChannel, moveChannel, TemperatureReference.Internal);
                    this.btnAutoTest.Image = ImagesManager.AutoTest;
                    this.btnAutoTest.Tapped -= new EventHandler(this.btnStop_Click);
                    this.btnAutoTest.Tapped += new EventHandler(this.btnDataSave_Click); 
                    Controller.Entity.SetMeasure(); 
                    btnDataSave_Click(this, e);
                    return; 
                }
            }

            // Highlights the row now under measurement; the inner check covers the case where
            // ControlStop has just set calIndex back to -1.
            if (this.calIndex < calpointsCount)
            {
                if (this.calIndex >= 0)
                {
                    this.table.SetCellInfo(this.setpointsCell[calIndex], this.setpointsCell[calIndex].Text, this.activeForeColor, this.activeBackColor, this.valueFont);
                    this.table.SetCellInfo(this.extpointsCell[calIndex], this.extpointsCell[calIndex].Text, this.activeForeColor, this.activeBackColor, this.valueFont);
                    this.table.SetCellInfo(this.movepointsCell[calIndex], this.movepointsCell[calIndex].Text, this.activeForeColor, this.activeBackColor, this.valueFont);
                    this.table.SetCellInfo(this.dtpointsCell[calIndex], this.dtpointsCell[calIndex].Text, this.activeForeColor, this.activeBackColor, this.valueFont);
                }
            }
        }

        /// <summary>
        /// Marks the run finished and shows the end message; on OK it returns to idle, re-enables
        /// the bottom button and removes itself from btnAutoTest.
        /// </summary>
        private void btnDataSave_Click(object sender, EventArgs e)
        {
            finished = true;
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_CalibrationEnd"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Question, 10000) == DialogResult.OK)
            {
                this.toolBar.BottomButton.Image = ImagesManager.NextPoint;
                this.calIndex = -1;
                this.toolBar.BottomButton.Enabled = true;
                this.btnAutoTest.Tapped -= new EventHandler(this.btnDataSave_Click);
                this.btnAutoTest.Image = ImagesManager.AutoTest;
            }
        }

        /// <summary>
        /// Asks before stopping; ControlStop then returns the form to idle and keeps the values of
        /// points already recorded.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_TempField_MsgAskStopTest"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                ControlStop();
            }
        }

        /// <summary>
        /// 注册或注销事件
        /// </summary>
        private void RegisterEvents(bool value)
        {
            // Removing before adding ensures a single subscription each, even when a run is
            // started twice.
            if (value)
            {
                VirtualReferenceChannel.Entity.OnPVValueChanged -= new DRADETO.Core.Module.OnPVValueChangedEventHandler(this.RefChannel_OnPVValueChanged);
                VirtualReferenceChannel.Entity.OnPVValueChanged += new DRADETO.Core.Module.OnPVValueChangedEventHandler(this.RefChannel_OnPVValueChanged);

                Controller.Entity.OnControllingStatusChanged -= new OnControllingStatusChangedEventHandler(this.Controller_OnControllingStatusChanged);
                Controller.Entity.OnControllingStatusChanged += new OnControllingStatusChangedEventHandler(this.Controller_OnControllingStatusChanged);
            }
            else
            {
                VirtualReferenceChannel.Entity.OnPVValueChanged -= new DRADETO.Core.Module.OnPVValueChangedEventHandler(this.RefChannel_OnPVValueChanged);

                Controller.Entity.OnControllingStatusChanged -= new OnControllingStatusChangedEventHandler(this.Controller_OnControllingStatusChanged);
            }
            // The table is enabled exactly while the live handlers are attached.
            this.table.Enabled = value;
        }

        /// <summary>
        /// Returns the form to idle. It detaches the live handlers, restores the internal
        /// reference, resets cells through the UI helper, sets calIndex to -1, puts the controller
        /// into measurement and leaves btnNextStep_Click as btnAutoTest's handler.
        /// </summary>
        private void ControlStop()
        {
            RegisterEvents(false);
            VirtualReferenceChannel.Entity.SetExtReferenceControl(false,extChannel, moveChannel, TemperatureReference.Internal);
            // ControlStop is also reached from event handlers, so the cell changes go through
            // UIHelper.UIThread.
            UIHelper.UIThread(this, () =>
            {
                for (int i = 0; i < this.calpointsCount; i++)
                {
                    // The interrupted row is rewritten from the data save, replacing the live
                    // values shown during acquisition with the stored ones; these are NaN for a
                    // point not yet recorded.
                    if (i == this.calIndex)
                    {
                        this.table.SetCellInfo(setpointsCell[calIndex], TextConverter.Format(sysUnit.ConvertFromCelsius((double)this.tempFieldDataSave.HoSetPoints[calIndex]), 3), this.defautForeColor, this.defautBackColor, this.valueFont);
                        this.table.SetCellInfo(extpointsCell[calIndex], TextConverter.Format(sysUnit.ConvertFromCelsius(this.tempFieldDataSave.HoExtRefValues[calIndex]), 3), this.defautForeColor, this.defautBackColor, this.valueFont);
                        this.table.SetCellInfo(movepointsCell[calIndex], TextConverter.Format(sysUnit.ConvertFromCelsius(this.tempFieldDataSave.HoMoveValues[calIndex]), 3), this.defautForeColor, this.defautBackColor, this.valueFont);
                        this.table.SetCellInfo(dtpointsCell[calIndex], TextConverter.Format(TemperatureUnit.ConvertDiffFromCelsius(this.tempFieldDataSave.HoIntDiffValues[calIndex], sysUnit), 3), this.defautForeColor, this.defautBackColor, this.valueFont);
                    }
                    for (int j = 0; j < 3; j++)
                    {
                        this.table.SetCellInfo(this.table[i][j], this.table[i][j].Text, this.defautForeColor, this.defautBackColor, this.valueFont);
                    }
                }
                this.table.Refresh();
                this.btnAutoTest.Image = ImagesManager.AutoTest;
                this.toolBar.BottomButton.Enabled = true;
            }     );
            this.calIndex = -1;
            Controller.Entity.SetMeasure();
            // Removing a handler that is not attached does nothing, so these three lines work
            // whichever handler was active.
            this.btnAutoTest.Tapped -= new EventHandler(this.btnStop_Click);
            this.btnAutoTest.Tapped -= new EventHandler(this.btnNextStep_Click);
            this.btnAutoTest.Tapped += new EventHandler(this.btnNextStep_Click);
        }

        /// <summary>
        /// Reacts only while a point is running, reading the state from sender.Status. When that is
        /// ControlStatus.None, the run is stopped, error is set so Status reads Error, and a
        /// diagnostic message is shown.
        /// </summary>
        private void Controller_OnControllingStatusChanged(Controller sender, ControlStatus status)
        {
            UIHelper.UIThread(this, delegate
            {
                if (this.calIndex >= 0 && this.calIndex < calpointsCount)
                {
                    ControlStatus tmp = sender.Status;
                    if (tmp == ControlStatus.None)
                    {
                        UIHelper.UIThread(this, delegate
                        {
                            ControlStop();
                            this.error = true;
                            // PV and SV of the virtual reference are passed as the external and
                            // moving-sensor readings, matching how the live handler fills the
                            // buffers.
                            string result = HorizontalTemperatureFieldCalForm.CheckError(Controller.Entity.Livedata.IntRefTemperature, VirtualReferenceChannel.Entity.PV, VirtualReferenceChannel.Entity.SV, sysUnit);
                            IMessageBox.Show(string.Format("{0}\r\n{1}", StringsManager.GetString("DRADETO_Diagnosis_Controller_ControlError"), result), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Builds a multi-line report. A non-finite internal reading adds a control error line, and
        /// an internal reading above InnerURV + 5 adds an over-temperature line. Each non-finite,
        /// or 10000-or-more, external or move reading adds its own line. The three readings follow
        /// in the given unit. Example: with URV 150, an internal 156 adds the over-temperature
        /// line.
        /// </summary>
        internal static string CheckError(float innerValue, double extValue, double moveValue, TemperatureUnit unit)
        {
            StringBuilder result = new StringBuilder();
            if (Single.IsNaN(innerValue) || Single.IsInfinity(innerValue))
            {
                result.AppendLine(StringsManager.GetString("DRADETO_Diagnosis_Controller_ControlError"));
            }
            else
            {
                if (innerValue > (Controller.Entity as TemperatureChannel).InnerURV + 5) result.AppendLine(StringsManager.GetString("DRADETO_Diagnosis_Controller_OverTemperatureError"));
            }

            if (double.IsNaN(extValue) || double.IsInfinity(extValue) || extValue >= 10000)
            {
                result.AppendLine(StringsManager.GetString("DRADETO_Diagnosis_Controller_ExtRefTemError"));
            }

            if (double.IsNaN(moveValue) || double.IsInfinity(moveValue) || moveValue >= 10000)
            {
                result.AppendLine(StringsManager.GetString("DRADETO_Diagnosis_Controller_ExtTemDiffError"));
            }

            result.AppendLine(string.Format("Int.Ref:{0} {1}", TextConverter.Format(unit.ConvertFromCelsius(innerValue), 3), unit.Name));
            result.AppendLine(string.Format("{0}:{1} {2}", StringsManager.GetString("DRADETO_Calibration_TempField_ExTemp"), TextConverter.Format(unit.ConvertFromCelsius(extValue), 3), unit.Name));
            // The localized move label takes its {0} from the fixed value passed here, not from
            // the data save.
            result.AppendLine(string.Format(StringsManager.GetString("DRADETO_Calibration_TempField_MoveLowTemp") + ":{1} {2}", (float)17.5, TextConverter.Format(unit.ConvertFromCelsius(moveValue), 3), unit.Name));
            return result.ToString();
        }

        /// <summary>
        /// Runs on each PV update of the virtual reference while a point is running. It logs a data
        /// row, adds PV to the external buffer, SV to the move buffer and the raw internal and
        /// difference readings to theirs, and then shows the current values.
        /// </summary>
        private void RefChannel_OnPVValueChanged(IChannel ch, params double[] value)
        {
            UIHelper.UIThread(this, () =>
            {

                if (this.calIndex >= 0 && this.calIndex < calpointsCount)
                {
                    // A failure to log is swallowed so that acquisition continues.
                    try
                    {
                        TempCalRunningDataSave.Entity.AddDataMessage(
                            this.tempFieldDataSave.HoSetPoints[CalIndex],
                            VirtualReferenceChannel.Entity.PV,
                            VirtualReferenceChannel.Entity.SV,
                            ControlRelatedData.InternalTempRaw,
                            Controller.Entity.Livedata.IntRefUserTemperatureRaw,
                            Controller.Entity.Livedata.IntRefTemperature,
                            Controller.Entity.Livedata.DiffTemperature,
                            Controller.Entity.Livedata.EnvironmentTemperature,
                            Controller.Entity.Livedata.HighLevelOutput,
                            Controller.Entity.Livedata.LowLevelOutput,
                            Controller.Entity.Livedata.FanOutput,
                            ControlRelatedData.SupplyVoltage,
                            ControlRelatedData.SupplyCurrent
                            );
                    }
                    catch
                    {
                    }
                    // The CurrentValue after each Add is both what the cell shows and what the
                    // record step stores.
                    this.extValues.Add(VirtualReferenceChannel.Entity.PV);
                    this.table.SetCellText(this.extpointsCell[this.calIndex], TextConverter.Format(sysUnit.ConvertFromCelsius(this.extValues.CurrentValue), 3), this.defautForeColor);
                    this.moveValues.Add(VirtualReferenceChannel.Entity.SV);
                    this.table.SetCellText(this.movepointsCell[this.calIndex], TextConverter.Format(sysUnit.ConvertFromCelsius(this.moveValues.CurrentValue), 3), this.defautForeColor);
                    this.intValues.Add(ControlRelatedData.InternalTempRaw);
                    this.dtValues.Add(ControlRelatedData.InternalDiffTempRaw);
                    this.table.SetCellText(this.dtpointsCell[this.calIndex], TextConverter.Format(TemperatureUnit.ConvertDiffFromCelsius(this.dtValues.CurrentValue, sysUnit), 3), this.defautForeColor);
                    // Stability is tested only once all four buffers report IsCountEnough.
                    if (this.extValues.IsCountEnough && this.moveValues.IsCountEnough && this.intValues.IsCountEnough && this.dtValues.IsCountEnough)
                    {
                        // For Amb controllers at set points of 350 °C or less the tolerance is
                        // halved, so 0.02 becomes 0.01; the difference buffer is judged against 0
                        // instead of the set point.
                        double toleranceLimit = (Controller.Entity.ControllerType == ControllerType.Amb && this.tempFieldDataSave.HoSetPoints[this.CalIndex] <= 350) ? Controller.Entity.TempFieldTolerance / 2 : Controller.Entity.TempFieldTolerance;
                        if (this.extValues.IsStable(toleranceLimit, true, this.tempFieldDataSave.HoSetPoints[this.CalIndex]) && this.moveValues.IsStable(toleranceLimit, false, this.tempFieldDataSave.HoSetPoints[this.CalIndex]) && this.intValues.IsStable(toleranceLimit, false, this.tempFieldDataSave.HoSetPoints[this.CalIndex]) && this.dtValues.IsStable(toleranceLimit, false, 0))
                        {
                            // Calling the step handler directly records this point and moves to
                            // the next, so a run proceeds without any tap.
                            this.btnNextStep_Click(this, new EventArgs());
                        }
                    }
                }
            }    );
        }

        /// <summary>
        /// Whenever the form closes, the handlers are detached, the internal reference is restored
        /// and the running log is closed.
        /// </summary>
        private void HorizontalTemperatureFieldCalForm_Closing(object sender, CancelEventArgs e)
        {
            RegisterEvents(false);
            VirtualReferenceChannel.Entity.SetExtReferenceControl(false, extChannel, moveChannel, TemperatureReference.Internal);
            TempCalRunningDataSave.Entity.Close();
        }

        /// <summary>
        /// Opens the running log and starts the run at once, so the form is already controlling
        /// when loaded.
        /// </summary>
        private void HorizontalTemperatureFieldCalForm_Load(object sender, EventArgs e)
        {
            TempCalRunningDataSave.Entity.InitializeSensorTest();
            btnNextStep_Click(this, new EventArgs());
        }

        /// <summary>
        /// True when the point's external, move and difference values are all finite; NaN is how an
        /// unmeasured value is stored.
        /// </summary>
        private bool CheckShowValues(int index)
        {
            if (Single.IsInfinity(this.tempFieldDataSave.HoExtRefValues[index]) || Single.IsNaN(this.tempFieldDataSave.HoExtRefValues[index]) ||
                Single.IsInfinity(this.tempFieldDataSave.HoMoveValues[index]) || Single.IsNaN(this.tempFieldDataSave.HoMoveValues[index]) ||
                Single.IsInfinity(this.tempFieldDataSave.HoIntDiffValues[index]) || Single.IsNaN(this.tempFieldDataSave.HoIntDiffValues[index]))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// After confirmation, stops any run, clears phase-one data in the data save, forgets every
        /// completed index, redraws the table and starts again from the first point.
        /// </summary>
        private void btnRestart_Tapped(object sender, EventArgs e)
        {
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_AskToRestartCalibration"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                ControlStop();
                tempFieldDataSave.ClearPhaseOneData();
                caledIndexes = new List<int>();
                ShowData();
                btnNextStep_Click(sender, e);
            }
        }
    }
}
