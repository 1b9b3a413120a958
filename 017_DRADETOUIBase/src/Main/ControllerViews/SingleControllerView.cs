/*
 * Lays out a controller control for single-view mode, in which the view reports one sub-window.
 * RelayOut takes the control's current height and picks vertical offsets for the options, PV, unit
 * and standby elements from three height bands. It hides the external and reference labels,
 * applies the large PV fonts and highlight colour from the current theme, and then places the time
 * label under the unit label.
 */
using DRADETO.Resources;
using DRADETO.Module.Controller;
using SelreFen.IO;
using DRADETO.Windows;
using System;
using DRADETO.Windows.Forms;

using SelreFen.OS;
using System.Drawing;
using DRADETO.Module.Controller;

using System.Windows.Forms;
using DRADETO.Core;

namespace DRADETO.UI.Base.Main.ControllerViews
{
    class SingleControllerView : ControllerView
    {
        /// <summary>
        /// This view mode always reports exactly one sub-window.
        /// </summary>
        public override int SubWndCount
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Passes Single mode to the base view together with the controller control that RelayOut
        /// arranges.
        /// </summary>
        public SingleControllerView(ucController uController)
            : base(uController, ControllerViewMode.Single)
        {

        }

        /// <summary>
        /// Relay out the items within the control
        /// </summary>
        public override void RelayOut()
        {
            ControllerControl.Visible = true;
            int height = ControllerControl.Height;
            int optionsTop = 2;
            int pvTop = 0;
            int unitTop = 0;
            int btnStandbyTop = 0;
            // Bands are tested from tallest down, so the first match wins. A height of 220, if
            // below HEIGHT_VERY_HIGH, falls in the last band: options at 4, PV and unit at 80,
            // standby at 75. Below 210 the defaults stay, leaving options at 2 and the other three
            // at 0.
            if (height >= HEIGHT_VERY_HIGH)
            {
                optionsTop = 8;
                pvTop = 160;
                unitTop = 160;
                btnStandbyTop = 150;
            }
            else if (height >= 230)
            {
                optionsTop = 4;
                pvTop = 85;
                unitTop = 85;
                btnStandbyTop = 80;


            }
            else if (height >= 210)
            {
                optionsTop = 4;
                pvTop = 80;
                unitTop = 80;
                btnStandbyTop = 75;

            }
            ControllerControl.lblOptions.Image = ImagesManager.Ch_Int_Item;
            // The item button fills the control's height minus an 8-pixel margin.
            ControllerControl.btnItem.Height = height - 8;
            ControllerControl.lblExtOptions.Visible = false;
            ControllerControl.lblExtPV.Visible = false;
            ControllerControl.lblRefUnit.Visible = false;
            ControllerControl.lblRefSensorName.Visible = false;
            ControllerControl.lblExRefStabled.Visible = false;


            ControllerControl.lblPV.Font = ThemesManager.Theme.PVBigFont;
            ControllerControl.lblUnit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            ControllerControl.lblUnit.Font = ThemesManager.Theme.PVUnitBigFont;


            // The hidden external and reference labels still get the big fonts and highlight
            // colour.
            ControllerControl.lblExtPV.Font = ThemesManager.Theme.PVBigFont;
            ControllerControl.lblRefUnit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            ControllerControl.lblRefUnit.Font = ThemesManager.Theme.PVUnitBigFont;

            ControllerControl.lblOptions.Top = optionsTop;
            ControllerControl.lblSetPoint.Top = optionsTop;
            ControllerControl.lblPV.Top = pvTop;
            ControllerControl.lblUnit.Top = unitTop;

            ControllerControl.btnStandby.Top = btnStandbyTop;

            // This must run after lblUnit.Top is set, because Bottom reflects the new position.
            // The time label sits 5 pixels below the unit label and shares its left edge.
            ControllerControl.lblTime.Top = ControllerControl.lblUnit.Bottom + 5;
            ControllerControl.lblTime.Left = ControllerControl.lblUnit.Left;

        }


    }
}
