/*
 * Lays out the controller panel in its simple, single-sub-window form and draws its dividers.
 * Behaviour depends on the control's exact width: 539 gets a compact reading with a vertical
 * divider at x = 268, and 540 gets a large reading with no divider. Any other width leaves the
 * reading fonts, sizes and positions as the previous layout set them. Every width draws a dashed
 * line at y = 120 and places the step panels just below it.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using DRADETO.Core;
using DRADETO.Resources;
using SelreFen.IO.Profile;

namespace DRADETO.UI.Base.Application.StepTest
{
    internal class ucSimpleControllerOperateView : ucControllerOperateView
    {
        //540 - 1 = 539
        protected const int WIDTH_NORMAL = 539;
        protected const int WIDTH_MAX = 540;

        public override int SubWndCount
        {
            get { return 1; }
        }
         
        public ucSimpleControllerOperateView(ucControllerOperate uController) : 
            base(uController, ucControllerOperateViewMode.Simple)
        { }

        #region Draw

        public override void OnDraw(Graphics g)
        {
            if (ControllerControl.Width == WIDTH_NORMAL)
            {
                using (Pen pen = new Pen(ControllerControl.BorderColor,
                    ControllerControl.BorderWidth))
                {
                    // The divider runs from y = 0 to 120, meeting the dashed line; the step
                    // operations panel is placed at x = 270, just right of it.
                    GraphicsHelper.DrawVLine(g, pen, 268, 0, 120);
                }
            }

            Image dashLine = ImagesManager.DashLine;
            GraphicsHelper.DrawImage(g, dashLine, new Rectangle(5, 120, 530, dashLine.Height),
                    new Rectangle(0, 0, 530, dashLine.Height), Alignment.MiddleLeft);
        }
        #endregion
        #region Layout

        public override void RelayOut()
        {
            ControllerControl.Visible = true;
            ControllerControl.lblUnit.ForeColor = ThemesManager.Theme.HighlightTextClr;

            int width = ControllerControl.Width;

            ControllerControl.lblOptions.Location = new Point(5, 5);
            ControllerControl.lblSetPoint.Location = new Point(55, 5);

            if (width == WIDTH_NORMAL)
            {
                ControllerControl.lblPV.Font = ThemesManager.Theme.PVVerySmallFont;
                ControllerControl.lblUnit.Font = ThemesManager.Theme.PVUnitMediumFont;
                ControllerControl.lblPV.Size = new Size(90, 30);
                ControllerControl.lblPV.Location = new Point(40, 55);
                ControllerControl.lblUnit.Location = new Point(130, 55);
                ControllerControl.lblTime.Location = new Point(130, 93);
                ControllerControl.btnStandby.Location = new Point(180, 27);
            }
            else if (width == WIDTH_MAX)
            {
                // At 540 the value box grows to 240x60 with the medium font, and the unit, time
                // and standby controls move right to x = 350, 350 and 445.
                ControllerControl.lblPV.Font = ThemesManager.Theme.PVMediumFont;
                ControllerControl.lblUnit.Font = ThemesManager.Theme.PVUnitBigFont;
                ControllerControl.lblPV.Size = new Size(240, 60);
                ControllerControl.lblPV.Location = new Point(90, 35);
                ControllerControl.lblUnit.Location = new Point(350, 30);
                ControllerControl.lblTime.Location = new Point(350, 93);
                ControllerControl.btnStandby.Location = new Point(445, 27);
            }

            // StepComponent is reached through the base type, so these positions apply to the step
            // component that all controller views share; y = 122 sits 2 px below the dashed line.
            ucControllerOperateView.StepComponent.PnlStepIndicationsLocation = new Point(5, 122);
            ucControllerOperateView.StepComponent.PnlStepOperationsLocation = new Point(270, 122);
        }
        #endregion

    }
}
