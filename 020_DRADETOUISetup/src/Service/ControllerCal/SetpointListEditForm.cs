/*
 * Edits a list of calibration setpoints between a lower and an upper range value, shown as
 * numbered buttons in a scrolling panel with count controls at the side. The constructor loads the
 * caller's list and range. Changing the count with the up, down or count buttons goes through
 * PointsCount, which rebuilds a stepped list with GetTestPoints and GetRealPerLength; tapping one
 * point edits just that value. ShowPoints redraws the buttons and reuses the ones it created
 * earlier. Confirming runs the optional check handler on a copy of the points, and the form closes
 * only if the check passes.
 */
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using SelreFen.Conversion;
using DRADETO.UI.Components;

namespace DRADETO.UI.Setup.Service.ControllerCal
{
	public class SetpointListEditForm : ucForm
	{
		/// <summary>
		/// MinPointNumber is clamped to at least 2 and MaxPointNumber to at most 14. The two are
		/// not checked against each other.
		/// </summary>
		public int MinPointNumber
		{
			get
			{
                return _minPointNumber;
			}
			set
			{
				_minPointNumber = value >= 2 ? value : 2;
			}
		}
		public int MaxPointNumber
		{
			get
			{
                return _maxPointNumber;
			}
			set
			{
				_maxPointNumber = value > 14 ? 14 : value;
			}
		}
		/// <summary>
		/// Returns a copy, so callers cannot change the form's list.
		/// </summary>
		public float[] Points
		{
			get { return _points.ToArray(); }
		}
		public int PointsCount
		{
			get { return _pointsCount; }
			// Any change of count discards the current points, hand edits included, and rebuilds
			// count points across caLrv..caUrv. Setting the same count does nothing.
			set
			{
				if (_pointsCount != value)
				{
					_pointsCount = value;
					_points.Clear();
					_points.AddRange(GetTestPoints(caLrv,caUrv, _pointsCount));
					pnlPoints.SuspendLayout();

					ShowPoints(_points, _decimals);

					pnlPoints.ResumeLayout();
				}
			}
		}

        int _minPointNumber = 3;
        int _maxPointNumber = 7;
		/// <summary>
		/// _lrv/_urv are the caller's range, used for the title, the per-point limits and the
		/// check. caLrv/caUrv are the range that rebuilt points span.
		/// </summary>
		private float _lrv;
		private float _urv;
        private float caLrv;
        private float caUrv;
        private int _decimals;
		private List<float> _points = new List<float>();
		private CheckSetpointDataHandler checkSetpoints = null;


        /// <summary>
        /// Buttons created by ShowPoints, kept for reuse across redraws; entry i is the button for
        /// point i.
        /// </summary>
        List<ucIndexButton> indexButtonList = new List<ucIndexButton>();

        ucTitleBar titleBar;
		ucToolBar toolBar;
        ucPanel pnlPoints;
		ucToolButton btnCountUp;
		ucToolButton btnCount;
		ucToolButton btnCountDown;


