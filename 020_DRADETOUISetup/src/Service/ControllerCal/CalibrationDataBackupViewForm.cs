/*
 * Lists the calibration records held in a backup database file and lets the user restore that
 * file. On Load, the SQLite connection is switched to the file. The form then builds
 * sourceHeaders: the factory entry first, the user entry if one loads, then the file's stored
 * headers. The list box pulls pages through PageList_GetPageData and paints each row through
 * PageList_OnDrawItem. OK asks for confirmation and then calls ReplaceCopy, while Cancel only sets
 * the dialog result. Closing always calls ReStartBaseConnection to switch the connection back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Core.ControllerCalibration;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using DRADETO.Resources;
using SelreFen.Application.Core;

namespace DRADETO.UI.Setup.Service.ControllerCal {
	public partial class CalibrationDataBackupViewForm : ucForm {
		/// <summary>
		/// Set once in the constructor; Load and OnOkClick both read it.
		/// </summary>
		readonly string filePath = string.Empty;

		ucListBox liCalData = new ucListBox();
		/// <summary>
		/// Filled only in Load and read by the page callback, so it stays empty if Load returns
		/// early.
		/// </summary>
		List<CalibrationHeader> sourceHeaders = new List<CalibrationHeader>();
		public CalibrationDataBackupViewForm(string targetFilePath)
			: base() {
			this.InitializeComponent();
			this.filePath = targetFilePath;

            this.SuspendLayout();
            liCalData.Location = new Point(5, 60);
            liCalData.Size = new Size(530, 420);
            liCalData.AutoScroll = true;
            liCalData.Parent = this;
            // The list box supplies data and drawing through these callbacks instead of holding
            // items itself.
            liCalData.GetData = new ucListBox.GetDataHandler(PageList_GetPageData);
            liCalData.DrawItem = new ucListBox.DrawItemHandler(PageList_OnDrawItem);
            liCalData.Visible = true;
            liCalData.GetTailImage = new ucListBox.GetTailImageHandler(GetTailImage);
            liCalData.Name = "lbCurrentData";

            // Both buttons use None, so the Tapped handlers alone decide when the form closes.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += this.OnOkClick;

            toolBar.TopButton.DialogResult = DialogResult.None;
            toolBar.TopButton.Tapped += this.OnCancelClick;
            this.ResumeLayout(false);
		}


		private void OnCancelClick(object sender, EventArgs e) {
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// DialogResult is set to OK only after ReplaceCopy succeeds, which closes the form. A
		/// failure shows a message and leaves the form open.
		/// </summary>
		private void OnOkClick(object sender, EventArgs e) {
			if (IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_AskResotreCalibration"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK) {
				if (TempCalibrationDataMgr.ReplaceCopy(this.filePath)) {

					IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_ResotreCalibrationSuccess"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					DialogResult = DialogResult.OK;
				} else {
					IMessageBox.Show(StringsManager.GetString("DRADETO_Calibration_Msg_RestoreCalibrationFailed"), StringsManager.GetString("DRADETO_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
		}

		List<object> PageList_GetPageData(int index, int count) {
			int total = sourceHeaders.Count;
			// Clamps the last page. For example, with 7 headers, index 5 and count 4, realCount is
			// 2. An index past total would give GetRange a negative count.
			int realCount = (index + count) > total ? total - index : count;

			List<CalibrationHeader> pageShowHeaders = sourceHeaders.GetRange(index, realCount);
			// The list box works with object, so each header is passed through unchanged.
			List<object> pageShowListBoxData = pageShowHeaders.ConvertAll<object>((CalibrationHeader x) => x);

			return pageShowListBoxData;
		}
		void PageList_OnDrawItem(Graphics g, LBItem lbItem) {
			CalibrationHeader header = lbItem.BindingContext as CalibrationHeader;
			Rectangle drawRectangle = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);

			Font font = lbItem.TextFont;
			Font smallFont = lbItem.SecondTextFont;
			Brush text_brush = lbItem.TextBrush;

			// A header whose Rowid is above the rowid in use is drawn with the theme's
			// LabelBoderClr brush.
			if (ControllerCalibrationSetting.UsedCalibrationRowid < header.Rowid) {
				text_brush = new SolidBrush(ThemesManager.Theme.LabelBoderClr);
			}
			// The row is split into four cells: name top-left, operator bottom-left, note
			// top-right and date bottom-right.
			int width = drawRectangle.Width / 2;
			int height = drawRectangle.Height / 2;
			// Draw Text
			g.DrawString(header.Name, font, text_brush, new Rectangle(drawRectangle.Left + 4, drawRectangle.Top, width, height), ucGenericPageList<CalibrationHeader, CalibrationHeader>.MiddleLeftFormat);
			g.DrawString(header.Operator, smallFont, text_brush, new Rectangle(drawRectangle.Left + 4, drawRectangle.Top + height, width, height), ucGenericPageList<CalibrationHeader, CalibrationHeader>.MiddleLeftFormat);

			g.DrawString(header.Note, smallFont, text_brush, new Rectangle(drawRectangle.Left + width, drawRectangle.Top, width, height), ucGenericPageList<CalibrationHeader, CalibrationHeader>.MiddleRightFormat);


			String dateString = header.CalibrateDate.ToShortDateString();
			g.DrawString(dateString, smallFont, text_brush, new Rectangle(drawRectangle.Left + width, drawRectangle.Top + height, width, height), ucGenericPageList<CalibrationHeader, CalibrationHeader>.MiddleRightFormat);
		}
		/// <summary>
		/// No row shows a tail image.
		/// </summary>
		static Image GetTailImage(LBItem item) {
			return null;
		}

		private void CalibrationDataBackupViewForm_Load(object sender, EventArgs e) {
			// With an empty path or a missing file, the connection is not switched and the list
			// stays empty.
			if (string.IsNullOrEmpty(this.filePath)) return;
			if (!System.IO.File.Exists(this.filePath)) return;

			// From here on, the TempCalibrationDataMgr reads go to the backup file's database.
			ControllerCalibrationSQLiteHelper.UpdateNewConnection(this.filePath);


			CalibrationDataInfo factory = TempCalibrationDataMgr.GetOtherCalDataInfo(CalibrationDataInfo.FactoryGuid);
			// Rowid 0 keeps the factory entry in the default colour whenever the rowid in use is
			// not negative.
			CalibrationHeader hFactory = new CalibrationHeader() { Rowid = 0, Operator = factory.Operator, CalibrateDate = factory.CalibrateDate, DataType = factory.DataType, Id = factory.Id, Name = StringsManager.GetString("DRADETO_Calibration_ManufactorCalData"), Note = factory.Note };
			sourceHeaders.Add(hFactory);


			CalibrationDataInfo inUser = null;
			long userRowid;
			// The return value is ignored; only a non-null inUser adds the user entry.
			ControllerCalibrationSetting.UserDataLoad(out inUser, out userRowid);
			if (inUser != null) {
				CalibrationHeader hAsLeft = new CalibrationHeader() { Rowid = userRowid, Operator = inUser.Operator, CalibrateDate = inUser.CalibrateDate, DataType = inUser.DataType, Id = inUser.Id, Name = StringsManager.GetString("DRADETO_Calibration_UserCalData"), Note = inUser.Note };
				sourceHeaders.Add(hAsLeft);
			}


			sourceHeaders.AddRange(TempCalibrationDataMgr.GetCalibrationDataHeaders());

			// The count is set only after the list is complete, and Update then redraws the rows
			// from it.
			liCalData.TotalItemCount = sourceHeaders.Count;
			liCalData.Update();
		}

		private void CalibrationDataBackupViewForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			// Also runs when Load returned early without switching the connection.
			ControllerCalibrationSQLiteHelper.ReStartBaseConnection();
		}
	}
}
