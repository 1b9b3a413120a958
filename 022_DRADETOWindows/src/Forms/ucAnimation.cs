/*
 * Cycles through its images on a 100 ms timer and draws the current one centred. The timer runs
 * only while the control is visible and holds more than one image, so a single image stays still.
 * Setting Images restarts at the first frame. Visibility changes switch the timer on or off under
 * the same rule.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// Shows its images one after another (a waiting animation) while it is visible.
    /// </summary>
    public class ucAnimation : ucBaseControl
    {
        private readonly Timer timer = new Timer();
        private Image[] images;
        private int frame;

        public ucAnimation()
        {
            timer.Interval = 100;
            timer.Tick += new EventHandler(Timer_Tick);
        }

        public ucAnimation(Image[] images)
            : this()
        {
            Images = images;
        }

        [Browsable(false), DefaultValue(null)]
        public Image[] Images
        {
            get { return images; }
            set
            {
                images = value;
                frame = 0;
                timer.Enabled = Visible && images != null && images.Length > 1;
                Invalidate();
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (images == null || images.Length == 0) return;
            // Wraps back to the first frame: with 4 images, frame 3 steps to (3+1) % 4 = 0.
            frame = (frame + 1) % images.Length;
            Invalidate();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            timer.Enabled = Visible && images != null && images.Length > 1;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // A null entry in the array leaves the control blank for that frame instead of
            // failing.
            if (images != null && frame < images.Length && images[frame] != null)
            {
                Image image = images[frame];
                e.Graphics.DrawImage(image, ContentPainter.Place(ClientRectangle, image.Size, Alignment.MiddleCenter));
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only the timer is released here, and the base disposal always follows.
            if (disposing) timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
