/*
 * Shows a live table of controller-board readings: a label-and-unit list built once per controller
 * type, and a value list refilled from LiveData every three seconds. Each list box row is
 * assembled as "label:unit:value" and split back on ':' when drawn, so row i of the labels must
 * line up with entry i of the values. Load runs one refresh at once, then starts the timer.
 * Closing stops and disposes the timer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using DRADETO.Module.Controller;
using DRADETO.UI.Components;
using DRADETO.Diagnosis;
using DRADETO.Resources;

using DRADETO.Windows.Forms;
using SelreFen.OS;
using SelreFen.Application.Core;
using SelreFen.Application.ExceptionV2;
using SelreFen.Conversion;

namespace DRADETO.UI.SmartDiagnosisCenter.DiagnosisFuncs
{
	/// <summary>
	/// Borderless 640×480 page with a title bar, a right-docked tool bar and a 540-pixel-wide list
	/// box created in code.
	/// </summary>
	public class ControlBoardRunningInfoForm : ucForm
	{
		private ucTitleBar titleBar;
		private ucToolBar ucToolBar1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer setup; besides layout, it hooks the Load handler that starts polling and the
		/// Closing handler that tears the timer down.
		/// </summary>
		private void InitializeComponent()
		{
			this.titleBar = new ucTitleBar();
			this.ucToolBar1 = new ucToolBar();
			this.SuspendLayout();
			// 
			// titleBar
			// 
			this.titleBar.Image = null;
			this.titleBar.LocalizableTitleKeyword = "DRADETO_Diagnosis_ControlBoardRunningInfo";
			this.titleBar.Location = new System.Drawing.Point(0, 0);
			this.titleBar.Name = "titleBar";
			this.titleBar.TabIndex = 0;
			this.titleBar.Title = "Control Board Running Information";
			// 
			// ucToolBar1
			// 
			this.ucToolBar1.Dock = System.Windows.Forms.DockStyle.Right;
			this.ucToolBar1.Location = new Point(540, 0);
			this.ucToolBar1.Name = "ucToolBar1";
			this.ucToolBar1.TitleButtons = TitleButtons.None;
			// 
			// ControlBoardRunningInfoForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.ucToolBar1);
			this.Controls.Add(this.titleBar);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Name = "ControlBoardRunningInfoForm";
			this.Text = "DRADETO_Setup_ControlBoardRunningInfo";
			this.Load += new EventHandler(ControlBoardRunningInfoForm_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(RunningInfoForm_Closing);
			this.ResumeLayout(false);
		}
		private IContainer components = null;

		private ucListBox lstBox = null;
		/// <summary>
		/// One "label:unit" entry per row, fixed after construction; "AD7193ID:" carries an empty
		/// unit, so no unit is drawn for it.
		/// </summary>
		List<string> heads = new List<string>();
		/// <summary>
		/// Current values in the same order as heads; empty until the first tick, and rebuilt whole
		/// on every tick.
		/// </summary>
		List<string> tails = new List<string>();
		public ControlBoardRunningInfoForm()
		{
			InitializeComponent();
			

			heads.Add(StringsManager.GetString("DRADETO_Diagnosis_Info_TotalPower") + ":V");
			// HTM adds three AC rows and MicroTemp adds one DC-current row after the total-power
			// row, so the row count depends on the controller type; the tick handler must add
			// values in exactly the same branches.
			if (ControllerType.HTM == Controller.Entity.ControllerType)
			{
				heads.Add(StringsManager.GetString("DRADETO_Diagnosis_Info_ACVoltage") + ":V");
				heads.Add(StringsManager.GetString("DRADETO_Diagnosis_Info_ACCurrent") + ":A");
				heads.Add(StringsManager.GetString("DRADETO_Diagnosis_Info_ACLineFrequency") + ":HZ");
			}
			else if (ControllerType.MicroTemp == Controller.Entity.ControllerType)
			{
				heads.Add(StringsManager.GetString("DRADETO_Diagnosis_Info_TotalDCCurrent") + ":mA");
			}
			// These ten rows are shared by every controller type and always follow the
			// type-specific rows.
			heads.Add("+12V:V");
			heads.Add("+5.85V:V");
			heads.Add("+5V:V");
			heads.Add(StringsManager.GetString("DRADETO_Diagnosis_Info_AirInletTem") + ":°C");
			heads.Add(StringsManager.GetString("DRADETO_Diagnosis_Info_BoardTem") + ":°C");
			heads.Add("AD7193ID:");
			heads.Add(StringsManager.GetString("DRADETO_Diagnosis_Info_RTDExcitationCurrent") + ":mA");
			heads.Add(StringsManager.GetString("DRADETO_Diagnosis_Info_RTDZeroVoltage") + ":mV");
			heads.Add(StringsManager.GetString("DRADETO_Diagnosis_Info_PtResister") + ":Ω");
			heads.Add(StringsManager.GetString("DRADETO_Diagnosis_Info_DiffKThermocoupleVoltage") + ":mV");


			this.SuspendLayout();
			lstBox = new ucListBox();
			lstBox.Location = new Point(0, 55);
			lstBox.Size = new Size(540, 425);
			lstBox.DrawItem = new ucListBox.DrawItemHandler(pnlList_OnDrawItem);
			lstBox.GetData = new ucListBox.GetDataHandler(GetListPageData);
			lstBox.ItemStyle = ListItemStyle.TwoLines;
			// The item count is set once from heads, so rows cannot be added after construction
			// without updating it.
			lstBox.TotalItemCount = heads.Count;
			lstBox.Parent = this;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Splits "label:unit:value" into three parts: label on the left over the full height, unit
		/// top-right, value bottom-right; an empty part is skipped. A label or value that itself
		/// contains ':' would shift the parts.
		/// </summary>
		private void pnlList_OnDrawItem(Graphics g, LBItem lbItem)
		{
			String strItem = lbItem.BindingContext as String;
			String[] str = strItem.Split(':');
			int left = lbItem.Rect.Left;
			int top = lbItem.Rect.Top;

			if (!String.IsNullOrEmpty(str[0]))
				g.DrawString(str[0], lbItem.TextFont, lbItem.TextBrush, new Rectangle(left + 4, top, lbItem.Rect.Width / 2 - 4, lbItem.Rect.Height),
						ucGenericPageList<string, string>.MiddleLeftFormat);
			if (!String.IsNullOrEmpty(str[1]))
				g.DrawString(str[1], lbItem.TextFont, lbItem.TextBrush, new Rectangle(lbItem.Rect.Width / 2, top, lbItem.Rect.Width / 2 - 4, lbItem.Rect.Height / 2),
						ucGenericPageList<string, string>.MiddleRightFormat);
			if (!String.IsNullOrEmpty(str[2]))
				g.DrawString(str[2], lbItem.TextFont, lbItem.TextBrush, new Rectangle(lbItem.Rect.Width / 2, top + lbItem.Rect.Height / 2, lbItem.Rect.Width / 2 - 4, lbItem.Rect.Height / 2),
						ucGenericPageList<string, string>.MiddleRightFormat);
					
		}

		/// <summary>
		/// Rebuilds every row string on each call, then returns only the requested page; before the
		/// first refresh each row ends in an empty value.
		/// </summary>
		private List<object> GetListPageData(int index, int count)
		{
			List<object> data = new List<object>();
			for(int i = 0; i < heads.Count; i++)
			{
				data.Add(heads[i] + ":" + (tails.Count == 0 ? string.Empty : tails[i]));
			}
			// Clips the page to the rows left, e.g. 15 rows, index 10, count 8 gives 15 - 10 = 5,
			// so rows 10 to 14 are returned.
			int actualCount = data.Count - index < count ? (data.Count - index < 0 ? 0 : data.Count - index) : count;
			return data.GetRange(index, actualCount);
		}

		private void ControlBoardRunningInfoForm_Load(object sender, EventArgs e)
		{
			// Fills the values once before the first interval, so the page does not stay blank for
			// three seconds.
			RefreshDiagnosisDataTimer_Tick(sender, e);
			RefreshDiagnosisDataTimer.Tick += new EventHandler(RefreshDiagnosisDataTimer_Tick);
			RefreshDiagnosisDataTimer.Interval = 3000;
			RefreshDiagnosisDataTimer.Enabled = true;
		}

		Timer RefreshDiagnosisDataTimer = new Timer();
		/// <summary>
		/// Rebuilds tails in the same branch order as the constructor built heads, then asks the
		/// list box to repaint.
		/// </summary>
		private void RefreshDiagnosisDataTimer_Tick(object sender, EventArgs e)
		{
			tails.Clear();
			// The supply current has its row (total DC current) on the MicroTemp only.
			if (ControllerType.HTM == Controller.Entity.ControllerType)
			{
				// On HTM the total-power row shows the 24 V reading, followed by supply voltage,
				// current and AC frequency.
				tails.Add(TextConverter.Format(LiveData.DiagnosisData.VoltageFor24V, 2));
				tails.Add(TextConverter.Format(LiveData.ControlRelatedData.SupplyVoltage, 1));
				tails.Add(TextConverter.Format(LiveData.ControlRelatedData.SupplyCurrent, 2));
				tails.Add(TextConverter.Format(LiveData.DiagnosisData.ACFrequency, 1));
			}
			else
			{
				// On other types the total-power row shows the supply voltage with two decimals.
				tails.Add(TextConverter.Format(LiveData.ControlRelatedData.SupplyVoltage, 2));
				if (ControllerType.MicroTemp == Controller.Entity.ControllerType)
					tails.Add(TextConverter.Format(LiveData.ControlRelatedData.SupplyCurrent, 2));
			}
			tails.Add(TextConverter.Format(LiveData.DiagnosisData.VoltageFor12V, 2));
			tails.Add(TextConverter.Format(LiveData.DiagnosisData.VoltageFor5_85V, 2));
			tails.Add(TextConverter.Format(LiveData.DiagnosisData.VoltageFor5V, 2));
			tails.Add(TextConverter.Format(Controller.Entity.Livedata.EnvironmentTemperature, 2));
			tails.Add(TextConverter.Format(LiveData.DiagnosisData.PCBTemperature, 2));
			// Shows the AD chip ID as uppercase hex with at least two digits, e.g. 5 becomes
			// "0X05".
			tails.Add(string.Format("0X{0:X2}", LiveData.CalibrationData.ADId));
			tails.Add(TextConverter.Format(LiveData.CalibrationData.Current, 2));
			tails.Add(TextConverter.Format(LiveData.CalibrationData.RTDOffset, 4));
			tails.Add(TextConverter.Format(LiveData.CalibrationData.Resistance, 2));
			tails.Add(TextConverter.Format(LiveData.CalibrationData.MilliVoltage, 4));
			// The repaint goes through UIHelper.UIThreadSafe against this form.
			SelreFen.OS.UIHelper.UIThreadSafe(this, () =>
				{
					lstBox.Update();
				});


		}

		/// <summary>
		/// Stops, disposes and clears the timer so no refresh runs after the form closes.
		/// </summary>
		private void RunningInfoForm_Closing(object sender, CancelEventArgs e)
		{
			RefreshDiagnosisDataTimer.Enabled = false;
			RefreshDiagnosisDataTimer.Dispose();
			RefreshDiagnosisDataTimer = null;
		}
	}
}
