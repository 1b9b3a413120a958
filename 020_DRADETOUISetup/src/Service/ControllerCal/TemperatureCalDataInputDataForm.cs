/*
 * Provides a full-screen calibration dialog where the user types measured temperatures for each
 * setpoint and then reads the results back through the public properties. It has two modes, chosen
 * by the constructor. The inner/external mode has columns for the inner and external reference
 * readings. The axial mode has 0mm and 60mm columns plus an extra air-temperature row. The
 * constructors copy the setpoints and size the arrays, and the Load handler builds the table from
 * them. Each tapped cell opens a NumericBox limited around its setpoint, and the entry is stored
 * through sysUnit's Celsius conversion. OK closes only after CheckInputValues passes; Delete also
 * closes with OK but sets IsDeleted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using DRADETO.Resources;
using DRADETO.Module.Controller;
using DRADETO.Core;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public class TemperatureCalDataInputDataForm : ucForm
    {
        /// <summary>
        /// Default size for the cell and value arrays; every constructor resizes the arrays it uses
        /// to the number of setpoints passed in.
        /// </summary>
        const Int32 Max_Steps = 10;

        /// <summary>
        /// Designer-created controls. The table and date label are built in code at Load, inside
        /// panel.
        /// </summary>
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.Windows.Forms.ucPanel panel;
        private DRADETO.Windows.Forms.ucToolButton btnDelete;

        #region Public Property

        public String Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// These accessors return the form's own arrays, not copies. After the dialog closes, the
        /// caller reads values converted through sysUnit.ConvertToCelsius, one per setpoint.
        /// </summary>
        public Single[] IntPoints
        {
            get { return intpoints; }
        }

        public Single[] ExtPoints
        {
            get { return extpoints; }
        }

        public Single[] LowPoints
        {
            get { return lowpoints; }
        }

        public Single[] HighPoints
        {
            get { return highpoints; }
        }


        /// <summary>
        /// Starts as the moment the form was created and changes only through the date label
        /// dialog.
        /// </summary>
        public DateTimeEx CalDateTime
        {
            get { return dateTime; }
        }

        /// <summary>
        /// Starts as NaN unless the axial constructor supplies a value, so a new axial calibration
        /// fails CheckInputValues until the air temperature is entered.
        /// </summary>
        public Single TairPoint
        {
            get { return tairPoint; }
        }

        /// <summary>
        /// True only after the user confirms Delete. That dialog also ends with OK, so callers must
        /// test this before using the values.
        /// </summary>
        public Boolean IsDeleted
        {
            get { return isDeleted; }
            private set { isDeleted = value; }
        }

        #endregion

        #region Fields
        /// <summary>
        /// Replaced in every constructor by the setpoint count, which drives table height, row
        /// count and every loop.
        /// </summary>
        readonly Int32 calpointsCount = 5;

        Font valueFont = new Font("Lucida Sans Unicode", 14, FontStyle.Regular);
        /// <summary>
        /// Colour applied when an entered value is written back into a cell.
        /// </summary>
        Color defautForeColor = ThemesManager.Theme.TableCellDafaultForeClr;

        Single[] setpoints = new Single[0];
        TempCalType _calType = TempCalType.tempcal;

        ucTable table = new ucTable();
        ucLabel lblDate = new ucLabel();

        TableCell[] setpointCells = new TableCell[Max_Steps];
        TableCell[] intpointCells = new TableCell[Max_Steps];
        TableCell[] extpointCells = new TableCell[Max_Steps];
        TableCell[] lowMoveCells = new TableCell[Max_Steps];
        TableCell[] highMoveCells = new TableCell[Max_Steps];
        BaseTableCell tairpointCell = null;

        Single[] intpoints = new Single[Max_Steps];
        Single[] extpoints = new Single[Max_Steps];
        Single[] lowpoints = new Single[Max_Steps];
        Single[] highpoints = new Single[Max_Steps];

        DateTimeEx dateTime = DateTimeEx.Now;
        /// <summary>
        /// Display and entry unit for all conversions; it is C here and is not reassigned in this
        /// class.
        /// </summary>
        TemperatureUnit sysUnit = TemperatureUnit.C;
        Single tairPoint = Single.NaN;
        /// <summary>
        /// Substituted into the 60mm column header and dialog title.
        /// </summary>
        Single heightAt60mm = 60f;
        /// <summary>
        /// Cleared by the constructors that take existing values; it decides whether cells are
        /// pre-filled and whether Delete is shown.
        /// </summary>
        Boolean isNew = true;
        Boolean isDeleted = false;

        private System.ComponentModel.IContainer components = null;

        #endregion

        /// <summary>
        /// Creates a new, empty calibration of the given type. Its value arrays are fresh Single
        /// arrays, which hold 0 rather than NaN. CheckInputValues therefore depends on the empty
        /// cell text to catch points that were never entered.
        /// </summary>
        public TemperatureCalDataInputDataForm(Single[] setpoint, TempCalType calType)
        {
            InitializeComponent();

            _calType = calType;

            this.calpointsCount = setpoint.Length;
            this.setpoints = new Single[setpoint.Length];
            Array.Copy(setpoint, setpoints, this.setpoints.Length);

            // DialogResult None stops the toolbar buttons from closing the dialog themselves, so
            // the OK and Cancel handlers decide when it closes.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += OnOk_Click;
            toolBar.TopButton.DialogResult = DialogResult.None;
            toolBar.TopButton.Tapped += OnCancel_Click;

            // Every cell and value array is sized to the setpoint count; for example, 3 setpoints
            // give 3 rows in whichever mode the table is built.
            setpointCells = new TableCell[calpointsCount];
            intpointCells = new TableCell[calpointsCount];
            extpointCells = new TableCell[calpointsCount];
            lowMoveCells = new TableCell[calpointsCount];
            highMoveCells = new TableCell[calpointsCount];

            tairPoint = Single.NaN;
            extpoints = new Single[calpointsCount];
            intpoints = new Single[calpointsCount];

            lowpoints = new Single[calpointsCount];
            highpoints = new Single[calpointsCount];

        }

        /// <summary>
        /// TemperatureCalDataInputDataForm
        /// </summary>
        /// <param name="setpoint">设定点值数组</param>
        /// <param name="intvalues">内部显示值数组</param>
        /// <param name="extvalues">外部参考值数组</param>
        public TemperatureCalDataInputDataForm(Single[] setpoint, Single[] intvalues, Single[] extvalues)
        {
            InitializeComponent();

            isNew = false;
            _calType = TempCalType.tempcal;

            calpointsCount = setpoint.Length;

            this.setpoints = new Single[setpoint.Length];
            Array.Copy(setpoint, setpoints, setpoints.Length);

            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += OnOk_Click;
            toolBar.TopButton.DialogResult = DialogResult.None;
            toolBar.TopButton.Tapped += OnCancel_Click;

            // If intvalues or extvalues is shorter than setpoint, the pre-fill loop in
            // InitializeTable throws partway through. The empty catch then ends the loop, leaving
            // the remaining cells blank, so OK is refused until they are entered.
            intpoints = new Single[intvalues.Length];
            Array.Copy(intvalues, intpoints, intpoints.Length);
            extpoints = new Single[extvalues.Length];
            Array.Copy(extvalues, extpoints, extpoints.Length);

            setpointCells = new TableCell[calpointsCount];
            intpointCells = new TableCell[calpointsCount];
            extpointCells = new TableCell[calpointsCount];

        }

        /// <summary>
        /// Opens an existing axial calibration with its 0mm (low) and 60mm (high) readings and the
        /// air temperature, as the mode's headers label them. The inner/external arrays keep their
        /// defaults.
        /// </summary>
        public TemperatureCalDataInputDataForm(Single[] setpoint, Single[] lowValues, Single[] highValues, Single tairValue)
        {
            InitializeComponent();

            isNew = false;
            _calType = TempCalType.axialCal;

            calpointsCount = setpoint.Length;

            this.setpoints = new Single[setpoint.Length];
            Array.Copy(setpoint, setpoints, setpoints.Length);

            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += OnOk_Click;
            toolBar.TopButton.DialogResult = DialogResult.None;
            toolBar.TopButton.Tapped += OnCancel_Click;

            lowpoints = new Single[lowValues.Length];
            Array.Copy(lowValues, lowpoints, lowpoints.Length);
            highpoints = new Single[highValues.Length];
            Array.Copy(highValues, highpoints, highpoints.Length);
            tairPoint = tairValue;

            setpointCells = new TableCell[calpointsCount];
            lowMoveCells = new TableCell[calpointsCount];
            highMoveCells = new TableCell[calpointsCount];
        }

        /// <summary>
        /// Keeps the dialog open with an error sound and message while any required value is
        /// missing.
        /// </summary>
        void OnOk_Click(Object sender, EventArgs e)
        {
            if (CheckInputValues())
                this.DialogResult = DialogResult.OK;
            else
            {
                Sound.Error();
                IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_TempField_MsgMissingData"), this.Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Cancels only after the user confirms abandoning the entries.
        /// </summary>
        void OnCancel_Click(Object sender, EventArgs e)
        {
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_AskAbort"), this.Title, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Builds the table at Load rather than in a constructor, after the table is parented to
        /// the panel. The date label is positioned from the table's final bounds. Suspend and
        /// resume layout batch the many control changes into one layout pass.
        /// </summary>
        void TemperatureCalDataInputDataForm_Load(object sender, EventArgs e)
        {
            base.SuspendLayout();

            table.Location = new System.Drawing.Point(5, 5);
            table.Visible = true;
            table.Parent = this.panel;
            table.ColumnHeadHeight = 0;
            table.ColumnHeadAlwaysVisible = false;
            table.Font = valueFont;

            this.InitializeTable();

            // Delete is offered only for existing data, since a new calibration has nothing to
            // remove.
            if (this.isNew)
                btnDelete.Visible = false;
            else
            {
                btnDelete.Visible = true;
                btnDelete.Image = ImagesManager.File_Delete;
                btnDelete.Tapped += btnDelete_Tapped;
            }

            base.ResumeLayout(false);
        }

        void InitializeTable()
        {
            // Despite the name, this value is the table height. For example, 5 setpoints give
            // 5*51+70 = 325; the axial branch later raises it to 5*51+120 = 375 to make room for
            // the spacer and air rows.
            int width = this.calpointsCount * 51 + 70;
            table.Size = new System.Drawing.Size(530, width);
            table.Clear();

            this.lblDate = new ucLabel();
            this.lblDate.Visible = true;
            this.lblDate.Parent = this.panel;
            this.lblDate.Font = valueFont;
            this.lblDate.Alignment = DRADETO.Windows.Forms.Alignment.Right;

            this.lblDate.Tapped += new System.EventHandler(this.lblDate_Tapped);
            // Places the date label right-aligned under the table. With the table at x=5 and 530
            // wide, Right is 535, so the 400-wide label starts at x=135.
            this.lblDate.Top = table.Bottom + 1;
            this.lblDate.Left = table.Right - 400;
            this.lblDate.Size = new System.Drawing.Size(400, 50);

            this.lblDate.Text = this.dateTime.ToDateString();


            // Axial layout: a header row, one row per setpoint with low and high cells, a 2-pixel
            // spacer, and a final air-temperature row.
            if (_calType == TempCalType.axialCal)
            {
                this.table.Height = this.calpointsCount * 51 + 120;
                this.lblDate.Top = table.Bottom + 1;


                int setpintwidth = 150;
                table.AddColumn("setpoints", setpintwidth);
                table.AddColumn("0mm", setpintwidth);
                table.AddColumn("60mm", setpintwidth);

                String tempunit = sysUnit.Name;

                // The number 17.5 and heightAt60mm are inserted into the column titles through
                // each resource string's own placeholder. Index {1} of the middle title takes the
                // unit name.
                table.AddRow(50, String.Format("{0}\r\n{1}", StringsManager.GetString("DRADETO_SetPoint"), tempunit), String.Format(StringsManager.GetString("DRADETO_Calibration_TempField_MoveLowTemp") + "\r\n{1}", 17.5f, tempunit), String.Format(StringsManager.GetString("DRADETO_Calibration_TempField_MoveTemp") + "\r\n" + tempunit, heightAt60mm));
                for (int i = 0; i < this.calpointsCount; i++)
                {
                    table.AddRow(50);
                    // Row 0 is the header, so setpoint i sits in table row i+1.
                    setpointCells[i] = table[i + 1][0];

                    lowMoveCells[i] = table[i + 1][1];
                    highMoveCells[i] = table[i + 1][2];

                    lowMoveCells[i].OnTableCellClick += OnLowMoveCell_Click;
                    highMoveCells[i].OnTableCellClick += OnHighMoveCell_Click;

                }
                table.AddRow(2, string.Empty);
                table.AddRow(50, string.Format("{0}({1})", StringsManager.GetString("DRADETO_Calibration_TempField_AirTemp"), tempunit));
                int lastrow = table.Rows.Count - 1;
                // Merges the first two columns of the last row so the air-temperature label spans
                // them, leaving column 2 as the tappable value cell.
                table.MergeCells(lastrow, 0, lastrow, 1);
                this.tairpointCell = table[lastrow][2];
                if (tairpointCell != null)
                {
                    // Removing the handler before adding it keeps it attached only once to this
                    // cell.
                    this.tairpointCell.OnTableCellClick -= lblTairTemp_Click;
                    this.tairpointCell.OnTableCellClick += lblTairTemp_Click;
                    // NaN in tairPoint is passed through the conversion and formatter, giving the
                    // initial air-temperature text of a new calibration.
                    this.tairpointCell.Text = TextConverter.Format(sysUnit.ConvertFromCelsius(tairPoint), 2);
                }

                // Existing data is shown with 4 decimals, the same precision the entry dialogs
                // use.
                if (!this.isNew)
                {
                    try
                    {
                        for (int i = 0; i < this.calpointsCount; i++)
                        {
                            lowMoveCells[i].Text = TextConverter.Format(lowpoints[i], 4);
                            highMoveCells[i].Text = TextConverter.Format(highpoints[i], 4);

                        }
                    }
                    catch { }
                }
            }
            else
            {
                int setpintwidth = 150;
                table.AddColumn("setpoints", setpintwidth);
                table.AddColumn("inner", setpintwidth);
                table.AddColumn("ext", setpintwidth);

                String tempunit = sysUnit.Name;
                table.AddRow(50, String.Format("{0}\r\n{1}", StringsManager.GetString("DRADETO_SetPoint"), tempunit), String.Format("{0}\r\n{1}", StringsManager.GetString("DRADETO_Calibration_TempField_InnerTemp"), tempunit), String.Format("{0}\r\n{1}", StringsManager.GetString("DRADETO_Calibration_TempField_ExtRef"), tempunit));
                for (int i = 0; i < this.calpointsCount; i++)
                {
                    table.AddRow(50);
                    setpointCells[i] = table[i + 1][0];

                    intpointCells[i] = table[i + 1][1];
                    extpointCells[i] = table[i + 1][2];

                    intpointCells[i].OnTableCellClick += OnIntCell_Click;
                    extpointCells[i].OnTableCellClick += OnExtCell_Click;
                }
                if (!this.isNew)
                {
                    try
                    {
                        for (int i = 0; i < this.calpointsCount; i++)
                        {
                            intpointCells[i].Text = TextConverter.Format(intpoints[i], 4);
                            extpointCells[i].Text = TextConverter.Format(extpoints[i], 4);
                        }
                    }
                    catch { }
                }
            }

            // Setpoints are treated as Celsius and shown in sysUnit with 3 decimals; they are
            // read-only labels without tap handlers.
            for (int i = 0; i < this.calpointsCount; i++)
            {
                setpointCells[i].Text = TextConverter.Format(sysUnit.ConvertFromCelsius(this.setpoints[i]), 3);
            }
        }

        /// <summary>
        /// Edits the 60mm value of the tapped row; the row is found by the cell's position in
        /// highMoveCells.
        /// </summary>
        void OnHighMoveCell_Click(object sender, EventArgs e)
        {
            TableCell tc = sender as TableCell;

            int index = highMoveCells.ToList().IndexOf(tc);

            using (NumericBox form = new NumericBox())
            {
                // A NaN stored value opens the entry box with no value, while a stored number is
                // shown in the display unit.
                if (highpoints != null && !Single.IsNaN(highpoints[index]))
                    form.Value = sysUnit.ConvertFromCelsius(highpoints[index]);
                else
                    form.Value = Double.NaN;

                form.Decimals = 4;
                form.Title = String.Format(StringsManager.GetString("DRADETO_Calibration_TempField_MoveTemp"), heightAt60mm);

                // Allowed deviation is 10% of the controller's range. For example, with LRV 0 and
                // URV 200 in Celsius, temprange is 20, so setpoint 100 allows 80 to 120. Setpoint
                // 10 allows max(-10, -5) = -5 up to 30, because the limits never go more than 5
                // degrees past the range ends.
                Single temprange = (Single)Math.Abs(sysUnit.ConvertToCelsius(Controller.Entity.URV) - sysUnit.ConvertToCelsius(Controller.Entity.LRV)) * 0.1f;

                form.LowLimit = sysUnit.ConvertFromCelsius(Math.Max(setpoints[index] - temprange, sysUnit.ConvertToCelsius(Controller.Entity.LRV) - 5));
                form.HighLimit = sysUnit.ConvertFromCelsius(Math.Min(setpoints[index] + temprange, sysUnit.ConvertToCelsius(Controller.Entity.URV) + 5));

                form.Message = String.Format("({0}~{1}){2}", TextConverter.Format(form.LowLimit, 3, false), TextConverter.Format(form.HighLimit, 3, false), sysUnit.Name);

                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The entry is stored through ConvertToCelsius, and the cell shows the text as
                    // typed.
                    highpoints[index] = sysUnit.ConvertToCelsius(form.ValueF);
                    table.SetCellText(tc, form.ValueText, defautForeColor);
                }
            }
        }

        /// <summary>
        /// Same flow as the high-move handler, but for the 0mm column and lowpoints.
        /// </summary>
        void OnLowMoveCell_Click(object sender, EventArgs e)
        {
            TableCell tc = sender as TableCell;

            int index = lowMoveCells.ToList().IndexOf(tc);

            using (NumericBox form = new NumericBox())
            {
                if (lowpoints != null && !Single.IsNaN(lowpoints[index]))
                    form.Value = sysUnit.ConvertFromCelsius(lowpoints[index]);
                else
                    form.Value = Double.NaN;

                form.Decimals = 4;
                form.Title = String.Format(StringsManager.GetString("DRADETO_Calibration_TempField_MoveLowTemp"), 17.5f);
                Single temprange = (Single)Math.Abs(sysUnit.ConvertToCelsius(Controller.Entity.URV) - sysUnit.ConvertToCelsius(Controller.Entity.LRV)) * 0.1f;

                form.LowLimit = sysUnit.ConvertFromCelsius(Math.Max(setpoints[index] - temprange, sysUnit.ConvertToCelsius(Controller.Entity.LRV) - 5));
                form.HighLimit = sysUnit.ConvertFromCelsius(Math.Min(setpoints[index] + temprange, sysUnit.ConvertToCelsius(Controller.Entity.URV) + 5));

                form.Message = String.Format("({0}~{1}){2}", TextConverter.Format(form.LowLimit, 3, false), TextConverter.Format(form.HighLimit, 3, false), sysUnit.Name);

                if (form.ShowDialog() == DialogResult.OK)
                {
                    lowpoints[index] = sysUnit.ConvertToCelsius(form.ValueF);
                    table.SetCellText(tc, form.ValueText, defautForeColor);
                }
            }
        }

        /// <summary>
        /// Edits the air temperature without range limits, in contrast to the per-setpoint cells.
        /// </summary>
        void lblTairTemp_Click(object sender, EventArgs e)
        {
            using (NumericBox form = new NumericBox())
            {
                form.Title = StringsManager.GetString("DRADETO_Calibration_TempField_AirTemp");
                form.Value = sysUnit.ConvertFromCelsius(tairPoint);
                form.Decimals = 3;
                form.IsScientificNum = false;
                form.TextSelected = true;

                if (form.ShowDialog() == DialogResult.OK)
                {
                    tairPoint = sysUnit.ConvertToCelsius(form.ValueF);
                    // Shown with 2 decimals although entry allows 3. The cell text is set
                    // directly, so the last row is invalidated to redraw it.
                    this.tairpointCell.Text = TextConverter.Format(sysUnit.ConvertFromCelsius(tairPoint), 2);
                    table.InvalidateRow(table[table.Rows.Count - 1]);
                }
            }
        }



        /// <summary>
        /// Edits the inner reading of the tapped row with the same ±10% limits as the axial cells.
        /// A sender not found in intpointCells gives index -1 and is ignored.
        /// </summary>
        void OnIntCell_Click(object sender, EventArgs e)
        {
            TableCell tc = sender as TableCell;

            int index = intpointCells.ToList().IndexOf(tc);
            if (index >= 0)
            {
                using (NumericBox form = new NumericBox())
                {
                    if (intpoints != null && !Single.IsNaN(intpoints[index]))
                        form.Value = sysUnit.ConvertFromCelsius(intpoints[index]);
                    else
                        form.Value = Double.NaN;

                    form.Decimals = 4;
                    form.Title = String.Format("{0}({1})", StringsManager.GetString("DRADETO_Calibration_TempField_InnerTemp"), sysUnit.Name);

                    Single temprange = (Single)Math.Abs(sysUnit.ConvertToCelsius(Controller.Entity.URV) - sysUnit.ConvertToCelsius(Controller.Entity.LRV)) * 0.1f;

                    form.LowLimit = sysUnit.ConvertFromCelsius(Math.Max(setpoints[index] - temprange, sysUnit.ConvertToCelsius(Controller.Entity.LRV) - 5));
                    form.HighLimit = sysUnit.ConvertFromCelsius(Math.Min(setpoints[index] + temprange, sysUnit.ConvertToCelsius(Controller.Entity.URV) + 5));

                    form.Message = String.Format("({0}~{1}){2}", TextConverter.Format(form.LowLimit, 3, false), TextConverter.Format(form.HighLimit, 3, false), sysUnit.Name);

                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        intpoints[index] = sysUnit.ConvertToCelsius(form.ValueF);
                        table.SetCellText(tc, form.ValueText, defautForeColor);
                    }
                }
            }
        }

        /// <summary>
        /// Same as the inner-reading handler, but for the external reference column and extpoints.
        /// </summary>
        void OnExtCell_Click(object sender, EventArgs e)
        {
            TableCell tc = sender as TableCell;

            int index = extpointCells.ToList().IndexOf(tc);

            if (index >= 0)
            {
                using (NumericBox form = new NumericBox())
                {
                    if (extpoints != null && !Single.IsNaN(extpoints[index]))
                        form.Value = sysUnit.ConvertFromCelsius(extpoints[index]);
                    else
                        form.Value = Double.NaN;

                    form.Decimals = 4;
                    form.Title = String.Format("{0}({1})", StringsManager.GetString("DRADETO_Calibration_TempField_ExTemp"), sysUnit.Name);

                    Single temprange = (Single)Math.Abs(sysUnit.ConvertToCelsius(Controller.Entity.URV) - sysUnit.ConvertToCelsius(Controller.Entity.LRV)) * 0.1f;

                    form.LowLimit = sysUnit.ConvertFromCelsius(Math.Max(setpoints[index] - temprange, sysUnit.ConvertToCelsius(Controller.Entity.LRV) - 5));
                    form.HighLimit = sysUnit.ConvertFromCelsius(Math.Min(setpoints[index] + temprange, sysUnit.ConvertToCelsius(Controller.Entity.URV) + 5));

                    form.Message = String.Format("({0}~{1}){2}", TextConverter.Format(form.LowLimit, 3, false), TextConverter.Format(form.HighLimit, 3, false), sysUnit.Name);

                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        extpoints[index] = sysUnit.ConvertToCelsius(form.ValueF);
                        table.SetCellText(tc, form.ValueText, defautForeColor);
                    }
                }
            }
        }

        /// <summary>
        /// Opens a date editor seeded with the current calibration date and updates the label only
        /// on OK.
        /// </summary>
        void lblDate_Tapped(object sender, EventArgs e)
        {
            using (DateEditForm form = new DateEditForm(false, this.dateTime))
            {
                form.Title = StringsManager.GetString("DRADETO_Setup_DateTime_Date");
                if (form.ShowDialog() == DialogResult.OK)
                {
                    this.dateTime = form.CurrentDateEx;
                    this.lblDate.Text = this.dateTime.ToDateString();
                }
            }
        }

        /// <summary>
        /// Closes with OK after confirmation, and IsDeleted marks the result as a deletion.
        /// </summary>
        void btnDelete_Tapped(object sender, EventArgs e)
        {
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_CalibrationMsgAskToDelete"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                this.IsDeleted = true;
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Returns false at the first point whose cell is empty or whose value is NaN. The text
        /// check matters for new forms, whose arrays start at 0 rather than NaN. Axial mode
        /// additionally requires a finite air temperature, and an infinite value is rejected too.
        /// </summary>
        private Boolean CheckInputValues()
        {
            Boolean bChecked = true;
            if (this._calType == TempCalType.axialCal)
            {
                for (int i = 0; i < this.calpointsCount; i++)
                {
                    if (String.IsNullOrEmpty(lowMoveCells[i].Text) || Single.IsNaN(lowpoints[i]))
                    {
                        bChecked = false;
                        break;
                    }
                    if (String.IsNullOrEmpty(highMoveCells[i].Text) || Single.IsNaN(highpoints[i]))
                    {
                        bChecked = false;
                        break;
                    }

                }

                if (Single.IsNaN(this.tairPoint) || Single.IsInfinity(tairPoint))
                {
                    bChecked = false;
                }
            }
            else
            {
                for (int i = 0; i < this.calpointsCount; i++)
                {
                    if (String.IsNullOrEmpty(intpointCells[i].Text) || Single.IsNaN(intpoints[i]))
                    {
                        bChecked = false;
                        break;
                    }
                    if (String.IsNullOrEmpty(extpointCells[i].Text) || Single.IsNaN(extpoints[i]))
                    {
                        bChecked = false;
                        break;
                    }
                }
            }
            return bChecked;
        }

        /// <summary>
        /// Standard disposal of designer components, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 640x480 borderless window. The title bar sits at the top, the toolbar holding
        /// Delete starts at x=540, and a scrolling 540x425 panel below y=55 receives the table at
        /// Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.panel = new DRADETO.Windows.Forms.ucPanel();
            this.btnDelete = new DRADETO.Windows.Forms.ucToolButton();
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
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // panel
            // 
            this.panel.AutoScroll = true;
            this.panel.Location = new System.Drawing.Point(0, 55);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(540, 425);
            // 
            // btnDelete
            // 
            this.btnDelete.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnDelete.IsDownBorder = true;
            this.btnDelete.Location = new System.Drawing.Point(8, 80);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(80, 80);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.TransParent = false;
            // 
            // TemperatureCalDataInputDataForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TemperatureCalDataInputDataForm";
            this.Text = "TemperatureCalDataInputDataForm";
            this.Load += new System.EventHandler(this.TemperatureCalDataInputDataForm_Load);
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