        int _pointsCount = 0;
		/// <param name="checkHandler">检验入参</param>
		public SetpointListEditForm(float lrv, float urv, int decimals, List<float> pointList, int minCount, int maxCount, CheckSetpointDataHandler checkHandler)
		{
            InitializeComponent();

            this._lrv = lrv;
			this._urv = urv;

            switch (Module.Controller.Controller.Entity.ControllerType)
            {
                // For Pneu controllers, rebuilt points start no lower than 50; for example, lrv 0
                // and urv 600 give points from 50 to 600. Hand-edited points can still go down to
                // lrv.
                case Module.Controller.ControllerType.Pneu:
                    this.caLrv = Math.Max(lrv, 50);
                    this.caUrv = urv;
                    break;
                case Module.Controller.ControllerType.Hydr:
                default:
                    this.caLrv = lrv;
                    this.caUrv = urv;
                    break;
            }
            
			_decimals = decimals;

            MinPointNumber = minCount;
            MaxPointNumber = maxCount;

            checkSetpoints = checkHandler;

            this.SuspendLayout();
			//
			// titleBar
			//
            this.titleBar.Title = String.Format("({0} ~ {1})",
                TextConverter.Format(lrv, decimals,false),
                TextConverter.Format(urv, decimals, false));
			//
			// btnCountDown
			//
			this.btnCountDown.Image = ImagesManager.SpinDown;
			//
			// btnCountUp
			//
			this.btnCountUp.Image = ImagesManager.SpinUp;
            
			// btnCount.Tag holds the current count as a boxed int; the tap handlers cast it back.
			// _pointsCount starts at the loaded count, so confirming it unchanged keeps the list.
			this.btnCount.Text = pointList.Count.ToString();
            
			this.btnCount.Tag = pointList.Count;
			this._pointsCount = pointList.Count;

		    this._points.Clear();
		    this._points.AddRange(pointList);
		    //
		    // toolBar.BottomButton
		    //
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(OnOkClick);

            ShowPoints(_points, _decimals);

            this.ResumeLayout(false);
		}
		/// <summary>
		/// A handler that returns false leaves the form open with no message. With no handler, any
		/// list is accepted.
		/// </summary>
		private void OnOkClick(object sender,EventArgs e)
		{
			if( checkSetpoints != null )
			{
				if( checkSetpoints(Points,_lrv,_urv) )
					this.DialogResult = DialogResult.OK;
			}
			else
				this.DialogResult = DialogResult.OK;
		}

        /// <summary>
        /// Keeps the two ends exact and steps each interior point from the one before by the
        /// remaining span split over the remaining gaps, snapped and truncated to an integer. For
        /// example, Pneu with 50..600 and count 5: 550/4=137.5 snaps to 150, giving 200; 400/3
        /// snaps to 150, giving 350; 250/2=125 ties and keeps 100, giving 450. The result is
        /// 50,200,350,450,600.
        /// </summary>
        private List<float> GetTestPoints(float vlrv, float vurv, int count)
        {
            List<float> points = new List<float>();
            float span;
            float x;
            int i;
            float perlength;
            switch (Module.Controller.Controller.Entity.ControllerType)
            {
                case Module.Controller.ControllerType.Pneu:     //气压
                    span = vurv - vlrv;
                    points.Add(vlrv);
                    x = vlrv;
                    for (i = 1; i < count - 1; i++)
                    {
                        perlength = GetRealPerLength(span / (count - i));
                        x = (int)(x + perlength);
                        points.Add(x);
                        span = vurv - x;
                    }
                    points.Add(vurv);
                    break;
                case Module.Controller.ControllerType.Hydr:     //液压
                default:
                    // A negative lower value always brings in 0. If the negative part is more than
                    // 1.5 steps, a snapped midpoint is added as well and tempcount drops by one,
                    // so the total still comes to count.
                    if (vlrv < 0)
                    {
                        float neglrv = 0 - vlrv;
                        span = vurv - vlrv;
                        perlength = GetRealPerLength(span / count);
                        points.Add(vlrv);
                        int tempcount = count - 1;
                        if (neglrv > 1.5 * perlength)
                        {
                            float temppos = GetRealPerLength(neglrv / 2);
                            points.Add((int)(vlrv + temppos));
                            points.Add(0);
                            tempcount--;
                        }
                        else
                        {
                            points.Add(0);
                        }
                        float tempspan = vurv - 0;
                        x = 0;
                        for (i = 1; i < tempcount - 1; i++)
                        {
                            float tempPerlength = GetRealPerLength(tempspan / (tempcount - i));
                            x = (int)(x + tempPerlength);
                            points.Add(x);
                            tempspan = vurv - x;
                        }
                        points.Add(vurv);
                    }
                    else
                    {
                        span = vurv - vlrv;
                        points.Add(vlrv);
                        x = vlrv;
                        for (i = 1; i < count - 1; i++)
                        {
                            perlength = GetRealPerLength(span / (count - i));
                            x = (int)(x + perlength);
                            points.Add(x);
                            span = vurv - x;
                        }
                        points.Add(vurv);
                    }
                    break;
            }
            return points;
        }
		/// <summary>
		/// Snaps a step above 40 to the nearest of 50..300 and a step above 5 to the nearest of
		/// 10..40; anything else goes to the nearest integer, with halves rounded to even. Ties
		/// keep the smaller candidate, and steps over 300 become 300, so 7 gives 10 and 125 gives
		/// 100.
		/// </summary>
		private float GetRealPerLength(float perlength)
		{
			//最小刻度在后面的不考虑 如1.7这种刻度
			int[] cempertask = new int[]{};
			if(perlength >40)
			{
				cempertask = new int[]{50,100,150,200,250,300};
			}
			else if( perlength >5)
			{
				cempertask = new int[]{10,20,30,40};
			}
			else
			{
				return (int)Math.Round(perlength,0);
			}

			float chazhi = cempertask[0];
			float temp =Math.Abs(perlength-cempertask[0]);
			for(int i=1;i<cempertask.Length;i++)
			{
				if(Math.Abs(cempertask[i]-perlength) <temp)
				{
					chazhi = cempertask[i];
					temp = Math.Abs(cempertask[i]-perlength);
				}
			}
			return chazhi;
		}

