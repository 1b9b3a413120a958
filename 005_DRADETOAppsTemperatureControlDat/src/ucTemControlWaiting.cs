/*
 * Draws a waiting indicator as a vertical bar that fills from the start temperature toward the
 * target temperature. The bar fills upward in red when the target is above the start and downward
 * in blue otherwise. A grey line and the formatted target value mark the goal. Each setter stores
 * one value and repaints immediately. Painting goes to an off-screen bitmap that is then copied to
 * the control.
 */
using System.Windows.Forms;
using System.Drawing;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace DRADETO.Apps.TemperatureControlDataLogging
{
    class ucTemControlWaiting : ucBaseControl
    {
        /// <summary>
        /// The setter ignores the value and always applies 170x200, the size that the hard-coded
        /// drawing coordinates assume.
        /// </summary>
        public new Size Size
        {
            get { return base.Size; }
            set { base.Size = new Size(170, 200); }
        }

        Color trendingUpClr = Color.FromArgb(0xFE, 0x0F, 0x0F);
        Color trendingDownClr = Color.FromArgb(0x00, 0x80, 0xFD);
        Color targetClr = Color.FromArgb(0x94, 0x96, 0x94);

        Image trendingUpImage = ImagesManager.ControlCurveUp;
        Image trendingDownImage = ImagesManager.ControlCurveDown;

        /// <summary>
        /// These defaults are shown until the setters are called.
        /// </summary>
        private double _targetTem = 60;
        private double _currentTem = 40;
        private double _startTem = 30;

        public ucTemControlWaiting()
        {
            this.BackColor = ThemesManager.Theme.BackColor;
        }

        public void SetStartTemperature(double start)
        {
            _startTem = start;
            Refresh();
        }

        public void SetTargetTemperature(double target)
        {
            _targetTem = target;
            Refresh();
        }

        public void SetCurrentTemperature(double current)
        {
            _currentTem = current;
            Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            // Everything is composed on a bitmap cleared to BackColor and then drawn in one call,
            // which, together with the empty OnPaintBackground, avoids flicker.
            Bitmap backImage = new Bitmap(Width, Height);
            Graphics graph = Graphics.FromImage(backImage);
            graph.Clear(BackColor);

            SolidBrush targetBrush = new SolidBrush(targetClr);
            Font textFont = new Font("Lucida Sans Unicode", 16);

            // The direction depends only on start versus target; an equal start and target takes
            // the downward branch.
            bool bTrendingUp = _startTem < _targetTem;

            SolidBrush trendingBrush;
            if (bTrendingUp)
            {          
                trendingBrush = new SolidBrush(trendingUpClr);
                GraphicsHelper.DrawImageWithDefaultColorKey(graph,
                    trendingUpImage,
                    new Rectangle(0, 0, 120, 200),
                    new Rectangle(0, 0, trendingUpImage.Width, trendingUpImage.Height),
                    Alignment.Left | Alignment.Middle);

                graph.DrawLine(new Pen(targetClr, 2), 48, 22, 98, 22);
                graph.DrawString(SelreFen.Conversion.TextConverter.Format(_targetTem, 3, false), textFont, targetBrush, new Rectangle(98, 12, 72, 50));

                double step = _targetTem - _startTem;
                // The bar spans 110 pixels at full progress, for example start 30, target 60,
                // current 40 gives 10/30*110 = 36, which is drawn from y 95 to 131.
                int start = (int)((_currentTem - _startTem) / step * 110);
                // The bar is clamped only at the bottom, so a current value behind the start draws
                // an empty bar.
                start = start < 0 ? 0 : start;
                graph.FillRectangle(trendingBrush, new Rectangle(48, 131 - start, 24, start));

                trendingBrush.Dispose();
            }
            else
            {
                trendingBrush = new SolidBrush(trendingDownClr);
                GraphicsHelper.DrawImageWithDefaultColorKey(graph,
                    trendingDownImage,
                    new Rectangle(0, 0, 120, 200),
                    new Rectangle(0, 0, trendingDownImage.Width, trendingDownImage.Height),
                    Alignment.Left | Alignment.Middle);

                graph.DrawLine(new Pen(targetClr, 2), 48, 130, 98, 130);
                graph.DrawString(SelreFen.Conversion.TextConverter.Format(_targetTem, 3, false), textFont, targetBrush, new Rectangle(98, 110, 72, 50));

                double step = _startTem - _targetTem;
                // For example, start 80, target 60, current 70 gives 10/20*110 = 55, so the bar
                // runs from y 76 down to its fixed bottom at 131.
                int start = (int)((_startTem - _currentTem) / step * 110);
                start = start < 0 ? 0 : start;
                graph.FillRectangle(trendingBrush, new Rectangle(48, 21 + start, 24, 110-start));

                trendingBrush.Dispose();
            }

            targetBrush.Dispose();

            g.DrawImage(backImage, 0, 0);

            graph.Dispose();
            backImage.Dispose();
        }

        /// <summary>
        /// This is left empty so the background is not erased before OnPaint, which covers the
        /// whole area with its bitmap.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
