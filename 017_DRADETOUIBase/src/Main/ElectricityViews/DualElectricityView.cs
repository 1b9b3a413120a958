/*
 * Positions the shared ucElectricity labels for a two-channel display. Each channel gets a band of
 * half the control's height, which Place fills using fixed x positions and tops offset from the
 * band's top. RelayOut sets visibility first, with SV and CJC following each channel's flags in
 * Electricity.Entity. It then places both bands and repaints btnItem.
 */
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;

namespace DRADETO.UI.Base.Main.ElectricityViews
{
    /// <summary>
    /// Lays out both channels' readouts, CH1 in the upper and CH2 in the lower half of the
    /// control.
    /// </summary>
    class DualElectricityView : ElectricityView
    {
        public override int SubWndCount { get { return 2; } }

        public DualElectricityView(ucElectricity uElectricity)
            : base(uElectricity, ElectricityViewMode.Dual)
        {
        }

        public override void RelayOut()
        {
            ucElectricity c = this.ElectricControl;
            c.Visible = true;

            // With a control 300 high, half is 150, so CH1 starts at 2 and CH2 at 152.
            int half = c.Height / 2;
            c.btnItem.Height = c.Height - 4;
            c.btnItem.Visible = true;

            c.lblCHAOptions.Visible = c.lblCHAUnit.Visible = c.lblCHAPV.Visible = c.lblCHAStabled.Visible = true;
            c.lblCHBOptions.Visible = c.lblCHBUnit.Visible = c.lblCHBPV.Visible = c.lblCHBStabled.Visible = true;
            c.lblCHASV.Visible = Module.Electric.Electricity.Entity.CHA.SVVisible;
            c.lblCHACJC.Visible = Module.Electric.Electricity.Entity.CHA.CJCVisible;
            c.lblCHBSV.Visible = Module.Electric.Electricity.Entity.CHB.SVVisible;
            c.lblCHBCJC.Visible = Module.Electric.Electricity.Entity.CHB.CJCVisible;

            // The flag picks the CH1 labels when true and the CH2 labels when false.
            Place(c, true, 2);
            Place(c, false, half + 2);
            c.btnItem.Invalidate();
        }

        private static void Place(ucElectricity c, bool isA, int top)
        {
            // The value row sits 35 below the band's top; for CH2 in the example above that is
            // 187, with min, max and average at 185, 205 and 225.
            int pvTop = top + 35;
            Windows.Forms.ucLabel unit = isA ? c.lblCHAUnit : c.lblCHBUnit;
            unit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            // The font is set before the stabled label is placed, because that label's top is
            // taken from the unit label's height.
            unit.Font = ThemesManager.Theme.PVUnitMediumFont;
            (isA ? (Control)c.lblCHAOptions : c.lblCHBOptions).Location = new Point(110, top);
            (isA ? (Control)c.lblCHACJC : c.lblCHBCJC).Location = new Point(310, top);
            (isA ? (Control)c.lblCHASV : c.lblCHBSV).Location = new Point(440, top);
            (isA ? (Control)c.btnCHAMenu : c.btnCHBMenu).Top = top;
            (isA ? (Control)c.lblCHAPV : c.lblCHBPV).Location = new Point(170, pvTop);
            unit.Location = new Point(455, pvTop);
            (isA ? (Control)c.lblCHAStabled : c.lblCHBStabled).Location = new Point(457, pvTop + unit.Height);
            (isA ? (Control)c.lblCHAMin : c.lblCHBMin).Location = new Point(105, pvTop - 2);
            (isA ? (Control)c.lblCHAMax : c.lblCHBMax).Location = new Point(105, pvTop + 18);
            (isA ? (Control)c.lblCHAAvg : c.lblCHBAvg).Location = new Point(105, pvTop + 38);
            (isA ? (Control)c.lblCHASwitchValue1 : c.lblCHBSwitchValue1).Location = new Point(505, pvTop - 8);
            (isA ? (Control)c.lblCHASwitchValue2 : c.lblCHBSwitchValue2).Location = new Point(505, pvTop + 23);
        }
    }
}
