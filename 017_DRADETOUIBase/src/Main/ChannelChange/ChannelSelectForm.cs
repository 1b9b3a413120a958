using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Module.Electric;
using DRADETO.UI.Base.Main.ElectricChannels;

namespace DRADETO.UI.Base.Main.ChannelChange
{
    /// <summary>
    /// Chooses and sets up what CH1 (or CH2) measures, on the channel settings screen; on OK the
    /// channel is loaded with it (the other channel stays as it is).
    /// </summary>
    public class ChannelSelectForm : ElectricChannelSettingForm
    {
        private readonly bool isCHA;

        /// <summary>
        /// The screen for CH1 (isCHA) or CH2.
        /// </summary>
        public ChannelSelectForm(bool isCHA)
            : base(false, isCHA ? Electricity.Entity.CHA : Electricity.Entity.CHB)
        {
            this.isCHA = isCHA;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                Electricity electricity = Electricity.Entity;
                bool loaded = isCHA
                    ? electricity.LoadChannels(CH, CHParams, electricity.CHB, electricity.CHB.ChannelParams)
                    : electricity.LoadChannels(electricity.CHA, electricity.CHA.ChannelParams, CH, CHParams);
                if (!loaded)
                {
                    Sound.Error();
                    e.Cancel = true;
                }
            }
            base.OnFormClosing(e);
        }
    }
}
