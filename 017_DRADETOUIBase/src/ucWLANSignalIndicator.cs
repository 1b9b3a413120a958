/*
 * Draws a WLAN status icon picked from the current signal strength and the shared WLAN connection
 * status. Assigning a different SignalStrength repaints the control at once. Painting builds the
 * whole image in an off-screen bitmap filled with the parent's background colour and copies it in
 * one step. Background painting is suppressed, so the control is not erased first. Mouse down,
 * mouse up and click are only passed on while the control is enabled and not locked.
 */
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Wlan.WIFI.Lrd;
using DRADETO.Windows.Forms;
using DRADETO.Resources;

namespace DRADETO.UI.Base
{
    public class ucWLANSignalIndicator : ucBaseControl
    {
        private SignalStrengths _SignalStrength = SignalStrengths.Invalid;
        public SignalStrengths SignalStrength
        {
            set
            {
                if (_SignalStrength != value)
                {
                    _SignalStrength = value;
                    this.Refresh();
                }
            }
            get { return _SignalStrength; }
        }
        /// <summary>
        /// Follows the designer ShouldSerialize naming pattern, so the property is only written out
        /// when it differs from Invalid.
        /// </summary>
        private bool ShouldSerializeSignalStrength()
        {
            return _SignalStrength != SignalStrengths.Invalid;
        }

        private Image Icon 
        {
            // Read at paint time, so a change in connection status shows up on the next repaint,
            // even though only a SignalStrength change forces one.
            get { return GetSignalIndicatorImage(SignalStrength, WLAN.Entity.ConnectionStatus); }
        }

        public ucWLANSignalIndicator()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var bitmap = new Bitmap(Width, Height);
            var g = Graphics.FromImage(bitmap);

            // Filling with the parent's colour stands in for the skipped background pass. The
            // image is then drawn with the default colour key, stretched from its own size to the
            // control's size.
            g.Clear(Parent.BackColor);

            Image image = Icon;
            if (image != null)
                GraphicsHelper.DrawImageWithDefaultColorKey(g, Icon,
                    new Rectangle(0, 0, Width, Height),
                    new Rectangle(0, 0, image.Width, image.Height));

            e.Graphics.DrawImage(bitmap, 0, 0);

            g.Dispose();
            bitmap.Dispose();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (this.Enabled && !this.Locked) base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (this.Enabled && !this.Locked) base.OnMouseUp(e);
        }

        protected override void OnClick(System.EventArgs e)
        {
            if (this.Enabled && !this.Locked) base.OnClick(e);
        }

        public static Image GetSignalIndicatorImage(SignalStrengths signalStrength, WLANConnectionStatus status)
        {
            // Associated status always shows the Associated image, whatever the strength.
            // Otherwise each strength level has its own image, and any other value, including
            // Invalid, gives SignalNone.
            if (status == WLANConnectionStatus.Associated)
            {
                return ImagesManager.Associated;
            }
            else
            {
                if (signalStrength == SignalStrengths.VeryGood)
                    return ImagesManager.SignalVeryGood;
                else if (signalStrength == SignalStrengths.Good)
                    return ImagesManager.SignalGood;
                else if (signalStrength == SignalStrengths.Low)
                    return ImagesManager.SignalLow;
                else if (signalStrength == SignalStrengths.VeryLow)
                    return ImagesManager.SignalVeryLow;
                else
                    return ImagesManager.SignalNone;
            }
        }
    }
}
