/*
 * Lets the user edit one shared list of setpoints for two instruments and choose, per instrument,
 * which points are active. The constructor copies the given points into First and Second, builds a
 * combined range and decimal count from both instruments, and draws one row per point through
 * ShowPoints. Changing the count with the arrow buttons or the count dialog sets PointsCount,
 * which regenerates both lists as evenly spaced points and redraws them. Editing a value writes
 * the same value into both lists at that index, while each check column toggles validity for one
 * instrument and keeps at least one point valid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using SelreFen.Application.Core;

using DRADETO.Core;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Types;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Conversion;
using SelreFen.OS;

namespace DRADETO.UI.Documenting.Tasks.TaskDetail
{
	public class ConfigSetpointsForm : ucForm
	{
		#region ====== 常量 ======
		/// <summary>
		/// Bounds on the point count, enforced by the arrow buttons and by the count dialog's
		/// limits.
		/// </summary>
		private const int MinPointNumber = 1;
		private const int MaxPointNumber = 17;
		#endregion

		#region ====== 字段======
		/// <summary>
		/// The two lists stay index-aligned: row i shows First[i]'s value and the validity of both
		/// First[i] and Second[i], so Second must be at least as long as First.
		/// </summary>
		private List<TPoint> _first = new List<TPoint>();
		private List<TPoint> _second = new List<TPoint>();
		/// <summary>
		/// 点的序号和值及是否有效
		/// </summary>		
		public List<TPoint> First
		{
			get { return _first; }
			set { _first = value; }
		}

		public List<TPoint> Second
		{
			get { return _second; }
			set { _second = value; }
		}

		private TInstrument _firstDevice = null;
		private TInstrument _secondDevice = null;
		/// <summary>
		/// Union of both instruments' input ranges, used to generate points and to set the value
		/// dialog's limits.
		/// </summary>
		private double _lrv;
		private double _urv;
		private int _decimals;
		private string _unitName = string.Empty;
		#endregion

		#region ======= 其他 ======
		/// <summary>
		/// 点的数量
		/// </summary>
		public int PointsCount
		{
			get { return _pointsCount; }
			set
			{
				// Setting the same count does nothing, so points already edited by hand are kept.
				if (_pointsCount != value)
				{
					_pointsCount = value;
					_first.Clear();
					_second.Clear();
					// Each list gets its own fresh Guids and all points start valid, then First
					// takes Second's ids so each row's pair shares one id; earlier edits and
					// unchecked points are lost.
					_first.AddRange(GetTestPoints(_lrv, _urv, _pointsCount));
					_second.AddRange(GetTestPoints(_lrv, _urv, _pointsCount));
					for (int i = 0; i < _first.Count; i++)
						_first[i].Id = _second[i].Id;

					pnlPoints.SuspendLayout();
					ShowPoints();
					pnlPoints.ResumeLayout();
				}
			}
		}
		/// <summary>
		/// Row controls are cached by index and reused on later redraws; the lists grow but never
		/// shrink, and rows beyond the count are dropped only from the panel.
		/// </summary>
		private List<ucIndexButton> indexButtonList = new List<ucIndexButton>();
		private List<ucButton> firstCheckButtonList = new List<ucButton>();
		private List<ucButton> secondCheckButtonList = new List<ucButton>();
		private int _pointsCount = 0;
		#endregion

		#region ====== 构造 ======
		public ConfigSetpointsForm(TInstrument firstDevice, List<TPoint> first, TInstrument secondDevice, List<TPoint> second)
		{
			InitializeComponent();

			this.SuspendLayout();

			// The lists are appended to, not replaced. Because IsValid is set through the list
			// indexer, TPoint is a reference type, so toggling validity changes the passed-in
			// objects, while value edits swap in new objects in these lists only.
			First.AddRange(first);
			Second.AddRange(second);
			_firstDevice = firstDevice;
			_secondDevice = secondDevice;
			// The unit name comes from the first device only.
			_unitName = _firstDevice.InputInfo.Unit.Name;
			// For example, a first range of 0..100 and a second of -10..50 give a combined range
			// of -10..100.
			_lrv = _firstDevice.InputInfo.Lrv < _secondDevice.InputInfo.Lrv ? _firstDevice.InputInfo.Lrv : _secondDevice.InputInfo.Lrv;
			_urv = _firstDevice.InputInfo.Urv > _secondDevice.InputInfo.Urv ? _firstDevice.InputInfo.Urv : _secondDevice.InputInfo.Urv;
			_decimals = _firstDevice.InputInfo.Decimals > _secondDevice.InputInfo.Decimals ? _firstDevice.InputInfo.Decimals : _secondDevice.InputInfo.Decimals;
			titleBar.Title = string.Format("({0} ~ {1}) {2}", _lrv.Format(_decimals, false), _urv.Format(_decimals, false), _unitName);

			lblSetpoint.Text = StringsManager.GetString("DRADETO_SetPoint");// "给定点";
			lblFirst.Text = _firstDevice.Name;
			lblSecond.Text = _secondDevice.Name;

			lblFirst.Font = lblSecond.Font = lblSetpoint.Font = new System.Drawing.Font("Lucida Sans Unicode", 13F);

			btnCountDown.Image = ImagesManager.SpinDown;
			btnCountUp.Image = ImagesManager.SpinUp;
			// btnCount.Tag holds the count as a boxed int that the count handlers cast back. The
			// field is set directly rather than through PointsCount so the passed-in points are
			// not regenerated.
			btnCount.Text = First.Count.ToString();
			btnCount.Tag = First.Count;
			_pointsCount = First.Count;
			ShowPoints();

			this.ResumeLayout(false);
		}

		#endregion
		private void ShowPoints()
		{
			int btnheight = 60;
			int btnWidth = 260;
			int checkwidth = 80;
			//显示测试点的面板
			int pointsCount = First.Count;
			pnlPoints.SuspendLayout();
			// The current scroll position is kept within the new content height, and rows are placed
			// relative to it so a redraw does not jump back to the top.
			int scrollpos = pnlPoints.GetScrollInfo().nPos;
			// Content height is 5 + 70 × count. With 10 points that is 705, so a 380-high panel
			// allows a scroll position of at most 325. When the content is shorter than the panel,
			// the negative bound is raised to 0.
			scrollpos = Math.Max(0, Math.Min(scrollpos, 5 + (10 + btnheight) * pointsCount - pnlPoints.Height));
			int top = -scrollpos;

			// Clearing only detaches the controls. Tapped handlers are attached only when a
			// control is first created, so reused controls are never subscribed twice.
			pnlPoints.Controls.Clear();
			for (int i = 0; i < pointsCount; i++)
			{
				ucIndexButton btnPoint = null;
				if (i >= indexButtonList.Count)
				{
					btnPoint = new ucIndexButton();
					btnPoint.Name = string.Format("btnPoint{0}", i);
					btnPoint.Border = true;
					btnPoint.AutoAdjustmentFont = true;
					btnPoint.Tapped += new EventHandler(pointBtn_Tapped);
					indexButtonList.Add(btnPoint);
				}
				else
					btnPoint = indexButtonList[i];

				// The row index in Tag is what the tap handlers use to find the point.
				btnPoint.Tag = i;
				btnPoint.Location = new Point(20, top + 5 + (10 + btnheight) * i);
				btnPoint.Size = new Size(btnWidth, btnheight);
				btnPoint.IndexText = string.Format("({0})", (i + 1));
				btnPoint.Text = First[i].SetValue.Value.Format(_decimals);
				btnPoint.Parent = pnlPoints;

				ucButton firstCheckBtn = null;
				if (i >= firstCheckButtonList.Count)
				{
					firstCheckBtn = new ucButton();
					firstCheckBtn.Name = string.Format("firstCheckbtn{0}", i);
					firstCheckBtn.Border = false;
					firstCheckBtn.AutoAdjustmentFont = true;
					firstCheckBtn.Tapped += new EventHandler(firstCheckBtn_Tapped);
					firstCheckButtonList.Add(firstCheckBtn);
				}
				else
					firstCheckBtn = firstCheckButtonList[i];

				firstCheckBtn.Tag = i;
				firstCheckBtn.Location = new Point(320, top + 5 + (10 + btnheight) * i);
				firstCheckBtn.Size = new Size(checkwidth, btnheight);
				firstCheckBtn.Image = First[i].IsValid ? ImagesManager.CheckBox_Checked : ImagesManager.CheckBox_UnChecked;
				firstCheckBtn.Parent = pnlPoints;

				ucButton secondCheckBtn = null;
				if (i >= secondCheckButtonList.Count)
				{
					secondCheckBtn = new ucButton();
					secondCheckBtn.Name = string.Format("secondCheckbtn{0}", i);
					secondCheckBtn.Border = false;
					secondCheckBtn.AutoAdjustmentFont = true;
					secondCheckBtn.Tapped += new EventHandler(secondCheckBtn_Tapped);
					secondCheckButtonList.Add(secondCheckBtn);
				}
				else
					secondCheckBtn = secondCheckButtonList[i];

				secondCheckBtn.Tag = i;
				secondCheckBtn.Location = new Point(440, top + 5 + (10 + btnheight) * i);
				secondCheckBtn.Size = new Size(checkwidth, btnheight);
				secondCheckBtn.Image = Second[i].IsValid ? ImagesManager.CheckBox_Checked : ImagesManager.CheckBox_UnChecked;
				secondCheckBtn.Parent = pnlPoints;
			}
			// top now equals the content bottom minus the scroll position, so adding scrollpos
			// back gives the full content height.
			top += (5 + (10 + btnheight) * pointsCount);

			// Passes the kept position, the panel height and the full content height, so the
			// scroll bar matches the rebuilt rows.
			pnlPoints.SetScrollInfo(new SCROLLINFO(scrollpos, pnlPoints.Height, 0, top + scrollpos));
			pnlPoints.ResumeLayout();
		}
		/// <summary>
		/// 获取给定点
		/// </summary>
		/// <param name="lrv"></param>
		/// <param name="urv"></param>
		/// <returns></returns>
		private List<TPoint> GetTestPoints(double lrv, double urv, int count)
		{
			List<TPoint> tPoints = new List<TPoint>();
			if (count > 1)
			{
				// Points run from lrv to urv inclusive; for lrv 0, urv 100 and count 5, d is 25,
				// giving 0, 25, 50, 75, 100.
				double d = (urv - lrv) / (count - 1);
				for (int i = 0; i < count; i++)
				{
					var value = lrv + i * d;
					var id = Guid.NewGuid();
					tPoints.Add(new TPoint(id, true, new TValue(value, _decimals)));
				}
			}
			else
			{
				// A count of 1 or less yields a single point at lrv.
				var id = Guid.NewGuid();
				tPoints.Add(new TPoint(id, true, new TValue(lrv, _decimals)));
			}
			return tPoints;
		}

		private void pointBtn_Tapped(object sender, EventArgs e)
		{
			ucIndexButton btn = sender as ucIndexButton;
			int index = (int)btn.Tag;

			NumericBox numberBox = new NumericBox();
			// The current value is rounded to the form's decimals and narrowed to float for the
			// dialog.
			numberBox.Value = (float)Math.Round(First[index].SetValue.Value, _decimals);
			numberBox.Decimals = _decimals;
			// The allowed input reaches 10% of the span beyond each end, so a range of 0..100
			// accepts -10..110.
			numberBox.LowLimit = _lrv - (_urv - _lrv) * 0.1;
			numberBox.HighLimit = _urv + (_urv - _lrv) * 0.1;
			numberBox.Title = string.Format("({0} ~ {1}) {2}", numberBox.LowLimit.Format(_decimals, false), numberBox.HighLimit.Format(_decimals, false), _unitName);
			if (numberBox.ShowDialog() == DialogResult.OK)
			{
				// Both entries are replaced with the same value, keeping their Id and IsValid, but
				// each is stored with its own device's decimal count.
				First[index] = new TPoint(First[index].Id, First[index].IsValid, new SelreFen.Application.Core.TValue(numberBox.ValueF, _firstDevice.InputInfo.Decimals));
				Second[index] = new TPoint(Second[index].Id, Second[index].IsValid, new SelreFen.Application.Core.TValue(numberBox.ValueF, _secondDevice.InputInfo.Decimals));

				btn.Text = numberBox.ValueF.Format(_decimals);
			}

			numberBox.Dispose();
		}

		private void firstCheckBtn_Tapped(object sender, EventArgs e)
		{
			ucButton btn = sender as ucButton;
			int index = (int)btn.Tag;
			// Unchecking the last valid point is refused with an error sound. Checking a point is
			// always allowed.
			if ((GetValidCount(First) <= 1) && First[index].IsValid)
			{
				Sound.Error();
				return;
			}
			First[index].IsValid = !First[index].IsValid;
			btn.Image = First[index].IsValid ? ImagesManager.CheckBox_Checked : ImagesManager.CheckBox_UnChecked;
		}

		private void secondCheckBtn_Tapped(object sender, EventArgs e)
		{
			ucButton btn = sender as ucButton;
			int index = (int)btn.Tag;
			if ((GetValidCount(Second) <= 1) && Second[index].IsValid)
			{
				Sound.Error();
				return;
			}
			Second[index].IsValid = !Second[index].IsValid;
			btn.Image = Second[index].IsValid ? ImagesManager.CheckBox_Checked : ImagesManager.CheckBox_UnChecked;
		}

		private int GetValidCount(List<TPoint> points)
		{
			int num = 0;
			for (int i = 0; i < points.Count; i++)
			{
				if (points[i].IsValid) num += 1;
			}
			return num;
		}


		#region ====== 上箭头 ======
		private void btnCountUp_Tapped(object sender, EventArgs e)
		{
			int count = (int)btnCount.Tag;
			// Refuses to go above 17 points.
			if (count >= MaxPointNumber)
			{
				Sound.Error();
				return;
			}

			count += 1;
			btnCount.Tag = count;
			btnCount.Text = count.ToString();
			// Going through the property regenerates both lists and redraws the rows.
			this.PointsCount = count;
		}
		#endregion

		#region ====== 显示按钮 ======
		private void btnCount_Tapped(object sender, EventArgs e)
		{
			NumericBox numberBox = new NumericBox();
			numberBox.Style = TextStyle.Integer;
			numberBox.Decimals = 0;
			numberBox.Value = (int)btnCount.Tag;
			numberBox.LowLimit = MinPointNumber;
			numberBox.HighLimit = MaxPointNumber;
			numberBox.Title = string.Format("({0} ~ {1})", (int)numberBox.LowLimit, (int)numberBox.HighLimit);
			if (numberBox.ShowDialog() == DialogResult.OK)
			{
				// The dialog value is truncated to an int. Choosing the current count leaves the
				// points as they are.
				int count = (int)numberBox.ValueF;
				btnCount.Text = count.ToString();
				btnCount.Tag = count;
				this.PointsCount = count;
			}
			numberBox.Dispose();
		}
		#endregion

		#region ====== 下箭头 ======
		private void btnCountDown_Tapped(object sender, EventArgs e)
		{
			int count = (int)btnCount.Tag;
			if (count <= MinPointNumber)
			{
				Sound.Error();
				return;
			}

			count -= 1;
			btnCount.Tag = count;
			btnCount.Text = count.ToString();
			this.PointsCount = count;
		}
		#endregion
		/// <summary>
		/// 释放资源
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here; the cached row controls are owned by
			// the panel while they are attached.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Windows 窗体设计器生成的代码
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 设计器支持所需的方法 - 不要
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.titleBar = new DRADETO.UI.Components.ucTitleBar();
			this.toolBar = new DRADETO.UI.Components.ucToolBar();
			this.btnCountUp = new DRADETO.Windows.Forms.ucToolButton();
			this.btnCount = new DRADETO.Windows.Forms.ucToolButton();
			this.btnCountDown = new DRADETO.Windows.Forms.ucToolButton();
			this.pnlPoints = new DRADETO.Windows.Forms.ucPanel();
			this.lblSetpoint = new DRADETO.Windows.Forms.ucLabel();
			this.lblFirst = new DRADETO.Windows.Forms.ucLabel();
			this.lblSecond = new DRADETO.Windows.Forms.ucLabel();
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
			this.toolBar.Controls.Add(this.btnCountUp);
			this.toolBar.Controls.Add(this.btnCount);
			this.toolBar.Controls.Add(this.btnCountDown);
			this.toolBar.Location = new System.Drawing.Point(540, 0);
			this.toolBar.Name = "toolBar";
			// 
			// btnCountUp
			// 
			this.btnCountUp.IsDownBorder = true;
			this.btnCountUp.Location = new System.Drawing.Point(10, 80);
			this.btnCountUp.Name = "btnCountUp";
			this.btnCountUp.Size = new System.Drawing.Size(80, 80);
			this.btnCountUp.TabIndex = 14;
			this.btnCountUp.TransParent = true;
			this.btnCountUp.Tapped += new System.EventHandler(this.btnCountUp_Tapped);
			// 
			// btnCount
			// 
			this.btnCount.IsDownBorder = true;
			this.btnCount.Location = new System.Drawing.Point(10, 160);
			this.btnCount.Name = "btnCount";
			this.btnCount.Size = new System.Drawing.Size(80, 80);
			this.btnCount.TabIndex = 16;
			this.btnCount.TransParent = true;
			this.btnCount.Tapped += new System.EventHandler(this.btnCount_Tapped);
			// 
			// btnCountDown
			// 
			this.btnCountDown.IsDownBorder = true;
			this.btnCountDown.Location = new System.Drawing.Point(10, 240);
			this.btnCountDown.Name = "btnCountDown";
			this.btnCountDown.Size = new System.Drawing.Size(80, 80);
			this.btnCountDown.TabIndex = 17;
			this.btnCountDown.TransParent = true;
			this.btnCountDown.Tapped += new System.EventHandler(this.btnCountDown_Tapped);
			// 
			// pnlPoints
			// 
			this.pnlPoints.AutoScroll = true;
			this.pnlPoints.Location = new System.Drawing.Point(0, 100);
			this.pnlPoints.Name = "pnlPoints";
			this.pnlPoints.Size = new System.Drawing.Size(540, 380);
			// 
			// lblSetpoint
			// 
			this.lblSetpoint.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
			this.lblSetpoint.Location = new System.Drawing.Point(0, 55);
			this.lblSetpoint.Name = "lblSetpoint";
			this.lblSetpoint.Size = new System.Drawing.Size(300, 45);
			this.lblSetpoint.TabIndex = 2;
			this.lblSetpoint.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Right_Left_Vertical_Horizontal;
			// 
			// lblFirst
			// 
			this.lblFirst.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
			this.lblFirst.Location = new System.Drawing.Point(300, 55);
			this.lblFirst.Name = "lblFirst";
			this.lblFirst.Size = new System.Drawing.Size(120, 45);
			this.lblFirst.TabIndex = 3;
			this.lblFirst.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Right_Left_Vertical_Horizontal;
			// 
			// lblSecond
			// 
			this.lblSecond.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
			this.lblSecond.Location = new System.Drawing.Point(420, 55);
			this.lblSecond.Name = "lblSecond";
			this.lblSecond.Size = new System.Drawing.Size(120, 45);
			this.lblSecond.TabIndex = 4;
			this.lblSecond.TextImageRelationStyle = DRADETO.Windows.Forms.TextImageRelationStyle.Right_Left_Vertical_Horizontal;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.lblSetpoint);
			this.Controls.Add(this.pnlPoints);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.titleBar);
			this.Controls.Add(this.lblFirst);
			this.Controls.Add(this.lblSecond);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "ConfigSetpointsForm";
			this.Text = "ConfigSetpointsForm";
			this.toolBar.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private DRADETO.UI.Components.ucTitleBar titleBar;
		private DRADETO.UI.Components.ucToolBar toolBar;
		/// <summary>
		/// Hosts the point rows; ShowPoints sets its scroll range and position itself.
		/// </summary>
		private DRADETO.Windows.Forms.ucPanel pnlPoints;
		private DRADETO.Windows.Forms.ucToolButton btnCountUp;
		private DRADETO.Windows.Forms.ucToolButton btnCount;
		private DRADETO.Windows.Forms.ucToolButton btnCountDown;
		private DRADETO.Windows.Forms.ucLabel lblSetpoint;
		private DRADETO.Windows.Forms.ucLabel lblFirst;
		private DRADETO.Windows.Forms.ucLabel lblSecond;
		#endregion
	}
}
