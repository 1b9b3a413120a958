/*
 * Paints a one-line status bar for a running test, showing a direction arrow, the current set
 * point, the repeat number, and either a reading counter or a contact point's switch type.
 * Assigning RunningPointList subscribes the bar to that list's point-change event. Each change
 * runs on the control's thread, stores the new point and repaints. For process points with more
 * than one reading, the bar also listens to reading-index changes so the counter refreshes within
 * a point. Painting goes through an off-screen bitmap that is copied to the screen in one call.
 */
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using DRADETO.Documenting;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using DRADETO.Documenting.Types;
using DRADETO.Documenting.Runtime;
using SelreFen.Application.Core;
using SelreFen.OS;

namespace DRADETO.UI.Documenting.Test
{
    public class ucTestInfoBar : ucUserControl
    {
        public ucTestInfoBar()
        {
            InitializeComponent();

            this.Border = true;
            this.BackColor = ThemesManager.Theme.TitleBackClr;
            this.ForeColor = ThemesManager.Theme.InfoTextClr;
            this.Font = new Font("Lucida Sans Unicode", 12, FontStyle.Regular);
        }

        private IContainer components = null;
        /// <summary>
        /// This is null until the first point that is not auto-skipped arrives; while it is null,
        /// only the background and the bottom line are painted.
        /// </summary>
        TRunningPoint CurrentPoint { get; set; }
        private TRunningPointList _RunningPointList = null;
        public TRunningPointList RunningPointList
        {
            get { return _RunningPointList; }
            set
            {
                // Assigning the same list again does nothing, so the handler is not attached
                // twice.
                if (_RunningPointList != value)
                {
                    // Detaches from the previous list so that list no longer repaints this bar.
                    if (_RunningPointList != null) _RunningPointList.OnRunningPointChanged -= new RunningPointChangedHandle(_RunningPointList_OnRunningPointChanged);
                    _RunningPointList = value;

                    if (_RunningPointList != null)
                    {
                        // Removing before adding leaves at most one copy of the handler on the new
                        // list.
                        _RunningPointList.OnRunningPointChanged -= new RunningPointChangedHandle(_RunningPointList_OnRunningPointChanged);
                        _RunningPointList.OnRunningPointChanged += new RunningPointChangedHandle(_RunningPointList_OnRunningPointChanged);
                    }
                }
            }
        }

        private void _RunningPointList_OnRunningPointChanged(TRunningPointList sender, TRunningPoint curPoint, TRunningPoint prePoint, RunningPointChangedType changedType)
        {
            // The update runs through UIThreadSafe, so the state change and Refresh happen on the
            // control's thread.
            UIHelper.UIThreadSafe(this, () =>
            {
                // A null or auto-skipped point keeps the previous point on display, but the bar
                // still repaints.
                if (curPoint != null && !curPoint.IsAutoSkipped)
                {
                    this.CurrentPoint = curPoint;
                    //多次输出每点，则在ReadIndex发生变化时触发刷新页面。
                    if (this.CurrentPoint is TProcessRunningPoint && this.CurrentPoint.ReadingCount > 1)
                    {
                        // Removing before adding keeps a single reading-index subscription even if
                        // the same point is reported again.
                        this.CurrentPoint.OnReadingIndexChanged -= CurrentPoint_OnReadingIndexChanged;
                        this.CurrentPoint.OnReadingIndexChanged += CurrentPoint_OnReadingIndexChanged;
                    }
                }
                if (this.Visible) this.Refresh();
            });
        }

        private void CurrentPoint_OnReadingIndexChanged(TRunningPoint processRunningPoint, int readingIndex)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                if (this.Visible) this.Refresh();
            });
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Everything is drawn into a bitmap of the control's size and copied once at the end,
            // so the bar updates in one step.
            Bitmap bmp = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(bmp);
            Region r = new Region(this.ClientRectangle);
            g.Clip = r;
            g.Clear(this.BackColor);

            //绘制下横线
            Pen p = new Pen(this.BorderColor, this.BorderWidth);
            // The line is drawn at Height - 1, which is the last pixel row inside the control.
            g.DrawLine(p, 0, this.Height - 1, this.Width, this.Height - 1);


            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Center;

            if (this.CurrentPoint != null)
            {
                Image image;
                if (CurrentPoint.ProcessDirection == ProcessDirection.UP)
                    image = ImagesManager.UpArrow;
                else
                    image = ImagesManager.DownArrow;

                // Columns are fixed in pixels: the arrow starts at x = 10, the label runs from 30
                // to 120, the set value from 120 to 210, the repeat text from 210 to 350, and the
                // reading or switch text from 350 to 510.
                GraphicsHelper.DrawImageWithDefaultColorKey(g, image, new Rectangle(10, 0, image.Width, image.Height), Alignment.MiddleLeft);

                //DRADETO_SetPoint
                string setpointDescription = string.Format("{0}:", StringsManager.GetString("DRADETO_SetPoint"));
                g.DrawString(setpointDescription, this.Font, new SolidBrush(this.ForeColor), new Rectangle(30, 0, 90, this.Height), sf);
                //Set point
                g.DrawString(this.CurrentPoint.SetValue.ToString(), this.Font, new SolidBrush(this.ForeColor), new Rectangle(120, 0, 90, this.Height), sf);

                //Repeat x
                Rectangle rRepeat = new Rectangle(210, 0, 140, this.Height);
                // RepeatIndex is zero-based, so index 0 shows as repeat 1.
                string sRepeat = (StringsManager.GetString("DRADETO_Test_Repeats")) + " " + (this.CurrentPoint.RepeatIndex + 1);
                g.DrawString(sRepeat, this.Font, new SolidBrush(this.ForeColor), rRepeat, sf);

                //Readings
                if (this.CurrentPoint is TProcessRunningPoint)
                {
                    TProcessRunningPoint pPoint = (this.CurrentPoint as TProcessRunningPoint);
                    // The counter appears only for points with more than one reading; a
                    // ReadingIndex of 2 with 5 readings shows as 3/5.
                    if (pPoint.ReadingCount > 1)
                    {
                        //Reading
                        string sReading = string.Format("{0}: {1}/{2}", StringsManager.GetString("DRADETO_Task_Readings"), pPoint.ReadingIndex + 1, pPoint.ReadingCount);
                        g.DrawString(sReading, this.Font, new SolidBrush(this.ForeColor), new Rectangle(350, 0, 160, this.Height), sf);
                    }
                }
                else if (this.CurrentPoint is TContactRunningPoint)
                {
                    TContactRunningPoint cPoint = (this.CurrentPoint as TContactRunningPoint);
                    // This box starts after the repeat text, so the switch type is drawn in the
                    // area the reading counter uses.
                    Rectangle r1 = new Rectangle(350, 0, 160, this.Height);
                    // The enum's description is used as the resource key, so the label comes out
                    // localized.
                    string contactTypeString = StringsManager.GetString(EnumDescription.GetEnumDescription(cPoint.SwitchType));
                    g.DrawString(contactTypeString, this.Font, new SolidBrush(this.ForeColor), r1, sf);
                }
            }

            e.Graphics.DrawImage(bmp, 0, 0, new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
            // The graphics, bitmap and clip region are disposed only after the copy, because the
            // copy reads from the bitmap.
            g.Dispose();
            bmp.Dispose();
            r.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ucTestInfoBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "ucTestInfoBar";
            this.Size = new System.Drawing.Size(540, 30);
            this.ResumeLayout(false);
        }
    }
}
