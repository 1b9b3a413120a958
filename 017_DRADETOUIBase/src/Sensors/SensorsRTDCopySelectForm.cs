/*
 * Presents a picker of sensor names in a paged ucListBox that the constructor wires up after the
 * designer layout. The shown names and the sensors array are read as parallel lists: the draw
 * callback maps each row's name back to its sensor by position, then draws that sensor's head text
 * (or the standard RTD head when it is empty) followed by the name. Clicking a row records its
 * name and sets DialogResult to OK, after which callers read SelectedName or SelectedIndex.
 */
using DRADETO.Core.Module;
using DRADETO.Resources.Themes;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DRADETO.UI.Base.Sensors
{
	public class SensorsRTDCopySelectForm : ucForm
	{
		private IContainer components = null;

		private ucToolBar toolBar;

		private ucTitleBar titleBar;

		private ucPanel pnl;

		private List<string> names = new List<string>();

		private List<string> vNames = new List<string>();

		private List<object> sensorsList = new List<object>();

		private ucListBox list = new ucListBox();

		private Dictionary<object, string> HeadText = new Dictionary<object, string>();

		private string selectedName;

		public string SelectedName
		{
			get
			{
				return selectedName;
			}
			private set
			{
				selectedName = value;
			}
		}

		/// <summary>
		/// Position of the chosen name in the shown list; -1 until a row is clicked, and the first
		/// match if names repeat.
		/// </summary>
		public int SelectedIndex => names.IndexOf(SelectedName);

		/// <summary>
		/// showStringList and sensorsList must line up index for index, and headText must hold a
		/// key for every sensor, because drawing indexes the dictionary directly.
		/// </summary>
		public SensorsRTDCopySelectForm(string title, string[] showStringList, object[] sensorsList, Dictionary<object, string> headText, string[] namesAll)
		{
			InitializeComponent();
			SuspendLayout();
			titleBar.Title = title;
			toolBar.BottomButton.Visible = false;
			names = showStringList.ToList();
			this.sensorsList = sensorsList.ToList();
			HeadText = headText;
			vNames = namesAll.ToList();
			list.Location = new Point(5, 5);
			list.Size = new Size(530, 420);
			list.AutoScroll = true;
			list.Parent = pnl;
			// The list only knows the row count here and pulls the rows themselves in pages
			// through GetData.
			list.TotalItemCount = names.Count;
			list.GetData = PageList_GetPageData;
			list.DrawItem = PageList_OnDrawItem;
			list.OnItemClicked = PageList_OnItemClicked;
			list.Visible = true;
			list.GetTailImage = GetTailImage;
			list.Name = "list";
			ResumeLayout(false);
		}

		private List<object> PageList_GetPageData(int index, int count)
		{
			int count2 = names.Count;
			// Clamps the page to the end of the list, e.g. with 10 names, index 8 and count 5 it
			// returns 2 items.
			int num = (index + count > count2) ? (count2 - index) : count;
			return (from x in names.GetRange(index, num)
			select (object)x).ToList();
		}

		private void PageList_OnDrawItem(Graphics g, LBItem lbItem)
		{
			int num = lbItem.Rect.Left;
			int num2 = lbItem.Rect.Top;
			// The name column starts at a fixed x of 200 whatever the row's left edge, leaving the
			// head text to its left.
			num = 200;
			string text = lbItem.BindingContext.ToString();
			// Duplicate names resolve to the sensor at the first matching index.
			object obj = sensorsList[names.IndexOf(text)];
			Brush brush = null;
			if (string.IsNullOrEmpty(HeadText[obj]))
			{
				brush = new SolidBrush(SensorInfosMgr.HeadTextIndustyColor);
				g.DrawString(SensorInfosMgr.StandardRTDHead, lbItem.TextFont, brush, lbItem.Rect, ucGenericPageList<string, string>.MiddleLeftFormat);
			}
			else
			{
				brush = new SolidBrush(SensorInfosMgr.HeadTextCustomColor);
				g.DrawString(HeadText[obj], lbItem.TextFont, brush, lbItem.Rect, ucGenericPageList<string, string>.MiddleLeftFormat);
			}
			g.DrawString(text, lbItem.TextFont, lbItem.TextBrush, new Rectangle(num, num2, lbItem.Rect.Width, lbItem.Rect.Height), ucGenericPageList<string, string>.MiddleLeftFormat);
		}

		private void PageList_OnItemClicked(LBItem item)
		{
			SelectedName = item.BindingContext.ToString();
			// Setting DialogResult closes the form when it was opened with ShowDialog.
			base.DialogResult = DialogResult.OK;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.toolBar = new DRADETO.UI.Components.ucToolBar();
			this.titleBar = new DRADETO.UI.Components.ucTitleBar();
			this.pnl = new DRADETO.Windows.Forms.ucPanel();
			base.SuspendLayout();
			this.toolBar.AutoScroll = true;
			this.toolBar.Location = new System.Drawing.Point(540, 0);
			this.toolBar.Name = "toolBar";
			this.titleBar.Image = null;
			this.titleBar.LocalizableTitleKeyword = "";
			this.titleBar.Location = new System.Drawing.Point(0, 0);
			this.titleBar.Name = "titleBar";
			this.titleBar.TabIndex = 1;
			this.titleBar.Title = "";
			this.pnl.AutoScroll = true;
			this.pnl.Location = new System.Drawing.Point(0, 60);
			this.pnl.Name = "pnl";
			this.pnl.Size = new System.Drawing.Size(540, 420);
			base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			base.ClientSize = new System.Drawing.Size(640, 480);
			base.Controls.Add(this.pnl);
			base.Controls.Add(this.titleBar);
			base.Controls.Add(this.toolBar);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			base.Name = "SensorsRTDCopySelectForm";
			this.Text = "DRADETO_Setup_SensorsRTDCopySelectForm";
			base.ResumeLayout(false);
		}

		private static Image GetTailImage(LBItem item)
		{
			// Rows carry no tail image.
			return null;
		}
	}
}
