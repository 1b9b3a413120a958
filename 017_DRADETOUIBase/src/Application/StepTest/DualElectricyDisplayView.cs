using System.Drawing;

using DRADETO.Resources;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Base.Application.StepTest
{
    /// <summary>
    /// Shows two readings side by side (standard width) or one above the other (simple width): CH1
    /// with CH2, or a channel with the reference, as the view mode says.
    /// </summary>
    class DualElectricyDisplayView : ElectricityDisplayView
    {
        public override int SubWndCount
        {
            get { return 2; }
        }

        public DualElectricyDisplayView(ucElectricityDisplay uElectricity, ElectricityDisplayViewMode viewMode)
            : base(uElectricity, viewMode)
        {
        }

        /// <summary>
        /// A vertical separator in the middle of the standard width, a dashed line across the middle of
        /// the simple width.
        /// </summary>
        public override void OnDraw(Graphics g)
        {
            Image gradientVLine = ImagesManager.GradientVLine;
            if (gradientVLine != null && ElectricControl.Width == WIDTH_STANDARD)
            {
                GraphicsHelper.DrawImage(g, gradientVLine, new Rectangle(ElectricControl.Width / 2, 1, gradientVLine.Width, 148),
                    new Rectangle(0, 0, gradientVLine.Width, gradientVLine.Height), Alignment.MiddleCenter);
            }

            Image dashLine = ImagesManager.DashLine;
            if (dashLine != null && ElectricControl.Width == WIDTH_SIMPLE)
            {
                GraphicsHelper.DrawImage(g, dashLine, new Rectangle(5, ElectricControl.Height / 2, 260, dashLine.Height),
                    new Rectangle(0, 0, 260, dashLine.Height), Alignment.MiddleCenter);
            }
        }

        public override void RelayOut()
        {
            ElectricControl.Visible = true;
            ElectricityDisplayLayout.Show(ElectricControl, ViewMode, 2);
        }
    }
}
