/*
 * Exports temperature calibration results as a CSV file to a disk mounted at "\Hard Disk". The
 * constructor picks the mode: as-left data with reference name and serial number, or as-found
 * data. On load, a 500 ms timer polls for the disk and exports once the disk is found. The timer
 * gives up after 20 empty polls. USB attach and remove notifications restart or stop the polling.
 * A file is written and the export is attempted, then DialogResult is set to OK.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DRADETO.Core.Settings;
using DRADETO.Module.Controller;
using DRADETO.Resources;
using DRADETO.UI.Base;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;
using DRADETO.Module.Controller;

namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public class AsDataExportForm : ucForm
    {
        /// <summary>
        /// Set only by the constructors and read by GetFileName and GetFileExportData. True means
        /// _calData is the data source, and false means _foundData is.
        /// </summary>
        private readonly bool isAsLeft = false;
        /// <summary>
        /// Only one of _foundData and _calData is assigned, depending on the constructor used. The
        /// other stays null.
        /// </summary>
        private readonly ControllerPVAsFoundData _foundData = null;
        private readonly ControllerCalibrationData _calData = null;
        private readonly string _refName;
        private readonly string _refSn;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucLabel lblMsg;
        private Timer timer = null;
        /// <summary>
        /// Counts consecutive polls in which the disk was not found. It is reset on success, on
        /// give-up and on every USB notification.
        /// </summary>
        private int tickCount = 0;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// As-left mode: the reference name and serial number go into the CSV header line beside
        /// the calibration points.
        /// </summary>
        public AsDataExportForm(ControllerCalibrationData indicationData, string refName, string refSn)
        {
            InitializeComponent();
            _calData = indicationData;
            _refName = refName;
            _refSn = refSn;
            isAsLeft = true;
        }

        /// <summary>
        /// As-found mode: _calData, _refName and _refSn stay null, and the sensor name and serial
        /// number come from the as-found data.
        /// </summary>
        public AsDataExportForm(ControllerPVAsFoundData asFoundData)
        {
            InitializeComponent();
            _foundData = asFoundData;
            isAsLeft = false;
        }

        #region Event Handler

        /// <summary>
        /// The timer is created and started before the USB subscription, because the notification
        /// handler and OnClosing both use timer.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            timer = new Timer();
            timer.Interval = 500;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Enabled = true;

            DeviceMonitor.OnUSBDetectNotificaton += new OnUSBDetectNotificatonHandler(DeviceMonitor_OnUSBDetectNotificaton);

            // An immediate poll lets the export start at once when the disk is already present,
            // instead of waiting for the first 500 ms tick.
            timer_Tick(new object(), new EventArgs());
        }

        /// <summary>
        /// The give-up threshold is tickCount &gt; 20. With the immediate call from OnLoad counting
        /// as the first poll, the 21st missing poll (about 10 s after load) stops the timer and
        /// shows the not-found text.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (Directory.Exists("\\Hard Disk"))
            {
                tickCount = 0;
                // The timer is stopped before exporting, so a later tick cannot start a second
                // export while the result message is open.
                timer.Enabled = false;
                lblMsg.Visible = false;
                liExportFile_Click();
            }
            else
            {
                tickCount++;
                if (tickCount > 20)
                {
                    timer.Enabled = false;
                    lblMsg.LocalizableTextKeyword = "DRADETO_Apps_USBNotFound";
                    tickCount = 0;
                }
            }
        }

        /// <summary>
        /// DeviceMonitor raises this event, and UIThreadSafe runs the body against this form so
        /// that the label and timer are changed from the UI thread. An attach resets the count and
        /// restarts polling, so the next tick finds the disk and exports. A removal stops polling
        /// and shows the label again, since a successful detection hid it.
        /// </summary>
        private void DeviceMonitor_OnUSBDetectNotificaton(object sender, string diskName, bool bAttached)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                tickCount = 0;
                if (bAttached)
                {
                    lblMsg.LocalizableTextKeyword = "DRADETO_Apps_Exporting";
                    timer.Enabled = true;
                }
                else
                {
                    lblMsg.LocalizableTextKeyword = "DRADETO_Apps_USBRemoved";
                    timer.Enabled = false;
                    lblMsg.Visible = true;
                }
            });
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            timer.Enabled = false;
            // Removing the handler from the static event stops later USB notifications from
            // reaching a closed form. A new delegate with the same target and method is treated as
            // equal and removes the original subscription.
            DeviceMonitor.OnUSBDetectNotificaton -= new OnUSBDetectNotificatonHandler(DeviceMonitor_OnUSBDetectNotificaton);
        }

        /// <summary>
        /// The disk is checked again because this also runs right after a tick. A failed delete of
        /// an existing file skips the write. Either failure shows the failure message. When the
        /// disk exists, DialogResult is set to OK after the attempt whether it succeeded or not.
        /// When the disk is missing, the method returns first.
        /// </summary>
        private void liExportFile_Click()
        {
            if (Directory.Exists("\\Hard Disk"))
            {
                bool isSuccess = true;
                // Path.GetFileName keeps only the last path part of the generated name. Month and
                // day are not zero-padded, so month 3 and day 5 end the name with "_3_5.csv".
                string outputFile = string.Format("{0}{1}", "\\Hard Disk\\", Path.GetFileName(GetFileName()));
                if (File.Exists(outputFile))
                {
                    try
                    {
                        File.Delete(outputFile);
                    }
                    catch (Exception)
                    {
                        isSuccess = false;
                    }
                }

                if (isSuccess)
                {
                    try
                    {
                        // With append set to false, the file is created anew. Encoding.UTF8 makes
                        // StreamWriter write a byte-order mark first.
                        using (StreamWriter writer = new StreamWriter(outputFile, false, Encoding.UTF8))
                        {
                            writer.Write(GetFileExportData());
                            writer.Flush();
                        }
                    }
                    catch (Exception)
                    {
                        isSuccess = false;
                    }
                }

                if (isSuccess)
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_ExportSuccess"), StringsManager.GetString("DRADETO_Calibration_TemperatureCalibration"), MessageBoxButtons.OK, MessageBoxIcon.Hand, 5000);
                }
                else
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_ExportFailed"), StringsManager.GetString("DRADETO_Calibration_TemperatureCalibration"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_USBNotFound"), StringsManager.GetString("DRADETO_Calibration_TemperatureCalibration"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The name is the localized calibration title plus year, month and day. In as-left mode
        /// the date comes from _calData.Date, and otherwise from _foundData.TestDate.
        /// </summary>
        private string GetFileName()
        {
            if (isAsLeft)
            {
                return string.Format("{0}_{1}_{2}_{3}.csv", StringsManager.GetString("DRADETO_Calibration_TemperatureCalibration"), _calData.Date.Year, _calData.Date.Month, _calData.Date.Day);
            }
            else
            {
                return string.Format("{0}_{1}_{2}_{3}.csv", StringsManager.GetString("DRADETO_Calibration_TemperatureCalibration"), _foundData.TestDate.Year, _foundData.TestDate.Month, _foundData.TestDate.Day);
            }
        }

        /// <summary>
        /// Builds the file text in this order: title line, reference line, column header, one row
        /// per point, then the date as the last line with no trailing newline. Each row holds the
        /// reference value, the measured value, the difference and a pass flag. Values are stored
        /// in Celsius and converted to the system unit with 3 decimals. For example, point 100.0
        /// with actual 100.2 gives a difference of 0.2, which is "Yes" when GetAccuracy(100.0)
        /// returns 0.3 and "No" when it returns 0.1.
        /// </summary>
        private string GetFileExportData()
        {

            // noDate replaces the last line when the data object is null. noValue fills any cell
            // whose source array is too short.
            string noDate = "********";
            string noValue = "--------";

            StringBuilder sb = new StringBuilder();
            sb.Append(StringsManager.GetString("DRADETO_Calibration_TemperatureCalibration"));
            // Fields are split by ',' and rows end in '\n' only, with no carriage return.
            sb.Append('\n');
            sb.Append(StringsManager.GetString("DRADETO_Task_StandardInfo"));
            sb.Append(',');
            sb.Append(StringsManager.GetString("DRADETO_Apps_StepTest_RefName"));
            sb.Append(',');
            if (isAsLeft)
            {
                sb.Append(_refName);
                sb.Append(',');
                sb.Append(StringsManager.GetString("DRADETO_SN"));
                sb.Append(',');
                sb.Append(_refSn);
                sb.Append('\n');

                sb.Append(StringsManager.GetString("DRADETO_Calibration_Corrected"));
                sb.Append(',');
                sb.Append(StringsManager.GetString("DRADETO_Calibration_MeasuredValue"));
                sb.Append(',');
                sb.Append(StringsManager.GetString("DRADETO_MaxError_Indication"));
                sb.Append(',');
                sb.Append(StringsManager.GetString("DRADETO_Task_Passed"));
                sb.Append('\n');

                TemperatureUnit unit = DRADETO.Core.Settings.SystemSettings.SystemTemperatureUnit;
                if (_calData != null)
                {
                    // The row count comes from CalPointCount and not from the array lengths, so a
                    // count larger than either array still yields rows, with noValue in the
                    // missing cells.
                    for (int i = 0; i < _calData.CalPointCount; i++)
                    {
                        if (i < _calData.CalPoints.Length)
                        {
                           sb.Append(TextConverter.Format((double)unit.ConvertFromCelsius(_calData.CalPoints[i]), 3));
                        }
                        else
                        {
                            sb.Append(noValue);
                        }
                        sb.Append(',');
                        if (i < _calData.Actuals.Length)
                        {
                            sb.Append(TextConverter.Format((double)unit.ConvertFromCelsius(_calData.Actuals[i]), 3));
                        }
                        else
                        {
                            sb.Append(noValue);
                        }
                        sb.Append(',');
                        if (i < _calData.CalPoints.Length && i < _calData.Actuals.Length)
                        {
                            // The difference is actual minus calibration point, and the pass test
                            // compares it in Celsius before any unit conversion.
                            // ConvertDiffFromCelsius is used for the shown value because a
                            // difference needs scaling without the offset used for absolute
                            // temperatures.
                            double diffValue = _calData.Actuals[i] - _calData.CalPoints[i];
                            sb.Append(TextConverter.Format(TemperatureUnit.ConvertDiffFromCelsius(diffValue, unit), 3));
                            sb.Append(',');
                            if (Math.Abs(diffValue) > DRADETO.Module.Controller.Controller.Entity.GetAccuracy((double)_calData.CalPoints[i]))
                            {
                                sb.Append(StringsManager.GetString("DRADETO_No"));
                            }
                            else
                            {
                                sb.Append(StringsManager.GetString("DRADETO_Yes"));
                            }
                        }
                        else
                        {
                            // When either value is missing, the difference cell gets noValue and
                            // the pass cell is left empty, so the row keeps four columns.
                            sb.Append(noValue);
                            sb.Append(',');
                            sb.Append(string.Empty);
                        }
                        sb.Append('\n');
                    }
                }
                sb.Append(_calData == null ? noDate : DateTimeEx.ToDateString(_calData.Date));
            }
            else
            {
                sb.Append(_foundData.ExtSensorName);
                sb.Append(',');
                sb.Append(StringsManager.GetString("DRADETO_SN"));
                sb.Append(',');
                sb.Append(_foundData.ExtSensorSN);
                sb.Append('\n');

                sb.Append(StringsManager.GetString("DRADETO_Calibration_Corrected"));
                sb.Append(',');
                sb.Append(StringsManager.GetString("DRADETO_Calibration_MeasuredValue"));
                sb.Append(',');
                sb.Append(StringsManager.GetString("DRADETO_MaxError_Indication"));
                sb.Append(',');
                sb.Append(StringsManager.GetString("DRADETO_Task_Passed"));
                sb.Append('\n');

                TemperatureUnit unit = DRADETO.Core.Settings.SystemSettings.SystemTemperatureUnit;
                if (_foundData != null)
                {
                    // The row count follows the IndicationValue length. A shorter ReferenceValue
                    // array leaves noValue in the reference, difference and pass cells of the
                    // extra rows.
                    for (int i = 0; i < _foundData.IndicationValue.Length; i++)
                    {
                        if (i < _foundData.ReferenceValue.Length)
                        {
                            sb.Append(TextConverter.Format((double)unit.ConvertFromCelsius(_foundData.ReferenceValue[i]), 3));
                        }
                        else
                        {
                            sb.Append(noValue);
                        }
                        sb.Append(',');
                        if (i < _foundData.IndicationValue.Length)
                        {
                            sb.Append(TextConverter.Format((double)unit.ConvertFromCelsius(_foundData.IndicationValue[i]), 3));
                        }
                        else
                        {
                            sb.Append(noValue);
                        }
                        sb.Append(',');
                        if (i < _foundData.ReferenceValue.Length && i < _foundData.IndicationValue.Length)
                        {
                            // The as-found difference is indication minus reference, and accuracy
                            // is looked up at the reference value.
                            double diffValue = _foundData.IndicationValue[i] - _foundData.ReferenceValue[i];
                            sb.Append(TextConverter.Format(TemperatureUnit.ConvertDiffFromCelsius(diffValue, unit), 3));
                            sb.Append(',');
                            if (Math.Abs(diffValue) > DRADETO.Module.Controller.Controller.Entity.GetAccuracy((double)_foundData.ReferenceValue[i]))
                            {
                                sb.Append(StringsManager.GetString("DRADETO_No"));
                            }
                            else
                            {
                                sb.Append(StringsManager.GetString("DRADETO_Yes"));
                            }
                        }
                        else
                        {
                            sb.Append(noValue);
                            sb.Append(',');
                            sb.Append(string.Empty);
                        }
                        sb.Append('\n');
                    }
                }
                sb.Append(_foundData == null ? noDate : DateTimeEx.ToDateString(_foundData.TestDate));
            }

            return sb.ToString();
        }

        #endregion

        #region Disposing
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer Generated Code        
        /// <summary>
        /// lblMsg starts with the insert-disk prompt. timer_Tick hides it once the disk is found,
        /// and USB events replace its text.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.lblMsg = new DRADETO.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Apps_ExportData";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 2;
            this.titleBar.Title = "Export Data";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "ucToolBar1";
            this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
            // 
            // lblMsg
            // 
            this.lblMsg.LocalizableTextKeyword = "DRADETO_Apps_USBQuery";
            this.lblMsg.Location = new System.Drawing.Point(70, 160);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(400, 200);
            this.lblMsg.TabIndex = 5;
            this.lblMsg.Text = "Please insert USB disk.";
            this.lblMsg.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // AsLeftDataExportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.lblMsg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AsLeftDataExportForm";
            this.Text = "AsLeftDataExportForm";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
