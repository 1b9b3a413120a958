/*
 * Shows a touch dialog for picking the measurement type of one electrical channel group. The
 * constructor picks the A or B group from the channel passed in, stores each option's channel
 * value in its button's Tag and stacks the visible buttons. A tap reads the Tag back into
 * SelectedChannel and sets DialogResult to OK.
 */
using System;
using DRADETO.Core.Module;
using DRADETO.Module.Electric;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Base.Main.ElectricChannels
{
    public partial class ChannelSelectForm : ucForm
    {
        private bool _isDataLoggingApp = false;

        public ChannelSelectForm(string title, ElectricalChannel ch, bool isDataLoggingApp)
        {
            InitializeComponent();
            this.SuspendLayout();

            titleBar.Title = title;
            toolBar.BottomButton.Visible = false;
            _isDataLoggingApp = isDataLoggingApp;

            // HART always maps to the group A value, because its button is only shown for group A.
            ElectricalChannel vRTD, vTC, vmA, vV, vSwitch, vHART, vNone;
            if (ch.IsInCHAGroup)
            {
                vRTD = ElectricalChannel.CHA_RTD;
                vTC = ElectricalChannel.CHA_TC;
                vmA = ElectricalChannel.CHA_mA;
                vV = ElectricalChannel.CHA_V;
                vSwitch = ElectricalChannel.CHA_Switch;
                vNone = ElectricalChannel.CHA_None;
            }
            else
            {
                vRTD = ElectricalChannel.CHB_RTD;
                vTC = ElectricalChannel.CHB_TC;
                vmA = ElectricalChannel.CHB_mA;
                vV = ElectricalChannel.CHB_V;
                vSwitch = ElectricalChannel.CHB_Switch;
                vNone = ElectricalChannel.CHB_None;
            }
            vHART = ElectricalChannel.CHA_HART;

            btnRTD.Tag = vRTD;
            btnTC.Tag = vTC;
            btnmA.Tag = vmA;
            btnV.Tag = vV;
            btnSwitch.Tag = vSwitch;
            btnHART.Tag = vHART;
            btnNone.Tag = vNone;

            btnRTD.Image = vRTD.Image;
            btnRTD.PaddingLeft = 160;

            btnTC.Image = vTC.Image;
            btnTC.PaddingLeft = 160;

            btnmA.Image = vmA.Image;
            btnmA.PaddingLeft = 160;

            btnV.Image = vV.Image;
            btnV.PaddingLeft = 160;

            btnSwitch.Image = vSwitch.Image;
            btnSwitch.PaddingLeft = 160;
            // Top tracks the bottom of the last visible button so None sits right below it. For
            // group B it stays at Switch's bottom (275 + 55 = 330), moving None up from the
            // designer's 385 into the slot the hidden HART leaves.
            int Top = btnSwitch.Bottom;

            if (ch.IsInCHAGroup)
            {
                btnHART.Image = vHART.Image;
                btnHART.PaddingLeft = 160;
                Top = btnHART.Bottom;
            }
            else
            {
                btnHART.Visible = false;
            }
            
            btnNone.Top = Top;
            btnNone.Image = vNone.Image;
            btnNone.PaddingLeft = 160;
            // In data logging mode Switch and HART are hidden and None moves to V's bottom (220 +
            // 55 = 275), leaving five options with no gap.
            if (_isDataLoggingApp)
            {
                btnSwitch.Visible = btnHART.Visible = false;
                btnNone.Top = btnV.Bottom;
            }

            this.ResumeLayout(false);
        }

        public ChannelSelectForm(string title, ElectricalChannel ch)
            : this(title, ch, false)
        {
        }

        /// <summary>
        /// Stays null until a button carrying a channel in its Tag is tapped.
        /// </summary>
        public ElectricalChannel SelectedChannel { get; private set; }

        private void btn_Tapped(object sender, EventArgs e)
        {
            ucRadioButton vBtn = sender as ucRadioButton;
            // Buttons whose Tag is not a channel leave the selection and DialogResult unchanged.
            if (vBtn != null && vBtn.Tag != null && vBtn.Tag is ElectricalChannel)
            {
                SelectedChannel = (vBtn.Tag as ElectricalChannel);
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }
    }
}
