using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// A touch picture box: shows its image by SizeMode; a tap raises Tapped.
    /// </summary>
    public class ucPictureBox : ucBaseControl
    {
        private Image image;
        private PictureBoxSizeMode sizeMode = PictureBoxSizeMode.Normal;

        [DefaultValue(null)]
        public Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
        }

        [DefaultValue(PictureBoxSizeMode.Normal)]
        public PictureBoxSizeMode SizeMode
        {
            get { return sizeMode; }
            set { sizeMode = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (image != null)
            {
                Rectangle rect;
                switch (sizeMode)
                {
                    case PictureBoxSizeMode.StretchImage:
                        rect = ClientRectangle;
                        break;
                    case PictureBoxSizeMode.CenterImage:
                        rect = ContentPainter.Place(ClientRectangle, image.Size, Alignment.MiddleCenter);
                        break;
                    case PictureBoxSizeMode.Zoom:
                        float scale = System.Math.Min((float)Width / image.Width, (float)Height / image.Height);
                        rect = ContentPainter.Place(ClientRectangle, new Size((int)(image.Width * scale), (int)(image.Height * scale)), Alignment.MiddleCenter);
                        break;
                    default:
                        rect = new Rectangle(Point.Empty, image.Size);
                        break;
                }
                e.Graphics.DrawImage(image, rect);
            }
            DrawBorder(e.Graphics);
        }
    }
}
