/*
 * Lays out and draws a two-channel controller panel. The arrangement depends on the control's
 * height and on whether the controller uses an internal reference. GetSeparateLineTop maps those
 * two inputs to the vertical position of a separator. OnDraw and RelayOut both use that value, so
 * the drawn dash line and the labels placed under it stay aligned. RelayOut picks label tops for
 * the first height threshold the control meets, then sizes and colours the readings for the mode.
 * With an internal reference the main PV label is large and the set point sits under the
 * separator; otherwise the PV label is small and the external reading stays large.
 */
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Core.Module;
using DRADETO.Module.Controller;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using SelreFen.SensorLib;

namespace DRADETO.UI.Base.Main.ControllerViews
{
    /// <summary>
    /// ControllerView实现双通道显示效果
    /// </summary>
    class DualControllerView : ControllerView
    {
        public override int SubWndCount { get { return 2; } }

        public DualControllerView(ucController uController) : base(uController, ControllerViewMode.Dual) { }
        /// <summary>
        /// Returns the separator top for the first threshold the height meets, tested from
        /// HEIGHT_VERY_HIGH down to 230, and returns 0 when the height is below 230. For example, a
        /// height of at least 230 but below HEIGHT_HIGH gives 90 with an internal reference and 196
        /// without.
        /// </summary>
        int GetSeparateLineTop(int controllerHeight, bool isInternalReference)
        {
            int top = 0;
            if (controllerHeight >= HEIGHT_VERY_HIGH) top = isInternalReference ? 190 : 376;
            else if (controllerHeight >= HEIGHT_HIGH) top = isInternalReference ? 120 : 236;
            else if (controllerHeight >= 230) top = isInternalReference ? 90 : 196;
            return top;
        }

        /// <summary>
        /// Draws the dashed separator only in internal-reference mode and only when the image
        /// exists. It copies the leftmost 430-pixel-wide slice of the image into a strip of the
        /// same width that starts at x 108 on the separator top.
        /// </summary>
        public override void OnDraw(Graphics g)
        {

            int separateLineTop = GetSeparateLineTop(ControllerControl.Height, ControllerControl.Controller.IsInternalReference);
            var dashLine = ImagesManager.DashLine;
            if (dashLine != null && ControllerControl.Controller.IsInternalReference) GraphicsHelper.DrawImage(g, dashLine, new Rectangle(108, separateLineTop, 430, dashLine.Height), new Rectangle(0, 0, 430, dashLine.Height), Alignment.MiddleLeft);
        }

