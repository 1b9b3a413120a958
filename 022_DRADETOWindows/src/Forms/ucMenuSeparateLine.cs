using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// The horizontal line between the entries of a pop-up menu.
    /// </summary>
    public class ucMenuSeparateLine : ucBaseControl
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            using (Pen pen = new Pen(ThemesManager.Theme.LineClr))
            {
                e.Graphics.DrawLine(pen, 0, Height / 2, Width, Height / 2);
            }
        }
    }
}
