using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Core.Module;
using DRADETO.Resources;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Components
{
    /// <summary>
    /// The round control button of the block: shows whether the block is off or in standby, and
    /// while it controls, the heating output (a ring) and the fan speed, both in percent. Tapping
    /// it starts or stops control unless it is read-only.
    /// </summary>
    public class ucProgressFanButton : ucBaseControl
    {
        private double progress;
        private double fanSpeed;
        private ControlFurnaceStatus status = ControlFurnaceStatus.Off;

        public ucProgressFanButton()
        {
            Size = new Size(80, 80);
            ForeColor = ThemesManager.Theme.HighlightTextClr;
        }

        /// <summary>
        /// The heating output in percent (0-100).
        /// </summary>
        [DefaultValue(0D)]
        public double Progress
        {
            get { return progress; }
            set { progress = Math.Max(0, Math.Min(100, value)); Invalidate(); }
        }

        /// <summary>
        /// The fan speed in percent (0-100).
        /// </summary>
        [DefaultValue(0D)]
        public double FanSpeed
        {
            get { return fanSpeed; }
            set { fanSpeed = Math.Max(0, Math.Min(100, value)); Invalidate(); }
        }

        /// <summary>
        /// The block's control state shown by the button.
        /// </summary>
        public ControlFurnaceStatus Status
        {
            get { return status; }
            set { status = value; Invalidate(); }
        }

        /// <summary>
        /// A read-only button shows the state but raises no Tapped.
        /// </summary>
        [DefaultValue(false)]
        public bool IsReadOnly
        {
            get { return Locked; }
            set { Locked = value; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            int size = Math.Min(Width, Height) - 8;
            Rectangle ring = new Rectangle((Width - size) / 2, (Height - size) / 2, size, size);
            using (Pen back = new Pen(ThemesManager.Theme.LineClr, 6))
            {
                g.DrawEllipse(back, ring);
            }
            string text;
            if (status == ControlFurnaceStatus.Standby)
            {
                text = StringsManager.GetString("DRADETO_Standby");
            }
            else if (status == ControlFurnaceStatus.Off)
            {
                text = StringsManager.GetString("DRADETO_Off");
            }
            else
            {
                using (Pen pen = new Pen(ThemesManager.Theme.StabledTextClr, 6))
                {
                    if (progress > 0)
                        g.DrawArc(pen, ring, -90f, (float)(progress * 3.6));
                }
                text = string.Format("{0:0}%\r\n{1:0}%", progress, fanSpeed);
            }
            Color color = Enabled ? ForeColor : ThemesManager.Theme.DisabledTextClr;
            TextRenderer.DrawText(g, text, Font, ring, color,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            base.OnPaint(e);
        }
    }
}
