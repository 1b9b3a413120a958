using System.Drawing;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Base.Main.ChannelChange
{
    /// <summary>
    /// Chooses and sets up what CH1 (or CH2) measures: once an input is set up on the channel list
    /// the channel is loaded with it and the screen closes with OK.
    /// </summary>
    public class ChannelSelectForm : ucForm
    {
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucChannelSelect channelSelect;
        private readonly bool isCHA;

        /// <summary>
        /// The screen for CH1 (isCHA) or CH2.
        /// </summary>
        public ChannelSelectForm(bool isCHA)
        {
            SuspendLayout();
            FormBorderStyle = FormBorderStyle.None;
            ClientSize = new Size(640, 480);
            BackColor = ThemesManager.Theme.BackColor;
            Name = "ChannelSelectForm";

            titleBar = new ucTitleBar();
            titleBar.Location = new Point(0, 0);
            titleBar.Name = "titleBar";
            titleBar.Title = StringsManager.GetString(isCHA ? "DRADETO_Electricity_Settings_CH1Item" : "DRADETO_Electricity_Settings_CH2Item");

            toolBar = new ucToolBar();
            toolBar.Location = new Point(540, 0);
            toolBar.Name = "toolBar";
            toolBar.BottomButton.Visible = false;

            channelSelect = new ucChannelSelect();
            channelSelect.Location = new Point(0, 55);
            channelSelect.Name = "channelSelect";

            Controls.Add(titleBar);
            Controls.Add(channelSelect);
            Controls.Add(toolBar);

            this.isCHA = isCHA;
            channelSelect.InitializeChannels(false, isCHA ? ChannelGroup.PowerModule_Group_CHA : ChannelGroup.CHB);
            channelSelect.OnChannelSetupFinished += new ucChannelSelect.ChannelSetupFinishEventHandler(channelSelect_OnChannelSetupFinished);
            ResumeLayout(false);
        }

        private void channelSelect_OnChannelSetupFinished(ElectricalChannel channel, ElectricChannelParams channelConfig)
        {
            Electricity electricity = Electricity.Entity;
            bool loaded = isCHA
                ? electricity.LoadChannels(channel, channelConfig, electricity.CHB, electricity.CHB.ChannelParams)
                : electricity.LoadChannels(electricity.CHA, electricity.CHA.ChannelParams, channel, channelConfig);
            if (loaded)
                DialogResult = DialogResult.OK;
            else
                Sound.Error();
        }
    }
}
