/*
 * Positions the shared ucElectricity labels so one channel fills the control. RelayOut picks the
 * tops of the option row and of the value from height thresholds. It shows the chosen channel's
 * labels, hides the other channel's, and hands the chosen set to Place. Place uses fixed x
 * positions and stacks the rest from those tops. SingleB uses the CH2 labels; every other view
 * mode uses the CH1 labels.
 */
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;

namespace DRADETO.UI.Base.Main.ElectricityViews
{
    /// <summary>
    /// Lays out one channel's readout (CH1, CH2, or the function of both shown as CH1) so that it
    /// fills the whole control, with positions chosen from the control's height.
    /// </summary>
    class SingleElectricityView : ElectricityView
    {
        public override int SubWndCount { get { return 1; } }

        public SingleElectricityView(ucElectricity uElectricity, ElectricityViewMode viewMode)
            : base(uElectricity, viewMode)
        {
        }

        public override void RelayOut()
        {
            ucElectricity c = this.ElectricControl;
            c.Visible = true;

            int height = c.Height;
            int optionsTop = 2;
            int pvTop = 60;
            // Thresholds are checked tallest first; a control lower than HEIGHT_VERY_LOW keeps
            // tops 2 and 60.
            if (height >= HEIGHT_VERY_HEIGH) { optionsTop = 8; pvTop = 200; }
            else if (height >= HEIGHT_NORMAL) { optionsTop = 6; pvTop = 80; }
            else if (height >= HEIGHT_VERY_LOW) { optionsTop = 6; pvTop = 65; }
            // The unit sits 5 above the value: with pvTop 80 it is at 75, and the switch values
            // land at 75 and 107.
            int unitTop = pvTop - 5;

            c.btnItem.Height = height - 4;
            c.btnItem.Visible = true;

            bool isB = this.ViewMode == ElectricityViewMode.SingleB;

            // The other channel's labels are hidden.
            c.lblCHAOptions.Visible = c.lblCHAUnit.Visible = c.lblCHAPV.Visible = c.btnCHAMenu.Visible = c.lblCHAStabled.Visible = !isB;
            c.lblCHBOptions.Visible = c.lblCHBUnit.Visible = c.lblCHBPV.Visible = c.btnCHBMenu.Visible = c.lblCHBStabled.Visible = isB;
            if (isB)
            {
                c.lblCHASV.Visible = c.lblCHACJC.Visible = false;
                c.lblCHBSV.Visible = Module.Electric.Electricity.Entity.CHB.SVVisible;
                c.lblCHBCJC.Visible = Module.Electric.Electricity.Entity.CHB.CJCVisible;
                // The same Place call serves both channels; only the label set differs.
                Place(c.lblCHBOptions, c.lblCHBCJC, c.lblCHBSV, c.lblCHBUnit, c.lblCHBStabled, c.lblCHBPV,
                    c.lblCHBMin, c.lblCHBMax, c.lblCHBAvg, c.lblCHBSwitchValue1, c.lblCHBSwitchValue2, c.btnCHBMenu, optionsTop, pvTop, unitTop);
            }
            else
            {
                c.lblCHBSV.Visible = c.lblCHBCJC.Visible = false;
                // CH2's min, max and average labels are hidden as well when CH1 is shown.
                c.lblCHBMin.Visible = c.lblCHBMax.Visible = c.lblCHBAvg.Visible = false;
                c.lblCHASV.Visible = Module.Electric.Electricity.Entity.CHA.SVVisible;
                c.lblCHACJC.Visible = Module.Electric.Electricity.Entity.CHA.CJCVisible;
                Place(c.lblCHAOptions, c.lblCHACJC, c.lblCHASV, c.lblCHAUnit, c.lblCHAStabled, c.lblCHAPV,
                    c.lblCHAMin, c.lblCHAMax, c.lblCHAAvg, c.lblCHASwitchValue1, c.lblCHASwitchValue2, c.btnCHAMenu, optionsTop, pvTop, unitTop);
            }
            // Repainted once after all moves so the item button shows the new layout.
            c.btnItem.Invalidate();
        }

        private static void Place(Control options, Control cjc, Control sv, Windows.Forms.ucLabel unit, Control stabled,
            Control pv, Control min, Control max, Control avg, Control switch1, Control switch2, Control menu,
            int optionsTop, int pvTop, int unitTop)
        {
            unit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            // The font is set before placing the stabled label, whose top adds the unit label's
            // height.
            unit.Font = ThemesManager.Theme.PVUnitBigFont;
            options.Location = new Point(110, optionsTop);
            cjc.Location = new Point(310, optionsTop);
            sv.Location = new Point(440, optionsTop);
            unit.Location = new Point(455, unitTop);
            stabled.Location = new Point(458, unitTop + unit.Height);
            pv.Location = new Point(170, pvTop);
            min.Location = new Point(105, pvTop);
            // Min, max and average stack by their own heights, so a taller font moves the lower
            // two down with no change to these offsets.
            max.Location = new Point(105, pvTop + min.Height);
            avg.Location = new Point(105, pvTop + min.Height + max.Height);
            switch1.Location = new Point(445, unitTop);
            switch2.Location = new Point(445, unitTop + 32);
            menu.Top = optionsTop;
        }
    }
}