		/// <summary>
		/// 显示点
		/// </summary>
        private void ShowPoints(List<float> points, int decimals)
        {
            // Up to 7 points use one 320-wide column, and 8 to 14 use two 200-wide columns. dw
            // spreads the columns across the 540-wide panel: (540-320)/2=110 for one column,
            // (540-400)/3=46 for two.
            int h = 50;
            int col = 2;
            int w = 320;
            int count = points.Count;
            if (count <= 7)
            {
                w = 320;
                col = 1;
            }
            else if (count <= 14)
            {
                w = 200;
                col = 2; 
            }
            
            // Clearing detaches the buttons but leaves them in indexButtonList. Later calls reuse
            // them and reset their Tag, which btn_Click reads as the point index, along with their
            // text and position.
            pnlPoints.Controls.Clear();
            
            int i = 0;
            int y = 0;
            int n = 0;
            int dw = (540 - w * col) / (col + 1);
            int dh = 7;
            foreach (var value in points)
            {
                ucIndexButton btn = null;
                if (!(i < indexButtonList.Count))
                {
                    btn = new ucIndexButton();
                    btn.Name = string.Format("btnPoint{0}", i);
                    btn.Border = true;
                    btn.AutoAdjustmentFont = true;
                    btn.Tapped += new EventHandler(btn_Click);
                    indexButtonList.Add(btn);
                }
                else
                {
                    btn = indexButtonList[i];
                }

                btn.Tag = i;
                btn.Location = new Point((dw + w) * n + dw, 15 + (dh + h) * y);
                btn.Size = new Size(w, h);
                btn.IndexText = string.Format("({0})", i + 1);
                btn.Text = TextConverter.Format(value, decimals);
                btn.Parent = pnlPoints;

                i++;
                y++;

                // A new column starts after the 7th and 14th button. Rows are 57 px apart,
                // starting at y=15.
                if (i == 7 || i == 14)
                {
                    y = 0;
                    n++;
                }
            }
        }
		/// <summary>
		/// Limits the entry to _lrv.._urv and rounds both the stored and the shown value to
		/// _decimals. Cancelling keeps the old value.
		/// </summary>
		private void btn_Click(object sender,EventArgs e)
		{
			ucIndexButton btn = sender as ucIndexButton;
			int index = (int)btn.Tag;

			NumericBox digital = new NumericBox();
			digital.Value = (float)Math.Round(_points[index], _decimals);
			digital.Decimals = _decimals;
			digital.LowLimit = _lrv;
			digital.HighLimit = _urv;

			digital.Title = string.Format("({0} ~ {1})",
				TextConverter.Format(digital.LowLimit,_decimals,false),
				TextConverter.Format(digital.HighLimit,_decimals,false));
			
			if( digital.ShowDialog() == DialogResult.OK )
			{
				_points[index] = (float)Math.Round(digital.ValueF, _decimals) ;
				btn.Text = TextConverter.Format(_points[index],_decimals);
			}
			digital.Dispose();
		}
		/// <summary>
		/// At MaxPointNumber the tap only plays the error sound. Otherwise the count goes up by one
		/// and PointsCount rebuilds the list.
		/// </summary>
		void btnCountUp_Tapped(object sender, EventArgs e)
		{
			int count = (int)this.btnCount.Tag;
			if( count >= MaxPointNumber)
			{
				Core.Sound.Error();
				return;
			}
			count +=1;
		
			this.btnCount.Tag = count;
			this.btnCount.Text = count.ToString();
			PointsCount = count;
		}
		/// <summary>
		/// The input box limits the typed count to MinPointNumber..MaxPointNumber. Entering the
		/// current count leaves the points untouched.
		/// </summary>
		void btnCount_Tapped(object sender, EventArgs e)
		{
			NumericBox input = new NumericBox();
			input.Style = TextStyle.Integer;
			input.Decimals = 0;
			input.Value = (int)this.btnCount.Tag;
			input.LowLimit = MinPointNumber;
			input.HighLimit = MaxPointNumber;

			input.Title = String.Format("({0} ~ {1})",
				(int)input.LowLimit,
				(int)input.HighLimit);
			if( input.ShowDialog() == DialogResult.OK)
			{
				int count = (int)input.ValueF;

				this.btnCount.Text = count.ToString();
				this.btnCount.Tag = count;
				PointsCount= count;
			}
			input.Dispose();
		}
		/// <summary>
		/// Works like btnCountUp_Tapped but stops at MinPointNumber.
		/// </summary>
		void btnCountDown_Tapped(object sender, EventArgs e)
		{

			int count = (int)this.btnCount.Tag;
			if (count <= MinPointNumber)
			{
				Core.Sound.Error();
				return;
			}
			count -= 1;
			
			this.btnCount.Tag = count;
			this.btnCount.Text = count.ToString();
			PointsCount = count;
		}

