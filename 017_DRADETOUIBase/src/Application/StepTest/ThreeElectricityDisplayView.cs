/*
 * Lays out and decorates the three-reading electricity display, showing CH1, CH2 and the reference
 * channel together on one shared ucElectricityDisplay. RelayOut makes the control visible and
 * picks one of two fixed-pixel layouts from the control's IsSimpleMode flag. The simple layout
 * stacks the three readings as rows; the standard layout places them in side-by-side columns with
 * channel names and the optional CJC and SV labels. OnDraw separately compares the control's width
 * with the base class width constants and draws matching separators between the rows or columns.
 * Both methods only reposition and restyle labels the control already owns.
 */
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Base.Application.StepTest
{
    /// <summary>
    /// ThreeElectricityDisplayView 类
    /// </summary>
    class ThreeElectricityDisplayView : ElectricityDisplayView
    {
        /// <summary>
        /// One sub-window for each shown reading: CH1, CH2 and Ref.
        /// </summary>
        public override int SubWndCount
        {
            get { return 3; }
        }

        public ThreeElectricityDisplayView(ucElectricityDisplay uElectricity)
            : base(uElectricity, ElectricityDisplayViewMode.Three)
        { }

        #region Draw

        /// <summary>
        /// At the standard width, draws two vertical gradient lines at Width/3 and Width*2/3 using
        /// integer division; a width of 540, for example, gives x = 180 and 360, just left of the
        /// CH2 and Ref columns at 185 and 365. At the simple width, draws two horizontal dash lines
        /// at Height/3 and Height*2/3. At any other width, or when the image is null, that
        /// separator is skipped.
        /// </summary>
        public override void OnDraw(Graphics g)
        {
            Image gradientVLine = ImagesManager.GradientVLine;

            if (gradientVLine != null && ElectricControl.Width == WIDTH_STANDARD)
            {
                // The target box starts at y = 1 and is 148 px tall; the whole source image is
                // placed inside it with middle-centre alignment.
                DRADETO.Windows.Forms.GraphicsHelper.DrawImage(g, gradientVLine, new Rectangle(ElectricControl.Width / 3, 1, gradientVLine.Width, 148),
                    new Rectangle(0, 0, gradientVLine.Width, gradientVLine.Height), Alignment.MiddleCenter);

                DRADETO.Windows.Forms.GraphicsHelper.DrawImage(g, gradientVLine, new Rectangle(ElectricControl.Width * 2 / 3, 1, gradientVLine.Width, 148),
                  new Rectangle(0, 0, gradientVLine.Width, gradientVLine.Height), Alignment.MiddleCenter);
            }

            Image dashLine = ImagesManager.DashLine;

            if (dashLine != null && ElectricControl.Width == WIDTH_SIMPLE)
            {
                // Each dash line spans 260 px from x = 5, using only the first 260 px of the
                // source image, which covers the row contents up to the stabled marker at x = 230.
                DRADETO.Windows.Forms.GraphicsHelper.DrawImage(g, dashLine, new Rectangle(5, ElectricControl.Height / 3, 260, dashLine.Height),
                    new Rectangle(0, 0, 260, dashLine.Height), Alignment.MiddleCenter);

                DRADETO.Windows.Forms.GraphicsHelper.DrawImage(g, dashLine, new Rectangle(5, ElectricControl.Height * 2 / 3, 260, dashLine.Height),
                    new Rectangle(0, 0, 260, dashLine.Height), Alignment.MiddleCenter);
            }
        }

        #endregion

        #region Layout

        /// <summary>
        /// The layout follows IsSimpleMode, while OnDraw chooses its separators from Width, so
        /// labels and separators match only when the two agree.
        /// </summary>
        public override void RelayOut()
        {
            ElectricControl.Visible = true;

            if (ElectricControl.IsSimpleMode)
            {
                ShowSimple();
            }
            else
            {
                ShowStandard();
            }
        }

        /// <summary>
        /// Places three rows 40 px apart, with labels at y = 5, 45 and 85. In each row the name
        /// sits at x = 5, the value at x = 55 raised 4 px, and the unit at x = 185; the channel
        /// rows also show a stabled marker at x = 230. The options, CJC and SV labels of both
        /// channels are hidden to fit the compact rows.
        /// </summary>
        private void ShowSimple()
        {
            /* CH1 */
            ucLabel lblCH1 = ElectricControl.lblCH1;
            ucLabel lblCH1Unit = ElectricControl.lblCH1Unit;
            ucNumericLabel lblCH1PV = ElectricControl.lblCH1PV;
            ElectricControl.lblCH1Stabled.Visible = lblCH1PV.Visible = lblCH1Unit.Visible = lblCH1.Visible = true;
            ucLabel lblCH1Options = ElectricControl.lblCH1Options;
            ucLabel lblCH1CJC = ElectricControl.lblCH1CJC;
            ElectricControl.lblCH1SV.Visible = lblCH1CJC.Visible = lblCH1Options.Visible = false;

            ElectricControl.lblCH1Unit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            ElectricControl.lblCH1Unit.Font = ThemesManager.Theme.PVUnitMediumFont;
            // The value font here (very small) differs from the standard layout's (small), so it
            // is reassigned on every relayout to undo the other mode's choice.
            ElectricControl.lblCH1PV.Font = ThemesManager.Theme.PVVerySmallFont;
            ElectricControl.lblCH1PV.TextImageRelationStyle = TextImageRelationStyle.TextDirectLeft;

            ElectricControl.lblCH1.Location = new Point(5, 5);
            ElectricControl.lblCH1Unit.Location = new Point(185, 5);
            ElectricControl.lblCH1Stabled.Location = new Point(230, 10);
            ElectricControl.lblCH1PV.Location = new Point(55, 1);
            ElectricControl.lblCH1Unit.Alignment = Alignment.MiddleCenter;

            /* CH2 */
            ucLabel lblCH2 = ElectricControl.lblCH2;
            ucLabel lblCH2Unit = ElectricControl.lblCH2Unit;
            ucNumericLabel lblCH2PV = ElectricControl.lblCH2PV;
            ElectricControl.lblCH2Stabled.Visible = lblCH2PV.Visible = lblCH2Unit.Visible = lblCH2.Visible = true;
            ucLabel lblCH2Options = ElectricControl.lblCH2Options;
            ucLabel lblCH2CJC = ElectricControl.lblCH2CJC;
            ElectricControl.lblCH2SV.Visible = lblCH2CJC.Visible = lblCH2Options.Visible = false;

            ElectricControl.lblCH2Unit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            ElectricControl.lblCH2Unit.Font = ThemesManager.Theme.PVUnitMediumFont;
            ElectricControl.lblCH2PV.Font = ThemesManager.Theme.PVVerySmallFont;
            ElectricControl.lblCH2PV.TextImageRelationStyle = TextImageRelationStyle.TextDirectLeft;

            // Same arrangement as CH1, shifted 40 px down.
            ElectricControl.lblCH2.Location = new Point(5, 45);
            ElectricControl.lblCH2Unit.Location = new Point(185, 45);
            ElectricControl.lblCH2Stabled.Location = new Point(230, 50);
            ElectricControl.lblCH2PV.Location = new Point(55, 41);
            ElectricControl.lblCH2Unit.Alignment = Alignment.MiddleCenter;

            /*Ref*/
            ucLabel lblRef = ElectricControl.lblRef;
            ucNumericLabel lblRefPV = ElectricControl.lblRefPV;
            // Only the Ref name, value and unit are touched; Ref gets no stabled marker in this
            // layout.
            ElectricControl.lblRefUnit.Visible = lblRefPV.Visible = lblRef.Visible = true;

            ElectricControl.lblRefUnit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            ElectricControl.lblRefUnit.Font = ThemesManager.Theme.PVUnitMediumFont;
            ElectricControl.lblRefPV.Font = ThemesManager.Theme.PVVerySmallFont;
            ElectricControl.lblRefPV.TextImageRelationStyle = TextImageRelationStyle.TextDirectLeft;

            ElectricControl.lblRef.Location = new Point(5, 85);
            ElectricControl.lblRefPV.Location = new Point(55, 81);
            ElectricControl.lblRefUnit.Location = new Point(185, 85);
            ElectricControl.lblRefUnit.Alignment = Alignment.MiddleCenter;
        }

        /// <summary>
        /// Places three columns 180 px apart, starting at x = 5 (CH1), 185 (CH2) and 365 (Ref).
        /// Inside a channel column, the name and options label share the top line, CJC sits at y =
        /// 35, value and unit at y = 70, the stabled marker at y = 100 and SV at y = 115. Every
        /// position is offset from the column's left edge; for example, the CH2 unit lands at 185 +
        /// 130 = 315.
        /// </summary>
        private void ShowStandard()
        {
            /* CH1 */
            ucLabel lblCH1 = ElectricControl.lblCH1;
            ucLabel lblCH1Unit = ElectricControl.lblCH1Unit;
            ucLabel lblCH1Options = ElectricControl.lblCH1Options;
            ucNumericLabel lblCH1PV = ElectricControl.lblCH1PV;
            ElectricControl.lblCH1Stabled.Visible = lblCH1PV.Visible = lblCH1Options.Visible = lblCH1Unit.Visible = lblCH1.Visible = true;
            // CJC and SV visibility comes from the channel A entity's flags, so these labels
            // follow the channel configuration each time the layout is rebuilt.
            ElectricControl.lblCH1CJC.Visible = DRADETO.Module.Electric.Electricity.Entity.CHA.CJCVisible;
            ElectricControl.lblCH1SV.Visible = DRADETO.Module.Electric.Electricity.Entity.CHA.SVVisible;

            ElectricControl.lblCH1Unit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            ElectricControl.lblCH1Unit.Font = ThemesManager.Theme.PVUnitMediumFont;
            ElectricControl.lblCH1PV.Font = ThemesManager.Theme.PVSmallFont;
            ElectricControl.lblCH1PV.TextImageRelationStyle = TextImageRelationStyle.TextDirectLeft;
            // The options label shows the entity's channel name and is refreshed only when
            // RelayOut runs.
            ElectricControl.lblCH1Options.Text = DRADETO.Module.Electric.Electricity.Entity.CHA.Name;

            ElectricControl.lblCH1.Location = new Point(5, 1);
            ElectricControl.lblCH1CJC.Location = new Point(5, 35);
            ElectricControl.lblCH1Options.Location = new Point(50, 1);
            ElectricControl.lblCH1SV.Location = new Point(5, 115);
            ElectricControl.lblCH1Unit.Location = new Point(135, 70);
            ElectricControl.lblCH1Stabled.Location = new Point(150, 100);
            ElectricControl.lblCH1PV.Location = new Point(15, 70);

            /* CH2 */
            ucLabel lblCH2 = ElectricControl.lblCH2;
            ucLabel lblCH2Unit = ElectricControl.lblCH2Unit;
            ucLabel lblCH2Options = ElectricControl.lblCH2Options;
            ucNumericLabel lblCH2PV = ElectricControl.lblCH2PV;
            ElectricControl.lblCH2Stabled.Visible = lblCH2PV.Visible = lblCH2Options.Visible = lblCH2Unit.Visible = lblCH2.Visible = true;
            // The channel B entity's flags drive the CH2 CJC and SV labels in the same way.
            ElectricControl.lblCH2CJC.Visible = DRADETO.Module.Electric.Electricity.Entity.CHB.CJCVisible;
            ElectricControl.lblCH2SV.Visible = DRADETO.Module.Electric.Electricity.Entity.CHB.SVVisible;

            ElectricControl.lblCH2Unit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            ElectricControl.lblCH2Unit.Font = ThemesManager.Theme.PVUnitMediumFont;
            ElectricControl.lblCH2PV.Font = ThemesManager.Theme.PVSmallFont;
            ElectricControl.lblCH2PV.TextImageRelationStyle = TextImageRelationStyle.TextDirectLeft;
            ElectricControl.lblCH2Options.Text = DRADETO.Module.Electric.Electricity.Entity.CHB.Name;

            ElectricControl.lblCH2.Location = new Point(185, 1);
            ElectricControl.lblCH2CJC.Location = new Point(185, 35);
            ElectricControl.lblCH2Options.Location = new Point(230, 1);
            ElectricControl.lblCH2SV.Location = new Point(185, 115);
            ElectricControl.lblCH2Unit.Location = new Point(315, 70);
            ElectricControl.lblCH2Stabled.Location = new Point(330, 100);
            ElectricControl.lblCH2PV.Location = new Point(195, 70);

            /*Ref*/
            ucLabel lblRef = ElectricControl.lblRef;
            ucNumericLabel lblRefPV = ElectricControl.lblRefPV;
            // The Ref column has only name, value and unit; the value at x = 375 and the unit at x
            // = 495 keep the same 10 px and 130 px offsets from the column edge as the channel
            // columns.
            ElectricControl.lblRefUnit.Visible = lblRefPV.Visible = lblRef.Visible = true;

            ElectricControl.lblRefUnit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            ElectricControl.lblRefUnit.Font = ThemesManager.Theme.PVUnitMediumFont;
            ElectricControl.lblRefPV.Font = ThemesManager.Theme.PVSmallFont;
            ElectricControl.lblRefPV.TextImageRelationStyle = TextImageRelationStyle.TextDirectLeft;

            ElectricControl.lblRef.Location = new Point(365, 1);
            ElectricControl.lblRefPV.Location = new Point(375, 70);
            ElectricControl.lblRefUnit.Location = new Point(495, 70);
        }

        #endregion
    }
}
