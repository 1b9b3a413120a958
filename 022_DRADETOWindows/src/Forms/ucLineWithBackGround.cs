using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// A line drawn as its image stretched over the control (a gradient separator).
    /// </summary>
    public class ucLineWithBackGround : ucBaseControl
    {
        private Image image;

        [DefaultValue(null)]
        public Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (image != null) e.Graphics.DrawImage(image, ClientRectangle);
        }
    }
}
