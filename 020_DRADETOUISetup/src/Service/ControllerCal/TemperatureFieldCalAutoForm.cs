/*
 * Runs an automatic multi-point temperature field calibration and turns the readings into
 * correction data for the controller. The constructor orders the setpoints and builds the table.
 * Load then starts the first point, and the controller and virtual reference PV events feed
 * rolling buffers and table cells for the row at calIndex. A background thread waits until those
 * buffers are stable and then calls btnNextStep_Click on the UI thread, which records the row into
 * dataSave and moves on. After the last row the bottom button becomes a save button:
 * DataSaveAsCalData computes Khs/Kls from the table, and btnSaveDataClick writes the results to
 * the controller and reads them back to verify. The calIndex field is the shared cursor: -1 means
 * idle, 0 to setpointCount-1 means running, and setpointCount or more means finished.
 */
#region Using

using DRADETO.Module.Controller;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using SelreFen.Conversion;
using SelreFen.IO.Log;
using DRADETO.Core.ControllerCalibration;

using SelreFen.OS;
using SelreFen.Formulae;
using DRADETO.Core.Module;
using SelreFen.Application.Core;
using DRADETO.UI.Base.VirtualReference; 
using DRADETO.Core;
#endregion

namespace DRADETO.UI.Setup.Service.ControllerCal
{
    /// <summary>
    /// Modal form that drives the controller through one setpoint per table row, in GlobalDiff
    /// control, and shows live readings for the active row. Its results go either to a named
    /// calibration record or to the factory or user calibration store, depending on Role and the
    /// save flag.
    /// </summary>
    public class TemperatureFieldCalAutoForm : ucForm
    {
        #region
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucPanel panel;
        /// <summary>
        /// Hidden until a run starts in btnNextStep_Click, and hidden again by StopControl, so it
        /// can only stop a run that is in progress.
        /// </summary>
        private ucToolButton btnStop;
        private ucToolButton btnHorizontalData;
        /// <summary>
        /// Stops the current run, clears the phase-two data and starts over from the first row that
        /// has no complete values.
        /// </summary>
        private ucToolButton btnRestart;

        private const string NotExistString = @"--------";
        private const string FactoryDataString = @"********";
        /// <summary>
        /// Sizes the arrays only until a constructor runs; both constructors reallocate the working
        /// arrays to setpointCount or calPointCount.
        /// </summary>
        private const int MAX_STEPS = 10;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnHorizontalData = new DRADETO.Windows.Forms.ucToolButton();
            this.btnStop = new DRADETO.Windows.Forms.ucToolButton();
            this.panel = new DRADETO.Windows.Forms.ucPanel();
            this.btnRestart = new DRADETO.Windows.Forms.ucToolButton();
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
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnRestart);
            this.toolBar.Controls.Add(this.btnHorizontalData);
            this.toolBar.Controls.Add(this.btnStop);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.Ok;
            // 
            // btnHorizontalData
            // 
            this.btnHorizontalData.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnHorizontalData.IsDownBorder = true;
            this.btnHorizontalData.Location = new System.Drawing.Point(8, 160);
            this.btnHorizontalData.Name = "btnHorizontalData";
            this.btnHorizontalData.Size = new System.Drawing.Size(80, 80);
            this.btnHorizontalData.TabIndex = 3;
            this.btnHorizontalData.TransParent = false;
            this.btnHorizontalData.Visible = false;
            this.btnHorizontalData.Tapped += new System.EventHandler(this.btnHorizontalData_Tapped);
            // 
            // btnStop
            // 
            this.btnStop.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnStop.IsUpBorder = true;
            this.btnStop.Location = new System.Drawing.Point(8, 310);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(80, 80);
            this.btnStop.TabIndex = 2;
            this.btnStop.TransParent = false;
            // 
            // panel
            // 
            this.panel.AutoScroll = true;
            this.panel.Location = new System.Drawing.Point(0, 55);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(540, 425);
            // 
            // btnRestart
            // 
            this.btnRestart.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnRestart.IsDownBorder = true;
            this.btnRestart.Location = new System.Drawing.Point(8, 80);
            this.btnRestart.Name = "btnRestart";
            this.btnRestart.Size = new System.Drawing.Size(80, 80);
            this.btnRestart.TabIndex = 4;
            this.btnRestart.TransParent = false;
            this.btnRestart.Tapped += new System.EventHandler(this.btnRestart_Tapped);
            // 
            // TemperatureFieldCalAutoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TemperatureFieldCalAutoForm";
            this.Text = "TemperatureFieldCalAutoForm";
            this.Load += new System.EventHandler(this.TemperatureFieldCalAutoForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.TemperatureFieldCalAutoForm_Closing);
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion

        #region 属性

        /// <summary>
        /// Backed by the static entity field at the end of the class; nothing in this class assigns
        /// it, so it stays null unless other code uses the internal setter.
        /// </summary>
        public static TemperatureFieldCalAutoForm Entity
        {
            get { return entity; }
            internal set { entity = value; }
        }

        /// <summary>
        /// 温场校准的状态
        /// </summary>
        public CalStatus Status
        {
            // The error flag takes priority over position, so a timeout or control loss reports
            // Error even while calIndex still points at a row. For setpointCount 7: calIndex 3
            // gives Running, 7 gives Finished, and -1 gives None. StopControl sets calIndex back
            // to -1, so a stopped run reports None unless error was set.
            get
            {
                if (error)
                {
                    return CalStatus.Error;
                }

                if (calIndex >= 0 && calIndex < setpointCount)
                {
                    return CalStatus.Running;
                }
                else if (calIndex >= setpointCount)
                {
                    return CalStatus.Finished;
                }
                else
                {
                    return CalStatus.None;
                }

            }
        }

        /// <summary>
        /// 当前校准数据
        /// </summary>
        public TemperatureFieldCalibrationData currentTempFieldCalData
        {
            // Holds the incoming or placeholder data until DataSaveAsCalData replaces it with the
            // computed coefficients; btnSaveDataClick writes this object to the controller.
            get { return _currentTempFieldCalData; }
            private set
            {
                _currentTempFieldCalData = value;
            }
        }

        /// <summary>
        /// 自校数据
        /// </summary>
        public ControllerCalibrationData SelfCalData
        {
            // Stays null until DataSaveAsCalData builds it from the internal/external reference
            // difference at each calibration point.
            get { return selfCalData; }
        }

        /// <summary>
        /// 本次使用的SetPoint（单位C）
        /// </summary>
        public float[] SetPoints
        {
            // Values are in Celsius and in run order. For roles other than controller calibration,
            // the minimum and maximum base setpoints appear twice, once with the offset target
            // difference.
            get { return setPoints; }
        }

        /// <summary>
        /// 本次使用的SetDiffPoint（单位C）
        /// </summary>
        public float[] DiffSetpoints
        {
            get { return diffSetpoints; }
        }

        /// <summary>
        /// 本次使用的Khs
        /// </summary>
        public float[] Khs
        {
            // Has calPointCount entries, not setpointCount, because the repeated offset rows do
            // not get coefficients of their own.
            get { return khs; }
        }

        /// <summary>
        /// 本次使用的Kls
        /// </summary>
        public float[] Kls
        {
            get { return kls; }
        }

        /// <summary>
        /// 下一个设置点的索引
        /// </summary>
        public int CalIndex
        {
            // The background stability thread reads the cursor through this property to pick the
            // setpoint it compares against.
            get
            {
                return calIndex;
            }
            private set
            {
                calIndex = value;
            }
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            // Passes straight through to the title bar control.
            get
            {
                return titleBar.Title;
            }
            set
            {
                titleBar.Title = value;
            }
        }
        #endregion

        #region 字段

        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// 校验点数
        /// </summary>
        private readonly int calPointCount = 5;

        /// <summary>
        /// 校验点总数（非控制器校准时为点数+ 2）
        /// </summary>
        internal readonly int setpointCount = 5;

        /// <summary>
        /// Set by both timeout timers, by loss of control status and by an exhausted retry; reset
        /// when a run starts or a point is sent successfully.
        /// </summary>
        private bool error = false;

        /// <summary>
        /// Captured once; later cast to TemperatureChannel for the unit and scale limits, and to
        /// BaseChannel for the Unit check before a run starts.
        /// </summary>
        private Controller controller = Controller.Entity;
        private IChannel channelExt = null;
        private IChannel channelMove = null;

        /// <summary>
        /// Decides row count, visible columns, setpoint ordering, how Khs/Kls are computed and
        /// which save path btnSaveDataClick takes.
        /// </summary>
        private CalibrationRole Role = CalibrationRole.ControllerCalibration;        

        //表格相关
        private Font valueFont = new Font("Lucida Sans Unicode", 12, FontStyle.Regular);
        /// <summary>
        /// Active colors mark the row being calibrated; default colors are restored when the row is
        /// left or the run stops.
        /// </summary>
        private Color activeBackColor = Resources.ThemesManager.Theme.TableCellActivedBackClr;
        private Color defautBackColor = Resources.ThemesManager.Theme.TableCellDafaultBackClr;
        private Color activeForeColor = Resources.ThemesManager.Theme.TableCellActivedForeClr;
        private Color defautForeColor = Resources.ThemesManager.Theme.TableCellDafaultForeClr;

        /// <summary>
        /// 本次已校准的设定点索引
        /// </summary>
        private List<int> caledIndexed = new List<int>();

        /// <summary>
        /// 用于设定的校准数据
        /// </summary>
        private TemperatureFieldCalibrationData _currentTempFieldCalData = null;
        /// <summary>
        /// 进行校验的校验数据
        /// </summary>
        private ControllerCalibrationData selfCalData = null;
        /// <summary>
        /// Same setpoints as selfCalData but paired with the IntShow column; it is only used as
        /// IndicationShowData when saving.
        /// </summary>
        private ControllerCalibrationData selfShowCalData = null;

        /// <summary>
        /// Replaced in the constructors with arrays of setpointCount entries.
        /// </summary>
        private float[] setPoints = new float[MAX_STEPS];
        private float[] diffSetpoints = new float[MAX_STEPS];

        private float[] khs = new float[MAX_STEPS];
        private float[] kls = new float[MAX_STEPS];
        
        /// <summary>
        /// Factory-role correction coefficients, read only for controller calibration; together
        /// with beSetpoints they form the lookup table that GetFunValue interpolates.
        /// </summary>
        private float[] beKhs = new float[MAX_STEPS];
        private float[] beKls = new float[MAX_STEPS];

        /// <summary>
        /// DDTR设定点
        /// </summary>
        private float[] baseDdtrpoint = new float[] { };
        /// <summary>
        /// X axis for beKhs/beKls. If the factory read fails it stays the zero-filled calPointCount
        /// array made in the constructor.
        /// </summary>
        private float[] beSetpoints = new float[] { };

        /// <summary>
        /// 用于界面显示的数据
        /// </summary>
        private TemperatureFieldDataSave dataSave = new TemperatureFieldDataSave();

        //表格Cell存储
        private TableCell[] setTempCells = new TableCell[MAX_STEPS];
        /// <summary>
        /// One cell per data row; index i refers to table row i+1, because row 0 holds the column
        /// titles. DrawTable fills these arrays.
        /// </summary>
        private TableCell[] setDiffTempCells = new TableCell[MAX_STEPS];
        private TableCell[] moveTempCells = new TableCell[MAX_STEPS];
        private TableCell[] exTempCells = new TableCell[MAX_STEPS];
        private TableCell[] innerTempCells = new TableCell[MAX_STEPS];
        private TableCell[] diffTempCells = new TableCell[MAX_STEPS];
        private TableCell[] tairTempCells = new TableCell[MAX_STEPS];
        private TableCell[] outHCells = new TableCell[MAX_STEPS];
        private TableCell[] outLCells = new TableCell[MAX_STEPS];
        private TableCell[] ofCells = new TableCell[MAX_STEPS];
        private TableCell[] uCells = new TableCell[MAX_STEPS];
        private TableCell[] iCells = new TableCell[MAX_STEPS];
        private TableCell[] intShowCells = new TableCell[MAX_STEPS];

