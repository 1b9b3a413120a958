/*
 * Arranges the labels of ucElectricityDisplay so that channel A, channel B and the reference fill
 * consecutive slots. Show decodes the view mode flags, hides each unused channel and gives every
 * shown reading the next slot index. In the standard layout the slots are columns sharing a fixed
 * width; in simple mode they are rows that split the control's height. Fonts and positions are set
 * on every call, so a change of mode or count only needs another call.
 */
using System.Drawing;

using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Base.Application.StepTest
{
    /// <summary>
    /// Places the labels of one reading (CH1, CH2 or the reference) of ucElectricityDisplay in the
    /// i-th of n columns (standard width) or rows (simple width), as the single and dual views show
    /// them.
    /// </summary>
    static class ElectricityDisplayLayout
    {
        /// <summary>
        /// Total column width shared by the slots in the standard layout.
        /// </summary>
        private const int WIDTH_STANDARD = 540;

        /// <summary>
        /// Shows CH1 (channel A) or CH2 in slot index of count.
        /// </summary>
        public static void ShowChannel(ucElectricityDisplay control, bool isChannelA, int index, int count)
        {
            // Channel A is CH1 and channel B is CH2. The channel object supplies the options text
            // and decides whether the CJC and SV labels show.
            ElectricalChannel ch = isChannelA ? Electricity.Entity.CHA : Electricity.Entity.CHB;
            ucLabel name = isChannelA ? control.lblCH1 : control.lblCH2;
            ucLabel options = isChannelA ? control.lblCH1Options : control.lblCH2Options;
            ucLabel cjc = isChannelA ? control.lblCH1CJC : control.lblCH2CJC;
            ucLabel sv = isChannelA ? control.lblCH1SV : control.lblCH2SV;
            ucNumericLabel pv = isChannelA ? control.lblCH1PV : control.lblCH2PV;
            ucLabel unit = isChannelA ? control.lblCH1Unit : control.lblCH2Unit;
            ucLabel stabled = isChannelA ? control.lblCH1Stabled : control.lblCH2Stabled;

            name.Visible = pv.Visible = unit.Visible = stabled.Visible = true;
            unit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            pv.TextImageRelationStyle = TextImageRelationStyle.TextDirectLeft;
            if (control.IsSimpleMode)
            {
                // Simple rows have no room for SV, CJC or options.
                options.Visible = cjc.Visible = sv.Visible = false;
                // Multiplying before dividing keeps integer precision: with height 120, count 3
                // and index 2, y = 240 / 3 + 5 = 85. count must be at least 1.
                int y = index * control.Height / count + 5;
                unit.Font = ThemesManager.Theme.PVUnitMediumFont;
                pv.Font = ThemesManager.Theme.PVVerySmallFont;
                name.Location = new Point(5, y);
                pv.Location = new Point(55, y - 4);
                unit.Location = new Point(185, y);
                unit.Alignment = Alignment.MiddleCenter;
                stabled.Location = new Point(230, y + 5);
                return;
            }

            // Example: count 2 gives width 270, so index 1 starts at x = 275, with the unit at 480
            // and the stable marker at 495.
            int width = WIDTH_STANDARD / count;
            int x = index * width + 5;
            options.Visible = true;
            options.Text = ch.Name;
            cjc.Visible = ch.CJCVisible;
            sv.Visible = ch.SVVisible;
            // A single reading gets the big fonts; two or more readings share the medium fonts.
            unit.Font = count == 1 ? ThemesManager.Theme.PVUnitBigFont : ThemesManager.Theme.PVUnitMediumFont;
            pv.Font = count == 1 ? ThemesManager.Theme.PVBigFont : ThemesManager.Theme.PVMediumFont;
            name.Location = new Point(x, 1);
            options.Location = new Point(x + 45, 1);
            cjc.Location = new Point(x, 35);
            sv.Location = new Point(x, 115);
            pv.Location = new Point(x + 10, 60);
            // Unit and stable marker are placed from the column's right edge, so they move with
            // the column width.
            unit.Location = new Point(x + width - 65, 70);
            stabled.Location = new Point(x + width - 50, 100);
        }

        /// <summary>
        /// Hides CH1 (channel A) or CH2.
        /// </summary>
        public static void HideChannel(ucElectricityDisplay control, bool isChannelA)
        {
            if (isChannelA)
            {
                // Hides all seven labels, whichever layout last showed them.
                control.lblCH1.Visible = control.lblCH1Options.Visible = control.lblCH1CJC.Visible = control.lblCH1SV.Visible = false;
                control.lblCH1PV.Visible = control.lblCH1Unit.Visible = control.lblCH1Stabled.Visible = false;
            }
            else
            {
                control.lblCH2.Visible = control.lblCH2Options.Visible = control.lblCH2CJC.Visible = control.lblCH2SV.Visible = false;
                control.lblCH2PV.Visible = control.lblCH2Unit.Visible = control.lblCH2Stabled.Visible = false;
            }
        }

        /// <summary>
        /// Shows the reference reading in slot index of count, or hides it.
        /// </summary>
        public static void ShowRef(ucElectricityDisplay control, bool visible, int index, int count)
        {
            // The three reference labels share one visibility; when they are hidden, their fonts
            // and positions are left as they were.
            control.lblRef.Visible = control.lblRefPV.Visible = control.lblRefUnit.Visible = visible;
            if (!visible)
            {
                return;
            }
            control.lblRefUnit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            control.lblRefPV.TextImageRelationStyle = TextImageRelationStyle.TextDirectLeft;
            if (control.IsSimpleMode)
            {
                int y = index * control.Height / count + 5;
                control.lblRefUnit.Font = ThemesManager.Theme.PVUnitMediumFont;
                control.lblRefPV.Font = ThemesManager.Theme.PVVerySmallFont;
                control.lblRef.Location = new Point(5, y);
                control.lblRefPV.Location = new Point(55, y - 4);
                control.lblRefUnit.Location = new Point(185, y);
                control.lblRefUnit.Alignment = Alignment.MiddleCenter;
                return;
            }
            // The reference has no options, CJC, SV or stable labels, so only its name, value and
            // unit are placed, at the same offsets a channel uses.
            int width = WIDTH_STANDARD / count;
            int x = index * width + 5;
            control.lblRefUnit.Font = count == 1 ? ThemesManager.Theme.PVUnitBigFont : ThemesManager.Theme.PVUnitMediumFont;
            control.lblRefPV.Font = count == 1 ? ThemesManager.Theme.PVBigFont : ThemesManager.Theme.PVMediumFont;
            control.lblRef.Location = new Point(x, 1);
            control.lblRefPV.Location = new Point(x + 10, 60);
            control.lblRefUnit.Location = new Point(x + width - 65, 70);
        }

        /// <summary>
        /// Shows the readings of the mode's flags (A, B, reference) side by side, in that order.
        /// </summary>
        public static void Show(ucElectricityDisplay control, ElectricityDisplayViewMode mode, int count)
        {
            // index advances only for shown readings, so the readings fill consecutive slots with
            // no gaps.
            int index = 0;
            bool a = (mode & ElectricityDisplayViewMode.SingleA) != 0;
            bool b = (mode & ElectricityDisplayViewMode.SingleB) != 0;
            bool r = (mode & ElectricityDisplayViewMode.SingleRef) != 0;
            if (a)
            {
                ShowChannel(control, true, index++, count);
            }
            else
            {
                HideChannel(control, true);
            }
            if (b)
            {
                ShowChannel(control, false, index++, count);
            }
            else
            {
                HideChannel(control, false);
            }
            // count comes from the caller, not from the flags. Example: with A and reference set
            // and count 2, A takes slot 0, B is hidden and the reference takes slot 1.
            ShowRef(control, r, index, count);
        }
    }
}
