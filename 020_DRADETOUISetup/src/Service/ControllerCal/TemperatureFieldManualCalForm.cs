/*
 * Runs a manual temperature-field calibration. The operator enters, for each setpoint the caller
 * passes in, the temperature measured at 17.5 mm and at the configured height, an internal
 * reference temperature when control is enabled, the air temperature and a date. The constructor
 * stores the setpoints and wires the toolbar; Load sizes every per-point array and builds the
 * table. Each cell's tap handler opens a NumericBox and writes a Celsius value into the array slot
 * matching that row. Saving checks the inputs, sorts the points by setpoint, sends them to the
 * controller as an increment, reads the result back and stores it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Core.ControllerCalibration;
using DRADETO.Core.Module;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;

namespace DRADETO.UI.Setup.Service.ControllerCal
{
    /// <summary>
    /// 手动进行控制器的温度场校准
    /// </summary>
    public partial class TemperatureFieldManualCalForm : ucForm
    {
        #region 属性
        /// <summary>
        /// 获取或设置标题
        /// </summary>
        public string Title
        {
            // The title lives in the title bar, and the cancel prompt and the missing-data message
            // also use it as their caption.
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }
        #endregion

        #region 字段
        /// <summary>
        /// Only sizes the per-point arrays until Load replaces them with arrays sized by the actual
        /// point count.
        /// </summary>
        private const int Max_Steps = 10;
        /// <summary>
        /// Set from the setpoint count in the constructor and again in Load from the calibration
        /// data's CalPointCount. Every per-point loop and range check uses it as its bound.
        /// </summary>
        private int calpointsCount = 5;// 校准点数
        /// <summary>
        /// Int_OnPVValueChanged writes a reading only when this index is in range, so resetting it
        /// to -1 also stops automatic updates of the internal-temperature column.
        /// </summary>
        private int calIndex = -1;// 选择要控制的校准点index，-1表示都没选择。
        private Controller controller = Controller.Entity;// 控制器
        /// <summary>
        /// Rebuilt on every save attempt that passes validation and confirmation, and holds the
        /// data last built for the controller.
        /// </summary>
        private TemperatureFieldIncreaseCalData currentTempFieldCalData = null;// 当前校准数据
        private Font valueFont = new Font("Lucida Sans Unicode", 12.0F, FontStyle.Regular);
        //当前活动表格的背景色
        private Color activeBackColor = ThemesManager.Theme.TableCellActivedBackClr;
        //默认表格的背景色
        private Color defautBackColor = ThemesManager.Theme.TableCellDafaultBackClr;
        //当前活动表格的字体色
        private Color activeForeColor = ThemesManager.Theme.TableCellActivedForeClr;
        //默认表格的字体色
        private Color defautForeColor = ThemesManager.Theme.TableCellDafaultForeClr;
        // 列表
        private ucTable table = new ucTable();
        // 日期时间
        private ucLabel lblDateTime = null;
        // 各校准点的对应的单元数组
        private TableCell[] extRefCells = new TableCell[Max_Steps]; // 外部参考的值
        private TableCell[] lowMoveCells = new TableCell[Max_Steps]; // 获取17.5处的移动温度值
        private TableCell[] highMoveCells = new TableCell[Max_Steps]; // 获取60mm处的移动温度值
        private TableCell[] controlCells = new TableCell[Max_Steps]; // 点击选择要控制的校准点
        private TableCell[] intCells = new TableCell[Max_Steps]; // 模拟温度实际值
        /// <summary>
        /// This is the merged value cell of the last table row. Tapping it opens the
        /// air-temperature entry, and lblTairTemp_Click rewrites its text.
        /// </summary>
        private BaseTableCell tairpointCell = null; // 空气温度
        // 对应的点数据。
        private float[] setpoints = new float[Max_Steps];
        /// <summary>
        /// Reference value per point, in Celsius. InitializeTable fills it with a copy of the
        /// setpoints. It is the centre of every input range, and without control it also supplies
        /// the increment values that get saved.
        /// </summary>
        private float[] extpoints = new float[Max_Steps];
        /// <summary>
        /// Load reallocates these three arrays with new float[], so they start at 0 rather than
        /// NaN. A fresh entry box therefore proposes 0, and an empty cell text is what marks a
        /// point as not yet entered.
        /// </summary>
        private float[] lowpoints = new float[Max_Steps];
        private float[] highpoints = new float[Max_Steps];
        private float[] intpoints = new float[Max_Steps];
        /// <summary>
        /// Passed to the read-back commands after a successful send, so it selects which
        /// calibration set is fetched.
        /// </summary>
        private CalibrationRole role = CalibrationRole.Manufactory;
        private float opt_height = 62.5f;	// Opt_Height固定值
        /// <summary>
        /// Overwritten by the constructor argument. It is only used as format argument {0} in the
        /// column header and in the 60 mm entry title.
        /// </summary>
        private float heightAt60mm = 60f;	// 非标高,60mm处的安装值
        /// <summary>
        /// NaN means the air temperature has not been entered yet; CheckInputValues refuses to save
        /// while it is NaN or infinite.
        /// </summary>
        private float tairPoint = float.NaN;	// 空气温度
        /// <summary>
        /// Chooses the save path: with true the result goes into the calibration database with a
        /// name, operator and note; with false it is stored through UserDataSave.
        /// </summary>
        private bool isSave = false; // 是否需要保存数据到数据库
        /// <summary>
        /// Captured once from the controller at construction and used for every conversion between
        /// Celsius and the displayed unit. Later unit changes on the controller are not picked up.
        /// </summary>
        private TemperatureUnit sysUnit = TemperatureUnit.C; // 当前系统单位
        /// <summary>
        /// Enables the internal-temperature and control columns and the live external-reference
        /// panel. It also makes internal values mandatory and uses them, instead of the setpoints,
        /// as the saved increment values.
        /// </summary>
        private bool _isNeedControl = false;
        /// <summary>
        /// Tick of the last live sample written to the table, so that repeated notifications for
        /// the same sample are handled once.
        /// </summary>
        private long tickCounter = 0;
        /// <summary>
        /// Chosen through the date label; its Date part is stamped onto the data sent to the
        /// controller and onto the stored record.
        /// </summary>
        private DateTimeEx calDate = DateTimeEx.Now; // 校准日期
        #endregion

        #region 初始化
        /// <summary>
        /// 外部传入有点数、设定点
        /// </summary>
        /// <param name="_role"></param>
        /// <param name="heightAt60"></param>
        /// <param name="setpoints"></param>
        public TemperatureFieldManualCalForm(CalibrationRole _role, float heightAt60, bool _isSave, float[] setpoints, bool isNeedControl)
        {
            // Must run before anything else because titleBar, toolBar, panel and the
            // external-reference labels used below are created there.
            InitializeComponent();
            heightAt60mm = heightAt60;
            this.isSave = _isSave;
            this._isNeedControl = isNeedControl; 
            // Layout is suspended while the table and labels are parented and configured;
            // ResumeLayout(false) at the end resumes it without forcing an immediate layout pass.
            SuspendLayout();

            role = _role;
            table.Location = new Point(5, 5);
            table.Visible = true;
            table.Parent = panel;

            table.ColumnHeadHeight = 0;
            table.ColumnHeadAlwaysVisible = false;
            table.Font = valueFont;
            this.sysUnit = controller.TemperatureUnit;
            // Keeps the caller's array reference rather than a copy. Target values, save ordering
            // and the reference column are all read from this same array.
            this.setpoints = setpoints;
            this.calpointsCount = setpoints.Length;
            // With DialogResult None, tapping a toolbar button does not end the dialog by itself;
            // the save and cancel handlers decide by setting DialogResult.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(btnSaveDataClick);
            toolBar.BottomButton.Image = ImagesManager.File_Save;

            toolBar.TopButton.DialogResult = DialogResult.None;
            toolBar.TopButton.Tapped += new EventHandler(OnCancel_Click);

            // Created in code rather than in the designer. InitializeTable positions it below the
            // table, and its text is the date that lblDateTime_Click parses back.
            lblDateTime = new ucLabel();
            lblDateTime.Visible = true;
            lblDateTime.Parent = panel;
            lblDateTime.Font = new Font("Lucida Sans Unicode", 16F, FontStyle.Bold);
            lblDateTime.Alignment = Alignment.Center;
            lblDateTime.Tapped += new EventHandler(lblDateTime_Click);

            ResumeLayout(false);
        }
        #endregion

        #region 用户操作事件，关闭及保存
        /// <summary>
        /// 取消回退
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnCancel_Click(object sender, EventArgs e)
        {
            // The form only gives up on OK; choosing Cancel keeps it open with everything entered
            // so far.
            if(IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_AskAbort"),
                Title,
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Question)== DialogResult.OK)
            {
                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Builds an array of the given length filled with NaN, which marks every measured value as
        /// not yet taken when the calibration data object is built in Load.
        /// </summary>
        private static float[] GetEmtryValues(int length)
        {
            float[] result = new float[length];
            for (int i = 0; i < length; i++)
            {
                result[i] = float.NaN;
            }
            return result;
        }
        private void TemperatrueFieldManualCalForm_Load(object sender, EventArgs e)
        {
            TemperatureFieldCalibrationData currentTempCurrentData = null;
            // The setpoints are copied so that the calibration data object does not share the
            // caller's array, which this form keeps reading.
            var sp = new float[setpoints.Length];
            Array.Copy(setpoints, sp, setpoints.Length);
            // The data object is built in Celsius with a 62.5 height, the controller's current
            // environment temperature, the setpoints and three NaN arrays. Only its Opt_height and
            // CalPointCount are read back below.
            currentTempCurrentData = new TemperatureFieldCalibrationData((ushort)TemperatureUnit.C.Id, 
                                                                         62.5f, 
                                                                         controller.Livedata.EnvironmentTemperature,
                                                                         sp,
                                                                         GetEmtryValues(sp.Length),
                                                                         GetEmtryValues(sp.Length),
                                                                         GetEmtryValues(sp.Length),
                                                                         DateTimeEx.Now.Date);
            opt_height = currentTempCurrentData.Opt_height;
            // 初始化校准点数
            calpointsCount = currentTempCurrentData.CalPointCount;
            extRefCells = new TableCell[calpointsCount];
            lowMoveCells = new TableCell[calpointsCount];
            highMoveCells = new TableCell[calpointsCount];
            intCells = new TableCell[calpointsCount];
            controlCells = new TableCell[calpointsCount];
            // Resetting to NaN on each load means an air temperature must be entered before
            // CheckInputValues passes.
            tairPoint = float.NaN; // 设置为NaN, 便于检查输入值是否有效
            calDate = DateTimeEx.Now;
            // Shows today's date in the label; calDate and the label start out in step.
            lblDateTime.Text = calDate.ToDateString();
            // 初始化校准点数
            extpoints = new float[calpointsCount];
            lowpoints = new float[calpointsCount];
            highpoints = new float[calpointsCount];
            intpoints = new float[calpointsCount];
  
            SuspendLayout();
            // Must follow the reallocation above, because it stores cell references into the new
            // cell arrays and copies into extpoints.
            InitializeTable();
            // The live external-reference panel is shown only when electricity is enabled, the
            // external channel is available and control was requested; otherwise it is hidden and
            // the table panel grows to fill the space.
            if (Electricity.Enabled && ExternalReferenceChannel.Entity.IsAvailable && _isNeedControl)
            {
                SetExtVisible(true);
                // The subscription made here is removed again in
                // TemperatureFieldManualCalForm_Closing.
                RegisterExtEvents(true);
                lblExtUnit.Text = ExternalReferenceChannel.Entity.UnitName;
                lblName.Font = new Font("Lucida Sans Unicode", 14F, FontStyle.Regular);
                lblExtPV.Font = ThemesManager.Theme.PVVerySmallFont;
                lblExtUnit.Font = ThemesManager.Theme.PVVerySmallFont;
            }
            else
            {
                SetExtVisible(false);
            }
            ResumeLayout(false);
        }

        private void InitializeTable()
        {
            // Each point row takes 51 pixels plus a fixed 120 for the header, spacer and air rows.
            // For example, 5 points give 5 * 51 + 120 = 375 pixels.
            int height = calpointsCount * 51 + 120;
            table.Size = new Size(530, height);
            // Clearing first means repeated builds do not stack columns and rows on top of the old
            // ones.
            table.Clear();
            // The date label sits 1 pixel below the table, 400 pixels wide and right-aligned with
            // the table's right edge.
            lblDateTime.Top = table.Bottom + 1;
            lblDateTime.Left = table.Right - 400;
            lblDateTime.Size = new Size(400, 30);
            // Without control the widths are 150 + 150 + 150 + 0 + 0 = 450. With control they are
            // 90 + 120 + 120 + 120 + 80 = 530, which equals the table width. The zero-width
            // columns still exist, so cell indices 3 and 4 stay valid in both modes.
            int ColWidth = 150;
            if (_isNeedControl)
            {
                ColWidth = 120;
            }
            table.AddColumn("ExtRef1", _isNeedControl ? 90 : ColWidth);
            table.AddColumn("0mm", ColWidth);
            table.AddColumn("60mm", ColWidth);
            table.AddColumn("int", _isNeedControl ? ColWidth : 0);
            table.AddColumn("control", _isNeedControl ? 80 : 0);

            var units = sysUnit.Name;
            // The resource strings are used as format strings, with 17.5 and heightAt60mm passed
            // as argument {0}; the unit name follows on a second line.
            table.AddRow(50, new string[] {
                        string.Format("{0}\r\n{1}", StringsManager.GetString("DRADETO_SetPoint"), units),
                        string.Format(StringsManager.GetString("DRADETO_Calibration_TempField_MoveLowTemp") +"\r\n{1}", 17.5f, units),
                        string.Format(StringsManager.GetString("DRADETO_Calibration_TempField_MoveTemp") +"\r\n" +units,heightAt60mm),
                        string.Format("{0}\r\n{1}", StringsManager.GetString("DRADETO_Calibration_TempField_InnerTemp"), units),
                        string.Empty});
            for (int i = 0; i < calpointsCount; i++)
            {
                // Point i lives in table row i + 1 because row 0 is the header. Keeping the cells
                // in arrays lets each click handler recover the point index with IndexOf.
                table.AddRow(50, new string[] { });
                extRefCells[i] = table[i + 1][0];
                lowMoveCells[i] = table[i + 1][1];
                highMoveCells[i] = table[i + 1][2];
                intCells[i] = table[i + 1][3];
                controlCells[i] = table[i + 1][4];
                lowMoveCells[i].OnTableCellClick += new EventHandler(OnLowMoveCell_Click);
                highMoveCells[i].OnTableCellClick += new EventHandler(OnHighMoveCell_Click);
                intCells[i].OnTableCellClick += new EventHandler(OnIntCell_Click);
                controlCells[i].OnTableCellClick += new EventHandler(OnControlCell_Click);
                // Handlers are attached in both modes, but only with control does the control cell
                // get the start icon; otherwise that cell has zero width.
                if (_isNeedControl)
                {
                    controlCells[i].Image = ImagesManager.Start;
                }
            }
            // A 2-pixel spacer row separates the points from the air-temperature row added next.
            table.AddRow(2, new string[] { string.Empty });
            table.AddRow(50, new string[] {
                string.Format("{0}({1})", StringsManager.GetString("DRADETO_Calibration_TempField_AirTemp"), units)});

            // In the last row, columns 0-1 are merged for the caption and 2-4 for the value. The
            // value cell is the merged cell when the merge produced one, or the plain cell
            // otherwise.
            int idx = table.Rows.Count - 1;
            table.MergeCells(idx, 0, idx, 1);
            table.MergeCells(idx, 2, idx, 4);
            tairpointCell = table[idx][2].MergedCell ?? table[idx][2];
            if (tairpointCell != null)
            {
                // Removing before adding leaves exactly one subscription even if this cell already
                // had the handler attached.
                tairpointCell.OnTableCellClick -= new EventHandler(lblTairTemp_Click);
                tairpointCell.OnTableCellClick += new EventHandler(lblTairTemp_Click);
                // On the first build tairPoint is still NaN, so the cell shows whatever
                // TextConverter.Format gives for that value.
                tairpointCell.Text = TextConverter.Format((double)sysUnit.ConvertFromCelsius(tairPoint), 2);
            }
            // 初始化参考设定点值
            for (int i = 0; i < calpointsCount; i++)
            {
                // The reference column shows the setpoint converted to the system unit with 3
                // decimals, while the arrays keep Celsius.
                extRefCells[i].Text = TextConverter.Format((double)sysUnit.ConvertFromCelsius(setpoints[i]), 3);
            }
            // Copies setpoints.Length entries, so extpoints must be at least that long; it is
            // sized by calpointsCount in Load.
            Array.Copy(setpoints, extpoints, setpoints.Length);
        }

        /// <summary>
        /// 获取60处的移动温度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnHighMoveCell_Click(object sender, EventArgs e)
        {
            var currentCell = sender as TableCell;
            // The index of the tapped cell in highMoveCells is the point index shared by all
            // per-point arrays.
            int idx = highMoveCells.ToList().IndexOf(currentCell);
            using (NumericBox numbox = new NumericBox())
            {
                // Reopening a cell proposes the value already stored in Celsius, converted to the
                // system unit; a NaN slot proposes an empty value.
                if (highpoints != null && !float.IsNaN(highpoints[idx]))
                {
                    numbox.Value = sysUnit.ConvertFromCelsius(highpoints[idx]);
                }
                else
                    numbox.Value = double.NaN;
                numbox.Decimals = 4;
                numbox.Title = string.Format(StringsManager.GetString("DRADETO_Calibration_TempField_MoveTemp"), heightAt60mm);
                // The allowed band is 10% of the controller's range, computed in Celsius. For
                // example, with LRV 0 and URV 300 °C the band is 30.
                float delt = (float)Math.Abs(sysUnit.ConvertToCelsius(Controller.Entity.URV) - sysUnit.ConvertToCelsius(Controller.Entity.LRV)) * 0.1f;
                // The limits are the point's reference value plus or minus the band, clamped to 5
                // degrees beyond the range. With the numbers above, setpoint 100 allows 70 to 130,
                // and setpoint 290 allows 260 to min(320, 305) = 305.
                numbox.LowLimit = sysUnit.ConvertFromCelsius(Math.Max(extpoints[idx] - delt, sysUnit.ConvertToCelsius(Controller.Entity.LRV) - 5));
                numbox.HighLimit = sysUnit.ConvertFromCelsius(Math.Min(extpoints[idx] + delt, sysUnit.ConvertToCelsius(Controller.Entity.URV) + 5));
                // The prompt shows the allowed range with 3 decimals in the system unit.
                numbox.Message = string.Format("({0}~{1}){2}", TextConverter.Format(numbox.LowLimit, 3, false), TextConverter.Format(numbox.HighLimit, 3, false), sysUnit.Name);
                if (numbox.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The array keeps the entry in Celsius, and the cell shows the text exactly as
                    // typed.
                    highpoints[idx] = sysUnit.ConvertToCelsius(numbox.ValueF);
                    table.SetCellText(currentCell, numbox.ValueText, defautForeColor);
                }
            }
        }
        /// <summary>
        /// 获取17.5处的移动温度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnLowMoveCell_Click(object sender, EventArgs e)
        {
            var currentCell = sender as TableCell;
            // Same flow as the 60 mm handler but writes lowpoints. The limits are also centred on
            // the reference value, not on the 60 mm value already entered.
            int idx = lowMoveCells.ToList().IndexOf(currentCell);
            using (NumericBox numbox = new NumericBox())
            {
                if (lowpoints != null && !float.IsNaN(lowpoints[idx]))
                {
                    numbox.Value = sysUnit.ConvertFromCelsius(lowpoints[idx]);
                }
                else
                    numbox.Value = double.NaN;
                numbox.Decimals = 4;
                // 17.5 is passed as format argument {0} of the title string.
                numbox.Title = string.Format(StringsManager.GetString("DRADETO_Calibration_TempField_MoveLowTemp"), 17.5f);
                float delt = (float)Math.Abs(sysUnit.ConvertToCelsius(Controller.Entity.URV) - sysUnit.ConvertToCelsius(Controller.Entity.LRV)) * 0.1f;
                numbox.LowLimit = sysUnit.ConvertFromCelsius(Math.Max(extpoints[idx] - delt, sysUnit.ConvertToCelsius(Controller.Entity.LRV) - 5));
                numbox.HighLimit = sysUnit.ConvertFromCelsius(Math.Min(extpoints[idx] + delt, sysUnit.ConvertToCelsius(Controller.Entity.URV) + 5));
                numbox.Message = string.Format("({0}~{1}){2}", TextConverter.Format(numbox.LowLimit, 3, false), TextConverter.Format(numbox.HighLimit, 3, false), sysUnit.Name);
                if (numbox.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    lowpoints[idx] = sysUnit.ConvertToCelsius(numbox.ValueF);
                    table.SetCellText(currentCell, numbox.ValueText, defautForeColor);
                }
            }
        }

        /// <summary>
        /// 空气温度录入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void lblTairTemp_Click(object sender, EventArgs e)
        {
            // The air temperature has no limits. It is typed with up to 3 decimals, shown with 2
            // and kept in Celsius.
            using (NumericBox nb = new NumericBox())
            {
                nb.Title = StringsManager.GetString("DRADETO_Calibration_TempField_AirTemp");
                // The first time the box opens, tairPoint is NaN and that converted value is what
                // gets proposed.
                nb.Value = sysUnit.ConvertFromCelsius(tairPoint);
                nb.Decimals = 3;
                nb.IsScientificNum = false;
                nb.TextSelected = true;
                if (nb.ShowDialog() == DialogResult.OK)
                {
                    tairPoint = sysUnit.ConvertToCelsius(nb.ValueF);
                    tairpointCell.Text =  TextConverter.Format((double)sysUnit.ConvertFromCelsius(tairPoint), 2);
                    // The value sits in a merged cell of the last row, so that row is invalidated
                    // explicitly to repaint it.
                    table.InvalidateRow(table[table.Rows.Count - 1]);
                }
            }
        }

        /// <summary>
        /// 校准取内部温度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnIntCell_Click(object sender, EventArgs e)
        {
            var currentCell = sender as TableCell;
            int idx = intCells.ToList().IndexOf(currentCell);
            // A sender that is not one of the internal cells is ignored.
            if (idx < 0)
                return;
            using (NumericBox numbox = new NumericBox())
            {
                // While a row is being controlled, Int_OnPVValueChanged fills this slot
                // automatically. A manual entry here stays only until the next new sample
                // overwrites it.
                if (intpoints != null && !float.IsNaN(intpoints[idx]))
                {
                    numbox.Value = sysUnit.ConvertFromCelsius(intpoints[idx]);
                }
                else
                    numbox.Value = double.NaN;
                numbox.Decimals = 4;
                numbox.Title = string.Format("{0}({1})", StringsManager.GetString("DRADETO_Calibration_TempField_InnerTemp"), sysUnit.Name);
                // Uses the same 10% band and clamping as the movement-temperature entries.
                float delt = (float)Math.Abs(sysUnit.ConvertToCelsius(Controller.Entity.URV) - sysUnit.ConvertToCelsius(Controller.Entity.LRV)) * 0.1f;
                numbox.LowLimit = sysUnit.ConvertFromCelsius(Math.Max(extpoints[idx] - delt, sysUnit.ConvertToCelsius(Controller.Entity.LRV) - 5));
                numbox.HighLimit = sysUnit.ConvertFromCelsius(Math.Min(extpoints[idx] + delt, sysUnit.ConvertToCelsius(Controller.Entity.URV) + 5));
                numbox.Message = string.Format("({0}~{1}){2}", TextConverter.Format(numbox.LowLimit, 3, false), TextConverter.Format(numbox.HighLimit, 3, false), sysUnit.Name);
                if (numbox.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    intpoints[idx] = sysUnit.ConvertToCelsius(numbox.ValueF);
                    table.SetCellText(currentCell, numbox.ValueText, defautForeColor);
                }
            }
        }

        /// <summary>
        /// 选择日期
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        void lblDateTime_Click(object sender, EventArgs e)
        {
            DateTimeEx oldtime=new DateTimeEx();
            try
            {
                // The date is recovered by parsing the label text. If DateTime.Parse fails on that
                // text under the current culture, the editor starts from the current date instead.
                oldtime = new DateTimeEx(DateTime.Parse(lblDateTime.Text));
            }
            catch (Exception)
            {
                oldtime = DateTimeEx.Now;
            }
            using (DateEditForm dateform = new DateEditForm(false, oldtime))
            {
                dateform.Title = StringsManager.GetString("DRADETO_CalDate");
                if (dateform.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // calDate and the label only change when the date editor is confirmed.
                    calDate = dateform.CurrentDateEx;
                    lblDateTime.Text = dateform.CurrentDateEx.ToDateString();
                }
            }
        }



        #region 校准设置、数据保存
        /// <summary>
        /// 校准点保存
        /// </summary>
        private void btnSaveDataClick(object sender, EventArgs e)
        {
            // Nothing is sent to the controller unless every required value passes
            // CheckInputValues.
            if (CheckInputValues())
            {
                if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_AskToSave"),
                            StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question)
                            != DialogResult.OK)
                {
                    return;
                }

                // 创建校准数据
                currentTempFieldCalData = new TemperatureFieldIncreaseCalData();
                currentTempFieldCalData.Date = DateTimeEx.Now.Date;
                currentTempFieldCalData.EnvironmentTemperature = tairPoint;
                var newCalPoints = new float[calpointsCount];
                var newIncreaseTemeValues = new float[calpointsCount];
                
                // The value sent for each point is the 60 mm reading minus the 17.5 mm reading;
                // for example, 100.3 and 99.8 give 0.5. The paired increment value is the internal
                // reading with control, or the setpoint copy without it.
                for (int i = 0; i < calpointsCount; i++)
                {
                    if (_isNeedControl)
                    {
                        newIncreaseTemeValues[i] = intpoints[i];
                    }
                    else
                    {
                        newIncreaseTemeValues[i] = extpoints[i];
                    }
                    newCalPoints[i] = highpoints[i] - lowpoints[i];
                }
                // Builds the original indices in ascending setpoint order; for example, setpoints
                // 150, 50, 100 give the order 1, 2, 0. Equal setpoints both resolve to the first
                // matching index, because IndexOf returns the first match.
                var sequences = new List<int>();
                var orgList = setpoints.ToList();
                var mySetpoints = setpoints.ToList();
                mySetpoints.Sort();
                foreach (var item in mySetpoints)
                {
                    sequences.Add(orgList.IndexOf(item));
                }
                var calpoints = new float[calpointsCount];
                var setpointValues = new float[calpointsCount];
                var extValues = new float[calpointsCount];
                // All arrays are reordered with the same index list, so every value stays paired
                // with its own setpoint.
                for (int i = 0; i < calpointsCount; i++)
                {
                    calpoints[i] = newCalPoints[sequences[i]];
                    extValues[i] = newIncreaseTemeValues[sequences[i]];
                    setpointValues[i] = setpoints[sequences[i]];
                }
                // The unit is Celsius because every array holds Celsius values, and the date comes
                // from calDate, which the operator may have changed.
                currentTempFieldCalData = new TemperatureFieldIncreaseCalData((ushort)TemperatureUnit.C.Id,
                                                                        tairPoint,
                                                                        extValues,
                                                                        calpoints,
                                                                        calDate.Date);
                if (isSave)//是保存到数据库中的
                {
                    // The record starts with an empty name, operator, note and payloads; the
                    // dialog and the read-back below fill them in.
                    var saveData = new CalibrationDataInfo(Guid.NewGuid(), DataType.FloatingTempFieldCalUserCal, string.Empty, string.Empty, string.Empty, new byte[0], new byte[0], new byte[0], calDate.Date);
                    using (var form = new CalibrationDataSaveForm())
                    {
                        // Cancelling the name dialog returns before anything is sent to the
                        // controller.
                        if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            saveData.Name = form.DataName;
                            saveData.Operator = form.Operator;
                            saveData.Note = form.DataNote;
                        }
                        else
                        {
                            return;
                        }
                    }
                    // Only after the controller accepts the increment does the form read back the
                    // resulting axial correction and final self-calibration for role, and store
                    // their datagrams.
                    if (Controller.Commands.SetAxialTempCorrectionIncrement(currentTempFieldCalData))
                    {
                        TemperatureFieldCalibrationData data0 = null;
                        Controller.Commands.GetAxialTempCorrection(out data0, role);
                        ControllerCalibrationData data1 = null;
                        Controller.Commands.GetSelfCalibrationFinally(out data1, role);
                        saveData.IndicationData = data1.Datagram;
                        saveData.IndicationShowData = data1.Datagram;
                        saveData.TempFieldData = data0.Datagram;
                        // Order matters here: ineffective records for the current row id are
                        // deleted, the new record is added, its header is looked up by its Guid to
                        // learn the new row id, and that row id becomes the one in use.
                        TempCalibrationDataMgr.DeleteIneffectiveDataInfos(ControllerCalibrationSetting.UsedCalibrationRowid);
                        TempCalibrationDataMgr.AddCalDataInfo(saveData);
                        var savedHeader = TempCalibrationDataMgr.GetCalibrationDataHeader(saveData.Id)[0];
                        ControllerCalibrationSetting.UsedCalibrationRowid = savedHeader.Rowid;
                        // In this path the user-calibrated flag is cleared, whereas the
                        // non-database path sets it.
                        ControllerCalibrationSetting.UserCalibrated = false;
                    }
                    else
                    {
                        IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_SaveFailed"),
                                StringsManager.GetString("DRADETO_Services_Calibration"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                        // Returning leaves the form open with all entries intact, so saving can be
                        // retried.
                        return;
                    }
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_SaveSuccess"),
                        StringsManager.GetString("DRADETO_Services_Calibration"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    // Setting DialogResult to OK reports success to the code that opened the form.
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    if (Controller.Commands.SetAxialTempCorrectionIncrement(currentTempFieldCalData))
                    {
                        // In this path the read-back data is stored with UserDataSave against the
                        // row id currently in use, and no name dialog is shown.
                        ControllerCalibrationSetting.UserCalibrated = true;
                        var saveData = new CalibrationDataInfo(Guid.NewGuid(), DataType.FloatingTempFieldCalUserCal, string.Empty, string.Empty, string.Empty, new byte[0], new byte[0], new byte[0], calDate.Date);
                        TemperatureFieldCalibrationData data0 = null;
                        Controller.Commands.GetAxialTempCorrection(out data0, role);
                        ControllerCalibrationData data1 = null;
                        Controller.Commands.GetSelfCalibrationFinally(out data1, role);
                        saveData.IndicationData = data1.Datagram;
                        saveData.IndicationShowData = data1.Datagram;
                        saveData.TempFieldData = data0.Datagram;
                        ControllerCalibrationSetting.UserDataSave(saveData, ControllerCalibrationSetting.UsedCalibrationRowid);
                    }
                    else
                    {
                        IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_SaveFailed"),
                        StringsManager.GetString("DRADETO_Services_Calibration"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                        return;
                    }
                    DialogResult = DialogResult.OK;
                }
            }
            else
            {
                // Missing data gives an error sound and a message, and the form stays open.
                Sound.Error();
                IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_TempField_MsgMissingData"),
                    Title,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
            }
        }

        private bool CheckInputValues()
        {
            // The loop stops at the first point that is missing a value. The air temperature is
            // checked afterwards in every case.
            bool flag = true;
            for (int i = 0; i < calpointsCount; i++)
            {
                // Both the cell text and the array slot are checked; because the arrays start at 0
                // after Load, an empty cell text is what reveals a point that was never entered.
                if (string.IsNullOrEmpty(extRefCells[i].Text) || float.IsNaN(extpoints[i]))
                {
                    flag = false;
                    break;
                }
                if (string.IsNullOrEmpty(lowMoveCells[i].Text) || float.IsNaN(lowpoints[i]))
                {
                    flag = false;
                    break;
                }
                if (string.IsNullOrEmpty(highMoveCells[i].Text) || float.IsNaN(highpoints[i]))
                {
                    flag = false;
                    break;
                }
                // Internal readings are only required when control is enabled, matching which
                // values the save uses.
                if (_isNeedControl)
                {
                    if (string.IsNullOrEmpty(intCells[i].Text) || float.IsNaN(intpoints[i]))
                    {
                        flag = false;
                        break;
                    }
                }
            }
            // Infinity is rejected as well as NaN, so the air temperature must be a finite number.
            if (float.IsNaN(tairPoint) || float.IsInfinity(tairPoint))
            {
                flag = false;
            }
            return flag;
        }
        #endregion

        #region 用户操作事件, 控制操作部分
        /// <summary>
        /// 当点击设定点时触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnControlCell_Click(object sender, EventArgs e)
        {
            // 此功能对详细校准来说是必须的
            // 设定点切换与设定控制器的控制值以及控制器的目标值相关联。
            TableCell currentCell = sender as TableCell;
            // Taps from anything other than a table cell are ignored.
            if (currentCell == null)
                return;
            // A cell that is not in controlCells gives -1 and fails the range check below.
            var index = controlCells.ToList().IndexOf(currentCell);

            // 如果索引在合理范围
            if (index >= 0 && index <= calpointsCount)
            {
                // This starts or switches control when the controller is idle, or when a different
                // row is tapped while one is selected. Otherwise it stops control. For example,
                // with row 2 active, tapping row 3 switches to it, tapping row 2 stops; if the
                // controller is controlling but no row is selected, any tap stops it.
                if (!controller.IsControlling || (calIndex >= 0 && calIndex != index))
                {
                    // 为校准设置控制器值
                    calIndex = index;
                    // Subscribing before setting the target means internal readings start flowing
                    // into the selected row as soon as the controller reports them.
                    RegisterEvents(true);
                    // Control switches to the external reference, and the target is the setpoint
                    // converted to the system unit.
                    controller.SetControlTemperatureReference(TemperatureReference.External);
                    controller.SetTargetValue((double)sysUnit.ConvertFromCelsius(setpoints[calIndex]));
                    //表格重新布局
                    SuspendLayout();
                    // Every row is repainted: the selected row gets the active colours and the
                    // stop icon, and all other rows get the default colours and the start icon.
                    for (int i = 0; i < this.controlCells.Length; i++)
                    {
                        TableCell cell = controlCells[i];
                        if (cell != currentCell)
                        {
                            ((BaseTableCell)cell).Image = ImagesManager.Start;
                            table.SetCellInfo(cell, string.Empty, defautForeColor, defautBackColor, valueFont);
                            table.SetCellInfo(extRefCells[i], extRefCells[i].Text, defautForeColor, defautBackColor, valueFont);
                            table.SetCellInfo(lowMoveCells[i], lowMoveCells[i].Text, defautForeColor, defautBackColor, valueFont);
                            table.SetCellInfo(highMoveCells[i], highMoveCells[i].Text, defautForeColor, defautBackColor, valueFont);
                            table.SetCellInfo(intCells[i], intCells[i].Text, defautForeColor, defautBackColor, valueFont);
                        }
                        else
                        {
                            ((BaseTableCell)cell).Image = ImagesManager.Stop;
                            table.SetCellInfo(cell, string.Empty, defautForeColor, defautBackColor, valueFont);
                            table.SetCellInfo(extRefCells[i], extRefCells[i].Text, activeForeColor, activeBackColor, valueFont);
                            table.SetCellInfo(lowMoveCells[i], lowMoveCells[i].Text, activeForeColor, activeBackColor, valueFont);
                            table.SetCellInfo(highMoveCells[i], highMoveCells[i].Text, activeForeColor, activeBackColor, valueFont);
                            table.SetCellInfo(intCells[i], intCells[i].Text, activeForeColor, activeBackColor, valueFont);
                        }
                    }
                    ResumeLayout(false);
                }
                else
                {
                    // 选择-1使所有控制单元都未选择
                    calIndex = -1;
                    // Unsubscribing first stops the internal column from changing, and then
                    // SetMeasure ends control.
                    RegisterEvents(false);
                    // 关闭控制器的控制功能
                    controller.SetMeasure();
                    //表格重新布局
                    SuspendLayout();
                    // All rows return to the default colours with the start icon, since no row is
                    // selected any more.
                    for (int i = 0; i < this.controlCells.Length; i++)
                    {
                        TableCell cell = controlCells[i];
                        ((BaseTableCell)cell).Image = ImagesManager.Start;
                        table.SetCellInfo(cell, string.Empty, defautForeColor, defautBackColor, valueFont);
                        table.SetCellInfo(extRefCells[i], extRefCells[i].Text, defautForeColor, defautBackColor, valueFont);
                        table.SetCellInfo(lowMoveCells[i], lowMoveCells[i].Text, defautForeColor, defautBackColor, valueFont);
                        table.SetCellInfo(highMoveCells[i], highMoveCells[i].Text, defautForeColor, defautBackColor, valueFont);
                        table.SetCellInfo(intCells[i], intCells[i].Text, defautForeColor, defautBackColor, valueFont);
                    }
                    ResumeLayout(false);
                }
            }
        }

        /// <summary>
        /// 控制温度事件
        /// </summary>
        /// <param name="value"></param>
        private void RegisterEvents(bool value)
        {
            // Removing before adding keeps a single subscription however often control is started
            // or switched, since .NET matches handler delegates by target and method.
            if (value)
            {
                Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(Int_OnPVValueChanged);
                Controller.Entity.OnPVValueChanged += new OnPVValueChangedEventHandler(Int_OnPVValueChanged);
            }
            else
            {
                Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(Int_OnPVValueChanged);
            }
        }

        private void Int_OnPVValueChanged(IChannel ch, params double[] value)
        {
            // The update runs through UIHelper.UIThread so that table cells are touched on the UI
            // thread. The second delegate passed to it removes this handler from the controller.
            UIHelper.UIThread(this, new UIThreadDelegate(() =>
            {
                // Only a new controller tick is processed, so several notifications for the same
                // sample write the row once.
                if (tickCounter != controller.Livedata.TickCounter)
                {
                    tickCounter = controller.Livedata.TickCounter;
                    // Nothing is written while no row is selected, because calIndex is -1 then.
                    if (calIndex >= 0 && calIndex < calpointsCount)
                    {
                        // The reading is stored in Celsius and shown in the system unit with 3
                        // decimals, which then also satisfies CheckInputValues for this row.
                        intpoints[calIndex] = controller.Livedata.IntRefTemperature;
                        table.SetCellText(intCells[calIndex], TextConverter.Format((double)sysUnit.ConvertFromCelsius(controller.Livedata.IntRefTemperature), 3), table.ForeColor);
                    }
                }
            }),
             new UIThreadDelegate(() =>
             {
                 RegisterEvents(false);
             }));
        }

        /// <summary>
        /// Cleanup runs however the form closes. Both subscriptions are removed, and SetMeasure is
        /// called even if control was never started.
        /// </summary>
        private void TemperatureFieldManualCalForm_Closing(object sender, CancelEventArgs e)
        {
            RegisterEvents(false);
            RegisterExtEvents(false);
            controller.SetMeasure();
        }
        #endregion

        #region 其他
        /// <summary>
        /// Uses the same remove-then-add pattern as RegisterEvents, for both the value and the unit
        /// events of the external channel.
        /// </summary>
        private void RegisterExtEvents(bool value)
        {
            if (value)
            {
                ExternalReferenceChannel.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(OnExtPVValueChanged);
                ExternalReferenceChannel.Entity.OnPVValueChanged += new OnPVValueChangedEventHandler(OnExtPVValueChanged);
                ExternalReferenceChannel.Entity.OnPVUnitChanged -= new OnPVUnitChangedEventHandler(OnExtPVUnitChanged);
                ExternalReferenceChannel.Entity.OnPVUnitChanged += new OnPVUnitChangedEventHandler(OnExtPVUnitChanged);
            }
            else
            {
                ExternalReferenceChannel.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(OnExtPVValueChanged);
                ExternalReferenceChannel.Entity.OnPVUnitChanged -= new OnPVUnitChangedEventHandler(OnExtPVUnitChanged);
            }
        }

        /// <summary>
        /// The unit label is refreshed on the UI thread from the channel's current unit name,
        /// whatever unit the event passes.
        /// </summary>
        private void OnExtPVUnitChanged(IChannel ch, Unit unit)
        {
            UIHelper.UIThread(this, new UIThreadDelegate(() =>
            {
                lblExtUnit.Text = ExternalReferenceChannel.Entity.UnitName;
            }));
        }

        /// <summary>
        /// The label shows the channel's own formatted PV text rather than the values passed with
        /// the event.
        /// </summary>
        private void OnExtPVValueChanged(IChannel ch, params double[] value)
        {
            UIHelper.UIThread(this, new UIThreadDelegate(() =>
            {
                lblExtPV.Text = ExternalReferenceChannel.Entity.PVText;
            }));
        }

        /// <summary>
        /// The table panel starts at y = 55. With the external panel shown it is 375 high and ends
        /// at 430, where pnlExt begins; hidden, it grows to 425 and ends at 480, the full client
        /// height.
        /// </summary>
        private void SetExtVisible(bool enbale)
        {
            pnlExt.Visible = enbale;
            this.panel.Height = enbale ? 375 : 425;
        }
        #endregion

        #endregion
    }
}
