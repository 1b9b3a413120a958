/*
 * Modal dialog that shows one stored step-test result as a stack of tables, one per repeat, inside
 * a scrolling panel. The constructor wires the two toolbar buttons and builds the tables from the
 * result's configuration and point data. The bottom button opens ResultInfoEdit and, on OK, copies
 * operator, note and REF name into this form's properties and closes with OK. The top button asks
 * for confirmation and closes with Abort. A caller can tell save from discard by the dialog result
 * and read the three properties after OK.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

namespace DRADETO.Apps.StepTest
{
    public partial class ResultDataView : ucForm
    {
        public string RecordNote
        {
            get
            {
                return _recordNote;
            }
            set
            {
                _recordNote = value;
            }
        }

        public string RecordOperator
        {
            get
            {
                return _recordOperator;
            }
            set
            {
                _recordOperator = value;
            }
        }

        public string REFName
        {
            get
            {
                return _REFName;
            }
            set
            {
                _REFName = value;
            }
        }


        string _recordNote = string.Empty;
        string _recordOperator = string.Empty;
        string _REFName = string.Empty;


        public ResultDataView(StepTestResult testResult)
        {
            InitializeComponent();

            // With DialogResult None, tapping the button does not close the form by itself; the
            // form closes only when the edit dialog returns OK.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += BottomButton_Click;
            toolBar.BottomButton.Image = ImagesManager.File_Save;

            toolBar.TopButton.Tapped += TopButton_Click;
            toolBar.TopButton.DialogResult = System.Windows.Forms.DialogResult.None;

            // The REF name starts as the external device name only when an external reference was
            // online; otherwise it is empty. It then becomes the initial value in ResultInfoEdit.
            REFName = testResult.ConfigInfo.IsExternalOnline ? testResult.ConfigInfo.ExternalName : string.Empty;
            ShowDataView(testResult);
        }

        private void BottomButton_Click(object sender, System.EventArgs e)
        {
            // The values are copied out inside the using block, before the edit dialog is
            // disposed.
            using (ResultInfoEdit form = new ResultInfoEdit(REFName))
            {
                if (System.Windows.Forms.DialogResult.OK == form.ShowDialog())
                {
                    RecordOperator = form.RecordOperator;
                    RecordNote = form.RecordNote;
                    REFName = form.REFName;
                    // Setting DialogResult on a modal form closes it, so the form closes only
                    // after the details were confirmed.
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                }
            }
        }

        private void TopButton_Click(object sender, System.EventArgs e)
        {
            if (DialogResult.Yes == IMessageBox.Show(
                        StringsManager.GetString(@"DRADETO_Apps_StepTest_Msg_DiscordRecord"),
                        StringsManager.GetString("DRADETO_Apps_StepTest"),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Information))
            {
                // Abort marks the record as discarded. Answering No leaves the form open.
                DialogResult = DialogResult.Abort;
            }
        }

        private void ShowDataView(StepTestResult testResult)
        {
            // Points is keyed by repeat number, starting at 1.
            var dic = testResult.TestData.Points;

            // With no repeats, no table is built and the panel stays empty.
            if (dic.Count == 0)
                return;

            int top = 0;
            int rowHeight = 35;
            // The set point and INT columns are always present; each visible channel and an online
            // reference add one more.
            int columnCount = 2;

            var heads = new List<string>();
            // Each header holds a label and, on a second line, the unit. The REF column uses the
            // controller unit.
            heads.Add(StringsManager.GetString(@"DRADETO_SetPoint") + "\n" + testResult.ConfigInfo.CtrllerUnitName);
            heads.Add("INT" + "\n" + testResult.ConfigInfo.CtrllerUnitName);

            if (testResult.ConfigInfo.CHAVisible)
            {
                columnCount++;
                heads.Add("CH1" + "\n" + testResult.ConfigInfo.CHAUnitName);
            }
            if (testResult.ConfigInfo.CHBVisible)
            {
                columnCount++;
                heads.Add("CH2" + "\n" + testResult.ConfigInfo.CHBUnitName);
            }
            if (testResult.ConfigInfo.IsExternalOnline)
            {
                columnCount++;
                heads.Add("REF" + "\n" + testResult.ConfigInfo.CtrllerUnitName);
            }

            // Integer division of the 530 px width: five columns give 106 px each, and three
            // columns give 176 px, which leaves 2 px unused.
            int columnWidth = 530 / columnCount;

            // The loop reads dic[key + 1], so the keys must run from 1 through Count without gaps;
            // a missing key throws KeyNotFoundException.
            for (int key = 0; key < dic.Count; key++)
            {
                // A repeat with no points gets no table and takes no vertical space.
                if (dic[key + 1].Count > 0)
                {
                    ucTable table = new ucTable();
                    table.IsForwardingClickToParent = true;
                    table.ColumnHeadHeight = 1;
                    table.BackColor = ThemesManager.Theme.BackColor;
                    table.Location = new System.Drawing.Point(1, top);
                    table.Parent = this;

                    var index = columnCount;
                    while (index-- > 0)
                    {
                        table.AddColumn(null, columnWidth);
                    }
                    // Row 0 is the 30 px title row and row 1 is the 55 px header row (rowHeight +
                    // 20).
                    table.AddRow(30, null);
                    table.AddRow(rowHeight + 20, heads.ToArray());
                    // Row 0 is merged across all columns so the repeat title fills one cell.
                    table.MergeCells(0, 0, 0, columnCount - 1);
                    table[0, 0].BackColor = System.Drawing.Color.FromArgb(49, 49, 49);
                    table.SetCellText(0, 0, StringsManager.GetString(@"DRADETO_Step_Repeats") + " " + (key + 1));
                    // Size
                    table.Size = new System.Drawing.Size(530, dic[key + 1].Count * rowHeight + 30 + 55 + 5);
                    // The next table starts 15 px below this one, so four points advance top by
                    // 245.
                    top += dic[key + 1].Count * rowHeight + 30 + 55 + 5 + 15;
                    // Point rows are added only while the table still holds just the title and
                    // header rows.
                    if (table.RowCount == 2)
                    {
                        for (int rowIndex = 0; rowIndex < dic[key + 1].Count; rowIndex++)
                        {
                            List<string> p = new List<string>();

                            // Every element of a point array becomes one cell, in order, through
                            // double.ToString with the current culture.
                            for (int itemIndex = 0; itemIndex < dic[key + 1][rowIndex].Length; itemIndex++)
                            {
                                p.Add(dic[key + 1][rowIndex][itemIndex].ToString());
                            }

                            table.AddRow(rowHeight, p.ToArray());
                        }
                    }
                    table.Visible = true;
                    // The finished table is moved into the scrolling data panel, so top is
                    // measured inside that panel.
                    table.Parent = this.dataPanel;
                }
            }
        }
    }
}
