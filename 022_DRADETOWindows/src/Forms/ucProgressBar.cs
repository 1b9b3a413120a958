using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// A touch progress bar between Minimum and Maximum, optionally showing its value. With
    /// CanProgressBarClick a tap or drag on the bar sets the value (a slider).
    /// </summary>
    public class ucProgressBar : ucBaseControl
    {
        private float minimum;
        private float maximum = 100f;
        private float value;
        private bool dragging;

        /// <summary>
        /// Raised when Value changes.
        /// </summary>
        public event ProgressBarValueChangedHandler ProgressBarValueChanged;

        public ucProgressBar()
        {
            Border = true;
        }

        [DefaultValue(0f)]
        public float Minimum
        {
            get { return minimum; }
            set { minimum = value; Invalidate(); }
        }

        [DefaultValue(100f)]
        public float Maximum
        {
            get { return maximum; }
            set { maximum = value; Invalidate(); }
        }

        /// <summary>
        /// The value, kept within Minimum and Maximum.
        /// </summary>
        [DefaultValue(0f)]
        public float Value
        {
            get { return value; }
            set
            {
                float v = Math.Max(minimum, Math.Min(maximum, value));
                if (v == this.value) return;
                this.value = v;
                Invalidate();
                if (ProgressBarValueChanged != null) ProgressBarValueChanged(v);
            }
        }

        /// <summary>
        /// A tap or drag on the bar sets the value.
        /// </summary>
        [DefaultValue(false)]
        public bool CanProgressBarClick { get; set; }

        /// <summary>
        /// Shows the value as text in the bar.
        /// </summary>
        [DefaultValue(false)]
        public bool IsShowValue { get; set; }

        [DefaultValue(DisplayFormat.Number)]
        public DisplayFormat DisplayFormat { get; set; }

        public Color TextColor { get; set; } = ThemesManager.Theme.LabelForeClr;

        private void SetFromX(int x)
        {
            if (Width <= 0) return;
            Value = minimum + (maximum - minimum) * Math.Max(0, Math.Min(Width, x)) / Width;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!CanProgressBarClick || Locked || !Enabled) return;
            dragging = true;
            SetFromX(e.X);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging) SetFromX(e.X);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            dragging = false;
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            float range = maximum - minimum;
            int filled = range > 0 ? (int)(Width * (value - minimum) / range) : 0;
            using (Brush brush = new SolidBrush(ThemesManager.Theme.ButtonActivedBackColor))
            {
                e.Graphics.FillRectangle(brush, 0, 0, filled, Height);
            }
            if (IsShowValue)
            {
                string text = DisplayFormat == DisplayFormat.Percent
                    ? (range > 0 ? Math.Round((value - minimum) * 100 / range) : 0) + "%"
                    : value.ToString();
                GraphicsHelper.DrawString(e.Graphics, text, Font, TextColor, ClientRectangle, Alignment.MiddleCenter, false);
            }
            DrawBorder(e.Graphics);
        }
    }
}
