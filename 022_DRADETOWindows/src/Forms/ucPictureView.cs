using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// Shows an image (a print preview page) at PictureSize, which may be larger than the view;
    /// a dragged finger moves it.
    /// </summary>
    public class ucPictureView : ucBaseControl
    {
        private Image image;
        private Size pictureSize;
        private Point offset;
        private Point downPoint;
        private Point downOffset;
        private bool dragging;

        [DefaultValue(null)]
        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                offset = Point.Empty;
                Invalidate();
            }
        }

        [DefaultValue(ImageDrawingMode.None)]
        public ImageDrawingMode ImageDrawingMode { get; set; }

        /// <summary>
        /// The size the image is drawn at (its own size when empty).
        /// </summary>
        public Size PictureSize
        {
            get { return pictureSize.IsEmpty && image != null ? image.Size : pictureSize; }
            set
            {
                pictureSize = value;
                offset = Point.Empty;
                Invalidate();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            dragging = true;
            downPoint = e.Location;
            downOffset = offset;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!dragging) return;
            Size size = PictureSize;
            int x = downOffset.X + e.X - downPoint.X;
            int y = downOffset.Y + e.Y - downPoint.Y;
            offset = new Point(Math.Max(Math.Min(0, Width - size.Width), Math.Min(0, x)),
                Math.Max(Math.Min(0, Height - size.Height), Math.Min(0, y)));
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            dragging = false;
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (image != null) e.Graphics.DrawImage(image, new Rectangle(offset, PictureSize));
            DrawBorder(e.Graphics);
        }
    }
}