        //稳态检查数据缓存
        private DataAcquisitionClass moveTemp = new DataAcquisitionClass(3, 10 * 60);
        /// <summary>
        /// Rolling sample buffers for the stability check and for the values recorded per row. The
        /// constructors replace all of them, using the dwell-based window size for the current
        /// role.
        /// </summary>
        private DataAcquisitionClass exTemp = new DataAcquisitionClass(3, 10 * 60);
        private DataAcquisitionClass innerTemp = new DataAcquisitionClass(3, 10 * 60);
        private DataAcquisitionClass diffTemp = new DataAcquisitionClass(3, 10 * 60);
        private DataAcquisitionClass tairTemp = new DataAcquisitionClass(3, 10 * 60);

        /// <summary>
        /// Output and supply readings are buffered, shown and recorded like the temperatures, but
        /// OnCheckDataEnough does not test them for stability.
        /// </summary>
        private DataAcquisitionClass outHValues = new DataAcquisitionClass(4, 10 * 60);
        private DataAcquisitionClass outLValues = new DataAcquisitionClass(4, 10 * 60);
        private DataAcquisitionClass ofValue = new DataAcquisitionClass(4, 10 * 60);
        private DataAcquisitionClass uValue = new DataAcquisitionClass(4, 10 * 60);
        private DataAcquisitionClass iValue = new DataAcquisitionClass(4, 10 * 60);

        private DataAcquisitionClass currentDiffTemp = new DataAcquisitionClass(3, 10 * 60);

        private ucTable table = new ucTable();
        /// <summary>
        /// The cursor that every handler checks. Values below 0 mean no point is active and table
        /// editing is allowed; values from 0 to setpointCount-1 select the active row.
        /// </summary>
        private int calIndex = -1;
        /// <summary>
        /// Carried unchanged into every TemperatureFieldCalibrationData this form creates.
        /// </summary>
        private float m_opt = 62.5f;

        /// <summary>
        /// Together with the controller calibration role, this selects the save path that prompts
        /// for a name and stores a separate calibration record.
        /// </summary>
        private bool _isSave = false;

        /// <summary>
        /// 系统温度单位
        /// </summary>
        private TemperatureUnit sysUnit = TemperatureUnit.C;

        /// <summary>
        /// Last controller tick that was sampled, so several PV events within one tick add only one
        /// sample to each buffer.
        /// </summary>
        private long tickCounter = 0;

        /// <summary>
        /// 超时计时器
        /// </summary>
        private System.Windows.Forms.Timer conTimer = null;
        /// <summary>
        /// Both timers use a one-hour interval. The approach timer runs until the reference comes
        /// within 10 degrees of the setpoint; the stability timer then runs until OnCheckDataEnough
        /// reports stable readings.
        /// </summary>
        private System.Windows.Forms.Timer stabTimer = null;
        #endregion

