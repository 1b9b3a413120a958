/*
 * Settings dialog for one electric channel, or an attached channel pair, which shows a channel
 * selector row above a parameter-setting component. It keeps the chosen channel in CH and a cloned
 * parameter set in CHParams. Tapping the row opens ChannelSelectForm; on OK it swaps in the new
 * channel and rebuilds the setting component below the row. The bottom toolbar button closes with
 * OK.
 */
using System;
using System.Text;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Module.Electric.Enums;
using DRADETO.Resources;
using DRADETO.UI.Components;
using System.Drawing;

namespace DRADETO.UI.Base.Main.ElectricChannels
{
	public partial class ElectricChannelSettingForm : ucForm
	{
		/// <summary>
		/// Created by ParamSettingComponentFactory at x 5 directly below liItem, and disposed and
		/// replaced whenever a new channel is selected.
		/// </summary>
		private ParamSettingComponent currentParamSettingComponent = null;
		private bool _isApp = false;

		internal bool IsAttached
		{
			get { return _IsAttached; }
			set { _IsAttached = value; }
		}
		private Boolean _IsAttached;

		public ElectricChannelParams CHParams
		{
			get { return _CHParams; }
			private set { _CHParams = value; }
		}
		private ElectricChannelParams _CHParams;

		public ElectricalChannel CH { get; private set; }

        public ElectricChannelSettingForm(Boolean isAttached, ElectricalChannel ch, ElectricChannelParams chParams, bool isApp)
        {
			InitializeComponent();

			IsAttached = isAttached;
			CH = ch;
			// CHParams holds the result of chParams.Clone(), not the passed object itself.
			CHParams = chParams.Clone();
            this._isApp = isApp;
			this.SuspendLayout();
			// Attached forms get the combined CH1/CH2 title; otherwise the ChannelGroup.NA group
			// gets the CH1 title and any other group the CH2 title.
			this.titleBar.Title = IsAttached ? StringsManager.GetString("DRADETO_Electricity_Settings_CH12Items") : (CHParams.IsCHAGroup == ChannelGroup.NA ? StringsManager.GetString("DRADETO_Electricity_Settings_CH1Item") : StringsManager.GetString("DRADETO_Electricity_Settings_CH2Item"));
			// Setting None keeps the button from closing the form on its own; BottomButton_Tapped
			// sets OK instead.
			this.toolBar.BottomButton.DialogResult = DialogResult.None;
			this.toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);

			liItem.OnDrawItem = new ucListItem.OnDrawItemHandler(listItem_OnDrawItem);
			currentParamSettingComponent = ParamSettingComponentFactory.Create(this, 5, liItem.Bottom, CHParams);
			this.ResumeLayout(false);
		}
        /// <summary>
        /// Uses the channel's own ChannelParams and an isApp value of false.
        /// </summary>
        public ElectricChannelSettingForm(Boolean isAttached, ElectricalChannel ch)
            : this(isAttached, ch, ch.ChannelParams, false) { }
		/// <summary>
		/// Draws the standard head text, then the channel's tail text through the
		/// ElectricitySettingsForm helper, using the current CH and _CHParams.
		/// </summary>
		private void listItem_OnDrawItem(ucListItem listItem, Graphics g)
		{
			listItem.OnDrawListHead(g);

			ElectricitySettingsForm.DrawItemTailText(listItem, g, CH, this._CHParams, false);
		}

		/// <summary>
		/// Cancelling the selector leaves CH, CHParams and the setting component unchanged.
		/// </summary>
		private void liItem_Click(object sender, EventArgs e)
		{
			using (ChannelSelectForm form = new ChannelSelectForm(liItem.HeadText, CH, _isApp))
			{
				if (form.ShowDialog() == DialogResult.OK)
				{
					
					CH = form.SelectedChannel;
					CHParams = CH.ChannelParams.Clone();
                    this.SuspendLayout();
                    if (currentParamSettingComponent != null)
                    {
                        // The old component is disposed before the new one is created in the same
                        // position below liItem.
                        currentParamSettingComponent.Dispose();
                    }
					// The new component is built on a clone of the selected channel's parameters,
					// so the earlier CHParams object is not reused.
					currentParamSettingComponent = ParamSettingComponentFactory.Create(this, 5, liItem.Bottom, CHParams);
                    this.ResumeLayout();
				}
			}
            return;
		}
		private void BottomButton_Tapped(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}
    }
}
