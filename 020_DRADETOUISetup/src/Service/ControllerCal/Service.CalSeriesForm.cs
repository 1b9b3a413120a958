/*
 * Collects a temperature calibration and an axial uniformity calibration entered by hand, with a
 * name, operator and note, then writes them to the controller and to the calibration database.
 * Each list item opens a dialog: the text items use a keypad, and the two calibration items first
 * ask for setpoints and then for the measured values, whose arrays are kept in this form's fields.
 * The save button checks those fields, sends the axial increment and then the self-calibration
 * increment to the controller, reads back the resulting user-role data, stores a new record and
 * makes it the one in use. Cancel closes the form only after the user confirms.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.UI.Components;
using SelreFen.Application.Core;
using DRADETO.Core.ControllerCalibration;
using DRADETO.Module.Controller;
using DRADETO.Resources;

namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public partial class TemperatureCalDataImputForm : DRADETO.Windows.Forms.ucForm
    {
        /// <summary>
        /// Text entered through the keypad items. It stays empty until an item is confirmed, and it
        /// is copied onto the record at save.
        /// </summary>
        string calName = string.Empty;
        string calOperatore = string.Empty;
        string calNotes = string.Empty;

        /// <summary>
        /// Temperature calibration state. An empty setpointsTempCal means no setpoints have been
        /// chosen, so the next tap of the item starts at setpoint selection. intpoints and
        /// extpoints hold the values returned by the data form.
        /// </summary>
        float[] setpointsTempCal = new float[0];
        float[] intpoints = new float[0];
        float[] extpoints = new float[0];
        DateTimeEx dateTimeTempCal = DateTimeEx.Now;

        /// <summary>
        /// Axial calibration state, handled like the temperature fields. tairpoint starts as NaN,
        /// and CheckCalibrationData rejects a NaN tairpoint, so saving is refused until axial data
        /// has been entered.
        /// </summary>
        float[] setpointsAxialCal = new float[0];
        float[] lowpoints = new float[0];
        float[] highpoints = new float[0];
        float tairpoint = float.NaN;
        DateTimeEx dateTimeAxial = DateTimeEx.Now;


        /// <summary>
        /// Shown in the title bar and used as the caption of this form's message boxes.
        /// </summary>
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        public TemperatureCalDataImputForm()
        {
            InitializeComponent();

            // DialogResult None keeps a tap from closing the form by itself. The handlers set
            // base.DialogResult only after the user confirms.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += this.btnSaveDataClick;
            this.toolBar.BottomButton.Image = ImagesManager.File_Save;

            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += OnCancel_Click;
        }

        /// <summary>
        /// Choosing Cancel on the question keeps the form open with all entered data unchanged.
        /// </summary>
        private void OnCancel_Click(object sender, EventArgs e)
        {
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_AskAbort"), this.Title, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                base.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Order of work: validate, confirm, push both increments to the controller, read back,
        /// then persist. If the controller rejects either increment, the form stays open with its
        /// data so the user can retry.
        /// </summary>
        private void btnSaveDataClick(object sender, EventArgs e)
        {
            if (CheckCalibrationData())
            {
                if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_AskToSave"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    // The record starts with empty strings and empty byte arrays. Its datagram
                    // fields are filled only after the controller has accepted both increments.
                    CalibrationDataInfo cal = new CalibrationDataInfo(Guid.NewGuid(), DataType.TemperatureFieldIncrease, string.Empty, string.Empty, string.Empty, new byte[0], new byte[0], new byte[0], DateTimeEx.Now.Date);
                    cal.Name = calName;
                    cal.Operator = calOperatore;
                    cal.Note = calNotes;
                    // The axial increment carries tairpoint, the axial setpoints and, per
                    // setpoint, high minus low, tagged with the Celsius unit id and the axial
                    // entry date.
                    TemperatureFieldIncreaseCalData TempFieldCalData = new TemperatureFieldIncreaseCalData((ushort)TemperatureUnit.C.Id, tairpoint, setpointsAxialCal, GetDiffPoints(lowpoints, highpoints), (DateTime)dateTimeAxial);
                    // External points are passed before internal points.
                    ControllerCalibrationData ControllerCalData = new ControllerCalibrationData((ushort)TemperatureUnit.C.Id, extpoints, intpoints, (DateTime)dateTimeTempCal);

                    // Because of &&, the self-calibration increment is sent only after the axial
                    // correction was accepted. If the first call succeeds and the second fails,
                    // the failure branch runs after the axial increment has already gone to the
                    // controller.
                    if (Controller.Commands.SetAxialTempCorrectionIncrement(TempFieldCalData) && Controller.Commands.SetSelfCalibrationIncrement(ControllerCalData))
                    {
                        TemperatureFieldCalibrationData tfd1 = null;
                        // IndicationData and TempFieldData take the user-role data read back from
                        // the controller. IndicationShowData keeps the datagram of the increment
                        // that was sent.
                        Controller.Commands.GetAxialTempCorrection(out tfd1, CalibrationRole.User);
                        ControllerCalibrationData cbd1 = null;
                        Controller.Commands.GetSelfCalibrationFinally(out cbd1, CalibrationRole.User);

                        cal.IndicationData = cbd1.Datagram;
                        cal.IndicationShowData = ControllerCalData.Datagram;
                        cal.TempFieldData = tfd1.Datagram;

                        // The sensor name and serial number are recorded only when the external
                        // reference channel has temperature parameters with a sensor.
                        if (Module.Controller.ExternalReferenceChannel.Entity.TemperatureParams != null &&
                            Module.Controller.ExternalReferenceChannel.Entity.TemperatureParams.Sensor != null)
                        {
                            cal.IndicationExtSensorName = Module.Controller.ExternalReferenceChannel.Entity.TemperatureParams.SensorName;
                            cal.IndicationExtSensorSN = Module.Controller.ExternalReferenceChannel.Entity.TemperatureParams.Sensor.Sn;
                        }

                        // Called with the row id still in use before this save.
                        // UsedCalibrationRowid is replaced only after the new record has been
                        // added and its header read back by cal.Id.
                        TempCalibrationDataMgr.DeleteIneffectiveDataInfos(ControllerCalibrationSetting.UsedCalibrationRowid);
                        // Save the step cal data to the database
                        TempCalibrationDataMgr.AddCalDataInfo(cal);
                        // Refresh the data used.
                        CalibrationHeader ch = (CalibrationHeader)TempCalibrationDataMgr.GetCalibrationDataHeader(cal.Id)[0];
                        ControllerCalibrationSetting.UsedCalibrationRowid = ch.Rowid;
                        ControllerCalibrationSetting.UserCalibrated = false;
                    }
                    else
                    {
                        IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_SaveFailed"), StringsManager.GetString("DRADETO_Services_Calibration"),
                                         MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_SaveSuccess"), StringsManager.GetString("DRADETO_Services_Calibration"),
                                         MessageBoxButtons.OK, MessageBoxIcon.Hand);

                    // Setting DialogResult ends the dialog with OK.
                    base.DialogResult = DialogResult.OK;
                }
            }
            else
            {
                // Reached when any checked value is NaN or infinite, including a tairpoint that
                // was never entered.
                Sound.Error();
                IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_TempField_MsgMissingData"), Title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Builds p_2[i] - p[i] for each index of p. The length comes from p, so p_2 must be at
        /// least as long. For example, low {1.0, 2.5} and high {1.5, 2.0} give {0.5, -0.5}.
        /// </summary>
        static float[] GetDiffPoints(float[] p, float[] p_2)
        {
            float[] diffValues = new float[p.Length];
            for (int i = 0; i < p.Length; i++)
            {
                diffValues[i] = p_2[i] - p[i];
            }
            return diffValues;
        }

        /// <summary>
        /// 检查校准数据时首先检查数据是否为无穷大或NAN，貌似有的控制器返回为NAN
        /// </summary>
        bool CheckCalibrationData()
        {
            // The value arrays are indexed by the setpoint count. If one of them is shorter, the
            // out-of-range exception is caught below and the data counts as invalid, the same as a
            // NaN. An empty setpointsTempCal passes, so temperature data is optional, while the
            // tairpoint test makes axial data required.
            try
            {
                //temp cal
                for (int i = 0; i < setpointsTempCal.Length; i++)
                {
                    if ((float.IsInfinity(setpointsTempCal[i]) || float.IsNaN(setpointsTempCal[i])))
                    {
                        return false;
                    }
                    if ((float.IsInfinity(intpoints[i]) || float.IsNaN(intpoints[i])))
                    {
                        return false;
                    }
                    if ((float.IsInfinity(extpoints[i]) || float.IsNaN(extpoints[i])))
                    {
                        return false;
                    }

                }
                //axial cal
                for (int i = 0; i < setpointsAxialCal.Length; i++)
                {
                    if ((float.IsInfinity(setpointsAxialCal[i]) || float.IsNaN(setpointsAxialCal[i])))
                    {
                        return false;
                    }
                    if ((float.IsInfinity(lowpoints[i]) || float.IsNaN(lowpoints[i])))
                    {
                        return false;
                    }
                    if ((float.IsInfinity(highpoints[i]) || float.IsNaN(highpoints[i])))
                    {
                        return false;
                    }

                }
                if ((float.IsInfinity(tairpoint) || float.IsNaN(tairpoint)))
                {
                    return false;
                }

                return true;

            }
            catch
            {
                return false;
            }

        }

        #region


        /// <summary>
        /// The keypad opens prefilled with the current value and limited to 10 characters. Only OK
        /// updates both the field and the item's tail text; any other result leaves both unchanged.
        /// </summary>
        private void liName_Click(object sender, EventArgs e)
        {
            KeypadBox keypad = new KeypadBox();
            keypad.MaxLength = 10;
            keypad.Title = this.liName.HeadText;
            keypad.PadText = this.calName;
            if (keypad.ShowDialog() == DialogResult.OK)
            {
                this.calName = this.liName.TailText = keypad.PadText;
            }
            keypad.Dispose();
        }


        /// <summary>
        /// Same keypad pattern as the name item, for the operator.
        /// </summary>
        private void liOperator_Click(object sender, EventArgs e)
        {
            KeypadBox keypad = new KeypadBox();
            keypad.MaxLength = 10;
            keypad.Title = this.liOperator.HeadText;
            keypad.PadText = this.calOperatore;
            if (keypad.ShowDialog() == DialogResult.OK)
            {
                this.calOperatore = this.liOperator.TailText = keypad.PadText;
            }
            keypad.Dispose();
        }

        /// <summary>
        /// Same keypad pattern, so notes are also limited to 10 characters.
        /// </summary>
        private void liNote_Click(object sender, EventArgs e)
        {
            KeypadBox keypad = new KeypadBox();
            keypad.MaxLength = 10;

            keypad.Title = this.liNote.HeadText;
            keypad.PadText = this.calNotes;
            if (keypad.ShowDialog() == DialogResult.OK)
            {
                this.calNotes = this.liNote.TailText = keypad.PadText;
            }
            keypad.Dispose();
        }

        /// <summary>
        /// When setpoints already exist, the data form reopens on the stored values for editing or
        /// deleting. The setpoints themselves cannot change here, and cancelling changes nothing.
        /// </summary>
        private void liTemperatureCal_Tapped(object sender, EventArgs e)
        {
            if (setpointsTempCal.Length != 0)
            {
                using (TemperatureCalDataInputDataForm dataForm = new TemperatureCalDataInputDataForm(setpointsTempCal, intpoints, extpoints))
                {
                    dataForm.Title = this.liTemperatureCal.HeadText;
                    if (dataForm.ShowDialog() == DialogResult.OK)
                    {
                        if (dataForm.IsDeleted)
                        {
                            // Deleting clears all three arrays, resets the date to now and blanks
                            // the tail text, so the next tap starts again at setpoint selection.
                            setpointsTempCal = new float[0];
                            intpoints = new float[0];
                            extpoints = new float[0];
                            dateTimeTempCal = DateTimeEx.Now;
                            this.liTemperatureCal.TailText = string.Empty;
                        }
                        else
                        {
                            dateTimeTempCal = dataForm.CalDateTime;
                            intpoints = new float[dataForm.IntPoints.Length];
                            // Fresh arrays filled by Array.Copy, so these fields never share the
                            // dialog's arrays.
                            Array.Copy(dataForm.IntPoints, intpoints, intpoints.Length);
                            extpoints = new float[dataForm.ExtPoints.Length];
                            Array.Copy(dataForm.ExtPoints, extpoints, extpoints.Length);
                            this.liTemperatureCal.TailText = dateTimeTempCal.ToDateString();
                        }

                    }
                }
            }
            else
            {
                // First entry: setpoints are chosen for DataType.TemperatureCalibration.
                // Cancelling here returns with nothing changed.
                using (TempCalSetpointsCheckForm setpoints = new TempCalSetpointsCheckForm(CalibrationRole.User, DataType.TemperatureCalibration))
                {
                    setpoints.Title = this.liTemperatureCal.HeadText;
                    if (setpoints.ShowDialog() == DialogResult.OK)
                    {
                        setpointsTempCal = new float[setpoints.Setpoints.Length];
                        Array.Copy(setpoints.Setpoints, setpointsTempCal, setpointsTempCal.Length);
                    }
                    else
                        return;
                }
                // Cancelling the value entry clears the setpoints again, so the next tap starts
                // over at setpoint selection.
                using (TemperatureCalDataInputDataForm dataForm = new TemperatureCalDataInputDataForm(setpointsTempCal, TempCalType.tempcal))
                {
                    dataForm.Title = this.liTemperatureCal.HeadText;
                    if (dataForm.ShowDialog() == DialogResult.OK)
                    {
                        dateTimeTempCal = dataForm.CalDateTime;
                        intpoints = new float[dataForm.IntPoints.Length];
                        Array.Copy(dataForm.IntPoints, intpoints, intpoints.Length);
                        extpoints = new float[dataForm.ExtPoints.Length];
                        Array.Copy(dataForm.ExtPoints, extpoints, extpoints.Length);
                        this.liTemperatureCal.TailText = dateTimeTempCal.ToDateString();
                    }
                    else
                    {
                        setpointsTempCal = new float[0];
                        this.liTemperatureCal.TailText = string.Empty;
                    }
                }

            }
        }

        /// <summary>
        /// Mirrors liTemperatureCal_Tapped for the axial data, using low and high points plus
        /// tairpoint instead of internal and external points.
        /// </summary>
        private void liAxialCal_Tapped(object sender, EventArgs e)
        {
            if (setpointsAxialCal.Length != 0)
            {
                using (TemperatureCalDataInputDataForm dataForm = new TemperatureCalDataInputDataForm(setpointsAxialCal, lowpoints, highpoints, tairpoint))
                {
                    dataForm.Title = this.liAxialCal.HeadText;
                    if (dataForm.ShowDialog() == DialogResult.OK)
                    {
                        if (dataForm.IsDeleted)
                        {
                            dateTimeAxial = DateTimeEx.Now;
                            setpointsAxialCal = new float[0];//Reset data
                            lowpoints = new float[0];
                            highpoints = new float[0];
                            // Putting tairpoint back to NaN makes CheckCalibrationData refuse
                            // saving until axial data is entered again.
                            tairpoint = float.NaN;
                            this.liAxialCal.TailText = string.Empty;
                        }
                        else
                        {
                            dateTimeAxial = dataForm.CalDateTime;
                            // tairpoint is taken from the dialog as is. A NaN or infinite value is
                            // caught only at save time.
                            tairpoint = dataForm.TairPoint;
                            lowpoints = new float[dataForm.LowPoints.Length];
                            Array.Copy(dataForm.LowPoints, lowpoints, lowpoints.Length);
                            highpoints = new float[dataForm.HighPoints.Length];
                            Array.Copy(dataForm.HighPoints, highpoints, highpoints.Length);
                            this.liAxialCal.TailText = dateTimeAxial.ToDateString();
                        }

                    }
                }
            }
            else
            {
                // Axial setpoints are requested with DataType.TemperatureFieldIncrease, the same
                // type the saved record uses.
                using (TempCalSetpointsCheckForm setpoints = new TempCalSetpointsCheckForm(CalibrationRole.User, DataType.TemperatureFieldIncrease))
                {
                    setpoints.Title = this.liAxialCal.HeadText;
                    if (setpoints.ShowDialog() == DialogResult.OK)
                    {
                        setpointsAxialCal = new float[setpoints.Setpoints.Length];
                        Array.Copy(setpoints.Setpoints, setpointsAxialCal, setpointsAxialCal.Length);
                    }
                    else
                        return;
                }
                using (TemperatureCalDataInputDataForm dataForm = new TemperatureCalDataInputDataForm(setpointsAxialCal, TempCalType.axialCal))
                {
                    dataForm.Title = this.liAxialCal.HeadText;
                    if (dataForm.ShowDialog() == DialogResult.OK)
                    {
                        dateTimeAxial = dataForm.CalDateTime;
                        tairpoint = dataForm.TairPoint;
                        lowpoints = new float[dataForm.LowPoints.Length];
                        Array.Copy(dataForm.LowPoints, lowpoints, lowpoints.Length);
                        highpoints = new float[dataForm.HighPoints.Length];
                        Array.Copy(dataForm.HighPoints, highpoints, highpoints.Length);
                        this.liAxialCal.TailText = dateTimeAxial.ToDateString();
                    }
                    else
                    {
                        // As in the temperature branch, a cancelled entry clears the setpoints so
                        // the next tap restarts at setpoint selection.
                        setpointsAxialCal = new float[0];
                        this.liAxialCal.TailText = string.Empty;
                    }
                }

            }
        }

        #endregion
    }
}