        #region 构造函数
        /// <summary>
        /// Starts a fresh calibration from target differences. It sizes all arrays for the role,
        /// loads or builds the correction data, orders the setpoints, hands them to dataSave as
        /// phase two, reads the factory coefficients for controller calibration and draws the
        /// table.
        /// </summary>
        public TemperatureFieldCalAutoForm(IChannel chExt, IChannel chm, TemperatureFieldCalibrationData tempfieldCalData, float[] targetDiffTemps, CalibrationRole role, float m_Opt, bool isSave, TemperatureFieldDataSave tfDataSave)
        {
            InitializeComponent();

            this.dataSave = tfDataSave;

            // All text in the table is in this unit; every stored value stays in Celsius and is
            // converted on display and on entry.
            this.sysUnit = ((TemperatureChannel)(controller)).TemperatureUnit;

            Role = role;
            _isSave = isSave;

            channelExt = chExt;
            channelMove = chm;

            this.currentTempFieldCalData = tempfieldCalData;
            this.m_opt = m_Opt;

            // For roles other than controller calibration the window is TempFieldDwellMinutes * 60
            // samples, truncated: 2.5 minutes gives 150. Controller calibration always uses 600.
            moveTemp = new DataAcquisitionClass(3, role != CalibrationRole.ControllerCalibration ? (int)(60 * Controller.Entity.TempFieldDwellMinutes) : 600);
            exTemp = new DataAcquisitionClass(3, role != CalibrationRole.ControllerCalibration ? (int)(60 * Controller.Entity.TempFieldDwellMinutes) : 600);
            innerTemp = new DataAcquisitionClass(3, role != CalibrationRole.ControllerCalibration ? (int)(60 * Controller.Entity.TempFieldDwellMinutes) : 600);
            diffTemp = new DataAcquisitionClass(3, role != CalibrationRole.ControllerCalibration ? (int)(60 * Controller.Entity.TempFieldDwellMinutes) : 600);
            tairTemp = new DataAcquisitionClass(3, role != CalibrationRole.ControllerCalibration ? (int)(60 * Controller.Entity.TempFieldDwellMinutes) : 600);
            outHValues = new DataAcquisitionClass(4, role != CalibrationRole.ControllerCalibration ? (int)(60 * Controller.Entity.TempFieldDwellMinutes) : 600);
            outLValues = new DataAcquisitionClass(4, role != CalibrationRole.ControllerCalibration ? (int)(60 * Controller.Entity.TempFieldDwellMinutes) : 600);
            ofValue = new DataAcquisitionClass(4, role != CalibrationRole.ControllerCalibration ? (int)(60 * Controller.Entity.TempFieldDwellMinutes) : 600);
            uValue = new DataAcquisitionClass(4, role != CalibrationRole.ControllerCalibration ? (int)(60 * Controller.Entity.TempFieldDwellMinutes) : 600);
            iValue = new DataAcquisitionClass(4, role != CalibrationRole.ControllerCalibration ? (int)(60 * Controller.Entity.TempFieldDwellMinutes) : 600);

            // Uses a fixed 600 regardless of role, unlike the buffers above.
            currentDiffTemp = new DataAcquisitionClass(3, 10 * 60);

            // The row count follows the length of HoSetPoints; roles other than controller
            // calibration add the two repeated rows for the minimum and maximum setpoints.
            if (Role != CalibrationRole.ControllerCalibration)
            {
                calPointCount = tfDataSave.HoSetPoints.Length;//5或配置参数
                setpointCount = calPointCount + 2;//7

                btnHorizontalData.Visible = true;
                btnHorizontalData.Image = Resources.ImagesManager.ResultView;
            }
            else
            {
                calPointCount = tfDataSave.HoSetPoints.Length;//5或配置参数
                setpointCount = calPointCount;//5
            }

            //初始化数组大小
            setPoints = new float[setpointCount];
            // Row-based arrays use setpointCount, while khs, kls and beSetpoints below use
            // calPointCount.
            diffSetpoints = new float[setpointCount];

            setTempCells = new TableCell[setpointCount];
            setDiffTempCells = new TableCell[setpointCount];
            moveTempCells = new TableCell[setpointCount];
            exTempCells = new TableCell[setpointCount];
            innerTempCells = new TableCell[setpointCount];
            diffTempCells = new TableCell[setpointCount];
            tairTempCells = new TableCell[setpointCount];
            outHCells = new TableCell[setpointCount];
            outLCells = new TableCell[setpointCount];
            ofCells = new TableCell[setpointCount];
            uCells = new TableCell[setpointCount];
            iCells = new TableCell[setpointCount];

            khs = new float[calPointCount];
            kls = new float[calPointCount];
            beSetpoints = new float[calPointCount];

            #region 读取设定点及准备现场校准曲线

            // When no data is passed in, or its point count does not match, a placeholder is built
            // from the controller's base points with NaN targets and coefficients, so khs/kls
            // start as NaN.
            if (currentTempFieldCalData == null || currentTempFieldCalData.CalPointCount != calPointCount)
            {
                float[] spoints = Role == CalibrationRole.ControllerCalibration ? controller.GetPVCorrectionBaseSetpoints() : controller.GetBaseTempFieldCalpoints();

                this.currentTempFieldCalData = new TemperatureFieldCalibrationData((ushort)TemperatureUnit.C.Id, m_opt, Controller.Entity.Livedata.EnvironmentTemperature,
                    spoints, GetEmtryCalPoints(spoints.Length), GetEmtryCalPoints(spoints.Length), GetEmtryCalPoints(spoints.Length), DateTimeEx.Now.Date);
            }

            // Copies the coefficients in their incoming order; InitializeSetpoints reorders them
            // to match the run order, so it must run after these copies.
            Array.Copy(currentTempFieldCalData.Khs, khs, calPointCount);
            Array.Copy(currentTempFieldCalData.Kls, kls, calPointCount);
            #endregion

            #region 初始化温度设定点
            // Replaces setPoints and diffSetpoints with the ordered run arrays; DrawTable and
            // InitializePhaseTwo both depend on the result.
            InitializeSetpoints(targetDiffTemps, tfDataSave.HoSetPoints);

            // Gives dataSave the final row order so that its per-row arrays line up with the table
            // rows.
            dataSave.InitializePhaseTwo(setPoints, diffSetpoints);
            #endregion

            #region 用于计算的数据
            if (Role == CalibrationRole.ControllerCalibration)
            {
                TemperatureFieldCalibrationData beTempfieldCalData;
                // Reads the factory-role correction; on failure beKhs and beKls keep their default
                // MAX_STEPS arrays of zeros.
                if (Controller.Commands.GetAxialTempCorrection(out beTempfieldCalData, CalibrationRole.FactoryCalibration))
                {
                    beKhs = new float[beTempfieldCalData.CalPointCount];
                    beKls = new float[beTempfieldCalData.CalPointCount];

                    if (beTempfieldCalData == null)
                    {
                        float[] spoints = controller.GetPVCorrectionBaseSetpoints();
                        beTempfieldCalData = new TemperatureFieldCalibrationData((ushort)TemperatureUnit.C.Id, m_opt, Controller.Entity.Livedata.EnvironmentTemperature,
                        spoints, GetEmtryCalPoints(spoints.Length), GetEmtryCalPoints(spoints.Length), GetEmtryCalPoints(spoints.Length), DateTimeEx.Now.Date);

                    }
                    // The factory table may have a different point count from this run;
                    // GetFunValue later interpolates it at this run's setpoints.
                    beSetpoints = new float[beTempfieldCalData.CalPointCount];
                    Array.Copy(beTempfieldCalData.CalPoints, beSetpoints, beTempfieldCalData.CalPointCount);
                    Array.Copy(beTempfieldCalData.Khs, beKhs, beTempfieldCalData.CalPointCount);
                    Array.Copy(beTempfieldCalData.Kls, beKls, beTempfieldCalData.CalPointCount);
                }
            }
            #endregion
            this.SuspendLayout();

            // Tool Button Ok is used as Cancel button in this form
            toolBar.TopButton.DialogResult = DialogResult.None;
            // The designer's OK button acts as Cancel. DialogResult.None keeps a tap from closing
            // the form until Cancel_Click confirms and sets the result.
            toolBar.TopButton.Tapped += new EventHandler(Cancel_Click);

            // Change Tool Button Refuse to be Next Cal Step button
            toolBar.BottomButton.Visible = true;
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Image = Resources.ImagesManager.Start;
            // Each tap advances one point; when the run finishes, this handler is swapped for
            // btnSaveDataClick.
            toolBar.BottomButton.Tapped += new EventHandler(btnNextStep_Click);

            btnStop.Image = Resources.ImagesManager.Stop;
            btnStop.Visible = false;
            btnStop.Tapped += new EventHandler(btnStop_Click);

            btnRestart.Image = Resources.ImagesManager.Restart;

            table.Location = new System.Drawing.Point(5, 0);
            table.Visible = true;
            table.Parent = panel;
            table.ColumnHeadHeight = 0;
            table.ColumnHeadAlwaysVisible = false;
            // Must come after InitializeSetpoints, because it writes the setpoint and target
            // difference text for every row.
            DrawTable(string.Format("({0})",sysUnit.Name));

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Resumes from stored data. It takes the setpoints and target differences already held in
        /// dataSave instead of reordering them, shows the stored readings, and marks every row
        /// whose values are all finite as done, so the next run skips those rows.
        /// </summary>
        public TemperatureFieldCalAutoForm(IChannel chExt, IChannel chm, CalibrationRole role, float m_Opt, bool isSave, TemperatureFieldDataSave tfDataSave)
        {
            InitializeComponent();

            this.dataSave = tfDataSave;

            this.sysUnit = ((TemperatureChannel)(controller)).TemperatureUnit;

            Role = role;
            _isSave = isSave;

            channelExt = chExt;
            channelMove = chm;

            this.m_opt = m_Opt;

            moveTemp = new DataAcquisitionClass(3, role != CalibrationRole.ControllerCalibration ? (int)(60 * Controller.Entity.TempFieldDwellMinutes) : 600);
            exTemp = new DataAcquisitionClass(3, role != CalibrationRole.ControllerCalibration ? (int)(60 * Controller.Entity.TempFieldDwellMinutes) : 600);
            innerTemp = new DataAcquisitionClass(3, role != CalibrationRole.ControllerCalibration ? (int)(60 * Controller.Entity.TempFieldDwellMinutes) : 600);
            diffTemp = new DataAcquisitionClass(3, role != CalibrationRole.ControllerCalibration ? (int)(60 * Controller.Entity.TempFieldDwellMinutes) : 600);
            tairTemp = new DataAcquisitionClass(3, role != CalibrationRole.ControllerCalibration ? (int)(60 * Controller.Entity.TempFieldDwellMinutes) : 600);
            outHValues = new DataAcquisitionClass(4, role != CalibrationRole.ControllerCalibration ? (int)(60 * Controller.Entity.TempFieldDwellMinutes) : 600);
            outLValues = new DataAcquisitionClass(4, role != CalibrationRole.ControllerCalibration ? (int)(60 * Controller.Entity.TempFieldDwellMinutes) : 600);
            ofValue = new DataAcquisitionClass(4, role != CalibrationRole.ControllerCalibration ? (int)(60 * Controller.Entity.TempFieldDwellMinutes) : 600);
            uValue = new DataAcquisitionClass(4, role != CalibrationRole.ControllerCalibration ? (int)(60 * Controller.Entity.TempFieldDwellMinutes) : 600);
            iValue = new DataAcquisitionClass(4, role != CalibrationRole.ControllerCalibration ? (int)(60 * Controller.Entity.TempFieldDwellMinutes) : 600);

            currentDiffTemp = new DataAcquisitionClass(3, 10 * 60);

            if (Role != CalibrationRole.ControllerCalibration)
            {
                calPointCount = tfDataSave.HoSetPoints.Length;//5或配置参数
                setpointCount = calPointCount + 2;//7

                btnHorizontalData.Visible = true;
                btnHorizontalData.Image = Resources.ImagesManager.ResultView;
            }
            else
            {
                calPointCount = tfDataSave.HoSetPoints.Length;//5或配置参数
                setpointCount = calPointCount;//5
            }

            //初始化数组大小
            setPoints = new float[setpointCount];
            diffSetpoints = new float[setpointCount];

            setTempCells = new TableCell[setpointCount];
            setDiffTempCells = new TableCell[setpointCount];
            moveTempCells = new TableCell[setpointCount];
            exTempCells = new TableCell[setpointCount];
            innerTempCells = new TableCell[setpointCount];
            diffTempCells = new TableCell[setpointCount];
            tairTempCells = new TableCell[setpointCount];
            outHCells = new TableCell[setpointCount];
            outLCells = new TableCell[setpointCount];
            ofCells = new TableCell[setpointCount];
            uCells = new TableCell[setpointCount];
            iCells = new TableCell[setpointCount];

            khs = new float[calPointCount];
            kls = new float[calPointCount];
            beSetpoints = new float[calPointCount];

            #region 读取设定点及准备现场校准曲线

            if (currentTempFieldCalData == null || currentTempFieldCalData.CalPointCount != calPointCount)
            {
                float[] spoints = Role == CalibrationRole.ControllerCalibration ? controller.GetPVCorrectionBaseSetpoints() : controller.GetBaseTempFieldCalpoints();

                this.currentTempFieldCalData = new TemperatureFieldCalibrationData((ushort)TemperatureUnit.C.Id, m_opt, Controller.Entity.Livedata.EnvironmentTemperature,
                    spoints, GetEmtryCalPoints(spoints.Length), GetEmtryCalPoints(spoints.Length), GetEmtryCalPoints(spoints.Length), DateTimeEx.Now.Date);
            }
            
            Array.Copy(currentTempFieldCalData.Khs, khs, calPointCount);
            Array.Copy(currentTempFieldCalData.Kls, kls, calPointCount);
            #endregion

            #region 初始化温度设定点
            // Copies setpointCount entries from dataSave, so its arrays must hold at least that
            // many.
            Array.Copy(dataSave.SetPoints, setPoints, setPoints.Length);
            Array.Copy(dataSave.SetDiffPoints, diffSetpoints, diffSetpoints.Length);
            if (Role != CalibrationRole.ControllerCalibration)
            {
                // The list already contains the repeated rows, but those do not change the minimum
                // or maximum.
                baseDdtrpoint = new float[] { setPoints.Min(), setPoints.Max() };
            }
            #endregion
            #region 用于计算的数据
            if (Role == CalibrationRole.ControllerCalibration)
            {
                TemperatureFieldCalibrationData beTempfieldCalData;
                if (Controller.Commands.GetAxialTempCorrection(out beTempfieldCalData, CalibrationRole.FactoryCalibration))
                {
                    beKhs = new float[beTempfieldCalData.CalPointCount];
                    beKls = new float[beTempfieldCalData.CalPointCount];

                    if (beTempfieldCalData == null)
                    {
                        float[] spoints = controller.GetPVCorrectionBaseSetpoints();
                        beTempfieldCalData = new TemperatureFieldCalibrationData((ushort)TemperatureUnit.C.Id, m_opt, Controller.Entity.Livedata.EnvironmentTemperature,
                        spoints, GetEmtryCalPoints(spoints.Length), GetEmtryCalPoints(spoints.Length), GetEmtryCalPoints(spoints.Length), DateTimeEx.Now.Date);

                    }
                    beSetpoints = new float[beTempfieldCalData.CalPointCount];
                    Array.Copy(beTempfieldCalData.CalPoints, beSetpoints, beTempfieldCalData.CalPointCount);
                    Array.Copy(beTempfieldCalData.Khs, beKhs, beTempfieldCalData.CalPointCount);
                    Array.Copy(beTempfieldCalData.Kls, beKls, beTempfieldCalData.CalPointCount);
                }
            }
            #endregion
            this.SuspendLayout();

            // Tool Button Ok is used as Cancel button in this form
            toolBar.TopButton.DialogResult = DialogResult.None;
            toolBar.TopButton.Tapped += new EventHandler(Cancel_Click);

            // Change Tool Button Refuse to be Next Cal Step button
            toolBar.BottomButton.Visible = true;
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Image = Resources.ImagesManager.Start;
            toolBar.BottomButton.Tapped += new EventHandler(btnNextStep_Click);

            btnStop.Image = Resources.ImagesManager.Stop;
            btnStop.Visible = false;
            btnStop.Tapped += new EventHandler(btnStop_Click);

            btnRestart.Image = Resources.ImagesManager.Restart;

            table.Location = new System.Drawing.Point(5, 0);
            table.Visible = true;
            table.Parent = panel;
            table.ColumnHeadHeight = 0;
            table.ColumnHeadAlwaysVisible = false;
            DrawTable(string.Format("({0})", sysUnit.Name));

            // ShowData must run before the completeness check below, and the table must already
            // exist because ShowData writes into its cells.
            ShowData();
            for (int index = 0; index < setpointCount;index++ )
            {
                // A row counts as done only when every stored value for it is finite; NaN
                // placeholders leave it to be measured.
                if (CheckShowValues(index))
                {
                    caledIndexed.Add(index);
                }
            }

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Orders the base setpoints so the run starts at the end nearest the current internal
        /// reference temperature, carrying the target differences and coefficients along by index.
        /// With base {100, 50, 200}: a temperature of 25 gives the run 50, 100, 200, and 180 gives
        /// 200, 100, 50. For roles other than controller calibration, a repeat of the minimum and
        /// maximum follows each of them, with the target raised by the controller's DDTR offset.
        /// </summary>
        private void InitializeSetpoints(float[] targetDt, float[] spoints)
        {
            float[] baseSetpoints = new float[calPointCount];
            // Only the first calPointCount entries of the supplied setpoints are used.
            Array.Copy(spoints, baseSetpoints, baseSetpoints.Length);

            float[] targetDiff = new float[targetDt.Length];
            Array.Copy(targetDt, targetDiff, targetDt.Length);

            // Snapshots of khs/kls, because the reordered values are copied back into the same
            // arrays at the end.
            float[] rhs = new float[khs.Length];
            Array.Copy(khs, rhs, khs.Length);

            float[] rls = new float[kls.Length];
            Array.Copy(kls, rls, kls.Length);

            //DDTR
            baseDdtrpoint = new float[] { };
            // The minimum and maximum base setpoints are the points that get a second, offset row
            // and later yield measured coefficients.
            if (Role != CalibrationRole.ControllerCalibration)
            {
                baseDdtrpoint = new float[2];
                baseDdtrpoint[0] = baseSetpoints.Min();
                baseDdtrpoint[1] = baseSetpoints.Max();
            }

            List<float> finalSetpoints = new List<float>();
            List<float> finalTragetDiffPoints = new List<float>();
            List<float> finalKhs = new List<float>();
            List<float> finalKls = new List<float>();

            List<int> indexes = new List<int>();
            List<float> bases = baseSetpoints.ToList();
            float irsts = controller.Livedata.IntRefTemperature;

            float[] baseSetpoints1 = new float[calPointCount];
            Array.Copy(baseSetpoints, baseSetpoints1, calPointCount);

            List<float> ddd = baseSetpoints1.ToList();
            ddd.Sort();

            // Ascending order is used when the temperature is at or below the lowest point, or
            // closer to the lowest than to the highest; otherwise descending.
            if (irsts <= ddd.Min() || (Math.Abs(irsts - ddd.Min()) < Math.Abs(irsts - ddd.Max())))
            {
                for (int i = 0; i < ddd.Count; i++)
                {
                    finalSetpoints.Add(ddd[i]);
                    // IndexOf returns the first match, so if two base setpoints are equal, both
                    // sorted copies map to the position of the first one.
                    indexes.Add(bases.IndexOf(ddd[i]));
                }
            }
            else
            {
                for (int i = ddd.Count - 1; i >= 0; i--)
                {
                    finalSetpoints.Add(ddd[i]);
                    indexes.Add(bases.IndexOf(ddd[i]));
                }
            }
            
            // indexes[i] is the original position of the i-th run setpoint, so each target
            // difference and coefficient follows its setpoint.
            for (int i = 0; i < bases.Count; i++)
            {
                finalTragetDiffPoints.Add(targetDiff[indexes[i]]);
                finalKhs.Add(rhs[indexes[i]]);
                finalKls.Add(rls[indexes[i]]);
            }

            if (Role == CalibrationRole.ControllerCalibration)
            {
                setPoints = new float[finalSetpoints.Count];
                diffSetpoints = new float[finalTragetDiffPoints.Count];

                Array.Copy(finalSetpoints.ToArray(), setPoints, finalSetpoints.Count);
                Array.Copy(finalTragetDiffPoints.ToArray(), diffSetpoints, finalTragetDiffPoints.Count);

                // The copied count equals calPointCount, the length of khs/kls.
                Array.Copy(finalKhs.ToArray(), khs, finalKhs.Count);
                Array.Copy(finalKls.ToArray(), kls, finalKls.Count);
            }
            else
            {
                //添加DDTR设定点和偏置
                List<float> setpoints = new List<float>();
                List<float> diffsetpoints = new List<float>();
                for (int i = 0; i < baseSetpoints.Length; i++)
                {
                    setpoints.Add(finalSetpoints[i]);
                    diffsetpoints.Add(finalTragetDiffPoints[i]);
                    // Example: ascending base 50 to 250 with DDTR d gives rows 50, 50, 100, 150,
                    // 200, 250, 250 with targets t50, t50+d, t100, t150, t200, t250, t250+d.
                    if (baseDdtrpoint.Contains(finalSetpoints[i]))
                    {
                        setpoints.Add(finalSetpoints[i]);
                        diffsetpoints.Add(finalTragetDiffPoints[i] + controller.GetTempFieldDDTR);
                    }
                }
                setPoints = new float[setpoints.Count];
                Array.Copy(setpoints.ToArray(), setPoints, setPoints.Length);

                diffSetpoints = new float[diffsetpoints.Count];
                Array.Copy(diffsetpoints.ToArray(), diffSetpoints, diffSetpoints.Length);

                Array.Copy(finalKhs.ToArray(), khs, finalKhs.Count);
                Array.Copy(finalKls.ToArray(), kls, finalKls.Count);
            }
        }

        /// <summary>
        /// Starts the run as soon as the form loads: calIndex is still -1 here, so
        /// btnNextStep_Click takes its start branch.
        /// </summary>
        private void TemperatureFieldCalAutoForm_Load(object sender, EventArgs e)
        {
            if (controller != null)
            {
                // Prepares the running-data store before the handlers registered next begin adding
                // data messages to it.
                TempCalRunningDataSave.Entity.InitializeTempField();
                RegisterEvents(true);

                btnNextStep_Click(this, new EventArgs());
            }
        }        

        /// <summary>
        /// 创建Emty校准点
        /// </summary>
        /// <param name="length">float数组长度</param>
        /// <returns>返回Emty校准点</returns>
        private static float[] GetEmtryCalPoints(int length)
        {
            // Builds an array of NaN values used as an empty curve; CheckShowValues and the
            // row-completeness logic treat NaN as a missing value.
            List<float> cal = new List<float>();

            for (int i = 0; i < length; i++)
            {
                cal.Add(float.NaN);
            }

            return cal.ToArray();
        }
        #endregion

        #region 绘制表格
        /// <summary>
        /// Builds a 13-column table: a title row, then one row per setpoint. For controller
        /// calibration the width is 0, which leaves only the setpoint, external reference and Tgrd
        /// columns visible.
        /// </summary>
        private void DrawTable(string unitName)
        {
            int columnWidth = Role != CalibrationRole.ControllerCalibration ? 80 : 0;
            table.Size = new Size(530, 405);
            table.AddColumn(@"setpoints", 150);
            table.AddColumn(@"setDiff", columnWidth);
            table.AddColumn(@"Ext.Ref", 150);
            table.AddColumn(@"Tgrd", 150);
            table.AddColumn(@"Int.Ref", columnWidth);
            table.AddColumn(@"Dt", columnWidth);
            table.AddColumn(@"Tair", columnWidth);
            table.AddColumn(@"IntShow", columnWidth);
            table.AddColumn(@"OutH", columnWidth);
            table.AddColumn(@"OutL", columnWidth);
            table.AddColumn(@"OF", columnWidth);
            table.AddColumn(@"U", columnWidth);
            table.AddColumn(@"I", columnWidth);

            List<string> titles = new List<string>();
            titles.Add(string.Format("{0}\r\n{1}", StringsManager.GetString("DRADETO_Calibration_TempField_SetTemp"),unitName));
            titles.Add(string.Format("{0}\r\n{1}",StringsManager.GetString("DRADETO_Calibration_TempField_SetDiffTemp"),unitName));
            titles.Add(string.Format("{0}\r\n{1}", StringsManager.GetString("DRADETO_Calibration_TempField_ExTemp"), unitName));
            // The MoveTemp resource text is used as the format string itself, with HeightOfTmAt60
            // as its argument and the unit appended.
            titles.Add(string.Format(StringsManager.GetString("DRADETO_Calibration_TempField_MoveTemp") + "\r\n" + unitName, dataSave.HeightOfTmAt60));
            titles.Add(string.Format("{0}\r\n{1}",StringsManager.GetString("DRADETO_Calibration_TempField_InnerTemp"),unitName));
            titles.Add(string.Format("{0}\r\n{1}",StringsManager.GetString("DRADETO_Calibration_TempField_DiffTemp"),unitName));
            titles.Add(string.Format("{0}\r\n{1}",StringsManager.GetString("DRADETO_Calibration_TempField_Tair"),unitName));
            titles.Add("PV");
            titles.AddRange(new string[] {"OutH", "OutL", "OF", "U(V)", "I(A)" });
            table.AddRow(45, titles.ToArray());

            //创建表格行
            for (int i = 0; i < setpointCount; i++)
            {
                table.AddRow(45, new string[] { string.Empty });
            }

            // Table column 3 holds moveTemp (Tgrd) and column 4 holds innerTemp. OnTableCellTapped
            // relies on this same column order.
            for (int i = 1; i < setpointCount + 1; i++)
            {
                setTempCells[i - 1] = table.Rows[i][0];
                setDiffTempCells[i - 1] = table.Rows[i][1];
                exTempCells[i - 1] = table.Rows[i][2];
                innerTempCells[i - 1] = table.Rows[i][4];
                moveTempCells[i - 1] = table.Rows[i][3];
                diffTempCells[i - 1] = table.Rows[i][5];
                tairTempCells[i - 1] = table.Rows[i][6];
                intShowCells[i - 1] = table.Rows[i][7];
                outHCells[i - 1] = table.Rows[i][8];
                outLCells[i - 1] = table.Rows[i][9];
                ofCells[i - 1] = table.Rows[i][10];
                uCells[i - 1] = table.Rows[i][11];
                iCells[i - 1] = table.Rows[i][12];
            }

            for (int i = 0; i < setpointCount; i++)
            {
                // Differences are converted without an offset: a 10 °C target difference is shown
                // as 18 °F, not 50 °F.
                setTempCells[i].Text = TextConverter.Format((double)sysUnit.ConvertFromCelsius(setPoints[i]), 3);
                setDiffTempCells[i].Text = TextConverter.Format((double)TemperatureUnit.ConvertDiffFromCelsius(diffSetpoints[i], sysUnit), 3);
                // Cells can be edited by hand only for roles other than controller calibration,
                // and the handlers also refuse while a point is running.
                if (Role != CalibrationRole.ControllerCalibration)
                {
                    setDiffTempCells[i].OnTableCellClick += new EventHandler(OnDiffTempCellTapped);
                    exTempCells[i].OnTableCellClick += new EventHandler(OnTableCellTapped);
                    moveTempCells[i].OnTableCellClick += new EventHandler(OnTableCellTapped);
                    innerTempCells[i].OnTableCellClick += new EventHandler(OnTableCellTapped);
                    diffTempCells[i].OnTableCellClick += new EventHandler(OnTableCellTapped);
                    tairTempCells[i].OnTableCellClick += new EventHandler(OnTableCellTapped);
                    intShowCells[i].OnTableCellClick += new EventHandler(OnTableCellTapped);
                    outHCells[i].OnTableCellClick += new EventHandler(OnTableCellTapped);
                    outLCells[i].OnTableCellClick += new EventHandler(OnTableCellTapped);
                    ofCells[i].OnTableCellClick += new EventHandler(OnTableCellTapped);
                    uCells[i].OnTableCellClick += new EventHandler(OnTableCellTapped);
                    iCells[i].OnTableCellClick += new EventHandler(OnTableCellTapped);
                }
            }
        }

        /// <summary>
        /// 只在数据读取时调用
        /// </summary>
        private void ShowData()
        {
            // Redraws every measured column from dataSave in the default color, which replaces any
            // live values still shown in the active row.
            for (int i = 0; i < dataSave.SetPoints.Length; ++i)
            {
                table.SetCellText(moveTempCells[i], TextConverter.Format((double)sysUnit.ConvertFromCelsius(dataSave.MoveValues[i]), 3), defautForeColor);
                table.SetCellText(exTempCells[i], TextConverter.Format((double)sysUnit.ConvertFromCelsius(dataSave.ExtRefValues[i]), 3), defautForeColor);
                table.SetCellText(innerTempCells[i], TextConverter.Format((double)sysUnit.ConvertFromCelsius(dataSave.IntRefValues[i]), 3), defautForeColor);
                table.SetCellText(diffTempCells[i], TextConverter.Format((double)TemperatureUnit.ConvertDiffFromCelsius(dataSave.DiffTempValues[i],sysUnit), 3), defautForeColor);
                table.SetCellText(tairTempCells[i], TextConverter.Format((double)sysUnit.ConvertFromCelsius(dataSave.TairTempValues[i]), 3), defautForeColor);
                table.SetCellText(outHCells[i], TextConverter.Format((double)dataSave.OutHValues[i], 3), defautForeColor);
                table.SetCellText(outLCells[i], TextConverter.Format((double)dataSave.OutLValues[i], 3), defautForeColor);
                table.SetCellText(ofCells[i], TextConverter.Format((double)dataSave.OfValues[i], 3), defautForeColor);
                table.SetCellText(uCells[i], TextConverter.Format((double)dataSave.UValues[i], 3), defautForeColor);
                table.SetCellText(iCells[i], TextConverter.Format((double)dataSave.IValues[i], 3), defautForeColor);
                table.SetCellText(intShowCells[i], TextConverter.Format((double)sysUnit.ConvertFromCelsius(dataSave.IntShowValues[i]), 3), defautForeColor);
            }
            table.Update();
        }

        /// <summary>
        /// Lets the user change a row's target difference while no point is running. The value is
        /// entered in the display unit and stored in Celsius, both in the working array and in
        /// dataSave.
        /// </summary>
        private void OnDiffTempCellTapped(object sender, EventArgs e)
        {
            if (calIndex >= 0)
            {
                return;
            }

            TableCell selectCell = sender as TableCell;
            // The row is found by the cell's position in the column array, which matches the row
            // order.
            int selectedRowIndex = setDiffTempCells.ToList().IndexOf(selectCell);
            using (NumericBox nb = new NumericBox())
            {
                nb.Title = string.Format("{0}({1})", StringsManager.GetString("DRADETO_Calibration_TempField_SetDiffTemp"), sysUnit.Name);
                nb.Value = TemperatureUnit.ConvertDiffFromCelsius(diffSetpoints[selectedRowIndex],sysUnit);
                nb.Decimals = 3;
                if (nb.ShowDialog() == DialogResult.OK)
                {
                    table.SetCellText(selectCell, TextConverter.Format((double)nb.ValueF, 3), defautForeColor);
                    diffSetpoints[selectedRowIndex] = TemperatureUnit.ConvertDiffToCelsius(nb.ValueF, sysUnit); ;
                    dataSave.SetDiffPoints[selectedRowIndex] = TemperatureUnit.ConvertDiffToCelsius(nb.ValueF, sysUnit);
                }
            }
        }

        /// <summary>
        /// Lets the user overwrite a measured value while idle. The column decides which dataSave
        /// array receives it; temperatures are converted to Celsius, and the output, voltage and
        /// current values are stored as entered.
        /// </summary>
        private void OnTableCellTapped(object sender, EventArgs e)
        {
            if (calIndex >= 0)
            {
                return;
            }

            TableCell selectCell = sender as TableCell;
            // RowNumber counts the title row, so 1 is subtracted to get the data index.
            int selectedRowIndex = selectCell.RowNumber - 1;
            int selectedColumnIndex = selectCell.ColumnNumber;

            using (NumericBox nb = new NumericBox())
            {
                nb.Title = @"Test";
                try
                {
                    // Text that does not parse starts the dialog at 0.
                    nb.Value = float.Parse(selectCell.Text);
                }
                catch
                {
                    nb.Value = 0;
                }
                nb.Decimals = 3;
                if (nb.ShowDialog() == DialogResult.OK)
                {
                    table.SetCellText(selectCell, TextConverter.Format((double)nb.ValueF, 3), defautForeColor);

                    // Columns 0 and 1 have no case here; the target difference column has its own
                    // handler.
                    switch (selectedColumnIndex)
                    {
                        case 2:
                            dataSave.ExtRefValues[selectedRowIndex] = sysUnit.ConvertToCelsius(nb.ValueF);
                            break;
                        case 3:
                            dataSave.MoveValues[selectedRowIndex] = sysUnit.ConvertToCelsius(nb.ValueF);
                            break;
                        case 4:
                            dataSave.IntRefValues[selectedRowIndex] = sysUnit.ConvertToCelsius(nb.ValueF);
                            break;
                        case 5:
                            dataSave.DiffTempValues[selectedRowIndex] = TemperatureUnit.ConvertDiffToCelsius(nb.ValueF, sysUnit);
                            break;
                        case 6:
                            dataSave.TairTempValues[selectedRowIndex] = sysUnit.ConvertToCelsius(nb.ValueF);
                            break;
                        case 7:
                            dataSave.IntShowValues[selectedRowIndex] = sysUnit.ConvertToCelsius(nb.ValueF);
                            break;
                        case 8:
                            dataSave.OutHValues[selectedRowIndex] = nb.ValueF;
                            break;
                        case 9:
                            dataSave.OutLValues[selectedRowIndex] = nb.ValueF;
                            break;
                        case 10:
                            dataSave.OfValues[selectedRowIndex] = nb.ValueF;
                            break;
                        case 11:
                            dataSave.UValues[selectedRowIndex] = nb.ValueF;
                            break;
                        case 12:
                            dataSave.IValues[selectedRowIndex] = nb.ValueF;
                            break;
                    }

                    // Once every stored value for the row is finite, the row is marked as done and
                    // dataSave is saved at once.
                    if (CheckShowValues(selectedRowIndex))
                    {
                        caledIndexed.Add(selectedRowIndex);
                        dataSave.Save(Role);
                    }
                }
            }
        }
        #endregion
     
        #region 事件处理

        /// <summary>
        /// Each handler is removed before it is added, so repeated calls leave exactly one
        /// subscription. Registering switches the virtual reference to Diff control; unregistering
        /// switches it back to Internal.
        /// </summary>
        private void RegisterEvents(bool value)
        {                       
            if (value)
            {
                controller.OnPVValueChanged -= new OnPVValueChangedEventHandler(controller_OnPVValueChanged);
                controller.OnPVValueChanged += new OnPVValueChangedEventHandler(controller_OnPVValueChanged);

                VirtualReferenceChannel.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(VirtualChannel_OnPVValueChanged);
                VirtualReferenceChannel.Entity.OnPVValueChanged += new OnPVValueChangedEventHandler(VirtualChannel_OnPVValueChanged);

                VirtualReferenceChannel.Entity.SetExtReferenceControl(value, channelExt, channelMove, TemperatureReference.Diff);

            }
            else
            {
                controller.OnPVValueChanged -= new OnPVValueChangedEventHandler(controller_OnPVValueChanged);
                VirtualReferenceChannel.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(VirtualChannel_OnPVValueChanged);
                VirtualReferenceChannel.Entity.SetExtReferenceControl(value, channelExt, channelMove, TemperatureReference.Internal);
            }           
        }

        /// <summary>
        /// Samples the external and moving reference readings for the active row on the UI thread.
        /// It also logs a full data row and switches from the approach timer to the stability timer
        /// once the reference is close to the setpoint.
        /// </summary>
        private void VirtualChannel_OnPVValueChanged(IChannel ch, params double[] value)
        {
            UIHelper.UIThread(this, () =>
            {
                if (calIndex >= 0 && calIndex < setpointCount)
                {
                    try
                    {
                        // Errors while logging are swallowed, so a failed log write does not stop
                        // the sampling below.
                        TempCalRunningDataSave.Entity.AddDataMessage(new double[] {setPoints[calIndex],diffSetpoints[calIndex], VirtualReferenceChannel.Entity.PV,VirtualReferenceChannel.Entity.SV,
                        LiveData.ControlRelatedData.InternalTempRaw, Controller.Entity.Livedata.IntRefUserTemperatureRaw,Controller.Entity.Livedata.IntRefTemperature,LiveData.ControlRelatedData.InternalDiffTempRaw,
                        Controller.Entity.Livedata.EnvironmentTemperature, Controller.Entity.Livedata.HighLevelOutput,Controller.Entity.Livedata.LowLevelOutput, Controller.Entity.Livedata.FanOutput,
                        LiveData.ControlRelatedData.SupplyVoltage,LiveData.ControlRelatedData.SupplyCurrent});
                    }
                    catch
                    {
                    }

                    exTemp.Add(VirtualReferenceChannel.Entity.PV);
                    table.SetCellText(exTempCells[calIndex], TextConverter.Format(sysUnit.ConvertFromCelsius(exTemp.CurrentValue), 3), Color.Empty);

                    moveTemp.Add(VirtualReferenceChannel.Entity.SV);
                    table.SetCellText(moveTempCells[calIndex], TextConverter.Format(sysUnit.ConvertFromCelsius(moveTemp.CurrentValue), 3), Color.Empty);

                    currentDiffTemp.Add(Math.Abs(VirtualReferenceChannel.Entity.SV - VirtualReferenceChannel.Entity.PV - diffSetpoints[calIndex]));

                    // PV and setpoints are both in Celsius. For setpoint 200, a PV of 191.5 gives
                    // a distance of 8.5, which is below 10, so the timers switch. conTimer is null
                    // afterwards, so this happens once per point.
                    if (conTimer != null && Math.Abs(VirtualReferenceChannel.Entity.PV - setPoints[calIndex]) < 10.0F)
                    {
                        StopConTimer();
                        StartStabTimer();
                    }
                }
            });
        }

        /// <summary>
        /// Adds one sample per controller tick to each buffer for the active row and writes the
        /// values into its cells.
        /// </summary>
        private void controller_OnPVValueChanged(IChannel ch, params double[] value)
        {
            UIHelper.UIThread(this, () =>
            {
                // Returning here also skips the table refresh at the end.
                if (tickCounter == (long)controller.Livedata.TickCounter)
                    return;

                tickCounter = controller.Livedata.TickCounter; ;
                if (calIndex >= 0 && calIndex < setpointCount)
                {
                    // Controller calibration samples the user-corrected raw internal reference;
                    // other roles sample the raw internal temperature.
                    if (Role == CalibrationRole.ControllerCalibration)
                    {
                        innerTemp.Add(Controller.Entity.Livedata.IntRefUserTemperatureRaw);
                    }
                    else
                    {
                        innerTemp.Add(LiveData.ControlRelatedData.InternalTempRaw);
                    }
                    table.SetCellText(innerTempCells[calIndex], TextConverter.Format(sysUnit.ConvertFromCelsius(innerTemp.CurrentValue), 3), Color.Empty);

                    tairTemp.Add(Controller.Entity.Livedata.EnvironmentTemperature);
                    table.SetCellText(tairTempCells[calIndex], TextConverter.Format(sysUnit.ConvertFromCelsius(tairTemp.CurrentValue), 3), Color.Empty);

                    diffTemp.Add(LiveData.ControlRelatedData.InternalDiffTempRaw);
                    table.SetCellText(diffTempCells[calIndex], TextConverter.Format(TemperatureUnit.ConvertDiffFromCelsius(diffTemp.CurrentValue, sysUnit), 3), Color.Empty);

                    // The PV text is written directly instead of being buffered; it is later
                    // parsed back from this cell when the row is recorded and when the result is
                    // computed.
                    table.SetCellText(intShowCells[calIndex], controller.PVText, Color.Empty);

                    outHValues.Add(Controller.Entity.Livedata.HighLevelOutput);
                    table.SetCellText(outHCells[calIndex], outHValues.CurrentValueText, Color.Empty);

                    outLValues.Add(Controller.Entity.Livedata.LowLevelOutput);
                    table.SetCellText(outLCells[calIndex], outLValues.CurrentValueText, Color.Empty);

                    ofValue.Add(Controller.Entity.Livedata.FanOutput);
                    table.SetCellText(ofCells[calIndex], ofValue.CurrentValueText, Color.Empty);

                    uValue.Add(LiveData.ControlRelatedData.SupplyVoltage);
                    table.SetCellText(uCells[calIndex], uValue.CurrentValueText, Color.Empty);

                    iValue.Add(LiveData.ControlRelatedData.SupplyCurrent);
                    table.SetCellText(iCells[calIndex], iValue.CurrentValueText, Color.Empty);
                }
                table.Refresh();
            });
        }

        #region 过程控制

        /// <summary>
        /// After confirmation it puts the controller back into measure mode, clears the calibration
        /// phase and closes the form as Cancel; the Closing handler does the remaining teardown.
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e)
        {
            if (DRADETO.UI.Components.IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_AskAbort"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                if (!(calIndex < 0))
                {
                    RegisterEvents(false);                    
                }
                controller.SetMeasure();
                TempFieldCalibartionMgr.Phase = CalPhase.None;
                this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// After confirmation it ends the current point. Rows already recorded stay in dataSave.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            if (DRADETO.UI.Components.IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_TempField_MsgAskStopCal"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                StopControl();
            }
        }

        /// <summary>
        /// Uses the same remove-then-add pattern as RegisterEvents, so only one status subscription
        /// exists.
        /// </summary>
        private void RegisterControlArrivedEvent(bool value)
        {
            if (value)
            {
                controller.OnControllingStatusChanged -= new OnControllingStatusChangedEventHandler(Controller_OnControllingStatusChanged);
                controller.OnControllingStatusChanged += new OnControllingStatusChangedEventHandler(Controller_OnControllingStatusChanged);
            }
            else
            {
                controller.OnControllingStatusChanged -= new OnControllingStatusChangedEventHandler(Controller_OnControllingStatusChanged);
            }
        }

        /// <summary>
        /// If control status drops to None while a point is active, the run stops, error is set and
        /// a message built by HorizontalTemperatureFieldCalForm.CheckError is shown. The bound
        /// checked here is calPointCount, not setpointCount.
        /// </summary>
        private void Controller_OnControllingStatusChanged(Controller sender, ControlStatus status)
        {
            UIHelper.UIThread(this, () =>
            {
                if (calIndex >= 0 && calIndex < calPointCount)
                {
                    ControlStatus ctrlStatus = sender.Status;
                    if (ctrlStatus == ControlStatus.None)
                    {
                        UIHelper.UIThread(this, () =>
                        {
                            StopControl();
                            error = true;
                            string msg = HorizontalTemperatureFieldCalForm.CheckError(Controller.Entity.Livedata.IntRefTemperature,
                                VirtualReferenceChannel.Entity.PV, VirtualReferenceChannel.Entity.SV, sysUnit);

                            IMessageBox.Show(string.Format("{0}\r\n{1}", StringsManager.GetString("DRADETO_Diagnosis_Controller_ControlError"), msg),
                                    StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        });
                    }
                }
            });
        }
        /// <summary>
        /// 停止控制
        /// </summary>
        private void StopControl()
        {
            // Stops both timers, gives the bottom button back, releases the reference control and
            // returns the controller to measure mode. It then clears the buffers, un-highlights
            // the active row and redraws from dataSave. calIndex is reset last, because the
            // un-highlighting needs its old value.
            StopConTimer();
            StopStabTimer();

            btnStop.Visible = false;

            toolBar.BottomButton.Enabled = true;
            toolBar.BottomButton.Active = false;

            RegisterControlArrivedEvent(false);
            VirtualReferenceChannel.Entity.SetExtReferenceControl(false, channelExt, channelMove, TemperatureReference.Internal);
            controller.SetMeasure();

            ClearStableCheck();

            if (calIndex >= 0 && calIndex < setpointCount)//字体变回未激活
            {           
                foreach (TableCell cell in table[calIndex + 1])
                {
                    table.SetCellInfo(cell, cell.Text, defautForeColor, defautBackColor, valueFont);
                }
            }
            // Any live values of the current row that were not recorded are replaced by what
            // dataSave holds.
            ShowData();

            calIndex = -1;
        }

        /// <summary>
        /// Starts the stability thread only if none is running, then starts a new approach timer
        /// for the point.
        /// </summary>
        private void controllerStableCheckStart()
        {
            if (thDataCountEnough == null)
            {
                thDataCountEnough = new Thread(OnCheckDataEnough);
                thDataCountEnough.IsBackground = true;
                thDataCountEnough.Start();
            }

            StartConTimer();
        }

        /// <summary>
        /// Creates a new timer on every call; 3600000 ms is one hour.
        /// </summary>
        private void StartConTimer()
        {
            conTimer = new System.Windows.Forms.Timer();
            conTimer.Interval = 3600000;
            conTimer.Tick += new EventHandler(controlSp_Timer);
            conTimer.Enabled = true;
        }

        /// <summary>
        /// Created only when none exists, so repeated near-setpoint readings do not restart the
        /// hour.
        /// </summary>
        private void StartStabTimer()
        {
            if (null == stabTimer)
            {
                stabTimer = new System.Windows.Forms.Timer();
                stabTimer.Interval = 3600000;
                stabTimer.Tick += new EventHandler(stableCheck_Timer);
                stabTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Setting conTimer to null is what VirtualChannel_OnPVValueChanged checks, so the switch
        /// to the stability timer happens only once per point.
        /// </summary>
        private void StopConTimer()
        {
            if (conTimer != null)
            {
                try
                {
                    conTimer.Enabled = false;
                    conTimer.Dispose();
                }
                catch
                {
                    ;
                }
                finally
                {
                    conTimer = null;
                }
            }
        }

        private void StopStabTimer()
        {
            if (stabTimer != null)
            {
                try
                {
                    stabTimer.Enabled = false;
                    stabTimer.Dispose();
                }
                catch
                {
                    ;
                }
                finally
                {
                    stabTimer = null;
                }
            }
        }

        /// <summary>
        /// Flags the error, logs it and warns, but leaves control running. The timer stays enabled,
        /// so the warning repeats every hour until it is stopped.
        /// </summary>
        private void controlSp_Timer(object sender, EventArgs e)
        {
            error = true;

            TempCalRunningDataSave.Entity.LogMessage(string.Format("{0} : Temperature control overtime", typeof(TemperatureFieldCalAutoForm)));

            DRADETO.UI.Components.IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_TempField_MsgControlOverTime"),
                StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        /// <summary>
        /// Works like the approach timeout, but for the stability phase.
        /// </summary>
        private void stableCheck_Timer(object sender, EventArgs e)
        {
            error = true;

            TempCalRunningDataSave.Entity.LogMessage(string.Format("{0} : Determine temperature stability overtime", typeof(TemperatureFieldCalAutoForm)));

            DRADETO.UI.Components.IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_TempField_MsgControlOverTime"),
                StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// 停止稳态检查的线程，定时器
        /// </summary>
        private void ExitThread()
        {
            // Aborts the stability thread, if any, and drops both timers. btnNextStep_Click calls
            // this first, so an earlier check cannot advance a point a second time.
            if (thDataCountEnough != null)
            {
                try
                {
                    thDataCountEnough.Abort();
                }
                catch
                {
                    ;
                }
                finally
                {
                    thDataCountEnough = null;
                }
            }

            StopConTimer();
            StopStabTimer();
        }

        /// <summary>
        /// 稳态检查的线程
        /// </summary>
        private void OnCheckDataEnough()
        {
            // Polls once a second until five buffers hold enough samples and four of them are
            // stable, then stops the stability timer and hands over to btnNextStep_Click on the UI
            // thread. tairTemp only has to be full; it is not tested for stability.
            while (true)
            {
                Thread.Sleep(1 * 1000);//1s
                if (moveTemp.IsCountEnough && exTemp.IsCountEnough && innerTemp.IsCountEnough && diffTemp.IsCountEnough
                    && tairTemp.IsCountEnough)
                {
                    //typeA <= 350度,tolerance/2
                    double stabilityTol = Controller.Entity.ControllerType == ControllerType.TypeA && setPoints[this.CalIndex] <= 350 ? (Controller.Entity.TempFieldTolerance / 2) : Controller.Entity.TempFieldTolerance;                    
                    // The tolerance is halved for TypeA controllers at or below 350: a tolerance
                    // of 0.2 at setpoint 300 becomes 0.1, and stays 0.2 at 400. moveTemp is
                    // checked against setpoint plus target difference, and exTemp against the
                    // setpoint.
                    if (moveTemp.IsStable(stabilityTol, true, setPoints[this.CalIndex] + DiffSetpoints[this.CalIndex]) &&
                        exTemp.IsStable(stabilityTol, true, setPoints[this.CalIndex]) &&
                        innerTemp.IsStable(stabilityTol, false, setPoints[this.CalIndex]) &&
                        diffTemp.IsStable(stabilityTol, false, 0) )
                    {
                        StopStabTimer();
                        break;
                    }
                }
            }
            // Recording and advancing touch controls and timers, so they are marshalled to the UI
            // thread.
            UIHelper.UIThread(this, () =>
            {
                btnNextStep_Click(this, new EventArgs());
            });
            thDataCountEnough = null;
        }

        /// <summary>
        /// Stability thread; it is null when no check is running, and controllerStableCheckStart
        /// relies on that.
        /// </summary>
        Thread thDataCountEnough = null;

        /// <summary>
        /// Either starts a run (calIndex below 0) or records the active row and moves to the next
        /// one. In both cases it sends the next setpoint with retries and starts the stability
        /// check, or it finishes the run and swaps the bottom button to save.
        /// </summary>
        private void btnNextStep_Click(object sender, EventArgs e)
        {
            ExitThread();

            if (calIndex < 0)//开始校准
            {
                // Without a unit on the controller channel, the run does not start and an error
                // sound plays.
                if (((BaseChannel)controller).Unit != null)
                {
                    error = false;
                    calIndex = 0;
                    toolBar.BottomButton.Image = Resources.ImagesManager.Start;
                    btnStop.Visible = true;

                    ClearStableCheck();

                    toolBar.BottomButton.Enabled = false;
                    RegisterControlArrivedEvent(true);

                    // Copies the controller's current options and overrides them for calibration.
                    // The slew rate is ControlConfigSettings.MaxSlewRateCelsius divided by 60, so
                    // 6 gives 0.1, and the setpoint limits are turned off.
                    ControlOptions optionsCtrl = new ControlOptions(Controller.Entity.CtrlOptions);
                    
                    optionsCtrl.StabilizationDwellMinutes = Controller.Entity.ControllerCalDwellMinutes;
                    optionsCtrl.StabilityToleranceCelsius = Controller.Entity.TempFieldTolerance;
                    optionsCtrl.TargetToleranceCelsius = Controller.Entity.TempFieldTolerance;
                    optionsCtrl.SlewRateCelsiusPerSeconds = ControlConfigSettings.MaxSlewRateCelsius / 60d;
                    optionsCtrl.SetpointLimits.Enabled = false;

                    Controller.Entity.SetControlParams(optionsCtrl);
                    VirtualReferenceChannel.Entity.SetExtReferenceControl(true, channelExt, channelMove, TemperatureReference.Diff);

                    // Skips rows already done; if rows 0 and 1 are complete, the run starts at 2.
                    // If every row is done, the finish branch below runs at once.
                    while (caledIndexed.Contains(calIndex))
                    {
                        calIndex += 1;
                    }

                    if (calIndex < setpointCount)
                    {                        
                        // Waits on the UI thread for control to become enabled: at most 25 tries
                        // of 200 ms, 5 seconds in all.
                        for (int i = 0; i < 25; i++)
                        {
                            if (controller.IsControlEnable == false)
                                Thread.Sleep(200);
                            else
                            {
                                break;
                            }
                        }

                        int n = 0;
                        // The setpoint and difference are sent in the display unit. After six
                        // failed attempts the user chooses: Retry resets the counter, Cancel stops
                        // the run.
                        while (!controller.SetAutoControlParam(ControlStatus.GlobalDiff, (double)sysUnit.ConvertFromCelsius(setPoints[this.CalIndex]),
                            (double)TemperatureUnit.ConvertDiffFromCelsius(diffSetpoints[this.CalIndex],sysUnit), sysUnit, controller.CtrlOptions.SlewRateCelsiusPerSeconds))
                        {
                            n++;
                            TempCalRunningDataSave.Entity.LogMessage(string.Format("{0}:Temperature field calibration retry {1},setpoint:{2},setDiffPoint:{3}", typeof(TemperatureFieldCalAutoForm), n, setPoints[this.CalIndex], diffSetpoints[this.CalIndex]));
                            if (n > 5)
                            {
                                error = true;
                                if (DRADETO.UI.Components.IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Controller_MsgControlErrorRetry"),
                                    StringsManager.GetString("DRADETO_Services_Calibration"),
                                    MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Retry)
                                {
                                    error = false;
                                    n = 0;
                                    continue;
                                }
                                else
                                {
                                    StopControl();
                                    return;
                                }
                            }
                        }

                        controllerStableCheckStart();
                    }
                    else
                    {
                        // Reached when every row was already done, so the form goes straight to
                        // the save state.
                        StopControl();
                        controller.SetMeasure();

                        TempCalRunningDataSave.Entity.Close();

                        RegisterControlArrivedEvent(false);
                        VirtualReferenceChannel.Entity.SetExtReferenceControl(false, channelExt, channelMove, TemperatureReference.Internal);
                        UIHelper.UIThread(this, () =>
                        {
                            btnStop.Enabled = false;
                            toolBar.BottomButton.Image = Resources.ImagesManager.File_Save;
                            toolBar.BottomButton.Enabled = true;

                            toolBar.BottomButton.Tapped -= new EventHandler(btnNextStep_Click);
                            toolBar.BottomButton.Tapped += new EventHandler(btnSaveDataClick);

                            DRADETO.UI.Components.IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_CalibrationEnd"),
                                StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Warning,15*1000);
                        });
                    }
                }
                else
                {
                    Sound.Error();
                }
            }
            else//本次校验结束，转到下一个数值
            {
                // Records the active row: its buffer values, the target values and the PV text go
                // into dataSave, which is saved, and then the next row is started.
                if (calIndex < setpointCount)
                {
                    //失去选中
                    foreach (TableCell cell in table.Rows[calIndex + 1])
                    {
                        table.SetCellInfo(cell, cell.Text, defautForeColor, defautBackColor, valueFont);
                    }

                    // Removing first keeps each row listed at most once.
                    if (caledIndexed.Contains(calIndex))
                    {
                        caledIndexed.Remove(calIndex);
                    }
                    caledIndexed.Add(calIndex);

                    try
                    {
                        dataSave.SetPoints[calIndex] = this.setPoints[calIndex];
                        dataSave.SetDiffPoints[calIndex] = this.diffSetpoints[calIndex];
                        dataSave.ExtRefValues[calIndex] = (float)exTemp.CurrentValue;
                        dataSave.IntRefValues[calIndex] = (float)innerTemp.CurrentValue;
                        dataSave.MoveValues[calIndex] = (float)moveTemp.CurrentValue;
                        dataSave.TairTempValues[calIndex] = (float)tairTemp.CurrentValue;
                        dataSave.DiffTempValues[calIndex] = (float)diffTemp.CurrentValue;
                        // IntShow has no buffer, so its value is parsed back from the cell text
                        // and converted to Celsius.
                        dataSave.IntShowValues[calIndex] = sysUnit.ConvertToCelsius(float.Parse(intShowCells[calIndex].Text));
                        dataSave.OutHValues[calIndex] = (float)outHValues.CurrentValue; 
                        dataSave.OutLValues[calIndex] = (float)outLValues.CurrentValue;
                        dataSave.OfValues[calIndex]  = (float)ofValue.CurrentValue;
                        dataSave.UValues[calIndex] = (float)uValue.CurrentValue;
                        dataSave.IValues[calIndex] = (float)iValue.CurrentValue;

                        // An exception stops the remaining assignments and the save, but the row
                        // still counts as done and the run moves on.
                        dataSave.Save(Role);
                    }
                    catch
                    {
                        ;
                    }

                    calIndex += 1;
                    ClearStableCheck();

                    if (calIndex < setpointCount)
                    {
                        int n = 0;
                        // Unlike the start branch, this loop does not wait for control enable and
                        // does not set error when retries run out.
                        error = false;
                        while (!controller.SetAutoControlParam(ControlStatus.GlobalDiff, (double)sysUnit.ConvertFromCelsius(setPoints[this.CalIndex]),
                           (double)TemperatureUnit.ConvertDiffFromCelsius(diffSetpoints[this.CalIndex], sysUnit), sysUnit, controller.CtrlOptions.SlewRateCelsiusPerSeconds))
                        {
                            n++;

                            TempCalRunningDataSave.Entity.LogMessage(string.Format("{0}:Temperature field calibration retry {1},setpoint:{2},setDiffPoint:{3}", typeof(TemperatureFieldCalAutoForm), n, setPoints[this.CalIndex], diffSetpoints[this.CalIndex]));

                            if (n > 5)
                            {
                                if (DRADETO.UI.Components.IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Controller_MsgControlErrorRetry"),
                                StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Retry)
                                {
                                    n = 0;
                                    continue;
                                }
                                else
                                {
                                    StopControl();
                                    return;
                                }
                            }
                        }

                        controllerStableCheckStart();
                        //移动滚动条
                        table.EnableRowVisible(table[calIndex + 1]);
                    }
                }

                //结束
                if (!(calIndex < setpointCount))
                {
                    controller.SetMeasure();

                    TempCalRunningDataSave.Entity.Close();

                    RegisterControlArrivedEvent(false);
                    VirtualReferenceChannel.Entity.SetExtReferenceControl(false, channelExt, channelMove, TemperatureReference.Internal);

                    UIHelper.UIThread(this, () =>
                    {
                        btnStop.Enabled = false;
                        toolBar.BottomButton.Image = Resources.ImagesManager.File_Save;
                        toolBar.BottomButton.Enabled = true;
                        toolBar.BottomButton.Tapped -= new EventHandler(btnNextStep_Click);
                        toolBar.BottomButton.Tapped += new EventHandler(btnSaveDataClick);

                        DRADETO.UI.Components.IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_CalibrationEnd"),
                                StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Warning,15*1000);
                    });
                }    
            }
            //当前行,改变字体
            if (calIndex >= 0 && calIndex < setpointCount)
            {
                foreach (TableCell cell in table[calIndex + 1])
                {
                    table.SetCellInfo(cell, cell.Text, activeForeColor, activeBackColor, valueFont);
                }
            }
        }

        /// <summary>
        /// Empties every sample buffer, so the stability window for a new point holds no readings
        /// from the previous one.
        /// </summary>
        private void ClearStableCheck()
        {
            moveTemp.Clear();
            exTemp.Clear();
            currentDiffTemp.Clear();
            innerTemp.Clear();
            diffTemp.Clear();
            tairTemp.Clear();
            outHValues.Clear();
            outLValues.Clear();
            ofValue.Clear();
            uValue.Clear();
            iValue.Clear();
        }
        #endregion

        /// <summary>
        /// Computes the final correction data from the table text, converted back to Celsius. Only
        /// the first row of each base setpoint feeds the per-point arrays; the offset rows are used
        /// only to derive coefficients. The results are sorted by ascending setpoint before
        /// currentTempFieldCalData, selfCalData and selfShowCalData are built.
        /// </summary>
        public void DataSaveAsCalData()
        {
            float[] datashowSetpoints = new float[calPointCount];
            float[] datashowTragetDiffPoints = new float[calPointCount];
            float[] datashowInRef = new float[calPointCount];
            float[] datashowIntShow = new float[calPointCount];
            float datashowAverageTair = 0;

            int caliIndex = -1;
            // Walks the rows and skips the offset row after each minimum or maximum point. For
            // rows 50, 50, 100, 150, 200, 250, 250: i=0 reads row 0 and skips row 1, and i=4 reads
            // row 5 and skips row 6.
            for (int i = 0; i < calPointCount; i++)
            {
                bool isDDTR = false;
                if (Role == CalibrationRole.ControllerCalibration)
                {
                    caliIndex += 1;
                }
                else
                {
                    caliIndex += 1;
                    if (baseDdtrpoint.Contains(setPoints[caliIndex]))
                        isDDTR = true;
                }

                datashowSetpoints[i] = setPoints[caliIndex];
                datashowTragetDiffPoints[i] = TemperatureUnit.ConvertDiffToCelsius(float.Parse(diffTempCells[caliIndex].Text),sysUnit);
                // The internal/external reference difference is added to the setpoint. Internal
                // 201.2 and external 200.9 at setpoint 200 give 200.3.
                datashowInRef[i] = TemperatureUnit.ConvertDiffToCelsius(float.Parse(innerTempCells[caliIndex].Text) - float.Parse(exTempCells[caliIndex].Text), sysUnit) + setPoints[caliIndex];
                datashowIntShow[i] = sysUnit.ConvertToCelsius(float.Parse(intShowCells[caliIndex].Text));
                //测量平均tair
                datashowAverageTair += sysUnit.ConvertToCelsius(float.Parse(tairTempCells[caliIndex].Text));
                if (isDDTR)
                    caliIndex += 1;
            }

            // Tair is averaged over the base points only.
            float datashowTair = datashowAverageTair / calPointCount;
            // Controller calibration does not measure coefficients; it interpolates the factory
            // tables at each setpoint.
            if (Role == CalibrationRole.ControllerCalibration)
            {
                //Khs Kls
                for (int i = 0; i < calPointCount; i++)
                {
                    this.khs[i] = GetFunValue(beSetpoints, beKhs, datashowSetpoints[i]);
                    this.kls[i] = GetFunValue(beSetpoints, beKls, datashowSetpoints[i]);
                }
            }
            else
            {
                // Only the minimum and maximum points give measured coefficients, taken from the
                // change between the base row and its offset row. The other points are
                // interpolated from those two.
                int setpointIndex = 0;
                float[] baseSetpoins = new float[baseDdtrpoint.Length];
                float[] baseKhs = new float[baseDdtrpoint.Length];
                float[] baseKls = new float[baseDdtrpoint.Length];
                int ca = 0;
                //Khs Kls
                Dictionary<int, float> abnormalPos = new Dictionary<int,float>();
                for (int i = 0; i < calPointCount; i++)
                {

                    if (baseDdtrpoint.Contains(setPoints[setpointIndex]))//取上面数据
                    {
                        setpointIndex += 1;

                        float deltaT1 = sysUnit.ConvertToCelsius(float.Parse(moveTempCells[setpointIndex].Text)) - sysUnit.ConvertToCelsius(float.Parse(moveTempCells[setpointIndex - 1].Text));
                        float deltaT2 = sysUnit.ConvertToCelsius(float.Parse(exTempCells[setpointIndex].Text)) - sysUnit.ConvertToCelsius(float.Parse(exTempCells[setpointIndex - 1].Text));
                        float deltaT3 = TemperatureUnit.ConvertDiffToCelsius(float.Parse(diffTempCells[setpointIndex].Text),sysUnit)
                            - TemperatureUnit.ConvertDiffToCelsius(float.Parse(diffTempCells[setpointIndex - 1].Text), sysUnit);
                        float deltaT4 = sysUnit.ConvertToCelsius(float.Parse(innerTempCells[setpointIndex].Text)) - sysUnit.ConvertToCelsius(float.Parse(innerTempCells[setpointIndex - 1].Text));

                        // Khs = (ΔTgrd − ΔExt)/ΔDt and Kls = (ΔInt − ΔExt)/ΔDt. With ΔTgrd 0.9,
                        // ΔExt 0.1, ΔInt 0.5 and ΔDt 2.0, Khs is 0.4 and Kls is 0.2. A zero ΔDt
                        // gives infinity or NaN.
                        khs[i] = (deltaT1 - deltaT2) / deltaT3;
                        kls[i] = (deltaT4 - deltaT2) / deltaT3;

                        baseSetpoins[ca] = setPoints[setpointIndex - 1];
                        baseKhs[ca] = khs[i];
                        baseKls[ca] = kls[i];
                        ca += 1;
                    }
                    else
                    {
                        khs[i] = float.NaN;
                        kls[i] = float.NaN;

                        // Remembers points without an offset row, to be filled in once both
                        // measured points are known.
                        abnormalPos.Add(i, setPoints[setpointIndex]);
                    }
                    setpointIndex += 1;
                }

                // With two measured points GetFunValue is the straight line through them. If 50
                // gives 0.4 and 250 gives 0.6, then 150 gets 0.5.
                foreach (var item in abnormalPos.Keys)
                {
                    khs[item] = GetFunValue(baseSetpoins, baseKhs, abnormalPos[item]);
                    kls[item] = GetFunValue(baseSetpoins, baseKls, abnormalPos[item]);
                }

            }


            // sp holds the base setpoints in run order and bsp the same values sorted; indexList
            // maps each ascending position back to its run position, so descending runs are stored
            // ascending too.
            List<int> indexList = new List<int>();
            List<float> sp = new List<float>();
            List<float> bsp = new List<float>();

            if (Role == CalibrationRole.ControllerCalibration)
            {
                sp = setPoints.ToList();
                bsp = setPoints.ToList();
            }
            else
            {
                int key =-1;
                for (int i = 0; i < calPointCount; i++)
                {
                    key += 1;
                    bool isDDTR = false;
                    if (baseDdtrpoint.Contains(setPoints[key]))
                    {
                        isDDTR = true;
                    }

                    float p = setPoints[key];
                    sp.Add(p);
                    bsp.Add(p);

                    if (isDDTR)
                        key += 1;
                }
            }
            bsp.Sort();
            foreach (float item in bsp)
            {
                // IndexOf takes the first match, so equal setpoints would map to the same entry.
                indexList.Add(sp.IndexOf(item));
            }

            float[] finaldatashowSetpoints = new float[calPointCount];
            float[] finaldatashowTragetDiffPoints = new float[calPointCount];
            float[] finaldatashowInRef = new float[calPointCount];
            float[] finaldatashowIntShow = new float[calPointCount];
            float[] finalKhs = new float[calPointCount];
            float[] finalKls = new float[calPointCount];

            for (int i = 0; i < calPointCount; i++)
            {
                finaldatashowSetpoints[i] = datashowSetpoints[indexList[i]];
                finaldatashowTragetDiffPoints[i] = datashowTragetDiffPoints[indexList[i]];
                finaldatashowInRef[i] = datashowInRef[indexList[i]];
                finaldatashowIntShow[i] = datashowIntShow[indexList[i]];
                finalKhs[i] = khs[indexList[i]];
                finalKls[i] = kls[indexList[i]];
            }

            this.currentTempFieldCalData = new TemperatureFieldCalibrationData((ushort)TemperatureUnit.C.Id, m_opt, datashowTair, finaldatashowSetpoints,
                                                        finaldatashowTragetDiffPoints, finalKhs, finalKls, DateTimeEx.Now);

            this.selfCalData = new ControllerCalibrationData((ushort)TemperatureUnit.C.Id, finaldatashowSetpoints, finaldatashowInRef,DateTimeEx.Now);

            this.selfShowCalData = new ControllerCalibrationData((ushort)TemperatureUnit.C.Id, finaldatashowSetpoints, finaldatashowIntShow, DateTimeEx.Now);

            // Called after the objects above are built, so dataSave saves its end-of-run state
            // along with the final results.
            dataSave.EndControlSave(Role);
        }

        /// <summary>
        /// Saves the computed correction. After checking the table and asking for confirmation, it
        /// writes the field correction and self-calibration data and reads both back for a byte
        /// comparison. Depending on Role and the save flag it then stores a named record, user data
        /// or factory data. On success the form closes with OK; otherwise the save handler is
        /// attached again.
        /// </summary>
        private void btnSaveDataClick(object sender, EventArgs e)
        {
            #region 检查取值
            // Any row with text that will not parse blocks the save before anything is written.
            if (CheckAllUsedValues() == false)
            {
                DRADETO.UI.Components.IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_TempField_MsgDataError"),
                    StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            #endregion

            if (DRADETO.UI.Components.IMessageBox.Show(string.Format("{0}\r\n{1}", StringsManager.GetString("DRADETO_Calibration_Msg_AskToSave"),StringsManager.GetString("DRADETO_Calibration_TempFieldAuto_Msg_CoverAsk")),
                StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                // Detached before the save attempt. It is attached again when the save does not
                // complete.
                toolBar.BottomButton.Tapped -= new EventHandler(btnSaveDataClick);

                // Must run before the writes, because it produces currentTempFieldCalData and
                // selfCalData.
                DataSaveAsCalData();

                bool result = false;

                CalibrationDataInfo calibrationData;

                // Named-record path: the user supplies name, operator and note, and cancelling the
                // dialog leaves the controller untouched and re-enables saving.
                if (_isSave && Role == CalibrationRole.ControllerCalibration)
                {
                    calibrationData = new CalibrationDataInfo(System.Guid.NewGuid(), DataType.ControllerSelfCalibration, string.Empty, string.Empty,
                        string.Empty, new byte[] { }, new byte[] { }, new byte[] { }, DateTimeEx.Now.Date);
                    using (CalibrationDataSaveForm dataForm = new CalibrationDataSaveForm())
                    {
                        if (dataForm.ShowDialog() == DialogResult.OK)
                        {
                            calibrationData.Name = dataForm.DataName;
                            calibrationData.Operator = dataForm.Operator;
                            calibrationData.Note = dataForm.DataNote;
                        }
                        else
                        {
                            toolBar.BottomButton.Tapped += new EventHandler(btnSaveDataClick);
                            return;
                        }
                    }

                    // Both writes must succeed, and the read-back below must match byte for byte,
                    // before anything is stored.
                    result = Controller.Commands.SetAxialTempCorrectionAbsolute(currentTempFieldCalData, Role) &&
                        Controller.Commands.SetSelfCalibrationAbsolute(selfCalData, Role);

                    TemperatureFieldCalibrationData temptempCorData = null;
                    ControllerCalibrationData tempSelfCal = null;

                    Controller.Commands.GetSelfCalibrationFinally(out tempSelfCal, Role);
                    Controller.Commands.GetAxialTempCorrection(out temptempCorData, Role);

                    result =result && temptempCorData!=null && Controller.ArrayByteEqual(temptempCorData.Datagram, currentTempFieldCalData.Datagram) &&
                        tempSelfCal != null && Controller.ArrayByteEqual(tempSelfCal.Datagram, selfCalData.Datagram) ;

                    if (result)
                    {
                        calibrationData.IndicationData = selfCalData.Datagram;
                        calibrationData.IndicationShowData = selfShowCalData.Datagram;

                        calibrationData.TempFieldData = currentTempFieldCalData.Datagram;

                        if (ExternalReferenceChannel.Entity.TemperatureParams != null && ExternalReferenceChannel.Entity.TemperatureParams.Sensor != null)
                        {
                            calibrationData.IndicationExtSensorName = ExternalReferenceChannel.Entity.TemperatureParams.SensorName;
                            calibrationData.IndicationExtSensorSN = ExternalReferenceChannel.Entity.TemperatureParams.Sensor.Sn;
                        }

                        // Removes earlier records in favor of the current one, adds the new record
                        // and makes it the one in use.
                        TempCalibrationDataMgr.DeleteIneffectiveDataInfos(ControllerCalibrationSetting.UsedCalibrationRowid);
                        TempCalibrationDataMgr.AddCalDataInfo(calibrationData);

                        //仅companycal时使用
                        CalibrationHeader header = TempCalibrationDataMgr.GetCalibrationDataHeader(calibrationData.Id)[0];
                        // The new record's row id becomes the one in use, and the user-calibrated
                        // flag is cleared.
                        ControllerCalibrationSetting.UsedCalibrationRowid = header.Rowid;
                        ControllerCalibrationSetting.UserCalibrated = false;
                    }
                }
                else
                {
                    // Same write-and-verify step as above, without prompting for a name.
                    result = Controller.Commands.SetAxialTempCorrectionAbsolute(currentTempFieldCalData, Role) &&
                        Controller.Commands.SetSelfCalibrationAbsolute(selfCalData, Role);

                    TemperatureFieldCalibrationData temptempCorData = null;
                    ControllerCalibrationData tempSelfCal = null;

                    Controller.Commands.GetSelfCalibrationFinally(out tempSelfCal, Role);
                    Controller.Commands.GetAxialTempCorrection(out temptempCorData, Role);

                    result = result && temptempCorData != null && Controller.ArrayByteEqual(temptempCorData.Datagram, currentTempFieldCalData.Datagram) &&
                        tempSelfCal != null && Controller.ArrayByteEqual(tempSelfCal.Datagram, selfCalData.Datagram);

                    if (result)
                    {
                        //companycalibration模式，同时存数据
                        if (Role == CalibrationRole.ControllerCalibration)
                        {
                            // Controller calibration without the save flag stores the data as user
                            // data under the row id in use.
                            ControllerCalibrationSetting.UserCalibrated = true;

                            calibrationData = new CalibrationDataInfo(System.Guid.NewGuid(), DataType.ControllerSelfCalibration, string.Empty, string.Empty,
                                string.Empty, new byte[] { }, new byte[] { }, new byte[] { }, DateTimeEx.Now.Date);

                            calibrationData.IndicationData = selfCalData.Datagram;
                            calibrationData.IndicationShowData = selfShowCalData.Datagram;
                            calibrationData.TempFieldData = currentTempFieldCalData.Datagram;

                            ControllerCalibrationSetting.UserDataSave(calibrationData, ControllerCalibrationSetting.UsedCalibrationRowid);
                        }
                        else
                        {
                            // Other roles replace the factory record. The indication curve maps
                            // the channel's lower and upper range values to themselves, so no
                            // indication correction is applied.
                            ControllerCalibrationSetting.UsedCalibrationRowid = 0;
                            ControllerCalibrationSetting.UserCalibrated = false;

                            calibrationData = new CalibrationDataInfo(CalibrationDataInfo.FactoryGuid, DataType.ControllerSelfCalibration, string.Empty,
                                        string.Empty, string.Empty, new byte[] { }, new byte[] { }, new byte[] { }, DateTimeEx.Now.Date);

                            //校准数据
                            calibrationData.TempFieldData = currentTempFieldCalData.Datagram;

                            //按照写的通道标尺刷吧
                            float[] spoints = new float[] { ((TemperatureChannel)(controller)).InnerLRV, ((TemperatureChannel)(controller)).InnerURV };
                            ControllerCalibrationData controlData = new ControllerCalibrationData((ushort)TemperatureUnit.C.Id, spoints, spoints, DateTimeEx.Now.Date);

                            calibrationData.IndicationShowData = controlData.Datagram;

                            //显示数据
                            calibrationData.IndicationData = controlData.Datagram;

                            TempCalibrationDataMgr.UpdateOtherCalDataInfo(calibrationData, CalibrationDataInfo.FactoryGuid);
                        }
                    }
                }

                // The save handler was detached before the attempt, so it is attached again here
                // to allow another try.
                if (!result)
                {
                    toolBar.BottomButton.Tapped += new EventHandler(btnSaveDataClick);
                    DRADETO.UI.Components.IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_SaveFailed"),
                        StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    // Resetting calIndex before teardown leaves the form idle while it closes with
                    // OK.
                    calIndex = -1;

                    ExitThread();
                    RegisterEvents(false);
                    RegisterControlArrivedEvent(false);

                    DRADETO.UI.Components.IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_SaveSuccess"),
                        StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Error);

                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// 检查采数据，
        /// 正确true，错误false
        /// </summary>
        public bool CheckAllUsedValues()
        {
            // A row passes if its target difference, Tgrd, external, Tair, internal and IntShow
            // cells all parse as numbers; the output and supply columns are not checked.
            for (int i = 0; i < setpointCount;i++ )
            {
                try
                {
                    float diffSetpoints = float.Parse(diffTempCells[i].Text);

                    float moveTempCell = float.Parse(moveTempCells[i].Text);

                    float exTempCell = float.Parse(exTempCells[i].Text);

                    float tairTempCell = float.Parse(tairTempCells[i].Text);

                    float innerTempCell = float.Parse(innerTempCells[i].Text);

                    float intShowCell = float.Parse(intShowCells[i].Text);
                }
                catch
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Returns the same dataSave instance the form writes into, not a copy.
        /// </summary>
        public TemperatureFieldDataSave GetShowData()
        {
            return dataSave;
        }

        /// <summary>
        /// Parses every cell of a column; it returns null for a null or empty array, or as soon as
        /// any cell fails to parse.
        /// </summary>
        private static List<float> GetCellsFloatValue(TableCell[] tableCell)
        {
            List<float> values = new List<float>();
            if (tableCell != null && tableCell.Length > 0)
            {
                foreach (TableCell cell in tableCell)
                {
                    try
                    {
                        values.Add(float.Parse(cell.Text));
                    }
                    catch
                    {
                        return null;
                    }
                }
            }
            else
            {
                return null;
            }

            return values;
        }

        /// <summary>
        /// 检查index对应的数据是否全为有效数值，是则保存，例如NaN不存
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private bool CheckShowValues(int index)
        {
            // A row is complete only if all eleven stored values are finite. A negative index, or
            // one beyond the stored arrays, gives false.
            if(index<0)
                return false;
            
            try
            {
                if (
float.IsInfinity(dataSave.MoveValues[index])|| float.IsNaN(dataSave.MoveValues[index]) ||
float.IsInfinity(dataSave.ExtRefValues[index])|| float.IsNaN(dataSave.ExtRefValues[index]) ||
float.IsInfinity(dataSave.IntRefValues[index])|| float.IsNaN(dataSave.IntRefValues[index]) ||
float.IsInfinity(dataSave.DiffTempValues[index])|| float.IsNaN(dataSave.DiffTempValues[index]) ||
float.IsInfinity(dataSave.TairTempValues[index])|| float.IsNaN(dataSave.TairTempValues[index]) ||
float.IsInfinity(dataSave.OutHValues[index])|| float.IsNaN(dataSave.OutHValues[index]) ||
float.IsInfinity(dataSave.OutLValues[index])|| float.IsNaN(dataSave.OutLValues[index]) ||
float.IsInfinity(dataSave.OfValues[index])|| float.IsNaN(dataSave.OfValues[index]) ||
float.IsInfinity(dataSave.UValues[index])|| float.IsNaN(dataSave.UValues[index]) ||
float.IsInfinity(dataSave.IValues[index])|| float.IsNaN(dataSave.IValues[index]) ||
float.IsInfinity(dataSave.IntShowValues[index]) || float.IsNaN(dataSave.IntShowValues[index]))
        {
         return false;
        }

                return true;
            }
            catch
            {
                return false;
            }
        }
       
        /// <summary>
        /// Runs on every close, including after a successful save or a cancel: it stops the thread
        /// and timers, detaches all handlers, returns to measure mode and closes the running-data
        /// store.
        /// </summary>
        private void TemperatureFieldCalAutoForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ExitThread();
            RegisterEvents(false);
            RegisterControlArrivedEvent(false);
            VirtualReferenceChannel.Entity.SetExtReferenceControl(false, channelExt, channelMove, TemperatureReference.Internal);
            controller.SetMeasure();
            TempCalRunningDataSave.Entity.Close();
        }

        /// <summary>
        /// Piecewise linear lookup with extrapolation past both ends. It expects xs in ascending
        /// order with at least two points, and arrays of unequal length give NaN. With xs {0, 100,
        /// 200} and ys {1, 2, 4}, 150 gives 3 and 250 gives 5. If no segment brackets inputx, the
        /// result stays NaN.
        /// </summary>
        public static float GetFunValue(float[] xs, float[] ys, float inputx)
        {
            //求直线所有线，求x映射的y
            int num = xs.Length;
            if (num != ys.Length)
                return float.NaN;

            float y = float.NaN;

            if (inputx < xs[0])
            {
                y = GetLinearInsert(xs[0], ys[0], xs[1], ys[1], inputx);
            }
            else if (inputx > xs[num - 1])
            {
                y = GetLinearInsert(xs[num - 2], ys[num - 2], xs[num - 1], ys[num - 1], inputx);
            }
            else
            {
                for (int i = 0; i < num - 1; ++i)
                {
                    if ((inputx >= xs[i]) && (inputx <= xs[i + 1]))
                    {
                        y = GetLinearInsert(xs[i], ys[i], xs[i + 1], ys[i + 1], inputx);
                        break;
                    }
                }
            }
            return y;
        }

        /// <summary>
        /// Line through two points; (1, 10) and (3, 30) at 2 give 20. Equal x values divide by
        /// zero, which gives infinity or NaN for floats.
        /// </summary>
        public static float GetLinearInsert(float x1, float y1, float x2, float y2, float inputx)
        {
            //已知两点，求x映射的y
            return (y2 - y1) * (inputx - x1) / (x2 - x1) + y1;
        }

        /// <summary>
        /// Shows the phase-one horizontal data from dataSave; this works only while no point is
        /// running.
        /// </summary>
        private void btnHorizontalData_Tapped(object sender, EventArgs e)
        {
            //横向数据查看
            if (calIndex < 0)
            {
                using (TableVeiwDataForm tableView = new TableVeiwDataForm(dataSave.HoSetPoints, 
                    dataSave.HoExtRefValues, dataSave.HoMoveValues, dataSave.HoIntDiffValues))
                {
                    tableView.Title = StringsManager.GetString("DRADETO_Calibration_TempField_Phase1");

                    tableView.ShowDialog();
                }
            }
        }

        /// <summary>
        /// After confirmation it stops control, clears the phase-two data, forgets the completed
        /// rows and redraws. It then calls btnNextStep_Click with calIndex at -1, so a fresh run
        /// starts at the first row.
        /// </summary>
        private void btnRestart_Tapped(object sender, EventArgs e)
        {
            if (DRADETO.UI.Components.IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_AskToRestartCalibration"),
                StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                StopControl();

                dataSave.ClearPhaseTwoData();
                caledIndexed = new List<int>();
                ShowData();

                btnNextStep_Click(sender, e);
            }
        }
        #endregion

        /// <summary>
        /// Backing field for Entity; nothing in this class assigns it.
        /// </summary>
        private static TemperatureFieldCalAutoForm entity = null;
    }
}
