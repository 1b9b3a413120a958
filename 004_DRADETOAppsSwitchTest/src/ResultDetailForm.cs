/*
 * Shows one stored switch-test result and lets the user correct each channel's setpoint and
 * contact type, then save or delete the result. The constructor fills the general page from the
 * SwitchInfo. InitialTable then builds the data grid and stores the cells of each channel in the
 * cell fields. ShowDatas writes the recorded values into those cells, and RegisterEvents hooks
 * taps on the editable cells InitialTable stored, so these must run in that order. The tap
 * handlers change switchInfo.TestData in memory and recompute the error rows through SetCHAErrors
 * or SetCHBErrors, and only the Save button passes the edited object to SwitchTestDataManager.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using DRADETO.UI.Components;
using DRADETO.Resources;
using SelreFen.Conversion;
using SelreFen.OS;
using DRADETO.Core.Module;
using DRADETO.Module.Controller;

namespace DRADETO.Apps.SwitchTest
{
    public partial class ResultDetailForm : ucForm
    {
        /// <summary>
        /// Placeholder text shown in the setpoint and setpoint-error cells of a channel whose
        /// setpoint is not enabled.
        /// </summary>
        private static string ErrorString = "------";

        /// <summary>
        /// Data grid shown on the data page; the constructor parents it there and InitialTable
        /// clears and rebuilds its columns, rows and merges.
        /// </summary>
        private ucTable table = new ucTable();
        /// <summary>
        /// Per-repeat value cells for each channel, indexed from 0 for repeat 1, with
        /// TestConfig.Repeats entries each. In the single-column layout the open array is the very
        /// same array object as the close array, so both values of a repeat land in one cell; the
        /// arrays of a channel that was not laid out stay null.
        /// </summary>
        private TableCell[] chaCloseValue = null;
        private TableCell[] chaOpenValue = null;
        private TableCell[] chbCloseValue = null;
        private TableCell[] chbOpenValue = null;

        /// <summary>
        /// Setpoint-error and deadband cells of each channel, written only by SetCHAErrors and
        /// SetCHBErrors.
        /// </summary>
        private TableCell chaSPError = null;
        private TableCell chbSPError = null;
        private TableCell chaDBError = null;
        private TableCell chbDBError = null;
        /// <summary>
        /// Editable setpoint and contact-type cells. In the two-column layout they hold the merged
        /// cell spanning both columns of a channel, and writers reach its text through Cells[0, 0]
        /// of the MergedTableCell; otherwise they are plain TableCells. A null field means the cell
        /// was never assigned, and RegisterEvents skips it.
        /// </summary>
        BaseTableCell chaSetpointCell = null;
        BaseTableCell chbSetpointCell = null;
        BaseTableCell chaNONCCell = null;
        BaseTableCell chbNONCCell = null;

        /// <summary>
        /// Theme colours read once when the form is built: InfoTextClr for measured and computed
        /// values, and the active-button foreground/background pair that marks cells which open an
        /// editor when tapped.
        /// </summary>
        private Color clrInfoText = DRADETO.Resources.ThemesManager.Theme.InfoTextClr;
        private Color clrTappableText = DRADETO.Resources.ThemesManager.Theme.ButtonActivedForeColor;
        private Color clrTapBackText = DRADETO.Resources.ThemesManager.Theme.ButtonActivedBackColor;

        private DRADETO.UI.Components.ucToolBar toolBar;
        /// <summary>
        /// The result being shown; the cell editors change its TestData directly, and Save and
        /// Delete both act on this same object.
        /// </summary>
        private SwitchInfo switchInfo;

        public ResultDetailForm(SwitchInfo info)
        {
            InitializeComponent();
            this.SuspendLayout();

            // The designer leaves the data page (index 1) selected; resetting to 0 opens the form
            // on the general page, and the Save visibility below is computed from this value, so
            // the two steps must keep this order.
            this.tabControl.SelectedIndex = 0;
            // Must be assigned before InitialGeneralPage, InitialTable and ShowDatas, which all
            // read it.
            this.switchInfo = info;
            InitialGeneralPage();

            table.Location = new System.Drawing.Point(2, 5);
            table.Visible = true;
            table.Parent = dataPage;

            // The table's own column heads are hidden; rows 0 and 1 built by InitialTable act as
            // the heads instead, holding channel names and close/open labels.
            table.ColumnHeadHeight = 0;
            table.ColumnHeadAlwaysVisible = false;

            btnSave.Image = DRADETO.Resources.ImagesManager.File_Save;
            // False at this point because index 0 was just selected;
            // tabControl_SelectedIndexChanged updates it later.
            btnSave.Visible = tabControl.SelectedIndex == 1;

            btnDelete.Image = DRADETO.Resources.ImagesManager.File_Delete;

            // InitialTable assigns the cell fields that ShowDatas writes and RegisterEvents hooks,
            // so it has to come first.
            InitialTable();
            ShowDatas();


            RegisterEvents(true);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Hooks (true) or unhooks (false) the tap handlers on the setpoint and contact-type cells
        /// of both channels. When hooking, each handler is first removed and then added, so calling
        /// with true more than once still leaves one subscription per cell. Null fields are
        /// skipped. The Closing handler calls it with false.
        /// </summary>
        private void RegisterEvents(bool value)
        {
            if (value)
            {
                if (chaSetpointCell != null)
                {
                    chaSetpointCell.OnTableCellClick -= new EventHandler(txtChaSetpoint_Click);
                    chaSetpointCell.OnTableCellClick += new EventHandler(txtChaSetpoint_Click);
                }

                if (chaNONCCell != null)
                {
                    chaNONCCell.OnTableCellClick -= new EventHandler(chaNONCCell_OnTableCellClick);
                    chaNONCCell.OnTableCellClick += new EventHandler(chaNONCCell_OnTableCellClick);
                }

                if (chbSetpointCell != null)
                {
                    chbSetpointCell.OnTableCellClick -= new EventHandler(txtChbSetpoint_Click);
                    chbSetpointCell.OnTableCellClick += new EventHandler(txtChbSetpoint_Click);
                }

                if (chbNONCCell != null)
                {
                    chbNONCCell.OnTableCellClick -= new EventHandler(chbNONCCell_OnTableCellClick);
                    chbNONCCell.OnTableCellClick += new EventHandler(chbNONCCell_OnTableCellClick);
                }
            }
            else
            {
                if (chaSetpointCell != null)
                {
                    chaSetpointCell.OnTableCellClick -= new EventHandler(txtChaSetpoint_Click);
                }

                if (chaNONCCell != null)
                {
                    chaNONCCell.OnTableCellClick -= new EventHandler(chaNONCCell_OnTableCellClick);
                }

                if (chbSetpointCell != null)
                {
                    chbSetpointCell.OnTableCellClick -= new EventHandler(txtChbSetpoint_Click);
                }

                if (chbNONCCell != null)
                {
                    chbNONCCell.OnTableCellClick -= new EventHandler(chbNONCCell_OnTableCellClick);
                }
            }
        }

        /// <summary>
        /// Lets the user pick CH2's contact type from a two-item list preselected with the stored
        /// CH2Type as an int. The chosen index is cast straight back to SwitchNormalType, so the
        /// list order NO, NC must match the enum's numeric values. On OK the cell is rewritten and
        /// the CH2 error rows are recomputed; Cancel changes nothing.
        /// </summary>
        void chbNONCCell_OnTableCellClick(object sender, EventArgs e)
        {
            using (DRADETO.UI.Components.RadioListForm radio = new RadioListForm(string.Format("CH2 {0}", StringsManager.GetString("DRADETO_Task_SwitchTypes")), new string[] { "NO", "NC" }, (int)switchInfo.TestData.CH2Type))
            {
                if (radio.ShowDialog() == DialogResult.OK)
                {
                    switchInfo.TestData.CH2Type = (SwitchNormalType)radio.SelectedIndex;
                    // With Stroke 0 the field is the visible cell itself; otherwise it holds a
                    // MergedTableCell whose text lives in its top-left part Cells[0, 0]. The other
                    // writers of these fields use the same selection.
                    TableCell cell = switchInfo.TestConfig.Stroke == 0 ? (TableCell)chbNONCCell : ((MergedTableCell)chbNONCCell).Cells[0, 0];
                    table.SetCellInfo(cell, switchInfo.TestData.CH2Type == SwitchNormalType.NC ? "NC" : "NO", clrTappableText, clrTapBackText, table.RowFont);
                    SetCHBErrors();
                }
            }
        }

        /// <summary>
        /// CH1 counterpart of the handler above: edits TestData.Type, which ShowDatas shows as
        /// CH1's contact type, and refreshes the CH1 error rows.
        /// </summary>
        void chaNONCCell_OnTableCellClick(object sender, EventArgs e)
        {
            using (DRADETO.UI.Components.RadioListForm radio = new RadioListForm(string.Format("CH1 {0}", StringsManager.GetString("DRADETO_Task_SwitchTypes")), new string[] { "NO", "NC" }, (int)switchInfo.TestData.Type))
            {
                if (radio.ShowDialog() == DialogResult.OK)
                {
                    switchInfo.TestData.Type = (SwitchNormalType)radio.SelectedIndex;
                    TableCell cell = switchInfo.TestConfig.Stroke == 0 ? (TableCell)chaNONCCell : ((MergedTableCell)chaNONCCell).Cells[0, 0];
                    table.SetCellInfo(cell, switchInfo.TestData.Type == SwitchNormalType.NC ? "NC" : "NO", clrTappableText, clrTapBackText, table.RowFont);
                    SetCHAErrors();
                }
            }
        }

        /// <summary>
        /// Opens a numeric editor for CH1's setpoint, limited to the controller entity's LRV..URV
        /// range and using its decimal count. If reading the stored setpoint throws, the editor
        /// starts at 0. On OK the cell shows the editor's text, the stored setpoint is replaced by
        /// ValueF and the CH1 error rows are recomputed; Cancel leaves TestData untouched.
        /// </summary>
        void txtChaSetpoint_Click(object sender, EventArgs e)
        {
            using (NumericBox txt = new NumericBox())
            {
                txt.Title = string.Format("CH1 {0}", StringsManager.GetString("DRADETO_SetPoint"));
                try
                {
                    txt.Value = switchInfo.TestData.ChaSetpoint;
                }
                catch
                {
                    txt.Value = 0d;
                }
                txt.Decimals = Controller.Entity.Decimals;
                txt.LowLimit = Controller.Entity.LRV;
                txt.HighLimit = Controller.Entity.URV;
                // The hint takes its unit from Controller.Entity cast to TemperatureChannel, so
                // this handler requires the current entity to be of that type; otherwise the cast
                // throws an InvalidCastException. With LRV 0 and URV 100 the hint reads "(0~100)"
                // followed by that unit.
                txt.Message = string.Format("({0}~{1}){2}", txt.LowLimit, txt.HighLimit, ((TemperatureChannel)Controller.Entity).TemperatureUnit);
                txt.TextSelected = true;
                if (txt.ShowDialog() == DialogResult.OK)
                {
                    TableCell cell = switchInfo.TestConfig.Stroke == 0 ? (TableCell)chaSetpointCell : ((MergedTableCell)chaSetpointCell).Cells[0, 0];
                    table.SetCellText(cell, txt.ValueText, clrTappableText);

                    // The enable flag is set before SetCHAErrors runs, because SetCHAErrors
                    // computes a setpoint error only when the flag is true and shows the
                    // placeholder otherwise.
                    this.switchInfo.TestData.ChaSetpointEnable = true;
                    this.switchInfo.TestData.ChaSetpoint = txt.ValueF;
                    SetCHAErrors();
                }
            }
        }

        /// <summary>
        /// Mirror of the CH1 setpoint editor, working on ChbSetpoint, ChbSetpointEnable, the CH2
        /// setpoint cell and SetCHBErrors.
        /// </summary>
        void txtChbSetpoint_Click(object sender, EventArgs e)
        {
            using (NumericBox txt = new NumericBox())
            {
                txt.Title = string.Format("CH2 {0}", StringsManager.GetString("DRADETO_SetPoint"));
                try
                {
                    txt.Value = switchInfo.TestData.ChbSetpoint;
                }
                catch
                {
                    txt.Value = 0d;
                }
                txt.Decimals = Controller.Entity.Decimals;
                txt.LowLimit = Controller.Entity.LRV;
                txt.HighLimit = Controller.Entity.URV;
                txt.Message = string.Format("({0}~{1}){2}", txt.LowLimit, txt.HighLimit, ((TemperatureChannel)Controller.Entity).TemperatureUnit);
                txt.TextSelected = true;

                if (txt.ShowDialog() == DialogResult.OK)
                {
                    TableCell cell = switchInfo.TestConfig.Stroke == 0 ? (TableCell)chbSetpointCell : ((MergedTableCell)chbSetpointCell).Cells[0, 0];
                    table.SetCellText(cell, txt.ValueText, clrTappableText);

                    this.switchInfo.TestData.ChbSetpointEnable = true;
                    this.switchInfo.TestData.ChbSetpoint = txt.ValueF;
                    SetCHBErrors();
                }
            }
        }

        /// <summary>
        /// 初始化常规选项
        /// </summary>
        private void InitialGeneralPage()
        {
            // Copies the result's name, operator, start time (formatted by
            // DateTimeEx.ToDateString) and note into the general page's list items.
            this.liName.TailText = this.switchInfo.Name;
            this.liOperator.TailText = this.switchInfo.Operator;
            this.liExecuteTime.TailText = DateTimeEx.ToDateString(this.switchInfo.StartTime);
            this.liNotes.TailText = this.switchInfo.Note;
        }

        /// <summary>
        /// 初始化表格
        /// </summary>
        private void InitialTable()
        {
            // With both channels enabled the column widths add up to this 536 width: 116 for the
            // label column plus 210 per channel, either as one column or as two of 105.
            table.Size = new System.Drawing.Size(536, 415);

            table.Clear();
            table.AddColumn("CH", 116);
            // Stroke 0 gives each enabled channel one column; any other value gives it two, which
            // the merges below label as close and open.
            if (switchInfo.TestConfig.Stroke == 0)
            {
                if (switchInfo.TestConfig.ChaSwitchEnable)
                {
                    table.AddColumn("CH1", 210);
                }
                if (switchInfo.TestConfig.ChbSwitchEnable)
                {
                    table.AddColumn("CH2", 210);
                }
            }
            else
            {
                if (switchInfo.TestConfig.ChaSwitchEnable)
                {
                    table.AddColumn("CH1", 105);
                    table.AddColumn("CH1", 105);
                }
                if (switchInfo.TestConfig.ChbSwitchEnable)
                {
                    table.AddColumn("CH2", 105);
                    table.AddColumn("CH2", 105);
                }
            }

            // Row layout: row 0 holds channel names, row 1 the Repeats label and the close/open
            // heads, rows 2 to Repeats+1 one row per repeat, then rows for setpoint error,
            // deadband, setpoint (with TestConfig.UnitName) and contact type. With Repeats = 3
            // that makes rows 0..8.
            table.AddRow(40);
            table.AddRow(40, new string[] { StringsManager.GetString("DRADETO_Task_Repeats") }); //序号
            for (int i = 1; i <= switchInfo.TestConfig.Repeats; i++)
            {
                table.AddRow(40, new string[] { string.Format("{0}", i) });

            }
            table.AddRow(40, new string[] { StringsManager.GetString("DRADETO_Task_SwitchTest_SetpointError") });//设定点误差
            table.AddRow(40, new string[] { StringsManager.GetString("DRADETO_Task_SwitchTest_DeadBand") });//回差
            table.AddRow(55, new string[] { string.Format("{0}({1})", StringsManager.GetString("DRADETO_SetPoint"), switchInfo.TestConfig.UnitName) });//设定点
            table.AddRow(55, new string[] { StringsManager.GetString("DRADETO_Task_SwitchTypes") });//触点类型

            string closeStr = string.Format("{0} ({1})", StringsManager.GetString("DRADETO_Applications_SwitchTest_CloseValue"), switchInfo.TestConfig.UnitName);
            string openStr = string.Format("{0} ({1})", StringsManager.GetString("DRADETO_Applications_SwitchTest_OpenValue"), switchInfo.TestConfig.UnitName);
            // rowIndex is the setpoint-error row, spIndex the deadband row, dbIndex the setpoint
            // row and tpIndex the contact-type row; the cell fields below follow this mapping, so
            // chaDBError comes from spIndex and chaSetpointCell from dbIndex. With Repeats = 3
            // these are 5, 6, 7 and 8.
            int rowIndex = 2 + switchInfo.TestConfig.Repeats;
            int spIndex = rowIndex + 1;
            int dbIndex = spIndex + 1;
            int tpIndex = dbIndex + 1;
            // The two-column cell mapping is built only when Stroke equals exactly 1; every other
            // value goes to the single-column mapping in the else branch.
            if (switchInfo.TestConfig.Stroke == 1)
            {
                // The channel-name cell in row 0 and the four summary rows are merged across the
                // channel's two columns, so they show one value per channel, while row 1 labels
                // the left column with the close value and the right with the open value.
                table.MergeCells(0, 1, 0, 2);
                table.Rows[1][1].Text = closeStr;
                table.Rows[1][2].Text = openStr;
                table.MergeCells(rowIndex, 1, rowIndex, 2);
                table.MergeCells(spIndex, 1, spIndex, 2);
                table.MergeCells(dbIndex, 1, dbIndex, 2);
                table.MergeCells(tpIndex, 1, tpIndex, 2);

                if (switchInfo.TestConfig.ChaSwitchEnable)
                {
                    table.SetCellText(0, 1, "CH1");

                    chaCloseValue = new TableCell[switchInfo.TestConfig.Repeats];
                    chaOpenValue = new TableCell[switchInfo.TestConfig.Repeats];
                    chaSPError = table[rowIndex][1];
                    chaDBError = table[spIndex][1];
                    // The editable cells keep the MergedCell object, whose click event
                    // RegisterEvents hooks; the error cells keep the left TableCell of each merged
                    // span.
                    chaSetpointCell = table[dbIndex][1].MergedCell;
                    chaNONCCell = table[tpIndex][1].MergedCell;

                    if (switchInfo.TestConfig.ChbSwitchEnable)
                    {
                        table.MergeCells(0, 3, 0, 4);
                        table.SetCellText(0, 3, "CH2");
                        table.Rows[1][3].Text = closeStr;
                        table.Rows[1][4].Text = openStr;
                        chbCloseValue = new TableCell[switchInfo.TestConfig.Repeats];
                        chbOpenValue = new TableCell[switchInfo.TestConfig.Repeats];
                        table.MergeCells(rowIndex, 3, rowIndex, 4);
                        table.MergeCells(spIndex, 3, spIndex, 4);
                        table.MergeCells(dbIndex, 3, dbIndex, 4);
                        table.MergeCells(tpIndex, 3, tpIndex, 4);
                        chbSPError = table[rowIndex][3];
                        chbDBError = table[spIndex][3];
                        chbSetpointCell = table[dbIndex][3].MergedCell;
                        chbNONCCell = table[tpIndex][3].MergedCell;
                    }

                    for (int i = 0; i < switchInfo.TestConfig.Repeats; i++)
                    {
                        // Repeat i sits on table row 2 + i, with the close value in the channel's
                        // left column and the open value in its right column.
                        chaCloseValue[i] = table.Rows[2 + i][1];
                        chaOpenValue[i] = table.Rows[2 + i][2];
                        if (switchInfo.TestConfig.ChbSwitchEnable)
                        {
                            chbCloseValue[i] = table.Rows[2 + i][3];
                            chbOpenValue[i] = table.Rows[2 + i][4];
                        }
                    }
                }
                else
                {
                    // When CH1 is disabled, CH2 takes columns 1 and 2, which were already merged
                    // above for the first channel.
                    table.SetCellText(0, 1, "CH2");
                    chbCloseValue = new TableCell[switchInfo.TestConfig.Repeats];
                    chbOpenValue = new TableCell[switchInfo.TestConfig.Repeats];
                    for (int i = 0; i < switchInfo.TestConfig.Repeats; i++)
                    {
                        chbCloseValue[i] = table.Rows[2 + i][1];
                        chbOpenValue[i] = table.Rows[2 + i][2];
                    }
                    chbSPError = table[rowIndex][1];
                    chbDBError = table[spIndex][1];
                    chbSetpointCell = table[dbIndex][1].MergedCell;
                    chbNONCCell = table[tpIndex][1].MergedCell;
                }
            }
            else
            {
                // A single value column has room for one head label, so it is picked from the
                // Status of the first non-null entry of CH1's data, or of CH2's data when CH1 is
                // disabled. It stays Close when the list is null or holds only nulls, and both
                // channels share the label.
                string headStr = String.Empty;
                DRADETO.Core.Module.SwitchStatus startStatus = DRADETO.Core.Module.SwitchStatus.Close;
                if (switchInfo.TestConfig.ChaSwitchEnable)
                {
                    if (switchInfo.TestData.ChaSwitchData != null && switchInfo.TestData.ChaSwitchData.Exists(p => p != null))
                    {
                        startStatus = switchInfo.TestData.ChaSwitchData.Find(p => p != null).Status;
                    }
                }
                else
                {
                    if (switchInfo.TestData.ChbSwitchData != null && switchInfo.TestData.ChbSwitchData.Exists(p => p != null))
                    {
                        startStatus = switchInfo.TestData.ChbSwitchData.Find(p => p != null).Status;
                    }
                }
                headStr = startStatus == DRADETO.Core.Module.SwitchStatus.Close ? closeStr : openStr;
                table.Rows[1][1].Text = headStr;
                if (switchInfo.TestConfig.ChaSwitchEnable)
                {
                    table.Rows[0][1].Text = "CH1";

                    chaCloseValue = new TableCell[switchInfo.TestConfig.Repeats];
                    chaSPError = table[rowIndex][1];
                    chaDBError = table[spIndex][1];
                    chaSetpointCell = table[dbIndex][1];
                    chaNONCCell = table[tpIndex][1];

                    if (switchInfo.TestConfig.ChbSwitchEnable)
                    {
                        table.Rows[0][2].Text = "CH2";
                        table.Rows[1][2].Text = headStr;
                        chbCloseValue = new TableCell[switchInfo.TestConfig.Repeats];
                        chbSPError = table[rowIndex][2];
                        chbDBError = table[spIndex][2];
                        chbSetpointCell = table[dbIndex][2].MergedCell;
                        chbNONCCell = table[tpIndex][2].MergedCell;
                    }

                    for (int i = 0; i < switchInfo.TestConfig.Repeats; i++)
                    {
                        chaCloseValue[i] = table.Rows[2 + i][1];
                        if (switchInfo.TestConfig.ChbSwitchEnable) chbCloseValue[i] = table.Rows[2 + i][2];
                    }

                    // The open arrays become the same objects as the close arrays, so ShowDatas'
                    // close/open routing writes into one cell per repeat. When CH2 is disabled
                    // chbCloseValue is still null, so chbOpenValue becomes null too.
                    chaOpenValue = chaCloseValue;
                    chbOpenValue = chbCloseValue;
                }
                else
                {
                    table.Rows[0][1].Text = "CH2";
                    chbCloseValue = new TableCell[switchInfo.TestConfig.Repeats];
                    for (int i = 0; i < switchInfo.TestConfig.Repeats; i++)
                    {
                        chbCloseValue[i] = table.Rows[2 + i][1];
                    }
                    chbSPError = table[rowIndex][1];
                    chbDBError = table[spIndex][1];
                    chbSetpointCell = table[dbIndex][1].MergedCell;
                    chbNONCCell = table[tpIndex][1].MergedCell;
                    chbOpenValue = chbCloseValue;
                }
            }
        }

        /// <summary>
        /// 显示测试数据
        /// </summary>
        private void ShowDatas()
        {
            // Fills each enabled channel that has at least one recorded entry. A channel whose
            // data list is null or empty keeps all its cells blank, including the setpoint,
            // contact-type and error cells. Values are formatted to Controller.Entity.Decimals
            // places.
            int index, cnt;
            if (switchInfo.TestConfig.ChaSwitchEnable)
            {
                if (switchInfo.TestData.ChaSwitchData != null && switchInfo.TestData.ChaSwitchData.Count != 0)
                {
                    // Entry i goes to repeat row i; null entries and entries at or past Repeats
                    // are skipped.
                    if (switchInfo.TestConfig.Stroke == 0)
                    {
                        for (index = 0; index < switchInfo.TestData.ChaSwitchData.Count; index++)
                        {
                            if (switchInfo.TestData.ChaSwitchData[index] != null && index < chaCloseValue.Length)
                            {
                                table.SetCellText(chaCloseValue[index], switchInfo.TestData.ChaSwitchData[index].SwitchValue.Format(Controller.Entity.Decimals), clrInfoText);
                            }
                        }
                    }
                    else
                    {
                        // With a nonzero Stroke, repeat i owns entries 2i and 2i+1, and each is
                        // placed by its own Status rather than its position: Close goes to the
                        // close cell, anything else to the open cell. For Repeats = 2 and entries
                        // [Close 10.0, Open 9.5, Open 9.4, Close 10.1], row 1 gets close 10.0 and
                        // open 9.5, and row 2 gets close 10.1 and open 9.4.
                        cnt = switchInfo.TestConfig.Repeats;
                        for (index = 0; index < cnt; index++)
                        {
                            if (index * 2 < switchInfo.TestData.ChaSwitchData.Count && switchInfo.TestData.ChaSwitchData[index * 2] != null && index < chaCloseValue.Length)
                            {
                                if (switchInfo.TestData.ChaSwitchData[index * 2].Status == DRADETO.Core.Module.SwitchStatus.Close)
                                    table.SetCellText(chaCloseValue[index], switchInfo.TestData.ChaSwitchData[index * 2].SwitchValue.Format(Controller.Entity.Decimals), clrInfoText);
                                else
                                    table.SetCellText(chaOpenValue[index], switchInfo.TestData.ChaSwitchData[index * 2].SwitchValue.Format(Controller.Entity.Decimals), clrInfoText);
                            }

                            if (index * 2 + 1 < switchInfo.TestData.ChaSwitchData.Count && switchInfo.TestData.ChaSwitchData[index * 2 + 1] != null && index < chaOpenValue.Length)
                            {
                                if (switchInfo.TestData.ChaSwitchData[index * 2 + 1].Status == DRADETO.Core.Module.SwitchStatus.Close)
                                    table.SetCellText(chaCloseValue[index], switchInfo.TestData.ChaSwitchData[index * 2 + 1].SwitchValue.Format(Controller.Entity.Decimals), clrInfoText);
                                else
                                    table.SetCellText(chaOpenValue[index], switchInfo.TestData.ChaSwitchData[index * 2 + 1].SwitchValue.Format(Controller.Entity.Decimals), clrInfoText);
                            }
                        }
                    }

                    TableCell cell;
                    // The setpoint cell always gets the tappable colours, showing either the
                    // stored setpoint or the placeholder, so a channel without a setpoint can
                    // still be tapped to enter one.
                    if (switchInfo.TestData.ChaSetpointEnable)
                    {
                        string text = switchInfo.TestData.ChaSetpoint.Format(Controller.Entity.Decimals);
                        cell = switchInfo.TestConfig.Stroke == 0 ? (TableCell)chaSetpointCell : ((MergedTableCell)chaSetpointCell).Cells[0, 0];
                        table.SetCellInfo(cell, text, clrTappableText, clrTapBackText, table.RowFont);
                    }
                    else
                    {
                        cell = switchInfo.TestConfig.Stroke == 0 ? (TableCell)chaSetpointCell : ((MergedTableCell)chaSetpointCell).Cells[0, 0];
                        table.SetCellInfo(cell, ErrorString, clrTappableText, clrTapBackText, table.RowFont);
                    }
                    // The error rows are computed from TestData, not from the cell text just
                    // written.
                    SetCHAErrors();

                    cell = switchInfo.TestConfig.Stroke == 0 ? (TableCell)chaNONCCell : ((MergedTableCell)chaNONCCell).Cells[0, 0];
                    // Any contact type other than NC is shown as NO.
                    table.SetCellInfo(cell, switchInfo.TestData.Type == SwitchNormalType.NC ? "NC" : "NO", clrTappableText, clrTapBackText, table.RowFont);
                }
            }

            if (switchInfo.TestConfig.ChbSwitchEnable)
            {
                if (switchInfo.TestData.ChbSwitchData != null && switchInfo.TestData.ChbSwitchData.Count != 0)
                {
                    if (switchInfo.TestConfig.Stroke == 0)
                    {
                        for (index = 0; index < switchInfo.TestData.ChbSwitchData.Count; index++)
                        {
                            if (switchInfo.TestData.ChbSwitchData[index] != null && index < chbCloseValue.Length)
                            {
                                table.SetCellText(chbCloseValue[index], switchInfo.TestData.ChbSwitchData[index].SwitchValue.Format(Controller.Entity.Decimals), clrInfoText);
                            }
                        }
                    }
                    else
                    {
                        cnt = switchInfo.TestConfig.Repeats;
                        for (index = 0; index < cnt; index++)
                        {
                            if (index * 2 < switchInfo.TestData.ChbSwitchData.Count && switchInfo.TestData.ChbSwitchData[index * 2] != null && index < chbCloseValue.Length)
                            {
                                if (switchInfo.TestData.ChbSwitchData[index * 2].Status == DRADETO.Core.Module.SwitchStatus.Close)
                                    table.SetCellText(chbCloseValue[index], switchInfo.TestData.ChbSwitchData[index * 2].SwitchValue.Format(Controller.Entity.Decimals), clrInfoText);
                                else
                                    table.SetCellText(chbOpenValue[index], switchInfo.TestData.ChbSwitchData[index * 2].SwitchValue.Format(Controller.Entity.Decimals), clrInfoText);
                            }

                            if (index * 2 + 1 < switchInfo.TestData.ChbSwitchData.Count && switchInfo.TestData.ChbSwitchData[index * 2 + 1] != null && index < chbOpenValue.Length)
                            {
                                if (switchInfo.TestData.ChbSwitchData[index * 2 + 1].Status == DRADETO.Core.Module.SwitchStatus.Close)
                                    table.SetCellText(chbCloseValue[index], switchInfo.TestData.ChbSwitchData[index * 2 + 1].SwitchValue.Format(Controller.Entity.Decimals), clrInfoText);
                                else
                                    table.SetCellText(chbOpenValue[index], switchInfo.TestData.ChbSwitchData[index * 2 + 1].SwitchValue.Format(Controller.Entity.Decimals), clrInfoText);
                            }
                        }
                    }

                    // Same steps as CH1, using ChbSetpointEnable, ChbSetpoint, the CH2 cells and
                    // CH2Type.
                    if (switchInfo.TestData.ChbSetpointEnable)
                    {
                        string text = switchInfo.TestData.ChbSetpoint.Format(Controller.Entity.Decimals);
                        TableCell cell = switchInfo.TestConfig.Stroke == 0 ? (TableCell)chbSetpointCell : ((MergedTableCell)chbSetpointCell).Cells[0, 0];
                        table.SetCellInfo(cell, text, clrTappableText, clrTapBackText, table.RowFont);
                    }
                    else
                    {
                        TableCell cell = switchInfo.TestConfig.Stroke == 0 ? (TableCell)chbSetpointCell : ((MergedTableCell)chbSetpointCell).Cells[0, 0];
                        table.SetCellInfo(cell, ErrorString, clrTappableText, clrTapBackText, table.RowFont);
                    }
                    SetCHBErrors();

                    TableCell cell0 = switchInfo.TestConfig.Stroke == 0 ? (TableCell)chbNONCCell : ((MergedTableCell)chbNONCCell).Cells[0, 0];
                    table.SetCellInfo(cell0, switchInfo.TestData.CH2Type == SwitchNormalType.NC ? "NC" : "NO", clrTappableText, clrTapBackText, table.RowFont);
                }
            }
        }

        /// <summary>
        /// Rewrites CH1's setpoint-error and deadband cells inside UIHelper.UIThread with this
        /// form. The setpoint error comes from GetChaSetpointError with the stored setpoint and the
        /// configured Stroke, but only while a setpoint is enabled; otherwise the placeholder is
        /// shown. The deadband is always recomputed from GetChaDeadband, and both are formatted to
        /// the entity's decimal count.
        /// </summary>
        private void SetCHAErrors()
        {
            UIHelper.UIThread(this, delegate
            {
                if (switchInfo.TestData.ChaSetpointEnable)
                {
                    table.SetCellText(chaSPError,
                        switchInfo.TestData.GetChaSetpointError(switchInfo.TestData.ChaSetpoint, switchInfo.TestConfig.Stroke).Format(Controller.Entity.Decimals),
                        DRADETO.Resources.ThemesManager.Theme.InfoTextClr);
                }
                else
                {
                    table.SetCellText(chaSPError, ErrorString, DRADETO.Resources.ThemesManager.Theme.InfoTextClr);
                }
                table.SetCellText(chaDBError,
                    switchInfo.TestData.GetChaDeadband(switchInfo.TestConfig.Stroke).Format(Controller.Entity.Decimals),
                    DRADETO.Resources.ThemesManager.Theme.InfoTextClr);
            });
        }

        /// <summary>
        /// CH2 counterpart of SetCHAErrors, using ChbSetpointEnable, GetChbSetpointError,
        /// GetChbDeadband and the CH2 error cells.
        /// </summary>
        private void SetCHBErrors()
        {
            UIHelper.UIThread(this, delegate
            {
                if (switchInfo.TestData.ChbSetpointEnable)
                {
                    table.SetCellText(chbSPError,
                        switchInfo.TestData.GetChbSetpointError(switchInfo.TestData.ChbSetpoint, switchInfo.TestConfig.Stroke).Format(Controller.Entity.Decimals),
                        DRADETO.Resources.ThemesManager.Theme.InfoTextClr);
                }
                else
                {
                    table.SetCellText(chbSPError, ErrorString, DRADETO.Resources.ThemesManager.Theme.InfoTextClr);
                }
                table.SetCellText(chbDBError,
                    switchInfo.TestData.GetChbDeadband(switchInfo.TestConfig.Stroke).Format(Controller.Entity.Decimals),
                    DRADETO.Resources.ThemesManager.Theme.InfoTextClr);
            });
        }

        /// <summary>
        /// After OK on the confirmation box, passes the whole in-memory switchInfo, including any
        /// setpoint and contact-type edits, to SwitchTestDataManager.UpdateSwitchInfo. Cancel
        /// leaves the edits held only by this object.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (DRADETO.UI.Components.IMessageBox.Show(
             StringsManager.GetString("DRADETO_Applications_MsgAskToSave"),
             StringsManager.GetString("DRADETO_Applications_SwitchTest"),
             MessageBoxButtons.OKCancel,
             MessageBoxIcon.Exclamation) == DialogResult.OK)
            {
                SwitchTestDataManager.UpdateSwitchInfo(switchInfo);
            }
        }

        /// <summary>
        /// Save is shown only while the data page, index 1, is selected, since the editable cells
        /// live there.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSave.Visible = tabControl.SelectedIndex == 1;
        }

        /// <summary>
        /// Refreshes the error rows only for channels enabled in TestConfig, so error cells of a
        /// channel that was never laid out are not written.
        /// </summary>
        private void SetErrors()
        {
            if (switchInfo.TestConfig.ChaSwitchEnable)
            {
                SetCHAErrors();
            }
            if (switchInfo.TestConfig.ChbSwitchEnable)
            {
                SetCHBErrors();
            }
        }

        private void ResultDetailForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Unhooks the cell tap handlers that the constructor hooked through
            // RegisterEvents(true).
            RegisterEvents(false);
        }

        /// <summary>
        /// After confirmation, removes the stored result by its Guid and sets DialogResult to OK,
        /// which reports to the code that opened this form that the result was deleted; Cancel does
        /// nothing.
        /// </summary>
        private void btnDelete_Tapped(object sender, EventArgs e)
        {
            if (DRADETO.UI.Components.IMessageBox.Show(
             StringsManager.GetString("DRADETO_Applications_MsgAskToDeleteResult"),
             StringsManager.GetString("DRADETO_Applications_SwitchTest"),
             MessageBoxButtons.OKCancel,
             MessageBoxIcon.Question) == DialogResult.OK)
            {
                SwitchTestDataManager.DeleteInfo(switchInfo.Guid);
                this.DialogResult = DialogResult.OK;
            }
        }
    }
}
