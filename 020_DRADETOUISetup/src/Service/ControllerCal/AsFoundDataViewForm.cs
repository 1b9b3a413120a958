/*
 * Shows the stored as-found calibration record for one role as a three-column table of reference
 * value, measured value and their difference, with the test date and the external sensor's name
 * and serial below it. The constructor loads the record through ControllerPVAsFoundData.Load and
 * builds the table with InitializeTable. The same method rebuilds everything after the clear
 * button deletes the file, so both paths share _asFoundData, which is null when no record exists.
 * Stored values are in Celsius and are converted to the system temperature unit only for display.
 * The bottom toolbar button opens an export dialog for the current record.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using DRADETO.Core.Module;
using DRADETO.Module.Controller;
using DRADETO.UI.Components;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using DRADETO.Core;
using SelreFen.Conversion;
using DRADETO.Core.Settings;
using static DRADETO.Module.Controller.LiveData;

namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public class AsFoundDataViewForm : ucForm
    {
        /// <summary>
        /// Shown in place of the test date when no record is loaded; NotExistString fills every
        /// table cell in that case.
        /// </summary>
        private const string FactoryDataString = "********";
        private const string NotExistString = "--------";

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucPanel pnl;
        private ucToolButton btnClear;

        private System.ComponentModel.IContainer components = null;
        private ControllerPVAsFoundData _asFoundData = null;
        TemperatureUnit sysUnit = TemperatureUnit.C;
        CalibrationRole role = CalibrationRole.User;

        /// <summary>
        /// Created once and reused: InitializeTable clears this table and repositions these labels
        /// instead of creating new controls.
        /// </summary>
        ucTable table = new ucTable();
        ucLabel lblTime = new ucLabel();
        ucLabel lblRefInfo = new ucLabel();

        public AsFoundDataViewForm(CalibrationRole _role)
        {
            InitializeComponent();
            role = _role;
            // Returns null when the role's file is missing or unreadable, which switches the table
            // to placeholder rows.
            _asFoundData = ControllerPVAsFoundData.Load(role);
            sysUnit = SystemSettings.SystemTemperatureUnit;
            this.SuspendLayout();
            
            titleBar.Title = StringsManager.GetString("DRADETO_Task_AsFound");
            // DialogResult None keeps the export button from closing this form; its handler opens
            // the export dialog instead.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += BottomButton_Tapped;
            toolBar.BottomButton.Image = DRADETO.Resources.ImagesManager.Export;
            InitializeTable();
            this.btnClear.Image = DRADETO.Resources.ImagesManager.Restore;
         
            this.ResumeLayout(false);
        }

        private void InitializeTable()
        {
            table.Clear();
            table.Location = new System.Drawing.Point(5, 5);
            // Rows cover only indices present in both arrays, so a record with 5 reference values
            // and 4 indication values gives 4 rows; with no record, 3 placeholder rows are shown.
            // The height reserves one extra 50-pixel row for the header, so 3 rows give 200
            // pixels.
            int count = _asFoundData != null ? Math.Min(_asFoundData.ReferenceValue.Length, _asFoundData.IndicationValue.Length) : 3;
            table.Size = new System.Drawing.Size(530, 50 * (count + 1));
            table.Parent = this.pnl;
            table.AddColumn(StringsManager.GetString("DRADETO_Calibration_Corrected"), 190);
            table.AddColumn(StringsManager.GetString("DRADETO_Calibration_MeasuredValue"), 190);
            table.AddColumn(StringsManager.GetString("DRADETO_MaxError_Indication"), 150);

            table.ColumnHeadHeight = 40;
            table.ColumnHeadAlwaysVisible = false;
            if (_asFoundData != null)
            {
                for (int i = 0; i < count; i++)
                {
                    // The offset stays in Celsius for the accuracy check below. For display it
                    // goes through ConvertDiffFromCelsius rather than ConvertFromCelsius, because
                    // it is a difference and not a reading.
                    double curOffset = _asFoundData.IndicationValue[i] - _asFoundData.ReferenceValue[i];
                    table.AddRow(50, TextConverter.Format(sysUnit.ConvertFromCelsius(_asFoundData.ReferenceValue[i]), 3),
                        TextConverter.Format(sysUnit.ConvertFromCelsius(_asFoundData.IndicationValue[i]), 3),
                        TextConverter.Format(TemperatureUnit.ConvertDiffFromCelsius(curOffset, sysUnit),3)
                        );

                    // Accuracy is looked up at the reference point. For example, reference 100.0
                    // and indication 100.3 give an offset of 0.3; if the allowed accuracy there is
                    // 0.2, the difference cell turns red. Only column 2 is recolored.
                    if (Math.Abs(curOffset) > Controller.Entity.GetAccuracy(_asFoundData.ReferenceValue[i]))
                    {
                        table.SetCellInfo(table[i, 2], table[i, 2].Text, Color.Red, table.BackColor, table.RowFont);
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    table.AddRow(50, NotExistString, NotExistString, NotExistString);
                }
            }
            // Both labels sit 5 pixels below the table's current bottom, so they follow the table
            // height when the row count changes.
            lblTime.Location = new System.Drawing.Point(350, table.Bottom + 5);
            lblTime.Size = new System.Drawing.Size(150, 50);
            lblTime.Font = new Font("Lucida Sans Unicode", 16f, FontStyle.Bold);
            lblTime.Alignment = Alignment.TopRight;
            lblTime.Transparent = true;
            lblTime.Parent = this.pnl;
            lblTime.Text = _asFoundData != null ? _asFoundData.TestDate.ToDateString() : FactoryDataString;

            //显示出外部PV的名称和序列号
            lblRefInfo.Location = new System.Drawing.Point(5, table.Bottom + 5);
            lblRefInfo.Size = new System.Drawing.Size(300, 50);
            lblRefInfo.Font = new Font("Lucida Sans Unicode", 16f, FontStyle.Bold);
            lblRefInfo.Alignment = Alignment.TopLeft;
            lblRefInfo.Transparent = true;
            lblRefInfo.Parent = this.pnl;
            // Name and serial appear on two lines; the label is empty when no record is loaded.
            lblRefInfo.Text = _asFoundData != null ? string.Format("{0}\n{1}", _asFoundData.ExtSensorName, _asFoundData.ExtSensorSN) : string.Empty;
        }
        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            // Passes the current record, which is null when no file was found or after a clear.
            using (AsDataExportForm form = new AsDataExportForm(_asFoundData))
            {
                form.ShowDialog();
            }
        }
        private void btnClear_Tapped(object sender, EventArgs e)
        {
            // Only OK deletes the role's file. After that, _asFoundData is dropped and the table
            // is rebuilt with placeholder rows rather than reloaded.
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_CalibrationMsgAskToDelete"), StringsManager.GetString("DRADETO_Services_Calibration"),
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                ControllerPVAsFoundData.Restore(role);
                _asFoundData = null;
                InitializeTable();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout: the title bar runs across the top, the tool bar at x 540 holds the clear button,
        /// and a scrollable 540 by 425 panel below the 55-pixel title area hosts the table and
        /// labels built in code.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.btnClear = new ucToolButton();
            this.pnl = new ucPanel();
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
            this.toolBar.Controls.Add(this.btnClear);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.Top | TitleButtons.Bottom;
            // 
            // btnClear
            // 
            this.btnClear.IsDownBorder = true;
            this.btnClear.Location = new System.Drawing.Point(8, 80);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(80, 80);
            this.btnClear.TabIndex = 2;
            this.btnClear.TransParent = true;
            this.btnClear.Tapped += new System.EventHandler(this.btnClear_Tapped);
            // 
            // pnl
            // 
            this.pnl.AutoScroll = true;
            this.pnl.Location = new System.Drawing.Point(0, 55);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(540, 425);
            // 
            // AsFoundDataViewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AsFoundDataViewForm";
            this.Text = "AsFoundDataViewForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
