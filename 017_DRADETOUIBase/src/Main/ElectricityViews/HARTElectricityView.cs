/*
 * Lays out a single-channel HART electricity panel and opens the channel settings dialog when the
 * panel is tapped. The constructor subscribes the tap handler through RegisterClicks, which can
 * also be called with false to detach it. RelayOut hides every CHB control, positions the CHA
 * labels from tops chosen by the panel height, and repaints the item button. A tap on an unlocked
 * control runs ShowSelectForm, which edits CHA and reloads the entity's channels. When two
 * channels are attached, it also pairs the chosen parameters with a copy for the other group.
 */
using System;
using System.Drawing;
using SelreFen.IO;
using DRADETO.Core.Module;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Resources;
using DRADETO.UI.Base.Main.ElectricChannels;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Base.Main.ElectricityViews
{
    class HARTElectricityView : ElectricityView
    {
        public override int SubWndCount { get { return 1; } }

        public HARTElectricityView(ucElectricity uElectricity) : base(uElectricity, ElectricityViewMode.HART)
        {
            RegisterClicks(true);
        }

        /// <summary>
        /// Removing before adding keeps a single subscription of OnCHA_Click. Calling this with
        /// true more than once, including from the constructor, therefore does not make one tap run
        /// the handler twice.
        /// </summary>
        public override void RegisterClicks(bool isRegister)
        {
            if (isRegister)
            {
                this.ElectricControl.Tapped -= OnCHA_Click;
                this.ElectricControl.Tapped += OnCHA_Click;
               
            }
            else
            {
                this.ElectricControl.Tapped -= OnCHA_Click;
               
            }
        }

        public override void RelayOut()
        {
            ElectricControl.Visible = true;

            var btnItemHeight = this.ElectricControl.Height;

            // These defaults apply below a height of 150. A height of at least 200 but below
            // HEIGHT_VERY_HEIGH gives options top 6 and PV top 80, and the unit top then becomes
            // 75 after the adjustment below.
            int lblCHAOptionsTop = 2;
            int lblCHAPVTop = 60;
            int lblCHAUnitTop = 60;
            if (btnItemHeight >= HEIGHT_VERY_HEIGH) { lblCHAOptionsTop = 8; lblCHAPVTop = lblCHAUnitTop = 200; }
            else if (btnItemHeight >= 200) { lblCHAOptionsTop = 6; lblCHAPVTop = lblCHAUnitTop = 80; }
            else if (btnItemHeight >= 150) { lblCHAOptionsTop = 6; lblCHAPVTop = lblCHAUnitTop = 65; }

            // Raises the unit label 5 pixels above the PV label's top.
            lblCHAUnitTop -= 5;

            // Leaves 4 pixels of the control's height outside the item button.
            this.ElectricControl.btnItem.Height = btnItemHeight - 4;
            this.ElectricControl.btnItem.Visible = true;

            //关闭双通道设备界面
            this.ElectricControl.lblCHBOptions.Visible = false;
            this.ElectricControl.lblCHBUnit.Visible = false;
            this.ElectricControl.lblCHBPV.Visible = false;
            this.ElectricControl.lblCHBSV.Visible = false;
            this.ElectricControl.btnCHBMenu.Visible = false;
            this.ElectricControl.lblCHBCJC.Visible = false;
            this.ElectricControl.lblCHBStabled.Visible = false;

            //输出通道
            this.ElectricControl.loadingBox.Top = lblCHAPVTop;

            this.ElectricControl.btnCHAMenu.Visible = true;
            this.ElectricControl.lblCHAOptions.Visible = true;
            this.ElectricControl.lblCHAUnit.ForeColor = ThemesManager.Theme.HighlightTextClr;
            this.ElectricControl.lblCHAUnit.Font = ThemesManager.Theme.PVUnitBigFont;
            this.ElectricControl.lblCHAPV.Font = ThemesManager.Theme.PVBigFont;
            // The CJC and SV labels are shown only when the entity's CHA channel reports them
            // visible.
            this.ElectricControl.lblCHACJC.Visible = Module.Electric.Electricity.Entity.CHA.CJCVisible;
            this.ElectricControl.lblCHASV.Visible = Module.Electric.Electricity.Entity.CHA.SVVisible;

            this.ElectricControl.lblCHAStabled.Visible = true;

            this.ElectricControl.lblCHACJC.Location = new Point(310, lblCHAOptionsTop);
            this.ElectricControl.lblCHAOptions.Location = new Point(110, lblCHAOptionsTop);
            this.ElectricControl.lblCHASV.Location = new Point(440, lblCHAOptionsTop);
            this.ElectricControl.lblCHAUnit.Location = new Point(455, lblCHAUnitTop);
            // Depends on lblCHAUnit.Height, which places the stabled indicator directly below the
            // unit label.
            this.ElectricControl.lblCHAStabled.Location = new Point(458, lblCHAUnitTop + this.ElectricControl.lblCHAUnit.Height);
            this.ElectricControl.lblCHAPV.Location = new Point(170, lblCHAPVTop);
            // The min, max and average labels stack at x 105 starting on the PV row, each one
            // beginning at the bottom of the one before.
            this.ElectricControl.lblCHAMin.Location = new Point(105, lblCHAPVTop);
            this.ElectricControl.lblCHAMax.Location = new Point(105, lblCHAPVTop + this.ElectricControl.lblCHAMin.Height);
            this.ElectricControl.lblCHAAvg.Location = new Point(105, lblCHAPVTop + this.ElectricControl.lblCHAMin.Height + this.ElectricControl.lblCHAMax.Height);
            this.ElectricControl.lblCHASwitchValue1.Location = new Point(445, lblCHAUnitTop);
            // The second switch value sits 32 pixels below the first.
            this.ElectricControl.lblCHASwitchValue2.Location = new Point(445, lblCHAUnitTop + 32);

            this.ElectricControl.btnCHAMenu.Top = lblCHAOptionsTop;

            // Repaints the item button so the new positions show.
            this.ElectricControl.btnItem.Invalidate();
        }

        private void OnCHA_Click(object sender, EventArgs e)
        {
            // Taps are ignored while the control is locked.
            if (!ElectricControl.Locked) ShowSelectForm(true);
        }

        private void ShowSelectForm(bool isCHA)
        {

            // The dialog edits the entity's CHA and is disposed by the using block once it closes.
            ElectricalChannel destCH = Electricity.Entity.CHA;

            using (ElectricChannelSettingForm frm = new ElectricChannelSettingForm(ElectricitySettings.ElectricChannelsAttached, destCH))
            {
                if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                   // Channels are reloaded only if the user picked a channel or parameters that
                   // differ from the current ones.
                   if(frm.CH!=destCH||frm.CHParams!=destCH.ChannelParams)
                   {
                       if (Electricity.Entity.IsTwoChannelsAttached)
                       {
                           // The attached channel gets a copy of the chosen parameters assigned to
                           // the opposite group. For example, parameters in group CHA are copied
                           // as CHB, and any other group is copied as CHA.
                           var newCHParameters = frm.CHParams.Copy(frm.CHParams.IsCHAGroup == ChannelGroup.CHA?ChannelGroup.CHB: ChannelGroup.CHA);
                           Electricity.Entity.LoadChannels(frm.CH, frm.CHParams, frm.CH.AttachedChannel, newCHParameters);
                       }
                       else
                       {
                           Electricity.Entity.LoadChannels(frm.CH, frm.CHParams);
                       }
                   }
                }
            }
        }
    }
}
