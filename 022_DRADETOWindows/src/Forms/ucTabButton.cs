using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// A tab-like button: drawn without the border on the side facing its neighbour.
    /// </summary>
    public class ucTabButton : ucButton
    {
        private TabButtonType tabButtonType;

        [DefaultValue(TabButtonType.Left)]
        public TabButtonType TabButtonType
        {
            get { return tabButtonType; }
            set { tabButtonType = value; Invalidate(); }
        }

        protected override void DrawBorder(Graphics g)
        {
            if (!Border) return;
            using (Pen pen = new Pen(BorderColor, BorderWidth))
            {
                g.DrawLine(pen, 0, 0, Width, 0);
                g.DrawLine(pen, 0, Height - 1, Width, Height - 1);
                if (tabButtonType == TabButtonType.Left) g.DrawLine(pen, 0, 0, 0, Height);
                else g.DrawLine(pen, Width - 1, 0, Width - 1, Height);
            }
        }
    }
}