        #region
        System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Puts the count up, count and count down buttons at y 80, 160 and 240 in the tool bar,
        /// and the 540×425 points panel under the title bar. ShowPoints' spacing relies on that 540
        /// width.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnCountUp = new DRADETO.Windows.Forms.ucToolButton();
            this.btnCount = new DRADETO.Windows.Forms.ucToolButton();
            this.btnCountDown = new DRADETO.Windows.Forms.ucToolButton();
            this.pnlPoints = new DRADETO.Windows.Forms.ucPanel();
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
            this.btnCountUp.TabIndex = 13;
            this.btnCountUp.TransParent = true;
            this.btnCountUp.Tapped += new System.EventHandler(this.btnCountUp_Tapped);
            // 
            // btnCount
            // 
            this.btnCount.IsDownBorder = true;
            this.btnCount.Location = new System.Drawing.Point(10, 160);
            this.btnCount.Name = "btnCount";
            this.btnCount.Size = new System.Drawing.Size(80, 80);
            this.btnCount.TabIndex = 14;
            this.btnCount.TransParent = true;
            this.btnCount.Tapped += new System.EventHandler(this.btnCount_Tapped);
            // 
            // btnCountDown
            // 
            this.btnCountDown.IsDownBorder = true;
            this.btnCountDown.Location = new System.Drawing.Point(10, 240);
            this.btnCountDown.Name = "btnCountDown";
            this.btnCountDown.Size = new System.Drawing.Size(80, 80);
            this.btnCountDown.TabIndex = 15;
            this.btnCountDown.TransParent = true;
            this.btnCountDown.Tapped += new System.EventHandler(this.btnCountDown_Tapped);
            // 
            // pnlPoints
            // 
            this.pnlPoints.AutoScroll = true;
            this.pnlPoints.Location = new System.Drawing.Point(0, 55);
            this.pnlPoints.Name = "pnlPoints";
            this.pnlPoints.Size = new System.Drawing.Size(540, 425);
            // 
            // PointListEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnlPoints);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PointListEditForm";
            this.Text = "PointListEditForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
