/*
 * Shows one stored step-test result as a borderless form with two tabs. The information page lists
 * the operator and notes, plus the reference name when an external reference is online. The data
 * page holds one generated table per repeat. The constructor copies the header fields from the
 * result and builds the data tables inside one layout suspension. The export button opens a modal
 * export dialog on the same result held in mTestResult.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Resources;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using SelreFen.OS;
using DRADETO.Core;

namespace DRADETO.Apps.StepTest
{
    public partial class ResultForm : ucForm
    {
        ucToolBar toolBar;
        ucTabControl tabControl;
        ucTabPage pageInfo;
        ucTabPage pageData;
        ucListItem liNote;
        ucListItem liOperator;
        ucListItem liREFName;
        ucToolButton btnExport;

        /// <summary>
        /// Result being shown. It is set once in the constructor and reused by the data view
        /// headers and the export dialog.
        /// </summary>
        private StepTestResult mTestResult = null;

        public ResultForm(StepTestResult testResult)
        {
            InitializeComponent();

            // Layout is suspended around the field assignments and the dynamic table creation, so
            // the form lays out once at ResumeLayout.
            SuspendLayout();

            mTestResult = testResult;

            liOperator.TailText = mTestResult.RecordOperator;
            liNote.TailText = mTestResult.RecordNote;
            // The reference name row shows only when the configuration reports an external
            // reference online; otherwise it is hidden. This matches the REF column that
            // ShowDataView adds only in that case.
            if (mTestResult.ConfigInfo.IsExternalOnline)
            {
                liREFName.TailText = mTestResult.ConfigInfo.ExternalName;
            }
            else
            {
                liREFName.Visible = false;
            }
            ShowDataView(mTestResult);

            btnExport.Image = ImagesManager.Export;

            ResumeLayout(false);
        }

        /// <summary>
        /// 显示数据
        /// </summary>
        /// <param name="testResult">测试数据</param>
        private void ShowDataView(StepTestResult testResult)
        {
            // Points maps a repeat number to its rows of values. The loop below reads keys 1 to
            // Count, so the keys must run consecutively from 1 or the dictionary lookup throws.
            Dictionary<int, List<double[]>> stepPointValues = testResult.TestData.Points;
            if (stepPointValues.Count != 0)
            {
                int vertCordi = 0;
                int rowHeight = 35;
                // Set point and INT are always present. Each visible channel and an online
                // reference add one column, so columnNum ends between 2 and 5.
                int columnNum = 2;//Point, Int

                List<string> columnHeader = new List<string>();
                columnHeader.Add(string.Format("{0}\n{1}",
                    StringsManager.GetString("DRADETO_SetPoint"), mTestResult.ConfigInfo.CtrllerUnitName));
                columnHeader.Add(string.Format("{0}\n{1}",
                    "INT", mTestResult.ConfigInfo.CtrllerUnitName));

                if (testResult.ConfigInfo.CHAVisible)
                {
                    //CHA
                    columnNum++;
                    columnHeader.Add(string.Format("{0}\n{1}",
                        "CH1", mTestResult.ConfigInfo.CHAUnitName));
                }
                if (testResult.ConfigInfo.CHBVisible)
                {
                    //CHB
                    columnNum++;
                    columnHeader.Add(string.Format("{0}\n{1}",
                        "CH2", mTestResult.ConfigInfo.CHBUnitName));
                }
                if (testResult.ConfigInfo.IsExternalOnline)
                {
                    columnNum++;
                    columnHeader.Add(string.Format("{0}\n{1}",
                        "REF", mTestResult.ConfigInfo.CtrllerUnitName));
                }

                // Integer division of the 530-pixel table width. For example, four columns give
                // 132 pixels each, leaving 2 pixels unused.
                int columnWidth = 530 / columnNum;

                for (int repeatNums = 0; repeatNums < stepPointValues.Count; repeatNums++)
                {
                    // Repeats with no points get no table and take no vertical space.
                    if (stepPointValues[repeatNums + 1].Count > 0)
                    {
                        ucTable table = new ucTable();
                        table.IsForwardingClickToParent = true;
                        table.ColumnHeadHeight = 1;//没有用

                        table.BackColor = ThemesManager.Theme.BackColor;
                        table.Location = new Point(1, vertCordi);
                        table.Parent = this;

                        //添加列
                        int columnCount = columnNum;
                        while (columnCount-- > 0)
                        {
                            table.AddColumn(null, columnWidth);
                        }

                        //标题行
                        table.AddRow(30, null);
                        //列头行
                        table.AddRow(55, columnHeader.ToArray());

                        // Row 0 becomes a single merged title cell across all columns, showing the
                        // repeat number counted from 1.
                        table.MergeCells(0, 0, 0, columnNum - 1);
                        table[0, 0].BackColor = Color.FromArgb(49, 49, 49);
                        table.SetCellText(0, 0, string.Format("{0} {1}",
                            StringsManager.GetString("DRADETO_Step_Repeats"),
                            repeatNums + 1));

                        // Height is 35 per data row, plus the 30-pixel title row, the 55-pixel
                        // header row and 5 pixels of margin; with 4 points that is 230.
                        table.Size =
                            new Size(530,
                                stepPointValues[repeatNums + 1].Count * rowHeight + 30 + 55 + 5);

                        // The next table starts 15 pixels below this one, so with 4 points the
                        // offset grows by 245.
                        vertCordi += stepPointValues[repeatNums + 1].Count * rowHeight + 30 + 55 + 5 + 15;

                        if (table.RowCount == 2)
                        {
                            //添加行,数据
                            for (int nums = 0; nums < stepPointValues[repeatNums + 1].Count; nums++)
                            {
                                List<string> cellText = new List<string>();
                                // Each double in a point becomes one cell, filling the columns in
                                // array order.
                                for (int internalNums = 0;
                                    internalNums < stepPointValues[repeatNums + 1][nums].Length;
                                    internalNums++)
                                {
                                    cellText.Add(
                                        stepPointValues[repeatNums + 1][nums][internalNums].ToString());
                                }
                                table.AddRow(rowHeight, cellText.ToArray());
                            }
                        }

                        table.Visible = true;
                        // Tables are moved onto the data page, where the vertCordi offsets stack
                        // them top to bottom.
                        table.Parent = pageData;
                    }
                }
            }
        }

        /// <summary>
        /// 导出功能
        /// </summary>
        /// <param name="sender">消息源</param>
        /// <param name="e">事件参数</param>
        private void btnExport_Click(object sender, EventArgs e)
        {
            // The export dialog is modal and is disposed as soon as it closes.
            using (ExportUForm exportForm = new ExportUForm(mTestResult))
            {
                exportForm.ShowDialog();
            }
        }
    }

}
