/*
 * Shows the as-left calibration points in a read-only table and lets the user open an export
 * dialog for the same data. The constructor picks the source record. When the user-calibrated flag
 * is set, it loads the stored user data, or an empty record if none exists. Otherwise it searches
 * the temporary calibration headers for the rowid currently in use. InitializeTable then builds
 * the table and two labels inside pnl from userShow, refName and refSn. The bottom toolbar button
 * passes those same three values to AsDataExportForm.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelreFen.Application.Core;
using DRADETO.Core.ControllerCalibration;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using DRADETO.Resources;
using DRADETO.Core.Settings;
using DRADETO.Module.Controller;
using SelreFen.Conversion;
namespace DRADETO.UI.Setup.Service.ControllerCal {
	public partial class AsLeftDataViewExportForm : ucForm {
		private string refName = string.Empty;
		private string refSn = string.Empty;
		readonly CalibrationRole role = CalibrationRole.Customer;
		/// <summary>
		/// Overwritten in the constructor by the system temperature unit, so C only holds until
		/// construction finishes.
		/// </summary>
		readonly TemperatureUnit sysUnit = TemperatureUnit.C;
		private ucTable table = new ucTable();
		DRADETO.Windows.Forms.ucLabel lblTime = new DRADETO.Windows.Forms.ucLabel();
		DRADETO.Windows.Forms.ucLabel lblRefInfo = new DRADETO.Windows.Forms.ucLabel();
		/// <summary>
		/// Shown in the time label in place of a date when userShow is null.
		/// </summary>
		const string FactoryDataString = "********";
		/// <summary>
		/// Filler text for each row cell when userShow is null.
		/// </summary>
		const string NotExistString = "--------";
        private ControllerCalibrationData userShow;
        public AsLeftDataViewExportForm() : base() {
			InitializeComponent();

			sysUnit = SystemSettings.SystemTemperatureUnit;
			CalibrationDataInfo userDataInfo;
			// Both branches fill userShow and, on success, the reference sensor name and serial;
			// they differ only in where the record comes from.
			if (ControllerCalibrationSetting.UserCalibrated) {
				long userRowid = 0;
				Boolean userExist = ControllerCalibrationSetting.UserDataLoad(out userDataInfo, out userRowid);
				if (userExist) {
					userShow = ControllerCalibrationData.Parse(userDataInfo.IndicationShowData);
					refName = userDataInfo.IndicationExtSensorName;
					refSn = userDataInfo.IndicationExtSensorSN;
				} else {
					userShow = new ControllerCalibrationData();
				}
			} else {
				List<CalibrationHeader> headers = TempCalibrationDataMgr.GetCalibrationDataHeaders();
				foreach (CalibrationHeader h in headers) {
					// Only the header matching the rowid in use is loaded, and break stops at the
					// first match.
					if (h.Rowid == ControllerCalibrationSetting.UsedCalibrationRowid) {
						userDataInfo = TempCalibrationDataMgr.GetCalDataInfo(h.Id);
						userShow = ControllerCalibrationData.Parse(userDataInfo.IndicationShowData);
						refName = userDataInfo.IndicationExtSensorName;
						refSn = userDataInfo.IndicationExtSensorSN;
						break;
					}
				}
				// No header matched, so use a new record instead of leaving userShow null.
				if (userShow == null) {
					userShow = new ControllerCalibrationData();
				}
			}


			this.SuspendLayout();
			// None keeps the form open after the export button is tapped.
			toolBar.BottomButton.DialogResult = DialogResult.None;
			toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);
			toolBar.BottomButton.Image = ImagesManager.Export;

			this.titleBar.Title = StringsManager.GetString("DRADETO_Task_AsLeft");
			this.InitializeTable();
			this.ResumeLayout(false);
		}

		void BottomButton_Tapped(object sender, EventArgs e) {
			// The dialog is disposed as soon as ShowDialog returns.
			using (AsDataExportForm form = new AsDataExportForm(userShow, this.refName, this.refSn)) {
				form.ShowDialog();
			}
		}
		private void InitializeTable() {
			table.Clear();
			table.Location = new Point(5, 5);
			// Using the shorter array keeps Actuals[i] and CalPoints[i] in range; one extra 50 px
			// row covers the header, so 3 points give a height of 200.
			int dataCount = (userShow != null ? Math.Min(userShow.Actuals.Length, userShow.CalPoints.Length) : 3);
			table.Size = new Size(530, 50 * (dataCount + 1));
			table.Parent = pnl;

			table.AddColumn(StringsManager.GetString("DRADETO_Calibration_Corrected"), 190);
			table.AddColumn(StringsManager.GetString("DRADETO_Calibration_MeasuredValue"), 190);
			table.AddColumn(StringsManager.GetString("DRADETO_MaxError_Indication"), 150);

			table.ColumnHeadHeight = 40;
			table.ColumnHeadAlwaysVisible = false;
			if (userShow != null) {
				// CalPointCount also caps the rows, so stored points beyond it are not shown.
				for (int i = 0; i < Math.Min(userShow.CalPointCount, dataCount); i++) {
					// diff is in Celsius; for example, cal 100.000 and actual 100.050 give 0.050,
					// which is shown through ConvertDiffFromCelsius as a difference, not as an
					// absolute temperature.
					double diff = userShow.Actuals[i] - userShow.CalPoints[i];
					table.AddRow(50, TextConverter.Format(sysUnit.ConvertFromCelsius(userShow.CalPoints[i]), 3), TextConverter.Format(sysUnit.ConvertFromCelsius(userShow.Actuals[i]), 3), TextConverter.Format(TemperatureUnit.ConvertDiffFromCelsius(diff ,sysUnit), 3));
					// The accuracy check uses the Celsius diff and the Celsius cal point, so the
					// display unit does not affect which cells turn red.
					if (Math.Abs(diff) > DRADETO.Module.Controller.Controller.Entity.GetAccuracy(userShow.CalPoints[i])) {
						table.SetCellInfo(table[i, 2], table[i, 2].Text, Color.Red, table.BackColor, table.RowFont);
					}
				}
			} else {
				for (int i = 0; i < dataCount; i++) {
					table.AddRow(50, NotExistString, NotExistString);
				}
			}

			// Placement depends on table.Bottom, so the table size must already be set above.
			lblTime.Location = new Point(350, table.Bottom + 5);
			lblTime.Size = new Size(150, 50);
			lblTime.Font = new Font("Lucida Sans Unicode", 16, FontStyle.Bold);
			lblTime.Alignment = Alignment.Right;
			lblTime.Transparent = true;
			lblTime.Parent = pnl;
			lblTime.Text = (userShow != null ? DateTimeEx.ToDateString(userShow.Date) : FactoryDataString);

			lblRefInfo.Location = new Point(5, table.Bottom + 5);
			lblRefInfo.Size = new Size(300, 50);
			lblRefInfo.Font = new Font("Lucida Sans Unicode", 16, FontStyle.Bold);
			lblRefInfo.Alignment = Alignment.Left;
			lblRefInfo.Transparent = true;
			lblRefInfo.Parent = pnl;
			// Name and serial are shown on separate lines.
			lblRefInfo.Text = String.Format("{0}\n{1}", this.refName, this.refSn);
		}
	}
}
