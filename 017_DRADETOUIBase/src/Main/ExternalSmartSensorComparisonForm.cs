/*
 * Shows two smart temperature sensor records side by side, one from the external sensor's storage
 * and one from the sensor library, and on OK copies the chosen record over the other. The
 * constructor converts each record into both its TemperatureSensorInfo and
 * SmartReferenceSensorInfo forms, builds two selector buttons and a three-column table, and fills
 * the table from the smart forms. Cell clicks, column-head clicks and the two buttons all set
 * CurrentSensorInfo to one of the two stored records and recolour both columns so only the chosen
 * one looks active. OnOk_Click reads CurrentSensorInfo: the external record is written into the
 * library, and the library record is written to the external storage.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;
using SelreFen.SensorLib;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.DataAccess;
using DRADETO.Core;
using DRADETO.Core.Module;

namespace DRADETO.UI.Base.Main
{
    public class ExternalSmartSensorComparisonForm : ucForm
    {
        private IContainer components = null;

        private ucTitleBar titleBar;
        private ucToolBar toolBar;

        /// <summary>
        /// Holds the selected record, which is exSensroInfo, libSensroInfo or null; OnOk_Click does
        /// nothing while it is null.
        /// </summary>
        private TemperatureSensorInfo currentSensorInfo = null;
        /// <summary>
        /// These two instances are what OnOk_Click compares CurrentSensorInfo against with Equals,
        /// so the selection handlers must assign these exact objects.
        /// </summary>
        private TemperatureSensorInfo libSensroInfo = null;
        private TemperatureSensorInfo exSensroInfo = null;
        /// <summary>
        /// The smart forms of the two records; only they feed the table text.
        /// </summary>
        private SmartReferenceSensorInfo exSensorSmartInfo = null;
        private SmartReferenceSensorInfo libSensorSmartInfo = null;

        private ucTable table = new ucTable();
        /// <summary>
        /// Each list holds that column's head cell first, then its data cell from every row; the
        /// lists serve both for telling which column was clicked and for recolouring.
        /// </summary>
        List<TableCell> exTableCells = new List<TableCell>();
        List<TableCell> libTableCells = new List<TableCell>();

        private TableCell exHeadCell = null;
        private TableCell libHeadCell = null;
        private ucButton btnExtCheck = null;
        private ucButton btnLibCheck = null;

        public ExternalSmartSensorComparisonForm(SmartReferenceSensorInfo _exSensorInfo,
                                                            TemperatureSensorInfo sameSensorInfo,
                                                            bool isSoftOnline)
        {
            InitializeComponent();

            // The external record arrives in smart form and the library record in plain form, so
            // each is converted through SensorInfosMgr to get the other form.
            exSensroInfo = SensorInfosMgr.GetSensorInfo(_exSensorInfo);
            libSensroInfo = sameSensorInfo;
            exSensorSmartInfo = _exSensorInfo;
            libSensorSmartInfo = SensorInfosMgr.GetSmartSensorInfo(sameSensorInfo);

            this.SuspendLayout();

            btnExtCheck = new ucButton();
            // The buttons line up over the table columns: the table starts at x=5 and column
            // widths are 90, 220, 220, so column 1 spans 95–315 and column 2 spans 315–535,
            // matching these positions and the 220 width.
            btnExtCheck.Location = new Point(95, 60);
            btnExtCheck.Size = new System.Drawing.Size(220, 50);
            btnExtCheck.Border = true;
            btnExtCheck.Tapped += new System.EventHandler(this.btnExtCheck_Tapped);
            btnExtCheck.Parent = this;

            btnLibCheck = new ucButton();
            btnLibCheck.Location = new Point(315, 60);
            btnLibCheck.Size = new System.Drawing.Size(220, 50);
            btnLibCheck.Border = true;
            btnLibCheck.Tapped += new System.EventHandler(this.btnLibCheck_Tapped);
            btnLibCheck.Parent = this;
            
            // y=110 places the table just under the buttons, which end at 60+50.
            table.Size = new System.Drawing.Size(530, 370);
            table.Location = new Point(5, 110);
            table.Parent = this;
            table.Visible = true;
            table.ColumnHeadAlwaysVisible = true;
            table.ColumnHeadHeight = 50;
            // InitialTable must run before the preselect call below, because that call indexes
            // element 0 of the cell lists, which are empty until InitialTable fills them.
            InitialTable();
            table.OnTableCellClicked += new ucTable.OnTableCellClickedEventHandler(this.table_OnTableCellClicked);
            // Element 0 is the column head cell; isSoftOnline true preselects the library column,
            // otherwise the external column.
            table_OnTableCellClicked(table, isSoftOnline ? libTableCells[0] : exTableCells[0]);

            // With DialogResult None the bottom button does not close the form by itself;
            // OnOk_Click sets the form's DialogResult only after a write, so declining a prompt or
            // a failed write leaves the form open.
            this.toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.toolBar.BottomButton.Tapped += new System.EventHandler(OnOk_Click);
            this.ResumeLayout(false);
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
        /// The tool bar sits at x=540 in the 640-wide client area, to the right of the buttons and
        /// table, which end at x=535.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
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
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // ExternalSmartSensorComparisonForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ExternalSmartSensorComparisonForm";
            this.Text = "DRADETO_Setup_ExternalSmartSensorCheckForm";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Only one branch can apply, since CurrentSensorInfo only ever references exSensroInfo,
        /// libSensroInfo or null.
        /// </summary>
        private void OnOk_Click(object sender, System.EventArgs e)
        {
            if (CurrentSensorInfo == null) return;
            if (CurrentSensorInfo.Equals(exSensroInfo))
            {
                if (DRADETO.UI.Components.IMessageBox.Show(
                                        StringsManager.GetString("DRADETO_ExSensor_Msg_WriteToSensorLib"),
                                        StringsManager.GetString("DRADETO_Sensor_Smart"),
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The external record takes the library record's Id so UpdateSensor applies it
                    // to the library entry; this assignment changes the exSensroInfo object
                    // itself, as CurrentSensorInfo references it.
                    CurrentSensorInfo.Id = libSensroInfo.Id;
                    TableUUTSensor.UpdateSensor(CurrentSensorInfo);
                    DRADETO.UI.Components.IMessageBox.Show(
                                    StringsManager.GetString("DRADETO_ExSensor_Msg_WriteSuccessed"),
                                    StringsManager.GetString("DRADETO_ExSensor_Msg_Title"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // Setting the form's DialogResult closes it when it is shown modally and
                    // reports Yes to the caller.
                    DialogResult = System.Windows.Forms.DialogResult.Yes;
                }
            }
            else if (CurrentSensorInfo.Equals(libSensroInfo))
            {   //覆盖外置存储器
                if (DRADETO.UI.Components.IMessageBox.Show(
                                        StringsManager.GetString("DRADETO_ExSensor_Msg_WriteToExSensorStorage"),
                                        StringsManager.GetString("DRADETO_Sensor_Smart"),
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The library record is converted back to smart form and sent through
                    // SetPRTInfo; its boolean result chooses between the success and failure
                    // messages.
                    if (DRADETO.Module.Electric.Electricity.Commands.SetPRTInfo(SensorInfosMgr.GetSmartSensorInfo(CurrentSensorInfo)))
                    {
                        DRADETO.UI.Components.IMessageBox.Show(
                                    StringsManager.GetString("DRADETO_ExSensor_Msg_WriteSuccessed"),
                                    StringsManager.GetString("DRADETO_ExSensor_Msg_Title"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        DialogResult = DialogResult.Yes;
                    }
                    else
                    {
                        // On failure DialogResult stays unset, so the form remains open for
                        // another attempt or a different choice.
                        Sound.Error();
                        DRADETO.UI.Components.IMessageBox.Show(
                                    StringsManager.GetString("DRADETO_ExSensor_Msg_WriteFailed"),
                                    StringsManager.GetString("DRADETO_ExSensor_Msg_Title"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }

        /// <summary>
        /// Column widths 90+220+220 add up to the 530-pixel table width; column 0 holds labels and
        /// columns 1 and 2 hold the external and library values.
        /// </summary>
        private void InitialTable()
        {
            table.Clear();
            table.AddColumn(StringsManager.GetString("DRADETO_Sensor_Items"), 90);
            table.AddColumn(StringsManager.GetString("DRADETO_Sensor_ComparisonHead_Ex"), 220);
            table.AddColumn(StringsManager.GetString("DRADETO_Sensor_ComparisonHead_Lib"), 220);

            int fontSize = 45;
            table.AddRow(fontSize, new string[] { StringsManager.GetString("DRADETO_Sensor_Name")
                                        , exSensorSmartInfo.Name
                                        , libSensorSmartInfo.Name });
            table.AddRow(fontSize, new string[] { StringsManager.GetString("DRADETO_SN")
                                        , exSensorSmartInfo.SN
                                        , libSensorSmartInfo.SN });
            // Both bounds are rounded to two decimals before formatting, e.g. TMin -189.3442 and
            // TMax 660.3 give "(-189.34~660.3)" followed by the Celsius unit name.
            table.AddRow(fontSize, new string[] { StringsManager.GetString("DRADETO_Sensor_TRange")
                                        , string.Format("({0}~{1}){2}", System.Math.Round(exSensorSmartInfo.TMin, 2)
                                        , System.Math.Round(exSensorSmartInfo.TMax, 2)
                                        , TemperatureUnit.C.Name)
                                        , string.Format("({0}~{1}){2}", System.Math.Round(libSensorSmartInfo.TMin, 2)
                                        , System.Math.Round(libSensorSmartInfo.TMax, 2)
                                        , TemperatureUnit.C.Name)
                });
            table.AddRow(fontSize, new string[] { StringsManager.GetString("DRADETO_Sensor_SensorType")
                                        , GetSensroTypeStr(exSensorSmartInfo.SensorType)
                                        , GetSensroTypeStr(libSensorSmartInfo.SensorType)
                });
            table.AddRow(fontSize, new string[] { "Rtp/R0"
                                        , TextConverter.Format(exSensorSmartInfo.R0_Rtp, 7)
                                        , TextConverter.Format(libSensorSmartInfo.R0_Rtp, 7)
                });
            table.AddRow(fontSize, new string[] { "a"
                                        , exSensorSmartInfo.A.ToString()
                                        , libSensorSmartInfo.A.ToString()});
            table.AddRow(fontSize, new string[] { "b"
                                        , exSensorSmartInfo.B.ToString()
                                        , libSensorSmartInfo.B.ToString()});
            table.AddRow(fontSize, new string[] { "c"
                                        , exSensorSmartInfo.C.ToString()
                                        , libSensorSmartInfo.C.ToString()});
            table.AddRow(fontSize, new string[] { "d"
                                        , exSensorSmartInfo.D.ToString()
                                        , libSensorSmartInfo.D.ToString()});
            table.AddRow(fontSize, new string[] { "a4"
                                        , exSensorSmartInfo.A4.ToString()
                                        , libSensorSmartInfo.A4.ToString()});
            table.AddRow(fontSize, new string[] { "b4"
                                        , exSensorSmartInfo.B4.ToString()
                                        , libSensorSmartInfo.B4.ToString()});
            table.AddRow(fontSize, new string[] { "W(660.323)"
                                        , exSensorSmartInfo.W660_323.ToString()
                                        , libSensorSmartInfo.W660_323.ToString()});
            table.AddRow(fontSize, new string[] { StringsManager.GetString("DRADETO_Sensor_CalDate")
                                        , exSensorSmartInfo.Date.ToDateString()
                                        , libSensorSmartInfo.Date.ToDateString()});
            // The next calibration date is the calibration date plus IndateDays, e.g. IndateDays
            // 365 gives the date 365 days after calibration.
            table.AddRow(fontSize, new string[] { StringsManager.GetString("DRADETO_Sensor_NextCalDate")
                                        , exSensorSmartInfo.Date.AddDays(exSensorSmartInfo.IndateDays).ToDateString()
                                        , libSensorSmartInfo.Date.AddDays(libSensorSmartInfo.IndateDays).ToDateString()});
            table.AddRow(fontSize, new string[] { StringsManager.GetString("DRADETO_Note")
                                        , exSensorSmartInfo.Note
                                        , libSensorSmartInfo.Note});

            // Row 0 of the column head; columns 1 and 2 are the external and library headers.
            exHeadCell = table.ColumnHead[0, 1];
            libHeadCell = table.ColumnHead[0, 2];

            exTableCells.Add(exHeadCell);
            libTableCells.Add(libHeadCell);

            // Only columns 1 and 2 are collected, so a click on a label in column 0 matches
            // neither list and clears the selection in table_OnTableCellClicked.
            foreach (TableRow row in table.Rows)
            {
                exTableCells.Add(row[1]);
                libTableCells.Add(row[2]);
            }

            foreach (TableCell cell in exTableCells)
            {
                // Removing before adding keeps exactly one subscription per cell even if
                // InitialTable runs again on the same cells.
                cell.OnTableCellClick -= cell_OnTableCellClick;
                cell.OnTableCellClick += cell_OnTableCellClick;
            }
            foreach (TableCell cell in libTableCells)
            {
                cell.OnTableCellClick -= cell_OnTableCellClick;
                cell.OnTableCellClick += cell_OnTableCellClick;
            }
        }

        /// <summary>
        /// Routes a cell's own click event into the same selection logic as the table-level click
        /// event.
        /// </summary>
        private void cell_OnTableCellClick(object sender, System.EventArgs e)
        {
            TableCell cell = (sender as TableCell);
            table_OnTableCellClicked(table, cell);
        }

        /// <summary>
        /// Returns an empty string for any type value other than CVD or SPRT.
        /// </summary>
        private static string GetSensroTypeStr(int typeInt)
        {
            string str = string.Empty;
            if (typeInt == (int)SensorType.CVD)
            {
                str = StringsManager.GetString("DRADETO_Sensor_CVD");
            }
            else if (typeInt == (int)SensorType.SPRT)
            {
                str = StringsManager.GetString("DRADETO_Sensor_SPRT");
            }
            return str;
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title
        {
            get
            {
                return this.titleBar.Title;
            }
            set
            {
                this.titleBar.Title = value;
            }
        }

        /// <summary>
        /// The setter is private, so only the selection handlers in this form change the choice
        /// that OnOk_Click acts on.
        /// </summary>
        public TemperatureSensorInfo CurrentSensorInfo
        {
            get { return currentSensorInfo; }
            private set { currentSensorInfo = value; }
        }

        /// <summary>
        /// The other column is switched off before the chosen one is switched on. Layout is
        /// suspended across both recolourings and the table is invalidated so the new colours are
        /// painted. Any cell outside the two lists clears the selection and greys both columns.
        /// </summary>
        private void table_OnTableCellClicked(ucTable table, TableCell cell)
        {
            this.table.SuspendLayout();
            if (this.exTableCells.Contains(cell) || cell == exHeadCell)
            {
                this.CurrentSensorInfo = exSensroInfo;
                this.SetLibCellsOnClick(false);
                this.SetExCellsOnClick(true);
            }
            else if (this.libTableCells.Contains(cell) || cell == libHeadCell)
            {
                this.CurrentSensorInfo = libSensroInfo;
                this.SetExCellsOnClick(false);
                this.SetLibCellsOnClick(true);
            }
            else
            {
                CurrentSensorInfo = null;
                this.SetExCellsOnClick(false);
                this.SetLibCellsOnClick(false);
            }
            this.table.Invalidate();
            this.table.ResumeLayout(true);
        }

        /// <summary>
        /// Passes the recolouring to UIHelper.UIThread with this form. The loop also colours the
        /// head cell, because it is the first list element, and the call after the loop then
        /// overrides it with theme colours: the active background colour as foreground when
        /// selected, the table foreground colour otherwise, and the label border colour as
        /// background.
        /// </summary>
        private void SetExCellsOnClick(bool value)
        {
            UIHelper.UIThread(this, delegate
            {
                this.btnExtCheck.Image = value ? ImagesManager.ItemChecked : null;
                foreach (TableCell cell in exTableCells)
                {
                    table.SetCellInfo(cell
                                , cell.Text
                                , value ? TableCell.ActiveForeColor : TableCell.DefaultForeColor
                                , value ? TableCell.ActiveBackColor : TableCell.DefaultBackColor
                                , cell.Font);
                }
                table.SetCellInfo(exHeadCell
                                , exHeadCell.Text
                                , value ? ThemesManager.Theme.TableCellActivedBackClr : ThemesManager.Theme.TableForeClr
                                , ThemesManager.Theme.LabelBoderClr
                                , exHeadCell.Font);
            });
        }

        /// <summary>
        /// Mirrors SetExCellsOnClick for the library column, its button check image and its head
        /// cell.
        /// </summary>
        private void SetLibCellsOnClick(bool value)
        {
            UIHelper.UIThread(this, delegate
            {
                this.btnLibCheck.Image = value ? ImagesManager.ItemChecked : null;
                foreach (TableCell cell in libTableCells)
                {
                    table.SetCellInfo(cell
                                , cell.Text
                                , value ? TableCell.ActiveForeColor : TableCell.DefaultForeColor
                                , value ? TableCell.ActiveBackColor : TableCell.DefaultBackColor
                                , cell.Font);
                }
                table.SetCellInfo(libHeadCell
                                , libHeadCell.Text
                                , value ? ThemesManager.Theme.TableCellActivedBackClr : ThemesManager.Theme.TableForeClr
                                , ThemesManager.Theme.LabelBoderClr
                                , exHeadCell.Font);
            });
        }

        /// <summary>
        /// Makes the same selection change as clicking a cell in the external column.
        /// </summary>
        private void btnExtCheck_Tapped(object sender, System.EventArgs e)
        {
            this.table.SuspendLayout();
            CurrentSensorInfo = exSensroInfo;
            this.SetLibCellsOnClick(false);
            this.SetExCellsOnClick(true);
            this.table.ResumeLayout(true);
        }

        /// <summary>
        /// Makes the same selection change as clicking a cell in the library column.
        /// </summary>
        private void btnLibCheck_Tapped(object sender, System.EventArgs e)
        {
            this.table.SuspendLayout();
            CurrentSensorInfo = libSensroInfo;
            this.SetExCellsOnClick(false);
            this.SetLibCellsOnClick(true);
            this.table.ResumeLayout(true);
        }
    }
}
