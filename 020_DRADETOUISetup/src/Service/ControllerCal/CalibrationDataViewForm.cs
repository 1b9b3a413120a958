/*
 * Shows a stored controller calibration in tabbed tables and lets the user write it back to the
 * controller. Each of the three constructors gets its data in its own way, either by looking up a
 * stored header, taking data objects directly, or parsing a CalibrationDataInfo record. Each one
 * keeps the data to be sent in currentSelfCalData and currentTempFieldCalData, builds the tables
 * through InitializeCalTable, and hooks the bottom toolbar button to one of three restore
 * handlers. Every restore handler passes its bookkeeping step to RestoreMessage, which asks for
 * confirmation, writes both data sets and runs that step only after both writes succeed.
 * btnFacClear_Tapped instead writes a correction-free self-calibration and stores it as the
 * factory record.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Module.Controller;
using SelreFen.Conversion;
using TemperatureUnit = SelreFen.Application.Core.TemperatureUnit;
using UCode = DRADETO.Resources.StringsManager;

namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public class CalibrationDataViewForm : ucForm
    {
        /// <summary>
        /// Parameterless callback that RestoreMessage invokes only after both controller writes
        /// have succeeded.
        /// </summary>
        private delegate void RestoreMessageEventHandler();
        #region base
        private ucToolBar toolBar;
        private ucTabControl tpBase;
        private ucTabPage tpSelfCal;
        private ucTabPage tpTempField;
        #region self calibration
        /// <summary>
        /// Both tables are created here but get their columns, rows and placement only in
        /// InitializeCalTable, so each form instance fills them once.
        /// </summary>
        private ucTable selfTable = new ucTable();
        private ucTable tempfieldTable = new ucTable();
        #endregion
        #endregion
        /// <summary>
        /// Shared by every data table and the air-temperature label so all values render at the
        /// same size.
        /// </summary>
        private Font valueFont = new Font("Lucida Sans Unicode", 14, FontStyle.Regular);

        /// <summary>
        /// Loads the stored record by header.Id and parses its three datagrams. The header is kept
        /// in userHeader because btnRestore_Click needs its Id later.
        /// </summary>
        public CalibrationDataViewForm( SelreFen.Application.Core.CalibrationRole role,DRADETO.Core.ControllerCalibration.CalibrationHeader header)
        {
            InitializeComponent();

            // _role must be set before InitializeCalTable runs, because the temperature-field
            // layout and column widths depend on it.
            _role = role;
            this.SuspendLayout();
            userHeader = header;

            DRADETO.Core.ControllerCalibration.CalibrationDataInfo item = DRADETO.Core.ControllerCalibration.TempCalibrationDataMgr.GetCalDataInfo(header.Id);

            DRADETO.Module.Controller.TemperatureFieldCalibrationData fd = DRADETO.Module.Controller.TemperatureFieldCalibrationData.Parse(item.TempFieldData); ;
            DRADETO.Module.Controller.ControllerCalibrationData showData = DRADETO.Module.Controller.ControllerCalibrationData.Parse(item.IndicationShowData);
            // The table shows IndicationShowData, but the restore sends IndicationData, so what is
            // displayed and what is written can differ.
            currentSelfCalData = DRADETO.Module.Controller.ControllerCalibrationData.Parse(item.IndicationData);

            currentTempFieldCalData = fd;

            // self calibration data
            InitializeCalTable(showData,fd);

            // tool bar
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            // This constructor's button restores a stored user calibration through
            // btnRestore_Click.
            this.toolBar.BottomButton.Image = DRADETO.Resources.ImagesManager.Send;
            this.toolBar.BottomButton.Tapped += new System.EventHandler(btnRestore_Click);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Takes the data objects directly. Each null argument is replaced with an empty Celsius
        /// data set dated DateTime.MinValue, so the tables can still be built without per-argument
        /// checks.
        /// </summary>
        public CalibrationDataViewForm(SelreFen.Application.Core.CalibrationRole role,DRADETO.Module.Controller.ControllerCalibrationData pvCalData, DRADETO.Module.Controller.ControllerCalibrationData pvShowData,DRADETO.Module.Controller.ControllerCalibrationData pvDryData, DRADETO.Module.Controller.ControllerCalibrationData tempfieldCalData)
        {
            InitializeComponent();

            _role = role;

            this.SuspendLayout();

            if (pvCalData == null)
            {
                pvCalData = new DRADETO.Module.Controller.ControllerCalibrationData((ushort)SelreFen.Application.Core.TemperatureUnit.C.Id, new float[0], new float[0],DateTime.MinValue);
            }
            if (tempfieldCalData == null)
            {
                // The placeholder is a TemperatureFieldCalibrationData with NaN ambient
                // temperature, so InitializeCalTable takes its Kh/Kl branch and the label shows
                // that NaN.
                tempfieldCalData = new DRADETO.Module.Controller.TemperatureFieldCalibrationData((ushort)SelreFen.Application.Core.TemperatureUnit.C.Id, float.NaN, float.NaN, new float[0], new float[0], new float[0], new float[0],DateTime.MinValue);
            }
            if (pvShowData == null)
            {
                pvShowData = new DRADETO.Module.Controller.ControllerCalibrationData((ushort)SelreFen.Application.Core.TemperatureUnit.C.Id, new float[0], new float[0],DateTime.MinValue);
            }
            if (pvDryData == null)
            {
                pvDryData = new DRADETO.Module.Controller.ControllerCalibrationData((ushort)SelreFen.Application.Core.TemperatureUnit.C.Id, new float[0], new float[0], DateTime.MinValue);
            }

            currentSelfCalData = pvCalData;
            currentTempFieldCalData = tempfieldCalData;

            // self calibration data
            InitializeCalTable(pvShowData, tempfieldCalData);
            // add pv drywell caldata
            InitializeAddPvDrywellDataTable(pvDryData);

            // tool bar
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            // Here the button restores the factory calibration, and the factory-clear button,
            // hidden in InitializeComponent, is made visible.
            this.toolBar.BottomButton.Image = DRADETO.Resources.ImagesManager.Restore;
            this.toolBar.BottomButton.Tapped += new System.EventHandler(btnRestoreFactory_Click);
            btnFacClear.Visible = true;
            btnFacClear.Image = DRADETO.Resources.ImagesManager.File_Delete;

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Builds the view from an already loaded record. Its restore handler marks the calibration
        /// as user-calibrated instead of choosing a stored row.
        /// </summary>
        public CalibrationDataViewForm(SelreFen.Application.Core.CalibrationRole role,DRADETO.Core.ControllerCalibration.CalibrationDataInfo info)
        {
            InitializeComponent();

            _role = role;

            this.SuspendLayout();

            currentSelfCalData = DRADETO.Module.Controller.ControllerCalibrationData.Parse(info.IndicationData);
            currentTempFieldCalData = DRADETO.Module.Controller.TemperatureFieldCalibrationData.Parse(info.TempFieldData);

            DRADETO.Module.Controller.ControllerCalibrationData showData=DRADETO.Module.Controller.ControllerCalibrationData.Parse(info.IndicationShowData);

            // self calibration data
            InitializeCalTable(showData, currentTempFieldCalData);

            // tool bar
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Image = DRADETO.Resources.ImagesManager.Send;
            this.toolBar.BottomButton.Tapped += new System.EventHandler(btnUserRestore_Click);
            this.ResumeLayout(false);
        }


        /// <summary>
        /// Declared as the base type, but the temperature-field slot can hold a
        /// TemperatureFieldCalibrationData or a TemperatureField_UHCalibrationData;
        /// InitializeCalTable decides by runtime type.
        /// </summary>
        private ControllerCalibrationData currentSelfCalData = null;
        private ControllerCalibrationData currentTempFieldCalData = null;
        private ucLabel lblTairTemp = null;

        // calibration data
        private void InitializeCalTable(ControllerCalibrationData scData,ControllerCalibrationData tfData)
        {
            TemperatureUnit unit = DRADETO.Module.Controller.Controller.Entity.TemperatureUnit;
            string uName = unit.Name;
            // add self calibration data
            selfTable.Visible = true;
            selfTable.Parent = this.tpSelfCal;
            selfTable.Name = "Name";
            // The built-in column heads are hidden; the first added row serves as the header
            // instead.
            selfTable.ColumnHeadHeight = 0;
            selfTable.ColumnHeadAlwaysVisible = false;
            selfTable.Font = valueFont;
            selfTable.Location = new Point(70, 5);
            selfTable.Size = new Size(400, 400);
            // original column
            selfTable.AddColumn("ext", 200);
            selfTable.AddColumn("int", 200);

            // head string
            selfTable.AddRow(50, UCode.GetString("DRADETO_Calibration_Corrected") + "\r\n" + uName,
                UCode.GetString("DRADETO_Calibration_PreCorrection") + "\r\n" + uName);
            // data string
            int i;
            // CalPoints and Actuals are read at the same index, so both must hold at least
            // CalPointCount entries.
            for (i = 0; i < scData.CalPointCount; i++)
            {
                selfTable.AddRow(50, TextConverter.Format(unit.ConvertFromCelsius(scData.CalPoints[i]), 3),
                    TextConverter.Format(unit.ConvertFromCelsius(scData.Actuals[i]), 3));
            }


            // temp field data
            tempfieldTable.Visible = true;
            tempfieldTable.Parent = this.tpTempField;
            tempfieldTable.Name = "Name";
            tempfieldTable.ColumnHeadHeight = 0;
            tempfieldTable.ColumnHeadAlwaysVisible = false;
            tempfieldTable.Font = valueFont;
            // The Dry layout is narrower and centred because its extra columns are zero width.
            // Other roles show four 150-pixel columns, 600 in total.
            if (_role == SelreFen.Application.Core.CalibrationRole.Dry)
            {
                tempfieldTable.Location = new Point(70, 5);
                tempfieldTable.Size = new Size(400, 350);
            }
            else
            {
                tempfieldTable.Location = new Point(10, 5);
                tempfieldTable.Size = new Size(520, 350);
            }
            // environment temperature
            lblTairTemp = new ucLabel();
            lblTairTemp.Visible = true;
            lblTairTemp.Alignment = Windows.Forms.Alignment.Center;
            lblTairTemp.Parent = this.tpTempField;
            lblTairTemp.Size = new Size(400, 50);
            // The label sits one pixel below the table and is right-aligned with it. In the Dry
            // layout the right edge is 70+400=470, giving Left 70; otherwise it is 10+520=530,
            // giving Left 130.
            lblTairTemp.Top = tempfieldTable.Bottom + 1;
            lblTairTemp.Left = tempfieldTable.Right - 400;
            lblTairTemp.Font = valueFont;
            // temp field data
            if (tfData is DRADETO.Module.Controller.TemperatureFieldCalibrationData)
            {
                TemperatureFieldCalibrationData tfCalData = tfData as TemperatureFieldCalibrationData;
                // Ambient temperature is printed to two decimals with the Celsius name and is not
                // converted to the display unit.
                lblTairTemp.Text = UCode.GetString("DRADETO_Calibration_TempField_AirTemp") + ":" +
                    TextConverter.Format(tfCalData.EnvironmentTemperature, 2) + TemperatureUnit.C.Name;
                
                // For the Dry role the Kh and Kl columns are zero width, so their values are still
                // added but not visible.
                int colbigwidth = _role == SelreFen.Application.Core.CalibrationRole.Dry ? 200 : 150;
                int colsmalwidth = _role == SelreFen.Application.Core.CalibrationRole.Dry ? 0 : 150;
                tempfieldTable.AddColumn("ext", colbigwidth);
                tempfieldTable.AddColumn("dt", colbigwidth);
                tempfieldTable.AddColumn("kh", colsmalwidth);
                tempfieldTable.AddColumn("kl", colsmalwidth);

                tempfieldTable.AddRow(50, UCode.GetString("DRADETO_SetPoint") + "\r\n" + uName,
                    UCode.GetString("DRADETO_Calibration_TempField_ControlDt")+"\r\n"+uName, "Kh", "Kl");
                for (i = 0; i < tfData.CalPointCount; i++)
                {
                    // Set points go through the absolute conversion, while the control Dt is a
                    // difference and goes through ConvertDiffFromCelsius. Kh and Kl are printed
                    // unconverted to four decimals.
                    tempfieldTable.AddRow(50, TextConverter.Format(unit.ConvertFromCelsius(tfData.CalPoints[i]), 3),
                        TextConverter.Format(TemperatureUnit.ConvertDiffFromCelsius(tfData.Actuals[i], unit), 3),
                        TextConverter.Format(tfCalData.Khs[i], 4),
                        TextConverter.Format(tfCalData.Kls[i], 4));
                }
            }
            else if (tfData is DRADETO.Module.Controller.TemperatureField_UHCalibrationData)
            {
                TemperatureField_UHCalibrationData tfCalData = tfData as TemperatureField_UHCalibrationData;
                lblTairTemp.Text = UCode.GetString("DRADETO_Calibration_TempField_AirTemp") + ":" +
                    TextConverter.Format(tfCalData.EnvironmentTemperature, 2) + TemperatureUnit.C.Name;

                // Same width rule as above: the Dry role hides the OM and OH columns.
                int colbigwidth = _role==SelreFen.Application.Core.CalibrationRole.Dry? 200:150;
                int colsmalwidth = _role == SelreFen.Application.Core.CalibrationRole.Dry ? 0 : 150;

                tempfieldTable.AddColumn("ext", colbigwidth);
                tempfieldTable.AddColumn("OL", colbigwidth);
                tempfieldTable.AddColumn("OM", colsmalwidth);
                tempfieldTable.AddColumn("OH", colsmalwidth);

                tempfieldTable.AddRow(50, UCode.GetString("DRADETO_SetPoint") + "\r\n" + uName,
                    "OL", "OM", "OH");
                for (i = 0; i < tfData.CalPointCount; i++)
                {
                    // VOL, VOM and VOH are printed as raw four-decimal numbers with no unit
                    // conversion.
                    tempfieldTable.AddRow(50, TextConverter.Format(unit.ConvertFromCelsius(tfData.CalPoints[i]), 3),
                        TextConverter.Format(tfCalData.VOL[i], 4),
                        TextConverter.Format(tfCalData.VOM[i], 4),
                        TextConverter.Format(tfCalData.VOH[i], 4));
                }
            }
        }
        /// <summary>
        /// Adds a third tab after the two designer tabs, with the same two-column
        /// corrected/pre-correction layout as the self-calibration table.
        /// </summary>
        private void InitializeAddPvDrywellDataTable(ControllerCalibrationData pvDryData)
        {
            TemperatureUnit unit = DRADETO.Module.Controller.Controller.Entity.TemperatureUnit;
            string uName = unit.Name;
            ucTabPage tpPvDryCal = new ucTabPage();
            tpPvDryCal.AutoScroll = true;
            tpPvDryCal.LocalizableTitleKeyword = "DRADETO_Calibration_ManufactorCalData";
            tpPvDryCal.Location = new System.Drawing.Point(0, 55);
            tpPvDryCal.Name = "tpDryPvCal";
            tpPvDryCal.Size = new System.Drawing.Size(540, 425);
            tpBase.Controls.Add(tpPvDryCal);
            ucTable pvDryCalTable = new ucTable();
            pvDryCalTable.Parent = tpPvDryCal;
            pvDryCalTable.Visible = true;
            pvDryCalTable.ColumnHeadHeight = 0;
            pvDryCalTable.ColumnHeadAlwaysVisible = false;
            pvDryCalTable.Font = valueFont;
            pvDryCalTable.Location = new Point(70, 5);
            pvDryCalTable.Size = new Size(400, 400);
            pvDryCalTable.AddColumn("ext", 200);
            pvDryCalTable.AddColumn("int", 200);
            pvDryCalTable.AddRow(50, UCode.GetString("DRADETO_Calibration_Corrected") + "\r\n" + uName,
                UCode.GetString("DRADETO_Calibration_PreCorrection") + "\r\n" + uName);
            int i;
            for (i = 0; i < pvDryData.CalPointCount; i++)
            {
                pvDryCalTable.AddRow(50, TextConverter.Format(unit.ConvertFromCelsius(pvDryData.CalPoints[i]), 3),
                    TextConverter.Format(unit.ConvertFromCelsius(pvDryData.Actuals[i]), 3));
            }
        }



        /// <summary>
        /// Set only by the header constructor; btnRestore_Click reads its Id, so that handler is
        /// wired only in that constructor.
        /// </summary>
        private DRADETO.Core.ControllerCalibration.CalibrationHeader userHeader = null;
        /// <summary>
        /// After a successful write, the header is looked up again by Id and the first match's
        /// Rowid is recorded as the calibration in use.
        /// </summary>
        private void btnRestore_Click(object sender, EventArgs e)
        {
            RestoreMessage(() =>
            {
                // restore the user backupcalibration
                var currentHeader = DRADETO.Core.ControllerCalibration.TempCalibrationDataMgr.GetCalibrationDataHeader(userHeader.Id)[0];
                DRADETO.Core.ControllerCalibration.ControllerCalibrationSetting.UsedCalibrationRowid = currentHeader.Rowid;
                DRADETO.Core.ControllerCalibration.ControllerCalibrationSetting.UserCalibrated = false;
            });

        }
        /// <summary>
        /// A used-calibration row id of 0 marks the factory calibration as the active one.
        /// </summary>
        private void btnRestoreFactory_Click(object sender, EventArgs e)
        {
            RestoreMessage(() =>
            {
                // restore the factory calibration
                DRADETO.Core.ControllerCalibration.ControllerCalibrationSetting.UsedCalibrationRowid = 0;
                DRADETO.Core.ControllerCalibration.ControllerCalibrationSetting.UserCalibrated = false;
            });

        }
        /// <summary>
        /// Only sets the user-calibrated flag and leaves the used row id as it was.
        /// </summary>
        private void btnUserRestore_Click(object sender, EventArgs e)
        {
            RestoreMessage(() =>
            {
                // restore the user backupcalibration
                DRADETO.Core.ControllerCalibration.ControllerCalibrationSetting.UserCalibrated = true;

            });
        }
        /// <summary>
        /// On Cancel nothing is written. On OK the temperature field is written first and the
        /// self-calibration second, both with the Dry role regardless of _role.
        /// </summary>
        private void RestoreMessage(RestoreMessageEventHandler restoredCode)
        {
            DialogResult result = IMessageBox.Show(UCode.GetString("DRADETO_Calibration_Msg_AskResotreCalibration"),
                    UCode.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

            if (result == DialogResult.OK)// Restore 
            {
                // Because of the short-circuit &&, the self-calibration is not sent if the field
                // write fails. If the field write succeeds and the second one fails, the callback
                // does not run.
                if (DRADETO.Module.Controller.Controller.Entity.SetAxialTempCorrectionAbsolute(currentTempFieldCalData,SelreFen.Application.Core.CalibrationRole.Dry) &&
                    DRADETO.Module.Controller.Controller.Commands.SetSelfCalibrationAbsolute(currentSelfCalData, SelreFen.Application.Core.CalibrationRole.Dry))
                {
                    IMessageBox.Show(UCode.GetString("DRADETO_Calibration_Msg_ResotreCalibrationSuccess"),
                            UCode.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // The callback runs only after the success message; setting DialogResult then
                    // ends the modal form with OK.
                    restoredCode.Invoke();
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    // On failure the form stays open and no calibration setting is changed.
                    IMessageBox.Show(UCode.GetString("DRADETO_Calibration_Msg_RestoreCalibrationFailed"),
                              UCode.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        /// <summary>
        ///  factory clear
        /// </summary>
        private void btnFacClear_Tapped(object sender, EventArgs e)
        {
            // Asks for confirmation before replacing the self-calibration with a correction-free
            // one.
            DialogResult result = IMessageBox.Show(UCode.GetString("DRADETO_Calibration_TempField_MsgAskFacClear"),
                    UCode.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            if (result == DialogResult.OK)// Restore 
            {
                // set self calibration data to the sensor range
                float[] vals = new float[] { DRADETO.Module.Controller.Controller.Entity.InnerLRV, DRADETO.Module.Controller.Controller.Entity.InnerURV };
                ControllerCalibrationData cacheStCalData = new DRADETO.Module.Controller.ControllerCalibrationData((ushort)SelreFen.Application.Core.TemperatureUnit.C.Id,
                    vals,vals,SelreFen.Application.Core.DateTimeEx.Now.Date);
                // Only the self-calibration is written here; the temperature-field correction on
                // the controller is left unchanged.
                if (DRADETO.Module.Controller.Controller.Commands.SetSelfCalibrationAbsolute(cacheStCalData, SelreFen.Application.Core.CalibrationRole.Dry))
                {
                    IMessageBox.Show(UCode.GetString("DRADETO_Calibration_Msg_ResotreCalibrationSuccess"),
                            UCode.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // clear factory id
                    DRADETO.Core.ControllerCalibration.ControllerCalibrationSetting.UsedCalibrationRowid = 0;
                    DRADETO.Core.ControllerCalibration.ControllerCalibrationSetting.UserCalibrated = false;
                    // update the current data
                    currentSelfCalData = cacheStCalData;
                    // update the factory cal data in the data base
                    DRADETO.Core.ControllerCalibration.TempCalibrationDataMgr.UpdateOtherCalDataInfo(
                        new DRADETO.Core.ControllerCalibration.CalibrationDataInfo(DRADETO.Core.ControllerCalibration.CalibrationDataInfo.FactoryGuid,
                        DRADETO.Core.ControllerCalibration.DataType.Calibration,string.Empty,string.Empty,string.Empty,new byte[0],new byte[0],new byte[0],SelreFen.Application.Core.DateTimeEx.Now.Date)
                        {
                            TempFieldData=currentTempFieldCalData.Datagram,
                            IndicationData=cacheStCalData.Datagram,
                            IndicationShowData=cacheStCalData.Datagram,
                    }, DRADETO.Core.ControllerCalibration.CalibrationDataInfo.FactoryGuid);

                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    IMessageBox.Show(UCode.GetString("DRADETO_Calibration_Msg_RestoreCalibrationFailed"),
                              UCode.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }


        /// <summary>
        /// Disposes the designer container, if any, before the base form cleanup.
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
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Defaults to Dry until a constructor assigns the real role.
        /// </summary>
        private SelreFen.Application.Core.CalibrationRole _role=SelreFen.Application.Core.CalibrationRole.Dry;
        private ucToolButton btnFacClear;
        /// <summary>
        /// Lays out a 540-pixel tab control with a toolbar to its right at x=540 inside a 640x480
        /// borderless form. The factory-clear button is created hidden, with its Tapped handler
        /// already attached.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.tpBase = new DRADETO.Windows.Forms.ucTabControl();
            this.tpSelfCal = new DRADETO.Windows.Forms.ucTabPage();
            this.tpTempField = new DRADETO.Windows.Forms.ucTabPage();
            this.btnFacClear = new DRADETO.Windows.Forms.ucToolButton();
            this.toolBar.SuspendLayout();
            this.tpBase.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnFacClear);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.Bottom;
            // 
            // tpBase
            // 
            this.tpBase.AutoScroll = true;
            this.tpBase.Controls.Add(this.tpSelfCal);
            this.tpBase.Controls.Add(this.tpTempField);
            this.tpBase.HeadAlignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.tpBase.Location = new System.Drawing.Point(0, 0);
            this.tpBase.Name = "tpBase";
            this.tpBase.SelectedIndex = 0;
            this.tpBase.Size = new System.Drawing.Size(540, 480);
            // 
            // tpSelfCal
            // 
            this.tpSelfCal.AutoScroll = true;
            this.tpSelfCal.LocalizableTitleKeyword = "DRADETO_Calibration_TemperatureCalibration";
            this.tpSelfCal.Location = new System.Drawing.Point(0, 55);
            this.tpSelfCal.Name = "tpSelfCal";
            this.tpSelfCal.Size = new System.Drawing.Size(540, 425);
            this.tpSelfCal.TitleText = "Temperature calibration";
            // 
            // tpTempField
            // 
            this.tpTempField.AutoScroll = true;
            this.tpTempField.LocalizableTitleKeyword = "DRADETO_Calibration_TempField";
            this.tpTempField.Location = new System.Drawing.Point(0, 55);
            this.tpTempField.Name = "tpTempField";
            this.tpTempField.Size = new System.Drawing.Size(540, 425);
            this.tpTempField.TitleText = "Axial homogeneity calibration";
            // 
            // btnFacClear
            // 
            this.btnFacClear.Font = new System.Drawing.Font("SimSun", 9F);
            this.btnFacClear.IsUpBorder = true;
            this.btnFacClear.Location = new System.Drawing.Point(8, 312);
            this.btnFacClear.Name = "btnFacClear";
            this.btnFacClear.Size = new System.Drawing.Size(80, 80);
            this.btnFacClear.TabIndex = 2;
            this.btnFacClear.TransParent = false;
            this.btnFacClear.Visible = false;
            this.btnFacClear.Tapped += new System.EventHandler(this.btnFacClear_Tapped);
            // 
            // CalibrationDataViewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.tpBase);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CalibrationDataViewForm";
            this.Text = "CalibrationDataViewForm";
            this.toolBar.ResumeLayout(false);
            this.tpBase.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
