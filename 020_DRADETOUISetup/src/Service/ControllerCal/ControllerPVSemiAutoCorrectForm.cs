/*
 * Runs a semi-automatic correction of the controller's process value over a caller-supplied list
 * of setpoints, one table row per point. Tapping a row's control cell makes the controller
 * regulate to that setpoint on its internal reference, and live internal readings then stream into
 * that row. The external reference value is typed in or, when the external channel is available,
 * fetched from it. All values live in currentCalShowData in Celsius and are shown converted to the
 * system temperature unit. Save reads the table text back and writes it as-found, as calibration,
 * or both; closing unsubscribes the handlers and puts the controller back into measuring.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Core.ControllerCalibration;
using DRADETO.Module.Controller;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using System.Drawing;
using SelreFen.Conversion;
using SelreFen.Formulae.Temperature;
using SelreFen.OS;
using DRADETO.Module.Electric;
using TemperatureUnit = SelreFen.Application.Core.TemperatureUnit;
using Unit = SelreFen.Application.Core.Unit;

namespace DRADETO.UI.Setup.Service.ControllerCal
{
    /// <summary>
    /// 半自动修正-过程值显示界面
    /// </summary>
    public partial class ControllerPVSemiAutoCorrectForm : ucForm
    {
        /// <summary>
        /// Only sizes the field arrays before construction; DrawTable replaces all four cell arrays
        /// with arrays sized by the setpoint count, so the row count comes from the caller and not
        /// from this constant.
        /// </summary>
        private const int MAX_POINTS = 7;
        /// <summary>
        /// Returned by CaledDate while no calibration data object exists yet.
        /// </summary>
        private const string NotExistString = "--------";
        private const string FactoryDataString = "********";

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            // The title bar holds the text, and the message boxes on this form reuse it as their
            // caption.
            set { titleBar.Title = value; }
            get { return titleBar.Title; }
        }

        /// <summary>
        /// 校准日期
        /// </summary>
        public string CaledDate
        {
            get
            {
                // currentCalShowData stays null until the Load handler creates it, so a read
                // before Load gets the placeholder.
                if (currentCalShowData != null)
                    return ControllerPVCorrectForm.FormatCalDate(currentCalShowData);
                return NotExistString;
            }
        }

        #region 变量
        /// <summary>
        /// 控制器
        /// </summary>
        DRADETO.Module.Controller.Controller controller = DRADETO.Module.Controller.Controller.Entity;
        /// <summary>
        /// 工作模式(用户或工厂)
        /// </summary>
        private global::SelreFen.Application.Core.CalibrationRole role = global::SelreFen.Application.Core.CalibrationRole.User;

        /// <summary>
        /// Working values in Celsius, one entry per setpoint: CalPoints holds external reference
        /// values and Actuals holds internal reference values. SaveAsCalibration replaces it with a
        /// new object built from the saved arrays.
        /// </summary>
        private ControllerCalibrationData currentCalShowData = null;

        /// <summary>
        /// 每个温度的修正行
        /// </summary>
        private ucTable table = new ucTable();
        /// <summary>
        /// 设置值
        /// </summary>
        private TableCell[] setpointCells = new TableCell[MAX_POINTS];
        /// <summary>
        /// 外部参考
        /// </summary>
        private TableCell[] extCells = new TableCell[MAX_POINTS];
        /// <summary>
        /// 实际值
        /// </summary>
        private TableCell[] intCells = new TableCell[MAX_POINTS];
        /// <summary>
        /// 控制按钮
        /// </summary>
        private TableCell[] controlCells = new TableCell[MAX_POINTS];

        /// <summary>
        /// Created in ShowCaliData rather than the designer; both save methods parse its text back
        /// into a date and fall back to today when that fails.
        /// </summary>
        private ucLabel lblCalDate = null;
        /// <summary>
        /// 值字体
        /// </summary>
        private Font valueFont = new System.Drawing.Font("Lucida Sans Unicode", 16F, (FontStyle)System.Drawing.FontStyle.Regular);
        /// <summary>
        /// cell激活背景色
        /// </summary>
        private Color activeBackColor = ThemesManager.Theme.TableCellActivedBackClr;
        /// <summary>
        /// cell背景色
        /// </summary>
        private Color defautBackColor = ThemesManager.Theme.TableCellDafaultBackClr;
        /// <summary>
        /// cell激活文本色
        /// </summary>
        private Color activeForeColor = ThemesManager.Theme.TableCellActivedForeClr;
        /// <summary>
        /// cell文本色
        /// </summary>
        private Color defautForeColor = ThemesManager.Theme.TableCellDafaultForeClr;
        /// <summary>
        /// 卡件点数
        /// </summary>
        private readonly int correctPointsCount = 5;
        /// <summary>
        /// 设定值
        /// </summary>
        private float[] setpoints = new float[MAX_POINTS];
        /// <summary>
        /// 自动修正
        /// </summary>
        private bool isAuto = true;
        /// <summary>
        /// When true, saving skips the save-mode list and always saves as calibration. For the user
        /// role it also asks for a name, operator and note and stores a full record.
        /// </summary>
        private bool isSave = false;
        /// <summary>
        /// 处于修正中index
        /// </summary>
        private int calIndex = -1;
        /// <summary>
        /// 当前系统温度单位
        /// </summary>
        private global::SelreFen.Application.Core.TemperatureUnit sysUnit = SelreFen.Application.Core.TemperatureUnit.C;

        /// <summary>
        /// Last Livedata tick handled by Int_OnPVValueChanged, so several events carrying the same
        /// tick update the row only once.
        /// </summary>
        private long tickCounter = 0;
        #endregion

        /// <summary>
        /// 初始化半自动修正-过程值显示界面
        /// 注：构建界面
        /// </summary>
        /// <param name="_role">角色</param>
        /// <param name="_setpoints">设定值</param>
        public ControllerPVSemiAutoCorrectForm(global::SelreFen.Application.Core.CalibrationRole _role, float[] _setpoints, bool isSaveLocal)
        {
            // Must run first, because DrawTable parents the table to panel and the lines below
            // wire handlers to toolBar's buttons.
            InitializeComponent();
            this.role = _role;
            this.setpoints = _setpoints;
            this.sysUnit = controller.TemperatureUnit;
            this.isSave = isSaveLocal;
            // correctPointsCount is readonly and set only here; DrawTable sizes its arrays from
            // it, so setpoints must not be null. With 5 setpoints the table gets 6 rows: 1 header
            // and 5 points.
            this.correctPointsCount = setpoints.Length;
            SuspendLayout();

            // DrawTable reads setpoints, sysUnit and correctPointsCount, so it has to follow the
            // assignments above.
            DrawTable();

            //底部按钮
            //正面框中显示的图片（它是显示的最前的图片）
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            // The bottom button saves and the top button cancels. DialogResult.None keeps a tap
            // from closing the form by itself, so only the handlers decide when DialogResult is
            // set.
            this.toolBar.BottomButton.Image = ImagesManager.File_Save;
            this.toolBar.BottomButton.Tapped += new EventHandler(this.OnBtnSave_Click);

            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += new EventHandler(this.btnCancel_Click);
            ResumeLayout(false);
        }

        #region 构建界面
        private void DrawTable()
        {
            SuspendLayout();
            int rowHeight = 50;
            table.Location = new Point(30, 20);//位置
            table.Parent = this.panel;
            // Height leaves one pixel per row for the grid line; with 5 setpoints it is (50 + 1) *
            // 6 = 306 px.
            table.Size = new Size(480, (rowHeight + 1) * (setpoints.Length + 1));//大小

            //表
            table.RowFont = valueFont;
            table.AddColumn("setpoints", 120);
            table.AddColumn("intRef", 120);
            table.AddColumn("extRef", 120);
            table.AddColumn("control", 120);

            //表头
            table.ColumnHeadHeight = 0;
            table.ColumnHeadAlwaysVisible = false;
            string unitString = sysUnit.Name;
            // The header takes row 0 and shows each caption with the unit name on a second line,
            // so point i sits at table row i + 1.
            table.AddRow(rowHeight, new string[] { string.Format("{0}\r\n{1}", StringsManager.GetString(StringKeys.DRADETO_SetPoint), unitString), string.Format("{0}\r\n{1}", StringsManager.GetString(StringKeys.DRADETO_Calibration_TempField_InnerTemp), unitString), string.Format("{0}\r\n{1}", StringsManager.GetString(StringKeys.DRADETO_Calibration_TempField_ExTemp), unitString), string.Empty });

            //添加每一行数据
            setpointCells = new TableCell[correctPointsCount];
            intCells = new TableCell[correctPointsCount];
            extCells = new TableCell[correctPointsCount];
            controlCells = new TableCell[correctPointsCount];

            for (int i = 0; i < correctPointsCount; i++)
            {
                // Setpoints are held in Celsius and shown in the system unit to 3 decimals; the
                // other three cells start empty.
                table.AddRow(rowHeight, new string[] { TextConverter.Format(sysUnit.ConvertFromCelsius(setpoints[i]), 3), string.Empty, string.Empty, string.Empty });
                setpointCells[i] = table[i + 1][0];
                intCells[i] = table[i + 1][1];
                extCells[i] = table[i + 1][2];
                controlCells[i] = table[i + 1][3];

                // A tap on the external cell opens manual entry of the external reference, and a
                // tap on the internal cell opens manual entry of the internal reference.
                extCells[i].OnTableCellClick += pointBtn_Click;
                intCells[i].OnTableCellClick += valueBtn_Click;

                controlCells[i].OnTableCellClick += new EventHandler(OnControlCell_Click);
                // Every control cell starts with the Start image; OnControlCell_Click swaps it to
                // Stop for the row under control.
                controlCells[i].Image = ImagesManager.Start;
                table.SetCellText(controlCells[i], string.Empty, this.defautForeColor);
            }
            ResumeLayout(false);
        }

        /// <summary>
        /// 控制按钮点击
        ///  注：点击开始控制
        /// </summary>
        private void OnControlCell_Click(object sender, EventArgs e)
        {
            // Toggles control for the tapped row: starts when the controller is idle or a
            // different row is active, and otherwise stops.
            TableCell tc = sender as TableCell;

            if (tc == null)
                return;

            // Reference lookup of the tapped cell in controlCells; a cell that is not a control
            // cell gives -1 and nothing happens.
            int idx = controlCells.ToList().IndexOf(tc);

            if (idx >= 0 && idx <= correctPointsCount)
            {
                // The start branch covers an idle controller or switching to another row. Tapping
                // the active row while controlling, or tapping any row while the controller is
                // controlling with calIndex at -1, takes the stop branch.
                if (!controller.IsControlling || (calIndex >= 0 && calIndex != idx))
                {
                    calIndex = idx;
                    // Subscribes before setting the target so internal readings flow into the row
                    // at calIndex as soon as control starts.
                    RegisterEvents(true);
                    controller.SetControlTemperatureReference(DRADETO.Core.Module.TemperatureReference.Internal);
                    // The target is the Celsius setpoint converted to the system unit; for example
                    // 100 °C with Fahrenheit as the system unit gives 212.
                    controller.SetTargetValue(sysUnit.ConvertFromCelsius(setpoints[calIndex]));
                    // Only the active row gets the active colours and the Stop image, and every
                    // other row is reset to the defaults; cell texts are kept in both cases.
                    this.SuspendLayout();
                    for (int i = 0; i < controlCells.Length; i++)
                    {
                        TableCell cell = controlCells[i];
                        if (!ReferenceEquals(cell, tc))
                        {
                            cell.Image = ImagesManager.Start;
                            table.SetCellInfo(cell, string.Empty, defautForeColor, defautBackColor, valueFont);
                            table.SetCellInfo(setpointCells[i], setpointCells[i].Text, defautForeColor, defautBackColor, valueFont);
                            table.SetCellInfo(extCells[i], extCells[i].Text, defautForeColor, defautBackColor, valueFont);
                            table.SetCellInfo(intCells[i], intCells[i].Text, defautForeColor, defautBackColor, valueFont);
                        }
                        else
                        {
                            cell.Image = ImagesManager.Stop;
                            table.SetCellInfo(cell, string.Empty, defautForeColor, defautBackColor, valueFont);
                            table.SetCellInfo(setpointCells[i], setpointCells[i].Text, activeForeColor, activeBackColor, valueFont);
                            table.SetCellInfo(extCells[i], extCells[i].Text, activeForeColor, activeBackColor, valueFont);
                            table.SetCellInfo(intCells[i], intCells[i].Text, activeForeColor, activeBackColor, valueFont);
                        }
                    }
                    this.ResumeLayout(false);
                }
                else
                {
                    // calIndex goes to -1 first, so the PV handler stops writing rows; then the
                    // handler is removed, the controller returns to measuring and every row is
                    // reset.
                    calIndex = -1;
                    RegisterEvents(false);
                    controller.SetMeasure();
                    this.SuspendLayout();
                    for (int i = 0; i < controlCells.Length; i++)
                    {
                        TableCell cell = controlCells[i];
                        cell.Image = ImagesManager.Start;
                        table.SetCellInfo(cell, string.Empty, defautForeColor, defautBackColor, valueFont);
                        table.SetCellInfo(setpointCells[i], setpointCells[i].Text, defautForeColor, defautBackColor, valueFont);
                        table.SetCellInfo(extCells[i], extCells[i].Text, defautForeColor, defautBackColor, valueFont);
                        table.SetCellInfo(intCells[i], intCells[i].Text, defautForeColor, defautBackColor, valueFont);
                    }
                    this.ResumeLayout(false);
                }
            }
        }

        /// <summary>
        /// Removes before adding, so switching rows, which calls this again with true, still leaves
        /// a single subscription.
        /// </summary>
        private void RegisterEvents(bool value)
        {
            if (value)
            {
                controller.OnPVValueChanged -= new DRADETO.Core.Module.OnPVValueChangedEventHandler(Int_OnPVValueChanged);
                controller.OnPVValueChanged += new DRADETO.Core.Module.OnPVValueChangedEventHandler(Int_OnPVValueChanged);
            }
            else
            {
                controller.OnPVValueChanged -= new DRADETO.Core.Module.OnPVValueChangedEventHandler(Int_OnPVValueChanged);
            }
        }

        private void Int_OnPVValueChanged(DRADETO.Core.Module.IChannel ch, params double[] value)
        {
            UIHelper.UIThread(this, () =>
            {
                // The handler ignores its arguments and reads Livedata directly; the tick
                // comparison limits it to one update per new sample.
                if (tickCounter != controller.Livedata.TickCounter)
                {

                    tickCounter = controller.Livedata.TickCounter;
                    if (calIndex >= 0 && calIndex < correctPointsCount)
                    {
                        // Stored in Celsius and shown in the system unit to 3 decimals;
                        // valueBtn_Click later seeds its dialog from this stored value.
                        currentCalShowData.Actuals[calIndex] = controller.Livedata.IntRefTemperature;
                        table.SetCellText(intCells[calIndex], TextConverter.Format(sysUnit.ConvertFromCelsius(controller.Livedata.IntRefTemperature), 3), table.ForeColor);
                    }
                }
            }
            );
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Choosing Cancel in the box returns at once and leaves control running. OK
            // unsubscribes, returns the controller to measuring and sets DialogResult to Cancel,
            // which ends the modal form.
            if (Components.IMessageBox.Show(StringsManager.GetString(StringKeys.DRADETO_Calibration_Msg_AskAbort),
                Title, MessageBoxButtons.OKCancel,
                MessageBoxIcon.Question) == DialogResult.OK)
            {
                RegisterEvents(false);
            }
            else return;
            controller.SetMeasure();
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void valueBtn_Click(object sender, EventArgs e)
        {
            //弹出框输入内部参考
            TableCell tc = sender as TableCell;
            // The row's index comes from a reference lookup in intCells; the row under control is
            // left alone because its value is fed live.
            int idx = intCells.ToList().IndexOf(tc);

            if (idx == calIndex)
                return;

            using (NumericBox num = new NumericBox())
            {
                num.Value = sysUnit.ConvertFromCelsius(currentCalShowData.Actuals[idx]);
                // One decimal more than the controller shows. The limits widen the setpoint range
                // by a 5 °C difference on each side; for a 50 to 300 range in Celsius that gives
                // 45 to 305, and in Fahrenheit the margin becomes 9.
                num.Decimals = controller.Decimals + 1;
                double min = controller.SetpointLower;
                double max = controller.SetpointUpper;
                num.LowLimit = min - TemperatureUnit.ConvertDiffFromCelsius(5F, sysUnit);
                num.HighLimit = max + TemperatureUnit.ConvertDiffFromCelsius(5F, sysUnit);
                num.Title = StringsManager.GetString(StringKeys.DRADETO_Calibration_TempField_InnerTemp);
                num.Message = string.Format("({0}~{1}){2}", TextConverter.Format(num.LowLimit, 3), TextConverter.Format(num.HighLimit, 3), sysUnit.Name);

                if (num.ShowDialog() == DialogResult.OK)
                {
                    if (tc != null)
                    {
                        var setpoint = sysUnit.ConvertFromCelsius(setpoints[idx]);

                        // Rejects an entry more than 10 % of the setpoint span away from the row's
                        // setpoint; a NaN setpoint skips the check. In Celsius with span 50 to 300
                        // (250) and setpoint 100, entering 125 gives 0.1 and is accepted, while
                        // 126 gives 0.104 and shows a warning.
                        if (!float.IsNaN(setpoint) && Math.Abs(num.ValueF - setpoint) / TemperatureUnit.ConvertDiffFromCelsius(Math.Abs(max - min), sysUnit) > 0.1)
                        {
                            IMessageBox.Show(StringsManager.GetString(StringKeys.DRADETO_Calibration_IndicationCorrection_ValueError)
                                , Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else
                        {
                            // Rounded to 3 decimals in the system unit, stored in Celsius, then
                            // shown again in the system unit so the cell matches what is stored.
                            currentCalShowData.Actuals[idx] = sysUnit.ConvertToCelsius((float)Math.Round(num.ValueF, 3));
                            tc.Text = TextConverter.Format(sysUnit.ConvertFromCelsius(currentCalShowData.Actuals[idx]), 3, false);
                        }
                    }
                }
            }
        }

        private void pointBtn_Click(object sender, EventArgs e)
        {
            TableCell tc = sender as TableCell;
            // Unlike the internal column, the external value can also be edited on the row under
            // control.
            int idx = extCells.ToList().IndexOf(tc);
            using (NumericBox num = new NumericBox())
            {
                // Load fills CalPoints with NaN, so the dialog starts from NaN until a value has
                // been entered or fetched.
                num.Value = sysUnit.ConvertFromCelsius(currentCalShowData.CalPoints[idx]);
                num.Decimals = 3;
                double min = controller.SetpointLower;
                double max = controller.SetpointUpper;
                num.LowLimit = min - TemperatureUnit.ConvertDiffFromCelsius(5F, sysUnit);
                num.HighLimit = max + TemperatureUnit.ConvertDiffFromCelsius(5F, sysUnit);
                num.Title = StringsManager.GetString(StringKeys.DRADETO_Calibration_TempField_ExTemp);
                num.Message = string.Format("({0}~{1}){2}", TextConverter.Format(num.LowLimit, 3), TextConverter.Format(num.HighLimit, 3), sysUnit.Name);

                if (num.ShowDialog() == DialogResult.OK)
                {
                    if (tc != null)
                    {
                        var setpoint = sysUnit.ConvertFromCelsius(setpoints[idx]);

                        if (!float.IsNaN(setpoint) && Math.Abs(num.ValueF - setpoint) / TemperatureUnit.ConvertDiffFromCelsius(Math.Abs(max - min), sysUnit) > 0.1)
                        {
                            IMessageBox.Show(StringsManager.GetString(StringKeys.DRADETO_Calibration_IndicationCorrection_ValueError)
                                , Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        }
                        else
                        {
                            // Rounding here uses the controller's decimals plus one, while the
                            // dialog shows 3 decimals.
                            currentCalShowData.CalPoints[idx] = sysUnit.ConvertToCelsius((float)Math.Round(num.ValueF, controller.Decimals + 1));
                            tc.Text = TextConverter.Format(sysUnit.ConvertFromCelsius(currentCalShowData.CalPoints[idx]), controller.Decimals + 1, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 停止修正
        /// </summary>
        private void StopCalibrate()
        {
            RegisterEvents(false);
            controller.SetMeasure();
            this.toolBar.BottomButton.Enabled = true;
            this.toolBar.BottomButton.Focused = false;
            this.toolBar.BottomButton.Active = false;
            for (int i = 0; i < setpoints.Length; i++)
            {
                table.SetCellInfo(extCells[calIndex], extCells[calIndex].Text, defautForeColor, defautBackColor, valueFont);
                table.SetCellInfo(intCells[calIndex], intCells[calIndex].Text, defautForeColor, defautBackColor, valueFont);
            }

            calIndex = -1;
        }

        /// <summary>
        /// 保存，且写入到几个库中
        /// </summary>
        private void OnBtnSave_Click(object sender, EventArgs e)
        {
            // Nothing happens before Load has created the data object.
            if (currentCalShowData != null)
            {
                float[] cal = new float[setpoints.Length];
                float[] acu = new float[setpoints.Length];
                try
                {

                    // Values come from the cell text, not from currentCalShowData. An empty cell,
                    // such as a row never filled, makes float.Parse throw, so a data error is
                    // shown and nothing is saved.
                    for (int i = 0; i < setpoints.Length; i++)
                    {
                        cal[i] = sysUnit.ConvertToCelsius(float.Parse(extCells[i].Text));
                        acu[i] = sysUnit.ConvertToCelsius(float.Parse(intCells[i].Text));
                    }
                }
                catch
                {
                    IMessageBox.Show(StringsManager.GetString(StringKeys.DRADETO_Calibration_TempField_MsgDataError)
                               , Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Calibration is the default. Otherwise the picked index is cast straight to
                // DataSaveAs, so the list order AsFound, AsCalibration, Both must match the enum
                // values.
                DataSaveAs mode = DataSaveAs.AsCalibration;
                if (!isSave)
                {
                    using (RadioListForm f = new RadioListForm(StringsManager.GetString("DRADETO_Task_SaveOptoins")
                        , new string[] { StringsManager.GetString(global::SelreFen.Application.Core.EnumDescription.GetEnumDescription(DataSaveAs.AsFound)), StringsManager.GetString(global::SelreFen.Application.Core.EnumDescription.GetEnumDescription(DataSaveAs.AsCalibration)), StringsManager.GetString(global::SelreFen.Application.Core.EnumDescription.GetEnumDescription(DataSaveAs.Both)) }))
                    {
                        if (f.ShowDialog() == DialogResult.OK)
                        {
                            mode = (DataSaveAs)f.SelectedIndex;
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                else
                {
                    //询问消息
                    if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_AskToSave"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                    }
                    else
                    {
                        // Declining the confirmation restores the save button and returns without
                        // saving.
                        toolBar.BottomButton.Image = ImagesManager.File_Save;
                        toolBar.BottomButton.Enabled = true;
                        return;
                    }
                }


                // Clearing calIndex stops live readings and Fetch from writing into any row while
                // saving.
                this.calIndex = -1;

                // With &= both calls in the Both case always run, even when the first one fails,
                // and the result is true only if every call that ran succeeded.
                bool allResult = true;
                switch (mode)
                {
                    case DataSaveAs.AsFound:
                        allResult&=SaveAsFound(cal, acu);
                        break;
                    case DataSaveAs.AsCalibration:
                        allResult &= SaveAsCalibration(cal, acu);
                        break;
                    case DataSaveAs.Both:
                        allResult &= SaveAsCalibration(cal, acu);
                        allResult &= SaveAsFound(cal, acu);
                        break;
                }

                if (allResult)
                {
                    IMessageBox.Show(StringsManager.GetString(StringKeys.DRADETO_Calibration_Msg_SaveSuccess),
                                    StringsManager.GetString(StringKeys.DRADETO_Services_Calibration), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    // Success sets DialogResult OK and ends the form; a failure keeps it open so
                    // the save can be retried.
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                }
                else
                {
                    IMessageBox.Show(StringsManager.GetString(StringKeys.DRADETO_Calibration_Msg_SaveFailed),
                                                       StringsManager.GetString(StringKeys.DRADETO_Services_Calibration), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                toolBar.BottomButton.Image = ImagesManager.File_Save;
                toolBar.BottomButton.Enabled = true;
            }
        }

        /// <summary>
        /// 保存为Found
        /// </summary>
        private bool SaveAsFound(float[] cal, float[] acu)
        {
            // Defaults to now and is replaced by the date parsed from the date label when that
            // succeeds.
            var lastCalTime = global::SelreFen.Application.Core.DateTimeEx.Now.DateTime;

            //上次的时间，各路用同一时间
            try
            {
                lastCalTime = DateTime.Parse(lblCalDate.Text);
            }
            catch { }

            // The as-found record takes the Celsius arrays. The external sensor's name and serial
            // are added only when the channel has temperature parameters with a sensor.
            ControllerPVAsFoundData data = new ControllerPVAsFoundData(cal, acu, lastCalTime);

            if (ExternalReferenceChannel.Entity.TemperatureParams != null && ExternalReferenceChannel.Entity.TemperatureParams.Sensor != null)
            {
                data.ExtSensorName = ExternalReferenceChannel.Entity.TemperatureParams.SensorName;
                data.ExtSensorSN = ExternalReferenceChannel.Entity.TemperatureParams.Sensor.Sn;
            }
            return ControllerPVAsFoundData.Save(data, role);
        }

        /// <summary>
        /// 保存为Calibration
        /// </summary>
        private bool SaveAsCalibration(float[] calp, float[] acup)
        {
            //PV调整点值（修正后的pv值）==校准数据中的指示值
            //PV实际值（修正前的pv值）==校准数据中的指示值和实际值的差值
            //两种加法
            //计算校准数据的增量
            float[] cal = new float[setpoints.Length];
            float[] acu = new float[setpoints.Length];
            Array.Copy(calp, cal, setpoints.Length);
            Array.Copy(acup, acu, setpoints.Length);

            // Today's date, replaced by the date label's value when it parses.
            var datakpv = global::SelreFen.Application.Core.DateTimeEx.Now.Date;
            try
            {
                datakpv = DateTime.Parse(lblCalDate.Text);
            }
            catch
            {
                datakpv = global::SelreFen.Application.Core.DateTimeEx.Now.Date;
            }

            // The new object, tagged with the Celsius unit id, is what the controller receives as
            // the self-calibration increment and is also stored in the record.
            currentCalShowData = new ControllerCalibrationData((ushort)global::SelreFen.Application.Core.TemperatureUnit.C.Id, calp, acup
                 , datakpv);

            #region 写入校准数据库
            // Three paths: user with isSave, user without isSave, and factory. Each sends the
            // increment first, and if the controller rejects it the method falls through and
            // returns false.
            if (role == global::SelreFen.Application.Core.CalibrationRole.User)
            {
                if (isSave)
                {
                    // The user record gets a new Guid. Cancelling the naming dialog returns false
                    // before anything is sent to the controller.
                    CalibrationDataInfo inf = new CalibrationDataInfo(Guid.NewGuid(), DataType.FactoryAndUser
                         , string.Empty, string.Empty, string.Empty, new byte[] { }, new byte[] { }, new byte[] { }, global::SelreFen.Application.Core.DateTimeEx.Now.Date);
                    using (var f = new CalibrationDataSaveForm())
                    {
                        if (f.ShowDialog() == DialogResult.OK)
                        {
                            inf.Name = f.DataName;
                            inf.Operator = f.Operator;
                            inf.Note = f.DataNote;
                        }
                        else return false;
                    }

                    var set = DRADETO.Module.Controller.Controller.Commands.SetSelfCalibrationIncrement(currentCalShowData);

                    if (set)
                    {
                        #region 记录保存
                        // Once the increment is accepted, the final self-calibration data and
                        // axial temperature correction are read back for the user role. If no
                        // self-calibration data comes back, a two-point default from InnerLRV and
                        // InnerURV, with equal indication and actual values, is stored instead.
                        ControllerCalibrationData recData = null;
                        //出厂的修正点数据
                        DRADETO.Module.Controller.Controller.Commands.GetSelfCalibrationFinally(out recData, global::SelreFen.Application.Core.CalibrationRole.User);

                        TemperatureFieldCalibrationData data = null;
                        //最终的温场数据
                        DRADETO.Module.Controller.Controller.Commands.GetAxialTempCorrection(out data, global::SelreFen.Application.Core.CalibrationRole.User);

                        //保存当前数据包
                        inf.IndicationData = recData != null ? recData.Datagram : new ControllerCalibrationData((ushort)global::SelreFen.Application.Core.TemperatureUnit.C.Id, new float[] { controller.InnerLRV, controller.InnerURV }, new float[] { controller.InnerLRV, controller.InnerURV }, DateTime.Now.Date).Datagram;
                        inf.IndicationShowData = currentCalShowData.Datagram;
                        inf.TempFieldData = data.Datagram;
                        if (ExternalReferenceChannel.Entity.TemperatureParams != null && ExternalReferenceChannel.Entity.TemperatureParams.Sensor != null)
                        {
                            inf.IndicationExtSensorName = ExternalReferenceChannel.Entity.TemperatureParams.SensorName;
                            inf.IndicationExtSensorSN = ExternalReferenceChannel.Entity.TemperatureParams.Sensor.Sn;
                        }

                        // Records are pruned by DeleteIneffectiveDataInfos against the row id in
                        // use, and then the new record is added.
                        TempCalibrationDataMgr.DeleteIneffectiveDataInfos(ControllerCalibrationSetting.UsedCalibrationRowid);
                        TempCalibrationDataMgr.AddCalDataInfo(inf);


                        #endregion

                        #region 记录在configSetting

                        // The new record's header row id becomes the row id in use, and
                        // UserCalibrated is cleared for this named save.
                        var header = TempCalibrationDataMgr.GetCalibrationDataHeader(inf.Id)[0];
                        ControllerCalibrationSetting.UsedCalibrationRowid = header.Rowid;
                        ControllerCalibrationSetting.UserCalibrated = false;

                        #endregion


                        return true;
                    }
                }
                else
                {
                    // Without isSave the user path sets UserCalibrated and stores an unnamed
                    // record through UserDataSave against the row id in use.
                    bool isCalibrate = false;
                    isCalibrate = DRADETO.Module.Controller.Controller.Commands.SetSelfCalibrationIncrement(currentCalShowData);
                    if (isCalibrate)
                    {
                        #region 用户记录
                        ControllerCalibrationSetting.UserCalibrated = true;
                        CalibrationDataInfo inf = new CalibrationDataInfo(Guid.NewGuid(), DataType.FactoryAndUser
                        , string.Empty, string.Empty, string.Empty, new byte[] { }, new byte[] { }, new byte[] { }, global::SelreFen.Application.Core.DateTimeEx.Now.Date);

                        ControllerCalibrationData recData = null;
                        //出厂的修正点数据
                        DRADETO.Module.Controller.Controller.Commands.GetSelfCalibrationFinally(out recData, global::SelreFen.Application.Core.CalibrationRole.User);

                        TemperatureFieldCalibrationData tempData = null;
                        //最终的温场数据
                        DRADETO.Module.Controller.Controller.Commands.GetAxialTempCorrection(out tempData, global::SelreFen.Application.Core.CalibrationRole.User);

                        //保存当前数据包
                        inf.IndicationData = recData != null ? recData.Datagram : new ControllerCalibrationData((ushort)global::SelreFen.Application.Core.TemperatureUnit.C.Id, new float[] { controller.InnerLRV, controller.InnerURV }, new float[] { controller.InnerLRV, controller.InnerURV }, DateTime.Now.Date).Datagram;
                        inf.IndicationShowData = currentCalShowData.Datagram;
                        inf.TempFieldData = tempData.Datagram;
                        if (ExternalReferenceChannel.Entity.TemperatureParams != null && ExternalReferenceChannel.Entity.TemperatureParams.Sensor != null)
                        {
                            inf.IndicationExtSensorName = ExternalReferenceChannel.Entity.TemperatureParams.SensorName;
                            inf.IndicationExtSensorSN = ExternalReferenceChannel.Entity.TemperatureParams.Sensor.Sn;
                        }

                        ControllerCalibrationSetting.UserDataSave(inf, ControllerCalibrationSetting.UsedCalibrationRowid);

                        #endregion

                        return true;
                    }
                }
            }
            else
            {
                // On the factory path the row id in use and the user flag are cleared, and the
                // record is written under FactoryGuid through UpdateOtherCalDataInfo.
                if (DRADETO.Module.Controller.Controller.Commands.SetSelfCalibrationIncrement(currentCalShowData))
                {
                    //清除使用修正数据
                    ControllerCalibrationSetting.UsedCalibrationRowid = 0;
                    ControllerCalibrationSetting.UserCalibrated = false;


                    #region 工厂保存
                    CalibrationDataInfo inf = new CalibrationDataInfo(CalibrationDataInfo.FactoryGuid, DataType.FactoryAndUser
                        , string.Empty, string.Empty, string.Empty, new byte[] { }, new byte[] { }, new byte[] { }, global::SelreFen.Application.Core.DateTimeEx.Now.Date);

                    //最终的温场数据
                    TemperatureFieldCalibrationData data = null;
                    // The axial correction is read with the factory role, while the
                    // self-calibration data below is read with the user role.
                    DRADETO.Module.Controller.Controller.Commands.GetAxialTempCorrection(out data, global::SelreFen.Application.Core.CalibrationRole.Factory);

                    //出厂的修正点数据
                    ControllerCalibrationData recData = null;
                    DRADETO.Module.Controller.Controller.Commands.GetSelfCalibrationFinally(out recData, global::SelreFen.Application.Core.CalibrationRole.User);

                    //feefault
                    float[] defualt = new float[] { controller.InnerLRV, controller.InnerURV };
                    // Fallback with InnerLRV and InnerURV as both indication and actual values,
                    // used when no self-calibration data comes back.
                    ControllerCalibrationData faildata = new ControllerCalibrationData((ushort)global::SelreFen.Application.Core.TemperatureUnit.C.Id, defualt, defualt, DateTime.Now.Date);

                    //保存当前数据包
                    inf.TempFieldData = data.Datagram;
                    inf.IndicationData = recData != null ? recData.Datagram : faildata.Datagram;
                    inf.IndicationShowData = currentCalShowData.Datagram;
                    if (ExternalReferenceChannel.Entity.TemperatureParams != null && ExternalReferenceChannel.Entity.TemperatureParams.Sensor != null)
                    {
                        inf.IndicationExtSensorName = ExternalReferenceChannel.Entity.TemperatureParams.SensorName;
                        inf.IndicationExtSensorSN = ExternalReferenceChannel.Entity.TemperatureParams.Sensor.Sn;
                    }





                    TempCalibrationDataMgr.UpdateOtherCalDataInfo(inf, CalibrationDataInfo.FactoryGuid);


                    return true;
                    #endregion
                }

            }
            #endregion

            // Reached only when the controller rejected the increment, or on the user isSave path
            // after the naming dialog was confirmed.
            return false;
        }

        private void ControllerPVSemiAutoCorrectForm_Load(object sender, EventArgs e)
        {
            // One NaN per setpoint marks points not yet filled; the unit id is Celsius and the
            // date is today.
            currentCalShowData = new ControllerCalibrationData((ushort)global::SelreFen.Application.Core.TemperatureUnit.C.Id, GetEmtryFloats(setpoints.Length), GetEmtryFloats(setpoints.Length), global::SelreFen.Application.Core.DateTimeEx.Now.Date);

            ShowCaliData(currentCalShowData);

            // Puts the controller into measuring, so the first control tap takes the start branch.
            controller.SetMeasure();

            // The external strip shows only when electricity is enabled and the external channel
            // is available. Its labels and button then switch to theme fonts, and the unit label
            // takes the channel's unit.
            if (Electricity.Enabled && ExternalReferenceChannel.Entity.IsAvailable)
            {
                SetExtVisible(true);
                RegisterExtEvents(true);

                lblExtUnit.Text = ExternalReferenceChannel.Entity.UnitName;

                lblName.Font = new Font("Lucida Sans Unicode", 14F, FontStyle.Regular);
                lblExtPV.Font = ThemesManager.Theme.PVVerySmallFont;
                lblExtUnit.Font = ThemesManager.Theme.PVVerySmallFont;
                btnFetch.Font = ThemesManager.Theme.PVVerySmallFont;
            }
            else
            {
                SetExtVisible(false);
            }
        }

        /// <summary>
        /// Creates the date label under the table and shows the date formatted the same way as
        /// CaledDate. Tapping the label opens the date editor.
        /// </summary>
        private void ShowCaliData(ControllerCalibrationData calData)
        {
            SuspendLayout();

            lblCalDate = new ucLabel();
            lblCalDate.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, (FontStyle)System.Drawing.FontStyle.Bold);
            lblCalDate.Size = new Size(150, 50);
            // This y position (with 5 points, 20 + 6 * 50 = 320) is overridden on the next line:
            // the table runs from y 20 with height 306, so Top becomes 326 + 2 = 328.
            lblCalDate.Location = new Point(345, 20 + (correctPointsCount + 1) * 50);
            lblCalDate.Top = table.Bottom + 2;
            lblCalDate.Alignment = DRADETO.Windows.Forms.Alignment.RightCenter;
            lblCalDate.Transparent = true;
            panel.Controls.Add(lblCalDate);
            lblCalDate.Text = ControllerPVCorrectForm.FormatCalDate(calData);
            lblCalDate.Visible = true;
            // Removing the handler before adding keeps a single subscription on the label.
            lblCalDate.Tapped -= lblCalDate_Click;
            lblCalDate.Tapped += lblCalDate_Click;
            ResumeLayout(true);
        }

        private void lblCalDate_Click(object sender, EventArgs e)
        {
            // The editor starts from the stored date. OK updates both the data and the label, and
            // both save paths parse that label.
            using (var fdate = new DateEditForm(false, currentCalShowData.Date))
            {
                fdate.Title = StringsManager.GetString("DRADETO_CalDate");
                if (fdate.ShowDialog() == DialogResult.OK)
                {
                    currentCalShowData.Date = fdate.CurrentDateEx;
                    lblCalDate.Text = ControllerPVCorrectForm.FormatCalDate(currentCalShowData);
                }
            }
        }

        /// <summary>
        /// Returns an array of length NaN values; a length of 0 gives an empty array.
        /// </summary>
        private static float[] GetEmtryFloats(int length)
        {
            List<float> list = new List<float>();
            for (int i = 0; i < length; i++)
            {
                list.Add(float.NaN);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Every way of closing unsubscribes both handler sets and leaves the controller measuring.
        /// </summary>
        private void ControllerPVSemiAutoCorrectForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            RegisterEvents(false);
            RegisterExtEvents(false);
            controller.SetMeasure();
        }

        /// <summary>
        /// Same remove-then-add pattern as RegisterEvents, for both the value and the unit event of
        /// the external channel.
        /// </summary>
        private void RegisterExtEvents(bool value)
        {
            if (value)
            {
                ExternalReferenceChannel.Entity.OnPVValueChanged -= OnExtPVValueChanged;
                ExternalReferenceChannel.Entity.OnPVValueChanged += OnExtPVValueChanged;

                ExternalReferenceChannel.Entity.OnPVUnitChanged -= OnExtPVUnitChanged;
                ExternalReferenceChannel.Entity.OnPVUnitChanged += OnExtPVUnitChanged;
            }
            else
            {
                ExternalReferenceChannel.Entity.OnPVValueChanged -= OnExtPVValueChanged;
                ExternalReferenceChannel.Entity.OnPVUnitChanged -= OnExtPVUnitChanged;
            }
        }

        private void OnExtPVUnitChanged(DRADETO.Core.Module.IChannel ch, Unit unit)
        {
            UIHelper.UIThread(this, () =>
                {
                    // Ignores the event arguments and reads the unit name from the channel.
                    lblExtUnit.Text = ExternalReferenceChannel.Entity.UnitName;
                }
                );
        }

        private void OnExtPVValueChanged(DRADETO.Core.Module.IChannel ch, params double[] value)
        {
            UIHelper.UIThread(this, () =>
                {
                    // Shows the channel's own PV text, so the displayed format comes from the
                    // channel, not from this form.
                    lblExtPV.Text = ExternalReferenceChannel.Entity.PVText;
                }
             );
        }

        private void btnFetch_Tapped(object sender, EventArgs e)
        {
            // Fetch acts only on the row under control; without an active row nothing happens.
            if (calIndex >= 0 && calIndex < correctPointsCount)
            {
                // The channel's PV is rounded to the controller's decimals plus one, then
                // converted to Celsius as a value in the system unit.
                currentCalShowData.CalPoints[calIndex] = sysUnit.ConvertToCelsius((float)Math.Round(ExternalReferenceChannel.Entity.PV, controller.Decimals + 1));
                table.SetCellText(extCells[calIndex], TextConverter.Format(sysUnit.ConvertFromCelsius(currentCalShowData.CalPoints[calIndex]), controller.Decimals + 1, false), activeForeColor);
            }
        }

        private void SetExtVisible(bool enbale)
        {
            pnlExt.Visible = enbale;
            // 55 + 375 = 430 puts the panel's bottom at the 50 px external strip at y 430. Without
            // the strip the panel grows to 425 and ends at 480, the form's client height.
            panel.Height = enbale ? 375 : 425;
        }
        #endregion
    }
}
