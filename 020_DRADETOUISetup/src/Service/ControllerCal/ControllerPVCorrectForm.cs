/*
 * Runs a controller PV correction over a list of Celsius setpoints, showing one table row per
 * point with an internal-temperature cell and an external-reference cell. In manual mode the user
 * types values into the cells. In auto mode btnNextSetp_Click drives the controller to each
 * setpoint, the controller and external-reference PV events fill four sampling buffers, and once
 * all four are stable the external handler calls btnNextSetp_Click again to record the point and
 * advance. calIndex is the shared cursor (-1 when idle, otherwise the active row), and
 * StopCalibrate resets it and unhooks the events. After the last point the bottom button switches
 * to OnBtnSave_Click, which gathers the values, asks how to save them and writes them through
 * SaveAsCalibration and/or SaveAsFound, depending on role and the local-save flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Core;
using DRADETO.Core.ControllerCalibration;
using SelreFen.Application.Core;
using DRADETO.Module.Controller;
using SelreFen.Conversion;
using SelreFen.OS;
using System.Drawing;
using DRADETO.Core.Module;
using SelreFen.SensorLib;
namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public partial class ControllerPVCorrectForm : ucForm
    {
        /// <summary>
        /// Holds the same object as Controller.Entity; the code uses both names interchangeably for
        /// events, commands and live data.
        /// </summary>
        private Controller controller = Controller.Entity;
        /// <summary>
        /// Readonly, but the constructor overwrites it with setpoints.Length, so the default of 5
        /// never survives construction; it is the row count used by DrawTable and the event
        /// handlers.
        /// </summary>
        private readonly int correctPointsCount = 5;
        /// <summary>
        /// Sizes only the initial arrays below; the constructor and DrawTable replace every one of
        /// them with arrays sized to the setpoint count.
        /// </summary>
        private const int MAX_POINTS = 7;

        /// <summary>
        /// Selects the write path in SaveAsCalibration and is passed to SaveAsFound and to the
        /// calibration readback calls.
        /// </summary>
        private CalibrationRole role = CalibrationRole.Manufactory;

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }


        /// <summary>
        /// Calibration shown and edited on screen, kept in Celsius; Load creates it with NaN
        /// values, the cell editors and the date label change it, and SaveAsCalibration rebuilds it
        /// from the saved values.
        /// </summary>
        private ControllerCalibrationData currentCalShowData = null;
        private const string NotExistString = "--------";
        private const string FactoryDataString = "********";
        /// <summary>
        /// Gives the date of currentCalShowData as a date string, or the dashed placeholder while
        /// no data exists.
        /// </summary>
        public string CaledDate
        {
            get
            {
                if (currentCalShowData != null)
                    return FormatCalDate(currentCalShowData);
                return NotExistString;
            }
        }


        /// <summary>
        /// Row 0 is a header row, followed by one row per setpoint; column 0 holds the setpoint,
        /// column 1 the internal reading (intCells) and column 2 the external reference (extCells).
        /// </summary>
        ucTable table = new ucTable();
        TableCell[] extCells = new TableCell[MAX_POINTS];
        TableCell[] intCells = new TableCell[MAX_POINTS];
        /// <summary>
        /// Created in ShowCaliData during Load; both save methods parse its text back into the
        /// calibration date.
        /// </summary>
        ucLabel lblCalDate = null;
        Font valueFont = new Font("Lucida Sans Unicode", 16, FontStyle.Regular);


        /// <summary>
        /// Active colours mark the row being sampled; the default colours return when the point is
        /// recorded or the run stops.
        /// </summary>
        Color activeBackColor = ThemesManager.Theme.TableCellActivedBackClr;
        Color defautBackColor = ThemesManager.Theme.TableCellDafaultBackClr;
        Color activeForeColor = ThemesManager.Theme.TableCellActivedForeClr;
        Color defautForeColor = ThemesManager.Theme.TableCellDafaultForeClr;

        /// <summary>
        /// Buffers for the external reference, the internal raw user temperature, the displayed
        /// internal temperature and the difference temperature. A point is accepted only when all
        /// four have enough samples and are stable, and btnNextSetp_Click reallocates them for each
        /// new point.
        /// </summary>
        private DataAcquisitionClass extvalue = new DataAcquisitionClass(3, 600);
        private DataAcquisitionClass intvalue = new DataAcquisitionClass(3, 600);
        private DataAcquisitionClass intShowValue = new DataAcquisitionClass(3, 600);
        private DataAcquisitionClass dtvalue = new DataAcquisitionClass(3, 600);

        /// <summary>
        /// Values accepted for each point, treated as Celsius and indexed like setpoints; in auto
        /// mode OnBtnSave_Click copies them as the data to save. Points that were never recorded
        /// stay 0.
        /// </summary>
        float[] extRefs = new float[MAX_POINTS];
        float[] intRefs = new float[MAX_POINTS];
        /// <summary>
        /// True runs the automatic setpoint sequence; false lets the user type values into the
        /// cells and blocks automatic sampling from starting on load.
        /// </summary>
        readonly bool _isAuto = false;
        /// <summary>
        /// True means saving asks only for an OK and uses the calibration save type, plus a local
        /// record on the manufactory path; false shows a list offering as-found, calibration or
        /// both.
        /// </summary>
        bool _isSaveLocal = false;

        /// <summary>
        /// Per-point log; each recorded point is appended to its three lists and the whole log is
        /// saved again.
        /// </summary>
        private ControllerPVCorrectDataSave dataSave = new ControllerPVCorrectDataSave();
        /// <summary>
        /// Setpoints in Celsius; converted to the system unit for display, for the controller
        /// target and for the cell range checks.
        /// </summary>
        private float[] setpoints = new float[MAX_POINTS];
        /// <summary>
        /// Indices already recorded, each held once in the order of their latest record; starting a
        /// run again skips them.
        /// </summary>
        private List<int> caledIndexed = new List<int>();
        /// <summary>
        /// -1 while idle, otherwise the row currently being driven and sampled; the event handlers
        /// act only when it lies in 0..correctPointsCount-1.
        /// </summary>
        private int calIndex = -1;
        private TemperatureUnit sysUnit = TemperatureUnit.C;
        /// <summary>
        /// Live-data tick last sampled by Int_OnPVValueChanged, so a repeated event for the same
        /// tick adds no second sample.
        /// </summary>
        private long tickCounter = 0L;

        /// <summary>
        /// The length of _setpoints defines the row count and every per-point array, so the arrays
        /// are sized before DrawTable builds rows from them.
        /// </summary>
        public ControllerPVCorrectForm(CalibrationRole _role, float[] _setpoints, bool isAuto, bool isSaveLocal)
        {
            InitializeComponent();
            role = _role;
            setpoints = _setpoints;

            extRefs = new float[setpoints.Length];
            intRefs = new float[setpoints.Length];

            sysUnit = controller.TemperatureUnit;
            _isAuto = isAuto;
            _isSaveLocal = isSaveLocal;
            correctPointsCount = setpoints.Length;

            this.SuspendLayout();
            DrawTable();
            // DialogResult None keeps a tap from closing the dialog on its own; the tap handlers
            // decide whether and how the form ends.
            toolBar.BottomButton.DialogResult = DialogResult.None;

            // In manual mode the bottom button saves at once. In auto mode it starts the run, and
            // the stop button gets its image but stays hidden until a run begins.
            if (!isAuto)
            {
                toolBar.BottomButton.Image = ImagesManager.File_Save;
                toolBar.BottomButton.Tapped += OnBtnSave_Click;
                toolBar.TopButton.DialogResult = DialogResult.None;
                toolBar.TopButton.Tapped += btnCancel_Click;

            }
            else
            {
                toolBar.BottomButton.Image = ImagesManager.Start;
                toolBar.BottomButton.Tapped += btnNextSetp_Click;
                btnStop.Image = ImagesManager.Stop;
                toolBar.TopButton.DialogResult = DialogResult.None;
                toolBar.TopButton.Tapped += btnCancel_Click;

            }

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Asks before aborting. On Yes it unhooks the live events, calls SetMeasure and closes
        /// with Cancel; on No nothing changes.
        /// </summary>
        void btnCancel_Click(object sender, EventArgs e)
        {
            if (IMessageBox.Show(
                StringsManager.GetString("DRADETO_Calibration_Msg_AskAbort"),
                Title,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes)
            {
                RegisterEvents(false);
            }
            else
                return;

            controller.SetMeasure();
            DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// true hooks the controller status, controller PV and external-reference PV events,
        /// removing each handler before adding it so that repeated starts do not subscribe twice;
        /// false removes all three.
        /// </summary>
        void RegisterEvents(bool value)
        {
            if (value)
            {
                Controller.Entity.OnPVValueChanged -= Int_OnPVValueChanged;
                Controller.Entity.OnPVValueChanged += Int_OnPVValueChanged;
                controller.OnControllingStatusChanged -= controller_OnControllingStatusChanged;
                controller.OnControllingStatusChanged += controller_OnControllingStatusChanged;

                ExternalReferenceChannel.Entity.OnPVValueChanged -= Ext_OnPVValueChanged;
                ExternalReferenceChannel.Entity.OnPVValueChanged += Ext_OnPVValueChanged;
            }
            else
            {
                controller.OnControllingStatusChanged -= controller_OnControllingStatusChanged;
                Controller.Entity.OnPVValueChanged -= Int_OnPVValueChanged;
                ExternalReferenceChannel.Entity.OnPVValueChanged -= Ext_OnPVValueChanged;
            }


        }

        /// <summary>
        /// Acts only while a point is active: an Unstable status, handled on the UI thread, stops
        /// the run and shows a control error, and every other status is ignored.
        /// </summary>
        void controller_OnControllingStatusChanged(Controller sender,
            ControlStatus status)
        {
            if (calIndex >= 0 && calIndex < correctPointsCount)
            {
                UIHelper.UIThread(this, delegate
                {
                    if (status == ControlStatus.Unstable)
                    {
                        StopCalibrate();
                        IMessageBox.Show(
                            StringsManager.GetString("DRADETO_Diagnosis_Controller_ControlError"),
                            StringsManager.GetString("DRADETO_Services_Calibration"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                });
            }
        }
        /// <summary>
        /// On the UI thread, samples the controller once per live-data tick, then shows the
        /// displayed internal temperature in the active row in the system unit with 3 decimals.
        /// </summary>
        void Int_OnPVValueChanged(IChannel ch, double[] value)
        {
            UIHelper.UIThread(this, delegate
            {
                // The event can fire more than once for the same tick; comparing with the saved
                // tick keeps all three buffers at one sample per tick.
                if (tickCounter != Controller.Entity.Livedata.TickCounter)
                {
                    tickCounter = Controller.Entity.Livedata.TickCounter;

                    intvalue.Add(controller.Livedata.IntRefUserTemperatureRaw);
                    dtvalue.Add(controller.Livedata.DiffTemperature);
                    intShowValue.Add(controller.Livedata.IntRefTemperature);

                    if (calIndex >= 0 && calIndex < correctPointsCount)
                    {
                        table.SetCellText(
                            intCells[calIndex],
                            TextConverter.Format(
                            sysUnit.ConvertFromCelsius(Controller.Entity.Livedata.IntRefTemperature), 3),
                            table.ForeColor);
                    }
                }
            });
        }
        /// <summary>
        /// Drives the run: each external-reference update is logged, sampled and shown in the
        /// active row, and once every buffer is full and stable it triggers the advance to the next
        /// point.
        /// </summary>
        void Ext_OnPVValueChanged(IChannel ch, double[] value)
        {
            UIHelper.UIThread(this, delegate
            {
                #region _For LogFile
                // Any exception while building or adding the running-log row is discarded, so the
                // sampling below still runs.
                try
                {
                    TempCalRunningDataSave.Entity.AddDataMessage(new double[]{
                            setpoints[calIndex],//设定点
                            ExternalReferenceChannel.Entity.PVRawCelsuis,//外部传感器
                            LiveData.ControlRelatedData.InternalTempRaw,//内部传感器
                            Controller.Entity.Livedata.IntRefUserTemperatureRaw, //校正值
                            Controller.Entity.Livedata.IntRefTemperature, //显示值
                            Controller.Entity.Livedata.EnvironmentTemperature,//外部环境温度
                            Controller.Entity.Livedata.HighLevelOutput,//高加热输出
                            Controller.Entity.Livedata.LowLevelOutput,//低加热输出
                            Controller.Entity.Livedata.FanOutput,//冷却输出
                            LiveData.ControlRelatedData.SupplyVoltage,//电压
                            LiveData.ControlRelatedData.SupplyCurrent,//电流


                        });
                }
                catch
                { }
                #endregion

                // The external sample is added even when no row is active; that is harmless
                // because the buffers are replaced when the next point starts.
                extvalue.Add(ExternalReferenceChannel.Entity.PVRawCelsuis);

                if (calIndex >= 0 && calIndex < correctPointsCount)
                {
                    table.SetCellText(extCells[calIndex],
                        TextConverter.Format(sysUnit.ConvertFromCelsius(ExternalReferenceChannel.Entity.PVRawCelsuis), 3),
                        table.ForeColor);
                }

                // Stability is checked only once all four buffers report enough samples. The
                // external, displayed internal and raw internal values are compared with the
                // setpoint and the difference temperature with 0, all with TempFieldTolerance as
                // the tolerance.
                if (calIndex >= 0 && calIndex < correctPointsCount
                    && extvalue.IsCountEnough && intvalue.IsCountEnough && dtvalue.IsCountEnough && intShowValue.IsCountEnough)
                {
                    double stability = Controller.Entity.TempFieldTolerance;
                    if (extvalue.IsStable(stability, false, setpoints[calIndex])
                        && intShowValue.IsStable(stability, true, setpoints[calIndex])
                        && intvalue.IsStable(stability, false, setpoints[calIndex])
                        && dtvalue.IsStable(stability, true, 0.0d))
                    {
                        // Calls the same handler as the start button; with calIndex at or above 0
                        // it records this point and moves on.
                        UIHelper.UIThread(this, delegate
                        {
                            btnNextSetp_Click(this, new EventArgs());
                        });
                    }
                }
            });
        }

        /// <summary>
        /// With calIndex below 0 this starts a run. Otherwise it records the current point from the
        /// buffers and moves to the next one, finishing after the last.
        /// </summary>
        void btnNextSetp_Click(object sender, EventArgs e)
        {
            if (calIndex < 0)
            {
                // A run needs the external reference channel; without it an error sound and a
                // warning are given and all state stays as it was.
                if (ExternalReferenceChannel.Entity.IsAvailable)
                {
                    // The index is set to 0 before the events are hooked, so the handlers see an
                    // active row as soon as samples arrive.
                    calIndex = 0;

                    lblCalDate.Visible = false;

                    toolBar.BottomButton.Enabled = false;
                    btnStop.Visible = true;

                    RegisterEvents(true);

                    // Copies the current control options and overrides the dwell time, the
                    // stability and target tolerances, the slew rate and SetpointLimits for the
                    // run. The slew rate is divided by 60, so a value of 6 becomes 0.1 per second.
                    ControlOptions options = new ControlOptions(controller.CtrlOptions);
                    options.StabilizationDwellMinutes = controller.ControllerCalDwellMinutes;
                    options.StabilityToleranceCelsius = controller.TempFieldTolerance;
                    options.TargetToleranceCelsius = controller.TempFieldTolerance;
                    options.SlewRateCelsiusPerSeconds = ControlConfigSettings.MaxSlewRateCelsius / 60.0d;
                    options.SetpointLimits.Enabled = false;
                    controller.SetControlParams(options);
                    controller.SetControlTemperatureReference(TemperatureReference.Internal);

                    // Skips points recorded earlier in this form, so starting again after Stop
                    // resumes at the first unrecorded point; for example, with 0 and 1 recorded
                    // calIndex becomes 2.
                    while (caledIndexed.Contains(calIndex))
                    {
                        calIndex++;
                    }

                    if (calIndex < setpoints.Length)
                    {
                        // Only an R200 below 200 °C gets 900, and everything else gets 600: an
                        // R200 at 150 gives 900, an R200 at 250 gives 600, and another type at 150
                        // gives 600.
                        int allTime = controller.ControllerType == ControllerType.R200 ?
                        (setpoints[calIndex] < 200 ? 900 : 600) : 600;//解决200以下低温稳定时间很长快速判定不到的问题、超高值上对于200超高值无水井来说超时时间要加长

                        // Fresh buffers make sure samples taken at the previous target do not
                        // count toward this point's stability.
                        extvalue = new DataAcquisitionClass(3, allTime);
                        intvalue = new DataAcquisitionClass(3, allTime);
                        dtvalue = new DataAcquisitionClass(3, allTime);
                        intShowValue = new DataAcquisitionClass(3, allTime);

                        // SetTargetValue takes the system unit. Failed calls retry without a
                        // pause; after six failures (ind reaches 6) the user is asked, Retry
                        // allows six more and Cancel stops the run and leaves.
                        int ind = 0;
                        while (!Controller.Entity.SetTargetValue(sysUnit.ConvertFromCelsius(setpoints[calIndex])))
                        {
                            ind++;
                            if (ind > 5)
                            {
                                if (IMessageBox.Show(
                                    StringsManager.GetString("DRADETO_Calibration_Controller_MsgControlErrorRetry"),
                                    StringsManager.GetString("DRADETO_Services_Calibration"),
                                    MessageBoxButtons.RetryCancel,
                                    MessageBoxIcon.Warning) == DialogResult.Retry)
                                {
                                    ind = 0;
                                }
                                else
                                {
                                    StopCalibrate();
                                    return;
                                }
                            }
                        }
                    }
                }
                else
                {
                    Sound.Error();

                    IMessageBox.Show(
                            StringsManager.GetString("DRADETO_Calibration_TempField_Msg_ExChannelNotOnline"),
                            Title,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    return;
                }
            }
            else
            {
                if (calIndex < setpoints.Length)
                {
                    // Stores the buffers' CurrentValue in Celsius; the internal reference keeps
                    // the raw user temperature, while the cell shows the displayed temperature.
                    extRefs[calIndex] = (float)extvalue.CurrentValue;
                    intRefs[calIndex] = (float)intvalue.CurrentValue;
                    table.SetCellInfo(extCells[calIndex], TextConverter.Format(sysUnit.ConvertFromCelsius(extvalue.CurrentValue), 3), defautForeColor, defautBackColor, valueFont);
                    table.SetCellInfo(intCells[calIndex], TextConverter.Format(sysUnit.ConvertFromCelsius(intShowValue.CurrentValue), 3), defautForeColor, defautBackColor, valueFont);

                    // Removing before adding moves an index that is recorded again to the end, so
                    // the list never holds duplicates.
                    if (caledIndexed.Contains(calIndex))
                    {
                        caledIndexed.Remove(calIndex);
                    }
                    caledIndexed.Add(calIndex);

                    //保存LogFile
                    try
                    {
                        // The point is appended to the log and the log is saved; any failure is
                        // discarded so that it cannot stop the run from advancing.
                        dataSave.SetPoints.Add(setpoints[calIndex]);
                        dataSave.IntRefValues.Add(intRefs[calIndex]);
                        dataSave.ExtRefValues.Add(extRefs[calIndex]);

                        dataSave.Save();
                    }
                    catch
                    { }


                    //at last
                    calIndex++;
                    // Only three buffers are emptied here, but when another point follows all four
                    // are replaced below anyway.
                    extvalue.Clear();
                    intvalue.Clear();
                    dtvalue.Clear();

                    // Same target setup and retry loop as the start path, for the point that
                    // follows.
                    if (calIndex < setpoints.Length)
                    {
                        int allTime = controller.ControllerType == ControllerType.R200 ?
                           (setpoints[calIndex] < 200 ? 900 : 600) : 600;//解决200以下低温稳定时间很长快速判定不到的问题，超高值上对于200超高值无水井来说超时时间要加长

                        extvalue = new DataAcquisitionClass(3, allTime);
                        intvalue = new DataAcquisitionClass(3, allTime);
                        dtvalue = new DataAcquisitionClass(3, allTime);
                        intShowValue = new DataAcquisitionClass(3, allTime);
                        int ind = 0;
                        while (!Controller.Entity.SetTargetValue(sysUnit.ConvertFromCelsius(setpoints[calIndex])))
                        {
                            ind++;
                            if (ind > 5)
                            {

                                if (IMessageBox.Show(
                                    StringsManager.GetString("DRADETO_Calibration_Controller_MsgControlErrorRetry"),
                                    StringsManager.GetString("DRADETO_Services_Calibration"),
                                    MessageBoxButtons.RetryCancel,
                                    MessageBoxIcon.Warning) == DialogResult.Retry)
                                {
                                    ind = 0;
                                }
                                else
                                {
                                    StopCalibrate();
                                    return;
                                }
                            }
                        }
                    }
                }

                // StopCalibrate runs first because it sets the start image and calIndex to -1; the
                // lines after it turn the bottom button into the save button and rewire its
                // handler.
                if (calIndex >= setpoints.Length)
                {
                    StopCalibrate();

                    //结束保存文件
                    TempCalRunningDataSave.Entity.Close();

                    toolBar.BottomButton.Image = ImagesManager.File_Save;
                    toolBar.BottomButton.Enabled = true;
                    btnStop.Visible = false;

                    // Removing before adding leaves exactly one handler on the button.
                    toolBar.BottomButton.Tapped -= btnNextSetp_Click;
                    toolBar.BottomButton.Tapped += OnBtnSave_Click;


                    IMessageBox.Show(
                        StringsManager.GetString("DRADETO_Calibration_Msg_CalibrationEnd"),
                        StringsManager.GetString("DRADETO_Services_Calibration"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }

            // Highlights the new active row; skipped when idle or finished, because calIndex is
            // then -1 or past the end.
            if (calIndex < setpoints.Length)
            {
                if (calIndex >= 0)
                {
                    table.SetCellInfo(extCells[calIndex], extCells[calIndex].Text, activeForeColor, activeBackColor, valueFont);
                    table.SetCellInfo(intCells[calIndex], intCells[calIndex].Text, activeForeColor, activeBackColor, valueFont);
                }
            }
        }



        /// <summary>
        /// Stops the run only after the user confirms; recorded points stay in place.
        /// </summary>
        void btnStop_Click(object sender, EventArgs e)
        {
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_TempField_MsgAskStopCal"),
                        Title
                        , MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                StopCalibrate();
            }
        }

        /// <summary>
        /// Ends a run: unhooks the events, calls SetMeasure, re-enables the bottom button with the
        /// start image, hides Stop and restores the default colours on every row while keeping
        /// their text. Recorded values and caledIndexed are kept, so a later start skips the
        /// finished points.
        /// </summary>
        void StopCalibrate()
        {
            RegisterEvents(false);

            controller.SetMeasure();

            toolBar.BottomButton.Enabled = true;
            toolBar.BottomButton.Image = ImagesManager.Start;
            toolBar.BottomButton.Focused = false;
            toolBar.BottomButton.Active = false;
            btnStop.Visible = false;
            for (int i = 0; i < setpoints.Length; i++)
            {
                table.SetCellInfo(extCells[i], extCells[i].Text, defautForeColor, defautBackColor, valueFont);
                table.SetCellInfo(intCells[i], intCells[i].Text, defautForeColor, defautBackColor, valueFont);
            }
            calIndex = -1;
        }

        /// <summary>
        /// Called once from the constructor; builds the header row and one row per setpoint and
        /// stores each row's value cells.
        /// </summary>
        void DrawTable()
        {
            this.SuspendLayout();
            int rowHead = 50;
            table.Location = new Point(45, 20);
            table.Parent = panel;
            // Each row is 50 high plus 1 pixel: with 5 setpoints the height is 51 × 6 = 306.
            table.Size = new Size(450, (rowHead + 1) * (setpoints.Length + 1));
            table.RowFont = valueFont;
            table.AddColumn("setpoints", 150);
            table.AddColumn("intRef", 150);
            table.AddColumn("extRef", 150);
            // With the column head hidden, the first added row serves as the visible header, so
            // data row i sits at table index i + 1.
            table.ColumnHeadHeight = 0;
            table.ColumnHeadAlwaysVisible = false;


            string unitText = sysUnit.Name;

            // Each header text carries the unit name on a second line.
            table.AddRow(rowHead, string.Format("{0}\r\n{1}",
                                                StringsManager.GetString("DRADETO_SetPoint"),
                                             unitText),
                             string.Format("{0}\r\n{1}", StringsManager.GetString("DRADETO_Calibration_TempField_InnerTemp"),
                                             unitText),
                             string.Format("{0}\r\n{1}", StringsManager.GetString("DRADETO_Calibration_TempField_ExtRef"),
                                            unitText));


            // Sized to the point count, replacing the MAX_POINTS arrays from the field
            // initialisers.
            intCells = new TableCell[correctPointsCount];
            extCells = new TableCell[correctPointsCount];

            for (int i = 0; i < correctPointsCount; i++)
            {
                // Value cells start empty; in manual mode they must be filled before saving,
                // because saving parses their text.
                table.AddRow(rowHead, TextConverter.Format(
                        sysUnit.ConvertFromCelsius(setpoints[i]), 3)

                        , string.Empty, string.Empty);
                intCells[i] = table[i + 1][1];
                extCells[i] = table[i + 1][2];

                //ex
                extCells[i].OnTableCellClick += pointBtn_Click;

                intCells[i].OnTableCellClick += valueBtn_Click;
            }
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Creates an empty display calibration (Celsius unit, NaN for every point, today's date)
        /// and shows its date. Auto mode then opens the running log and starts the run as if Start
        /// had been tapped.
        /// </summary>
        private void ControllerPVCorrectForm_Load(object sender, EventArgs e)
        {
            currentCalShowData = new ControllerCalibrationData(
               (ushort)TemperatureUnit.C.Id,
                GetEmtryFloats(setpoints.Length),
                GetEmtryFloats(setpoints.Length),
                 DateTimeEx.Now.Date);
            ShowCaliData(currentCalShowData);
            if (_isAuto)
            {
                TempCalRunningDataSave.Entity.InitializePVCorrect();
                btnNextSetp_Click(sender, e);
            }
        }

        /// <summary>
        /// Builds a new date label under the table and adds it to the panel on each call; Load
        /// calls it once.
        /// </summary>
        void ShowCaliData(ControllerCalibrationData calData)
        {
            SuspendLayout();
            lblCalDate = new ucLabel();
            lblCalDate.Font = new Font("Lucida Sans Unicode", 16, FontStyle.Bold);
            lblCalDate.Size = new Size(150, 50);
            // Top below overrides the y of Location: with 5 points the table bottom is 20 + 306 =
            // 326, so the label top becomes 328.
            lblCalDate.Location = new Point(345, 20 + (correctPointsCount + 1) * (50));

            lblCalDate.Top = table.Bottom + 2;
            lblCalDate.Alignment = Alignment.MiddleCenter;
            lblCalDate.Transparent = true;
            panel.Controls.Add(lblCalDate);

            lblCalDate.Text = FormatCalDate(calData);
            lblCalDate.Visible = true;
            // Detaching before attaching leaves exactly one Tapped handler on the label.
            lblCalDate.Tapped -= lblCalDate_Click;
            lblCalDate.Tapped += lblCalDate_Click;
            ResumeLayout(true);


        }

        /// <summary>
        /// Edits the calibration date. On OK both currentCalShowData and the label are updated, and
        /// the save methods later parse the label text.
        /// </summary>
        void lblCalDate_Click(object sender, EventArgs e)
        {
            using (DateEditForm frm = new DateEditForm(
                false,
                currentCalShowData.Date
                ))
            {
                frm.Title = StringsManager.GetString("DRADETO_CalDate");
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    currentCalShowData.Date = frm.CurrentDateEx;
                    lblCalDate.Text = FormatCalDate(currentCalShowData);
                }
            }
        }

        /// <summary>
        /// Manual-mode editor for an internal-temperature cell; the sender's position in intCells
        /// gives the row.
        /// </summary>
        void valueBtn_Click(object sender, EventArgs e)
        {
            if (!_isAuto)
            {
                TableCell cell = sender as TableCell;
                int index = intCells.ToList().IndexOf(cell);

                NumericBox txt = new NumericBox();


                // Before any edit Actuals holds NaN, so the box starts from that value converted
                // to the system unit.
                txt.Value = sysUnit.ConvertFromCelsius(currentCalShowData.Actuals[index]);
                txt.Decimals = controller.Decimals + 1;

                // The allowed entry range is SetpointLower to SetpointUpper, widened on each side
                // by 5 °C expressed as a difference in the system unit.
                double lowlim = controller.SetpointLower;
                double highlim = controller.SetpointUpper;
                txt.LowLimit = lowlim - TemperatureUnit.ConvertDiffFromCelsius(5.0f, sysUnit);
                txt.HighLimit = highlim + TemperatureUnit.ConvertDiffFromCelsius(5.0f, sysUnit);

                txt.Title = StringsManager.GetString("DRADETO_Calibration_TempField_InnerTemp");
                txt.Message = string.Format("({0}~{1}){2}",
                   TextConverter.Format(txt.LowLimit, 3),
                   TextConverter.Format(txt.HighLimit, 3),
                   sysUnit.Name
                   );

                if (txt.ShowDialog() == DialogResult.OK)
                {
                    if (cell != null)
                    {
                        // Rejects a value too far from the row's setpoint: the distance divided by
                        // the setpoint span must not exceed 0.1. In °C with limits 0..300 and
                        // setpoint 100, 130 passes (0.1) and 135 fails (35/300 ≈ 0.117); a NaN
                        // setpoint skips the check.
                        float ssp = sysUnit.ConvertFromCelsius(setpoints[index]);
                        if (!float.IsNaN(ssp))
                        {
                            if (Math.Abs(txt.ValueF - ssp) /
                                TemperatureUnit.ConvertDiffFromCelsius(Math.Abs(highlim - lowlim), sysUnit)
                                > 0.1)
                            {
                                txt.Dispose();

                                IMessageBox.Show(
                                    StringsManager.GetString("DRADETO_Calibration_IndicationCorrection_ValueError"),
                                    Title,
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                                return;

                            }
                        }


                        // Stored in Celsius after rounding to 3 decimals in the system unit. The
                        // cell shows it again with 3 decimals, and saving reads that cell text,
                        // not Actuals.
                        currentCalShowData.Actuals[index] = sysUnit.ConvertToCelsius((float)Math.Round(txt.ValueF, 3));

                        cell.Text = TextConverter.Format(sysUnit.ConvertFromCelsius(currentCalShowData.Actuals[index]), 3, false);
                    }
                }
                txt.Dispose();
            }
        }
        /// <summary>
        /// Same flow as valueBtn_Click for an external cell, but it edits CalPoints; the box takes
        /// 3 decimals, while the stored value and the cell text use controller.Decimals + 1.
        /// </summary>
        void pointBtn_Click(object sender, EventArgs e)
        {
            if (!_isAuto)
            {
                TableCell cell = sender as TableCell;
                int index = extCells.ToList().IndexOf(cell);

                NumericBox txt = new NumericBox();


                txt.Value = sysUnit.ConvertFromCelsius(currentCalShowData.CalPoints[index]);
                txt.Decimals = 3;

                double lowlim = controller.SetpointLower;
                double highlim = controller.SetpointUpper;
                txt.LowLimit = lowlim - TemperatureUnit.ConvertDiffFromCelsius(5.0f, sysUnit);
                txt.HighLimit = highlim + TemperatureUnit.ConvertDiffFromCelsius(5.0f, sysUnit);

                txt.Title = StringsManager.GetString("DRADETO_Calibration_TempField_ExtRef");
                txt.Message = string.Format("({0}~{1}){2}",
                    TextConverter.Format(txt.LowLimit, 3),
                    TextConverter.Format(txt.HighLimit, 3),
                    sysUnit.Name
                    );

                if (txt.ShowDialog() == DialogResult.OK)
                {
                    if (cell != null)
                    {
                        float ssp = sysUnit.ConvertFromCelsius(setpoints[index]);
                        if (!float.IsNaN(ssp))
                        {
                            if (Math.Abs(txt.ValueF - ssp)
                                / TemperatureUnit.ConvertDiffFromCelsius(Math.Abs(highlim - lowlim), sysUnit)
                                > 0.1)
                            {
                                txt.Dispose();

                                IMessageBox.Show(
                                    StringsManager.GetString("DRADETO_Calibration_IndicationCorrection_ValueError"),
                                    Title,
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);


                                return;

                            }
                        }


                        currentCalShowData.CalPoints[index] = sysUnit.ConvertToCelsius(
                            (float)Math.Round(txt.ValueF, controller.Decimals + 1));

                        cell.Text = TextConverter.Format(
                            sysUnit.ConvertFromCelsius(currentCalShowData.CalPoints[index]), controller.Decimals + 1, false);
                    }
                }
                txt.Dispose();
            }
        }
        /// <summary>
        /// Collects the external values as calp and the internal values as acup, both in Celsius,
        /// chooses a save type and runs the matching saves.
        /// </summary>
        void OnBtnSave_Click(object sender, EventArgs e)
        {
            if (currentCalShowData != null)
            {
                float[] calp;
                float[] acup;
                calp = new float[setpoints.Length];
                acup = new float[setpoints.Length];

                try
                {
                    // Manual mode converts each cell's text from the system unit to Celsius; an
                    // empty or non-numeric cell throws, which the catch turns into a data-error
                    // warning with nothing saved. Auto mode copies the recorded arrays.
                    if (!_isAuto)
                    {
                        for (int i = 0; i < setpoints.Length; i++)
                        {
                            calp[i] = sysUnit.ConvertToCelsius(float.Parse(extCells[i].Text));
                            acup[i] = sysUnit.ConvertToCelsius(float.Parse(intCells[i].Text));
                        }
                    }
                    else
                    {
                        System.Array.Copy(extRefs, 0, calp, 0, calp.Length);
                        System.Array.Copy(intRefs, 0, acup, 0, acup.Length);
                    }
                }
                catch
                {
                    IMessageBox.Show(
                        StringsManager.GetString("DRADETO_Calibration_TempField_MsgDataError"),
                        Title,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Save type used when saving locally, where no list is shown.
                DataSaveAs sel = DataSaveAs.AsCalibration;
                if (!_isSaveLocal)
                {
                    using (RadioListForm ListFrm = new RadioListForm(
                        StringsManager.GetString("DRADETO_Task_SaveOptoins"), new string[]{
                               StringsManager.GetString(EnumDescription.GetEnumDescription(DataSaveAs.AsFound)), 
                               StringsManager.GetString(EnumDescription.GetEnumDescription(DataSaveAs.AsCalibration)),
                               StringsManager.GetString(EnumDescription.GetEnumDescription(DataSaveAs.Both))
                               }))
                    {
                        if (ListFrm.ShowDialog() == DialogResult.OK)
                        {
                            // The selected row index is cast straight to DataSaveAs; the switch
                            // handles AsFound, AsCalibration and Both and does nothing for any
                            // other value.
                            sel = (DataSaveAs)ListFrm.SelectedIndex;
                        }

                        else
                            return;
                    }
                }
                else
                {
                    // Cancelling the local-save prompt restores the save button and leaves without
                    // saving.
                    if (IMessageBox.Show(
                                StringsManager.GetString("DRADETO_Calibration_Msg_AskToSave"),
                                StringsManager.GetString("DRADETO_Services_Calibration"),
                                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                    }
                    else
                    {
                        toolBar.BottomButton.Image = ImagesManager.File_Save;
                        toolBar.BottomButton.Enabled = true;

                        return;
                    }
                }



                calIndex = -1;
                // &= on a bool does not short-circuit, so with Both the as-found save runs even if
                // the calibration save failed, and ret stays true only if every chosen save
                // succeeded; the default case leaves it true.
                bool ret = true;
                switch (sel)
                {
                    case DataSaveAs.AsFound:
                        ret &= SaveAsFound(calp, acup);
                        break;
                    case DataSaveAs.AsCalibration:
                        ret &= SaveAsCalibration(calp, acup);
                        break;
                    case DataSaveAs.Both:
                        ret &= SaveAsCalibration(calp, acup);
                        ret &= SaveAsFound(calp, acup);
                        break;
                    default:
                        break;
                }
                if (ret)
                {
                    IMessageBox.Show(
                        StringsManager.GetString("DRADETO_Calibration_Msg_SaveSuccess"),
                        StringsManager.GetString("DRADETO_Services_Calibration"),
                       MessageBoxButtons.OK, MessageBoxIcon.Hand);

                    // On success the dialog closes with OK; on failure it stays open with the save
                    // button enabled for another try.
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    IMessageBox.Show(
                       StringsManager.GetString("DRADETO_Calibration_Msg_SaveFailed"),
                       StringsManager.GetString("DRADETO_Services_Calibration"),
                       MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                toolBar.BottomButton.Image = ImagesManager.File_Save;
                toolBar.BottomButton.Enabled = true;
                btnStop.Visible = false;
            }
        }

        /// <summary>
        /// Saves the measured pairs as as-found data (external values as cal, internal as acu),
        /// dated from the label text or, if that fails to parse, the current time. The external
        /// sensor name and serial are added when known, and the result of Save for the role is
        /// returned.
        /// </summary>
        bool SaveAsFound(float[] cal, float[] acu)
        {
            DateTime dt = DateTimeEx.Now.DateTime;

            try
            {
                dt = DateTime.Parse(lblCalDate.Text);
            }
            catch
            {

            }
            ControllerPVAsFoundData data = new ControllerPVAsFoundData(cal, acu, dt);

            if (ExternalReferenceChannel.Entity.TemperatureParams != null
                && ExternalReferenceChannel.Entity.TemperatureParams.Sensor != null)
            {
                data.ExtSensorName = ExternalReferenceChannel.Entity.TemperatureParams.SensorName;
                data.ExtSensorSN = ExternalReferenceChannel.Entity.TemperatureParams.Sensor.Sn;
            }

            return ControllerPVAsFoundData.Save(data, role);
        }
        /// <summary>
        /// Builds the calibration from the measured pairs, keeps it for display, writes it to the
        /// controller by role and stores a calibration record; returns true only when a write and
        /// its record step succeed.
        /// </summary>
        bool SaveAsCalibration(float[] calp, float[] acup)
        {
            float[] s, o;
            s = new float[setpoints.Length];
            o = new float[setpoints.Length];
            // Auto mode uses the setpoints as points and shifts each output by the
            // internal-minus-external error: setpoint 100, internal 100.3 and external 99.8 give
            // 100.5. Manual mode uses the typed external values as points and the internal values
            // as outputs.
            if (_isAuto)
            {
                for (int i = 0; i < setpoints.Length; i++)
                {
                    s[i] = setpoints[i];
                    o[i] = acup[i] - calp[i] + setpoints[i];
                }
            }
            else
            {
                Array.Copy(calp, s, setpoints.Length);
                Array.Copy(acup, o, setpoints.Length);
            }
            // The label date is used when it parses; otherwise today's date.
            DateTime dt = DateTimeEx.Now.Date;
            try
            {
                dt = DateTime.Parse(lblCalDate.Text);

            }
            catch
            {
                dt = DateTimeEx.Now.Date;
            }

            // The display data keeps the measured external and internal values in Celsius,
            // whichever way s and o were built.
            currentCalShowData = new ControllerCalibrationData(
                (ushort)(TemperatureUnit.C.Id),
                calp,
                acup,
                dt
                );

            if (role == CalibrationRole.Manufactory)
            {
                if (_isSaveLocal)
                {
                    // New record with a fresh Guid and empty fields, filled from the save dialog;
                    // cancelling that dialog returns false before anything is written.
                    CalibrationDataInfo calInfo = new CalibrationDataInfo(
                     Guid.NewGuid(),
                        DRADETO.Core.ControllerCalibration.DataType.PVCorrect,
                         string.Empty,
                        string.Empty,
                        string.Empty,
                         new byte[0],
                         new byte[0],
                         new byte[0],
                        DateTimeEx.Now.Date);
                    using (CalibrationDataSaveForm frm = new CalibrationDataSaveForm())
                    {
                        if (frm.ShowDialog() == DialogResult.OK)
                        {
                            calInfo.Name = frm.DataName;
                            calInfo.Operator = frm.Operator;
                            calInfo.Note = frm.DataNote;

                        }
                        else
                            return false;
                    }
                    bool isSetOK = false;
                    // Auto mode writes absolute values and confirms the write by reading back the
                    // stored calibration and comparing datagrams byte by byte; manual mode writes
                    // currentCalShowData as an increment with no readback.
                    if (_isAuto)
                    {
                        ControllerCalibrationData calp1 = new ControllerCalibrationData(
                          (ushort)(TemperatureUnit.C.Id), s, o, dt);
                        isSetOK = Controller.Commands.SetSelfCalibrationAbsolute(calp1, role);
                        ControllerCalibrationData tempCalP = null;
                        Controller.Commands.GetSelfCalibrationFinally(out tempCalP, role);
                        isSetOK = isSetOK && tempCalP != null
                            && DRADETO.Module.Controller.Controller.ArrayByteEqual(tempCalP.Datagram, calp1.Datagram);
                    }
                    else
                    {
                        isSetOK = Controller.Commands.SetSelfCalibrationIncrement(currentCalShowData);
                    }

                    if (isSetOK)
                    {
                        // After a successful write the record takes the controller's manufactory
                        // calibration, the display data and the manufactory axial temperature
                        // correction, each as a datagram.
                        ControllerCalibrationData manFactoryCalPoint1 = null;
                        Controller.Commands.GetSelfCalibrationFinally(out manFactoryCalPoint1, CalibrationRole.Manufactory);

                        ControllerCalibrationData manFactoryTempCorrData = null;
                        Controller.Entity.GetAxialTempCorrection(out manFactoryTempCorrData, CalibrationRole.Manufactory);
                        calInfo.IndicationData = manFactoryCalPoint1.Datagram;
                        calInfo.IndicationShowData = currentCalShowData.Datagram;
                        calInfo.TempFieldData = manFactoryTempCorrData.Datagram;
                        if (ExternalReferenceChannel.Entity.TemperatureParams != null
                            && ExternalReferenceChannel.Entity.TemperatureParams.Sensor != null)
                        {
                            calInfo.IndicationExtSensorName = ExternalReferenceChannel.Entity.TemperatureParams.SensorName;
                            calInfo.IndicationExtSensorSN = ExternalReferenceChannel.Entity.TemperatureParams.Sensor.Sn;
                        }
                        // Drops ineffective records for the row id in use, adds the new record,
                        // makes its row id the one in use and clears UserCalibrated.
                        TempCalibrationDataMgr.DeleteIneffectiveDataInfos(ControllerCalibrationSetting.UsedCalibrationRowid);
                        TempCalibrationDataMgr.AddCalDataInfo(calInfo);
                        // Takes the first header returned for the new record's Guid.
                        DRADETO.Core.ControllerCalibration.CalibrationHeader calReader = TempCalibrationDataMgr.GetCalibrationDataHeader(calInfo.Id)[0];

                        ControllerCalibrationSetting.UsedCalibrationRowid = calReader.Rowid;//总校正与使用的校正具有相同的rowId
                        ControllerCalibrationSetting.UserCalibrated = false;
                        return true;
                    }
                }
                else
                {
                    // Manufactory role without local save: same write and check as above; on
                    // success it marks the unit as user-calibrated and saves the record through
                    // UserDataSave against the current row id.
                    bool isSetOK = false;
                    if (_isAuto)
                    {
                        ControllerCalibrationData calp1 = new ControllerCalibrationData(
                              (ushort)(TemperatureUnit.C.Id), s, o, dt);
                        isSetOK = DRADETO.Module.Controller.Controller.Commands.SetSelfCalibrationAbsolute(calp1, role);
                        ControllerCalibrationData tempCalP = null;
                        Controller.Commands.GetSelfCalibrationFinally(out tempCalP, role);
                        isSetOK = isSetOK && tempCalP != null
                            && DRADETO.Module.Controller.Controller.ArrayByteEqual(tempCalP.Datagram, calp1.Datagram);
                    }
                    else
                    {
                        isSetOK = Controller.Commands.SetSelfCalibrationIncrement(currentCalShowData);
                    }

                    if (isSetOK)
                    {
                        ControllerCalibrationSetting.UserCalibrated = true;

                        CalibrationDataInfo calInfo = new CalibrationDataInfo(
                            Guid.NewGuid(),
                            DRADETO.Core.ControllerCalibration.DataType.PVCorrect,
                             string.Empty,
                            string.Empty,
                            string.Empty,
                             new byte[0],
                             new byte[0],
                             new byte[0],
                            DateTimeEx.Now.Date);
                        ControllerCalibrationData manFactoryCalPoint2 = null;
                        Controller.Commands.GetSelfCalibrationFinally(out manFactoryCalPoint2, CalibrationRole.Manufactory);

                        ControllerCalibrationData manFactoryTempCorrData = null;
                        Controller.Entity.GetAxialTempCorrection(out manFactoryTempCorrData, CalibrationRole.Manufactory);
                        calInfo.IndicationData = manFactoryCalPoint2.Datagram;
                        calInfo.IndicationShowData = currentCalShowData.Datagram;
                        calInfo.TempFieldData = manFactoryTempCorrData.Datagram;
                        if (ExternalReferenceChannel.Entity.TemperatureParams != null
                            && ExternalReferenceChannel.Entity.TemperatureParams.Sensor != null)
                        {
                            calInfo.IndicationExtSensorName = ExternalReferenceChannel.Entity.TemperatureParams.SensorName;
                            calInfo.IndicationExtSensorSN = ExternalReferenceChannel.Entity.TemperatureParams.Sensor.Sn;
                        }
                        ControllerCalibrationSetting.UserDataSave(calInfo, ControllerCalibrationSetting.UsedCalibrationRowid);
                        return true;
                    }
                }
            }
            else
            {
                // Reads the manufactory axial temperature correction first; its datagram also goes
                // into the factory record below.
                ControllerCalibrationData manufactoryTempCorrData = null;
                Controller.Entity.GetAxialTempCorrection(out manufactoryTempCorrData, CalibrationRole.Manufactory);
                // A non-manufactory role can write only if the manufactory axial correction has
                // points. It then writes the manufactory calibration and updates the factory
                // record.
                if (manufactoryTempCorrData != null && manufactoryTempCorrData.CalPointCount != 0)
                {

                    ControllerCalibrationData calp1 = new ControllerCalibrationData(
                              (ushort)(TemperatureUnit.C.Id), s, o, dt);
                    // Written under the manufactory role whatever role this form has, then
                    // verified by readback and datagram comparison.
                    if (DRADETO.Module.Controller.Controller.Commands.SetSelfCalibrationAbsolute(calp1, CalibrationRole.Manufactory))
                    {
                        ControllerCalibrationData tempCalP = null;
                        Controller.Commands.GetSelfCalibrationFinally(out tempCalP, CalibrationRole.Manufactory);
                        if (tempCalP != null && DRADETO.Module.Controller.Controller.ArrayByteEqual(tempCalP.Datagram, calp1.Datagram))
                        {
                            // Resets the in-use row id to 0 and clears UserCalibrated, then
                            // rewrites the record stored under FactoryGuid.
                            ControllerCalibrationSetting.UsedCalibrationRowid = 0L;
                            ControllerCalibrationSetting.UserCalibrated = false;

                            CalibrationDataInfo calInfo = new CalibrationDataInfo(
                             CalibrationDataInfo.FactoryGuid,
                                DRADETO.Core.ControllerCalibration.DataType.PVCorrect,
                                 string.Empty,
                                string.Empty,
                                string.Empty,
                                 new byte[0],
                                 new byte[0],
                                 new byte[0],
                                DateTimeEx.Now.Date);
                            calInfo.TempFieldData = manufactoryTempCorrData.Datagram;
                            calInfo.IndicationData = calp1.Datagram;
                            calInfo.IndicationShowData = currentCalShowData.Datagram;
                            if (ExternalReferenceChannel.Entity.TemperatureParams != null
                                 && ExternalReferenceChannel.Entity.TemperatureParams.Sensor != null)
                            {
                                calInfo.IndicationExtSensorName = ExternalReferenceChannel.Entity.TemperatureParams.SensorName;
                                calInfo.IndicationExtSensorSN = ExternalReferenceChannel.Entity.TemperatureParams.Sensor.Sn;
                            }
                            TempCalibrationDataMgr.UpdateOtherCalDataInfo(calInfo, CalibrationDataInfo.FactoryGuid);
                            return true;
                        }

                    }
                }
                else
                {
                    IMessageBox.Show(
                        StringsManager.GetString("DRADETO_Calibration_ManufacTempCalNotImplemented"),
                        StringsManager.GetString("DRADETO_Services_Calibration"),
                       MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            // Reached when a write or its readback fails, the manufactory axial correction is
            // missing, or the manufactory path saves locally without a successful write.
            return false;


        }
        /// <summary>
        /// Returns an array of length NaN values, so points without data show as unset; a length of
        /// 0 gives an empty array.
        /// </summary>
        static float[] GetEmtryFloats(int length)
        {
            List<float> calp = new List<float>();
            for (int i = 0; i < length; i++)
            {
                calp.Add(float.NaN);
            }
            return calp.ToArray();

        }

        /// <summary>
        /// Returns the dashed placeholder for null and otherwise the date formatted by
        /// DateTimeEx.ToDateString.
        /// </summary>
        internal static string FormatCalDate(ControllerCalibrationData calData)
        {
            string ret = NotExistString;
            if (calData != null)
            {
                ret = DateTimeEx.ToDateString(calData.Date);
            }
            return ret;
        }


        /// <summary>
        /// Runs however the form closes: it unhooks the live events and sets the controller
        /// reference back to internal, but does not call SetMeasure.
        /// </summary>
        private void ControllerPVCorrectForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            RegisterEvents(false);
            controller.SetControlTemperatureReference(TemperatureReference.Internal);
        }
    }
}
