/*
 * Shows eight supply voltages from the electric board, polled once a second through
 * Electricity.Commands.GetPowerStatus. The timer starts in the constructor, and each tick replaces
 * all eight values at once. Row strings are "label:value", drawn with the label on the left, a
 * fixed "V" unit top-right and the value bottom-right. Closing only disables the timer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.OS;
using SelreFen.Application.ExceptionV2;
using SelreFen.Conversion;

namespace DRADETO.UI.SmartDiagnosisCenter.DiagnosisFuncs
{
	public class ElectricalBoardRunningInfoForm : ucForm
	{
		/// <summary>
		/// Passes straight through to the title bar text.
		/// </summary>
		public String Title
		{
			get
			{
				return ucTitleBar1.Title;
			}
			set
			{
				ucTitleBar1.Title = value;
			}
		}
		private ucTitleBar ucTitleBar1;
		private Timer timer1;
		private ucToolBar ucToolBar1;
		private ucListBox lstBox = null;
		/// <summary>
		/// Fixed row labels, in the same order as the indexes of the power-status array.
		/// </summary>
		List<string> heads = new List<string>();
		List<string> tails = new List<string>();
		public ElectricalBoardRunningInfoForm()
		{
			this.InitializeComponent();
			// Polling begins at construction rather than on Load, so ticks can arrive before the
			// form is shown.
			timer1.Interval = 1000;
			timer1.Enabled = true;
			heads.Add("24V");
			heads.Add("A5V");
			heads.Add("A-5V");
			heads.Add("A2.55V");
			heads.Add("A-2.55V");
			heads.Add("A5.8V");
			heads.Add("A24V1");
			heads.Add("A24V2");

			this.SuspendLayout();
			lstBox = new ucListBox();
			lstBox.Location = new Point(0, 55);
			lstBox.Size = new Size(540, 425);
			lstBox.DrawItem = new ucListBox.DrawItemHandler(pnlList_OnDrawItem);
			lstBox.GetData = new ucListBox.GetDataHandler(GetListPageData);
			lstBox.ItemStyle = ListItemStyle.TwoLines;
			// Eight rows, matching the eight labels added above.
			lstBox.TotalItemCount = heads.Count;
			lstBox.Parent = this;
			this.ResumeLayout(false);
		}

		private void pnlList_OnDrawItem(Graphics g, LBItem lbItem)
		{
			String strItem = lbItem.BindingContext as String;
			String[] str = strItem.Split(':');
			int left = lbItem.Rect.Left;
			int top = lbItem.Rect.Top;

			if (!String.IsNullOrEmpty(str[0]))
				g.DrawString(str[0], lbItem.TextFont, lbItem.TextBrush, new Rectangle(left + 4, top, lbItem.Rect.Width / 2 - 4, lbItem.Rect.Height),
						ucGenericPageList<string, string>.MiddleLeftFormat);
			// The unit is drawn for every row regardless of its content, because all eight
			// readings share volts.
			g.DrawString("V", lbItem.TextFont, lbItem.TextBrush, new Rectangle(lbItem.Rect.Width / 2, top, lbItem.Rect.Width / 2 - 4, lbItem.Rect.Height / 2),
					ucGenericPageList<string, string>.MiddleRightFormat);

			if (!String.IsNullOrEmpty(str[1]))
				g.DrawString(str[1], lbItem.TextFont, lbItem.TextBrush, new Rectangle(lbItem.Rect.Width / 2, top + lbItem.Rect.Height / 2, lbItem.Rect.Width / 2 - 4, lbItem.Rect.Height / 2),
						ucGenericPageList<string, string>.MiddleRightFormat);

		}

		/// <summary>
		/// Same paging as the control-board form: builds all rows, then returns at most count rows
		/// from index, e.g. index 6, count 8 returns rows 6 and 7.
		/// </summary>
		private List<object> GetListPageData(int index, int count)
		{
			List<object> data = new List<object>();
			for(int i = 0; i < heads.Count; i++)
			{
				data.Add(heads[i] + ":" + (tails.Count == 0 ? string.Empty : tails[i]));
			}
			int actualCount = data.Count - index < count ? (data.Count - index < 0 ? 0 : data.Count - index) : count;
			return data.GetRange(index, actualCount);
		}

		/// <summary>
		/// If the returned array is null or holds fewer than eight values, tails is left untouched,
		/// so the previous readings stay on screen.
		/// </summary>
		private void timer1_Tick(object sender, EventArgs e)
		{
			float[] powerStatus = new float[8];
			DRADETO.Module.Electric.Electricity.Commands.GetPowerStatus(out powerStatus);
			if(powerStatus != null && powerStatus.Length >= 8)
			{
				// Cleared only after a complete reading arrives, so tails always holds eight
				// values or none.
				tails.Clear();
				tails.Add(TextConverter.Format(powerStatus[0], 2));
				tails.Add(TextConverter.Format(powerStatus[1], 2));
				tails.Add(TextConverter.Format(powerStatus[2], 2));
				tails.Add(TextConverter.Format(powerStatus[3], 2));
				tails.Add(TextConverter.Format(powerStatus[4], 2));
				tails.Add(TextConverter.Format(powerStatus[5], 2));
				tails.Add(TextConverter.Format(powerStatus[6], 2));
				tails.Add(TextConverter.Format(powerStatus[7], 2));
				

				SelreFen.OS.UIHelper.UIThreadSafe(this, () =>
					{
						lstBox.Update();
					});
			}
		}

		/// <summary>
		/// Stops polling on close.
		/// </summary>
		private void ElectricalBoardRunningInfoForm_Closing(object sender, CancelEventArgs e)
		{
			timer1.Enabled = false;
		}

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.ucTitleBar1 = new DRADETO.UI.Components.ucTitleBar();
			this.timer1 = new System.Windows.Forms.Timer();
			this.ucToolBar1 = new DRADETO.UI.Components.ucToolBar();
			this.SuspendLayout();
			// 
			// ucTitleBar1
			// 
			this.ucTitleBar1.Image = null;
			this.ucTitleBar1.LocalizableTitleKeyword = "DRADETO_Diagnosis_ElectricBoardRunningInfo";
			this.ucTitleBar1.Location = new System.Drawing.Point(0, 0);
			this.ucTitleBar1.Name = "ucTitleBar1";
			this.ucTitleBar1.TabIndex = 0;
			this.ucTitleBar1.Title = "Electric Board Running Information";
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// ucToolBar1
			// 
			this.ucToolBar1.Dock = System.Windows.Forms.DockStyle.Right;
			this.ucToolBar1.Location = new System.Drawing.Point(540, 0);
			this.ucToolBar1.Name = "ucToolBar1";
			this.ucToolBar1.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
			// 
			// ElectricalBoardRunningInfoForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.ucToolBar1);
			this.Controls.Add(this.ucTitleBar1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "ElectricalBoardRunningInfoForm";
			this.Text = "DRADETO_Setup_ElectricBoardRunningInfo";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ElectricalBoardRunningInfoForm_Closing);
			this.ResumeLayout(false);

		}
	}
}
