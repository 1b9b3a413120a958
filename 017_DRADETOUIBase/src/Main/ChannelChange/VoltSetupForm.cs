/*
 * Dialog for choosing between the 12 V and 30 V voltage configurations of a channel group. The
 * constructor picks the preset pair for the group of the passed configuration, puts each preset on
 * one radio button's Tag and checks the button matching the current type. Tapping either button
 * stores that preset and closes the dialog with OK.
 */
using System;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using DRADETO.Module.Electric.Parameters;

namespace DRADETO.UI.Base.Main.ChannelChange
{
	public partial class VoltSetupForm : ucForm
	{
		public string Title
		{
			get { return this.titleBar.Title; }
			set { this.titleBar.Title = value; }
		}

		public VoltageParams CurrentVoltConfig
		{
			get { return this.currentVoltConfig; }
			private set { this.currentVoltConfig = value; }
		}
        /// <summary>
        /// Starts as the configuration passed in and is replaced only when a button is tapped.
        /// </summary>
        private VoltageParams currentVoltConfig = null;

        public VoltSetupForm(VoltageParams voltC)
        {
			InitializeComponent();

			this.SuspendLayout();
			CurrentVoltConfig = voltC;
			// Only ChannelGroup.NA selects the CHA presets; every other group value selects the
			// CHB presets.
			var volt12 = voltC.IsCHAGroup == DRADETO.Module.Electric.Enums.ChannelGroup.NA ? VoltageParams.CHA_12VoltageParams : VoltageParams.CHB_12VoltageParams;
			var volt30 = voltC.IsCHAGroup == DRADETO.Module.Electric.Enums.ChannelGroup.NA ? VoltageParams.CHA_30VoltageParams : VoltageParams.CHB_30VoltageParams;
			this.rbVolt12.Text = volt12.Name;
			this.rbVolt12.Tag = volt12;
			this.rbVolt30.Text = volt30.Name;
			this.rbVolt30.Tag = volt30;
			// A type other than Volt12 or Volt30 leaves both buttons unchecked.
			switch (voltC.Type)
			{
				case VoltageType.Volt12:
					this.rbVolt12.Checked = true;
					break;
				case VoltageType.Volt30:
					this.rbVolt30.Checked = true;
					break;
				default:
					break;
			}
			this.ResumeLayout(false);
        }
        private void rbVolt_Click(object sender, EventArgs e)
		{
			// The Tag holds the preset assigned in the constructor, so callers read
			// CurrentVoltConfig after an OK result.
			this.CurrentVoltConfig = (sender as ucRadioButton).Tag as VoltageParams;
			this.DialogResult = DialogResult.OK;
		}
    }
}