        public override void RelayOut()
        {
            ControllerControl.Visible = true;

            bool isInternalReference = ControllerControl.Controller.IsInternalReference;
            int controllerHeight = ControllerControl.Height;
            int separateLineTop = GetSeparateLineTop(controllerHeight, isInternalReference);

            // These defaults stay unchanged when the height is below 230, because none of the
            // branches below match then.
            int lblExtOptionsTop = 2;
            int lblExtPVTop = 35;
            int lblRefUnitTop = 35;
            int lblSetPointTop = 84;
            int lblPVTop = 138;
            int lblUnitTop = 138;
            int btnStandbyTop = 0;

            // A new 12-point Arial font replaces the themed big fonts when the reference is
            // external, matching the 70 x 28 size the PV label gets further down in that mode.
            Font pvFont = isInternalReference ? ThemesManager.Theme.PVBigFont : new Font("Arial", 12, FontStyle.Regular);
            Font pvUnitFont = isInternalReference ? ThemesManager.Theme.PVUnitBigFont : new Font("Arial", 12, FontStyle.Regular);
            ControllerControl.lblPV.Font = pvFont;
            ControllerControl.lblUnit.Font = pvUnitFont;

            if (controllerHeight >= HEIGHT_VERY_HIGH)
            {
                if (isInternalReference)
                {
                    lblExtPVTop = lblRefUnitTop = 70;
                    // The set point is placed just under the separator line, 4 pixels below it at
                    // this height.
                    lblSetPointTop = separateLineTop + 4;

                    lblPVTop = lblUnitTop = btnStandbyTop = 250;
                }
                else
                {
                    lblExtPVTop = lblRefUnitTop = 155;
                    // Without an internal reference, the set point moves to the top row and the
                    // external PV block is pushed down instead.
                    lblSetPointTop = 4;

                    lblPVTop = 390;
                    lblUnitTop = 390;
                    btnStandbyTop = 150;
                }
            }
            else if (controllerHeight >= HEIGHT_HIGH)
            {
                if (isInternalReference)
                {
                    lblExtPVTop = lblRefUnitTop = 40;
                    lblSetPointTop = separateLineTop + 2;

                    lblPVTop = lblUnitTop = 180;
                    btnStandbyTop = 170;
                }
                else
                {
                    lblExtPVTop = lblRefUnitTop = 105;
                    lblSetPointTop = 2;

                    lblPVTop = 240;
                    lblUnitTop = 240;
                    btnStandbyTop = 100;
                }
            }
            else if (controllerHeight >= 230)
            {
                if (isInternalReference)
                {
                    lblExtPVTop = lblRefUnitTop = 32;
                    lblSetPointTop = separateLineTop + 2;

                    lblPVTop = lblUnitTop = 140;
                    btnStandbyTop = 135;
                }
                else
                {
                    lblExtPVTop = lblRefUnitTop = 90;
                    lblSetPointTop = 2;

                    lblPVTop = 200;
                    lblUnitTop = 200;
                    btnStandbyTop = 85;
                }
            }

            ControllerControl.lblExtOptions.Top = lblExtOptionsTop;
            ControllerControl.lblExtPV.Top = lblExtPVTop;
            ControllerControl.lblRefUnit.Top = lblRefUnitTop;
            // Must follow the lblRefUnit.Top assignment above, because it reads that label's new
            // Bottom to stack the stabled indicator directly under it.
            ControllerControl.lblExRefStabled.Top = ControllerControl.lblRefUnit.Bottom;
            ControllerControl.lblSetPoint.Top = lblSetPointTop;

            ControllerControl.lblPV.Top = lblPVTop;
            ControllerControl.lblUnit.Top = lblUnitTop;
            ControllerControl.btnStandby.Top = btnStandbyTop;

            if (isInternalReference)
            {
                ControllerControl.lblOptions.Top = separateLineTop + 2;

                // In internal-reference layout the PV label is widened to 325 x 58, so lblUnit
                // lands at 125 + 325 + 5 = 455.
                ControllerControl.lblPV.Size = new Size(325, 58);
                ControllerControl.lblPV.Left = 125;
                // Uses the stabled colour once the channel reports its target reached, otherwise
                // the normal numeric colour. The cast throws unless Controller.Entity is a
                // BaseChannel.
                ControllerControl.lblPV.ForeColor = ((BaseChannel)Controller.Entity).TargetArrived ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.NumericLabelForeClr;
                ControllerControl.lblUnit.Left = ControllerControl.lblPV.Right + 5;
                ControllerControl.lblUnit.ForeColor = ThemesManager.Theme.NumericLabelForeClr;

                ControllerControl.lblRefSensorName.Top = 2;
                ControllerControl.lblRefSensorName.Left = 160;
                ControllerControl.lblRefSensorName.Alignment = Alignment.MiddleLeft;

                // Reads lblUnit.Bottom, so it relies on lblUnit.Top and its Left having been set
                // earlier in this method.
                ControllerControl.lblTime.Top = ControllerControl.lblUnit.Bottom + 5;
                ControllerControl.lblTime.Left = ControllerControl.lblUnit.Left;

                ControllerControl.lblExRefStabled.Visible = true;
            }
            else
            {
                // In external layout the options label shares the PV row, and the small PV label
                // puts lblUnit at 150 + 70 + 5 = 225.
                ControllerControl.lblOptions.Top = lblPVTop;

                ControllerControl.lblPV.Size = new Size(70, 28);
                ControllerControl.lblPV.Left = 150;
                ControllerControl.lblPV.ForeColor = ThemesManager.Theme.LabelForeClr;
                ControllerControl.lblUnit.Left = ControllerControl.lblPV.Right + 5;
                ControllerControl.lblUnit.ForeColor = ThemesManager.Theme.LabelForeClr;

                // The sensor name sits on the set-point row and is right-aligned from x 440.
                ControllerControl.lblRefSensorName.Top = lblSetPointTop;
                ControllerControl.lblRefSensorName.Left = 440;
                ControllerControl.lblRefSensorName.Alignment = Alignment.MiddleRight;

                ControllerControl.lblTime.Top = ControllerControl.lblRefUnit.Bottom + 5;
                ControllerControl.lblTime.Left = ControllerControl.lblRefUnit.Left;

                ControllerControl.lblExRefStabled.Visible = false;
            }

            // Leaves 8 pixels of the control's height outside the item button.
            ControllerControl.btnItem.Height = controllerHeight - 8;

            ControllerControl.lblExtOptions.Visible = true;
            ControllerControl.lblExtPV.Visible = true;
            ControllerControl.lblRefUnit.Visible = true;
            ControllerControl.lblRefSensorName.Visible = true;

            // These settings apply in both modes, so the external reading always uses the big
            // themed fonts and the highlight colour.
            ControllerControl.lblExtPV.Font = ThemesManager.Theme.PVBigFont;

            ControllerControl.lblRefUnit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            ControllerControl.lblRefUnit.Font = ThemesManager.Theme.PVUnitBigFont;
        }
    }
}
