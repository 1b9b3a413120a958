using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// Base of the touch controls: draws its own background and border and answers the mouse as a
    /// finger. A press and release inside the control is a tap and raises Click and Tapped, unless
    /// the control is locked or disabled; with IsForwardingClickToParent the tap goes to the parent
    /// touch control instead.
    /// </summary>
    public class ucBaseControl : UserControl
    {
        private bool border;
        private Color borderColor = ThemesManager.Theme.LineClr;
        private int borderWidth = 1;
        private bool transParent;
        private bool pressed;

        /// <summary>
        /// Raised when the user taps the control.
        /// </summary>
        public event EventHandler Tapped;

        public ucBaseControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            // Click comes with the tap (OnTapped), not from the window's own mouse handling.
            SetStyle(ControlStyles.StandardClick, false);
        }

        /// <summary>
        /// True while the control runs inside the forms designer rather than the program.
        /// </summary>
        public static bool IsDesignMode
        {
            get { return LicenseManager.UsageMode == LicenseUsageMode.Designtime; }
        }

        /// <summary>
        /// A locked control is drawn as usual but raises no Tapped.
        /// </summary>
        [DefaultValue(false)]
        public bool Locked { get; set; }

        /// <summary>
        /// Draws a border line around the control.
        /// </summary>
        [DefaultValue(false)]
        public bool Border
        {
            get { return border; }
            set { border = value; Invalidate(); }
        }

        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; Invalidate(); }
        }

        [DefaultValue(1)]
        public int BorderWidth
        {
            get { return borderWidth; }
            set { borderWidth = value; Invalidate(); }
        }

        /// <summary>
        /// The parent's background shows through; no own background is painted.
        /// </summary>
        [DefaultValue(false)]
        public bool TransParent
        {
            get { return transParent; }
            set { transParent = value; Invalidate(); }
        }

        /// <summary>
        /// A tap on this control is raised as a tap of the parent touch control.
        /// </summary>
        [DefaultValue(false)]
        public bool IsForwardingClickToParent { get; set; }

        /// <summary>
        /// Shrinks the font until the text fits the control's width.
        /// </summary>
        [DefaultValue(false)]
        public bool AutoAdjustmentFont { get; set; }

        /// <summary>
        /// True while the finger is down on the control.
        /// </summary>
        protected bool Pressed
        {
            get { return pressed; }
        }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; Invalidate(); }
        }

        /// <summary>
        /// Runs the action on the control's UI thread (waits for it when called from another thread;
        /// a polling thread never runs it while the control has no window yet), as UIHelper does.
        /// </summary>
        public void UIThread(Action action)
        {
            SelreFen.OS.UIHelper.UIThread(this, new SelreFen.OS.UIThreadDelegate(action));
        }

        /// <summary>
        /// As UIThread, but does nothing once the control is disposed or has no window yet.
        /// </summary>
        public void UIThreadSafe(Action action)
        {
            SelreFen.OS.UIHelper.UIThreadSafe(this, new SelreFen.OS.UIThreadDelegate(action));
        }

        /// <summary>
        /// Raises Click and Tapped (or forwards the tap to the parent touch control).
        /// </summary>
        protected virtual void OnTapped(EventArgs e)
        {
            if (IsForwardingClickToParent)
            {
                ucBaseControl parent = Parent as ucBaseControl;
                if (parent != null)
                {
                    parent.PerformTap();
                    return;
                }
            }
            OnClick(e);
            if (Tapped != null) Tapped(this, e);
        }

        /// <summary>
        /// Acts as if the user tapped the control.
        /// </summary>
        internal void PerformTap()
        {
            if (Locked || !Enabled) return;
            OnTapped(EventArgs.Empty);
        }

        /// <summary>
        /// Makes the current touch no tap (the finger is scrolling a list).
        /// </summary>
        internal void CancelTap()
        {
            if (!pressed) return;
            pressed = false;
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (Locked || !Enabled) return;
            pressed = true;
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!pressed) return;
            pressed = false;
            Invalidate();
            if (ClientRectangle.Contains(e.Location)) PerformTap();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (transParent && Parent != null)
            {
                // Paint the parent's background into this area so the control looks see-through.
                System.Drawing.Drawing2D.GraphicsState state = e.Graphics.Save();
                e.Graphics.TranslateTransform(-Left, -Top);
                using (PaintEventArgs pe = new PaintEventArgs(e.Graphics, new Rectangle(Location, Size)))
                {
                    InvokePaintBackground(Parent, pe);
                }
                e.Graphics.Restore(state);
                return;
            }
            base.OnPaintBackground(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawBorder(e.Graphics);
        }

        /// <summary>
        /// Draws the border when Border is set.
        /// </summary>
        protected virtual void DrawBorder(Graphics g)
        {
            if (!border || borderWidth <= 0) return;
            using (Pen pen = new Pen(borderColor, borderWidth))
            {
                int half = borderWidth / 2;
                g.DrawRectangle(pen, half, half, Width - borderWidth, Height - borderWidth);
            }
        }

        /// <summary>
        /// The font to draw the text with: the control's font, or with AutoAdjustmentFont a smaller
        /// one that fits the width (the caller disposes it when it differs from Font).
        /// </summary>
        protected Font FitFont(Graphics g, string text, int width)
        {
            Font font = Font;
            if (!AutoAdjustmentFont || string.IsNullOrEmpty(text) || width <= 0) return font;
            while (font.Size > 6f && g.MeasureString(text, font).Width > width)
            {
                Font smaller = new Font(font.FontFamily, font.Size - 1f, font.Style);
                if (!ReferenceEquals(font, Font)) font.Dispose();
                font = smaller;
            }
            return font;
        }

        /// <summary>
        /// Resumes layout; views that arrange nested children override it.
        /// </summary>
        public new virtual void ResumeLayout(bool performLayout)
        {
            base.ResumeLayout(performLayout);
        }
    }
}
