/*
 * Draws a button with optional lines along its top, bottom and right edges. Each flag's setter
 * invalidates the control so it repaints, and OnPaint draws the chosen lines over what the base
 * button painted.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// A button of a tool bar: an image button drawn with separator lines on the sides the
    /// caller chooses (IsUpBorder, IsDownBorder, IsRightBorder).
    /// </summary>
    public class ucToolButton : ucButton
    {
        private bool isUpBorder;
        private bool isDownBorder;
        private bool isRightBorder;

        [DefaultValue(false)]
        public bool IsUpBorder
        {
            get { return isUpBorder; }
            set { isUpBorder = value; Invalidate(); }
        }

        [DefaultValue(false)]
        public bool IsDownBorder
        {
            get { return isDownBorder; }
            set { isDownBorder = value; Invalidate(); }
        }

        [DefaultValue(false)]
        public bool IsRightBorder
        {
            get { return isRightBorder; }
            set { isRightBorder = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The pen is disposed once the three lines are drawn. Its colour and width are read
            // from the base control at paint time, so they follow any change made before the
            // repaint.
            using (Pen pen = new Pen(BorderColor, BorderWidth))
            {
                if (isUpBorder) e.Graphics.DrawLine(pen, 0, 0, Width, 0);
                // The bottom and right lines sit at Height - 1 and Width - 1 because a line at
                // Height or Width would fall just outside the control. For Height 40, the bottom
                // line is drawn at y = 39.
                if (isDownBorder) e.Graphics.DrawLine(pen, 0, Height - 1, Width, Height - 1);
                if (isRightBorder) e.Graphics.DrawLine(pen, Width - 1, 0, Width - 1, Height);
            }
        }
    }
}
