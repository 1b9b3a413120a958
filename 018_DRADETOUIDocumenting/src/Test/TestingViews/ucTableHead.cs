/*
 * Paints the header as a plain fill in its back color, drawing it first to an off-screen bitmap
 * the size of the control.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DRADETO.UI.Documenting.Test.TestingViews
{
    partial class ucTableHead : DRADETO.Windows.Forms.ucUserControl
    {
        public ucTableHead()
        {
            InitializeComponent();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // A zero width or height makes the Bitmap constructor throw.
            Bitmap g = new Bitmap(this.Width, this.Height);
            Graphics graphics = Graphics.FromImage(g);
            graphics.Clear(this.BackColor);
            e.Graphics.DrawImage(g, 0, 0);
            g.Dispose();
            graphics.Dispose();
        }
    }
}
