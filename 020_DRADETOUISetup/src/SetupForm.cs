/*
 * Builds the setup menu, a panel of list items that each open one settings dialog. The constructor
 * gives every item its image, then hides items by product mode and restacks the visible ones by
 * chaining each Top to the previous Bottom. Each tap handler opens its dialog modally and disposes
 * it when closed.
 */
using System;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.UI.Setup.Service.Maintenance;
using DRADETO.UI.Setup.Communication;
using DRADETO.UI.Setup.Service;
using DRADETO.UI.Setup.Service.Update;
using DRADETO.UI.Base;
using DRADETO.UI.Base.Sensors;
using DRADETO.UI.Base.Block;
using DRADETO.Apps.AppBase;
using DRADETO.Communication;
using DRADETO.Diagnosis;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.CloudClient;
using SelreFen.IO.Log;
using SelreFen.IO.Profile;
using SelreFen.SensorLib;
using SelreFen.OS;
using SelreFen.Formulae;
using SelreFen.Comm;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace DRADETO.UI.Setup
{
	public partial class SetupForm : ucForm
	{
		public SetupForm()
		{
			InitializeComponent();
			// Layout is suspended while images, visibility and positions change, and resumed once
			// at the end.
			this.SuspendLayout();
			// Set Pictures
			// Data security
			this.liDataSecurity.HeadImage = ImagesManager.Setup_DataSafe;
			//Communication
			this.liCommunicationSettings.HeadImage = ImagesManager.Setup_Communication;
			//Sensor library
			this.liSensorLib.HeadImage = ImagesManager.Setup_SensorLib;
            //ACloud
            this.liACloudService.HeadImage = ImagesManager.CloudServices;
			//Services
			this.liServices.HeadImage = ImagesManager.Setup_Service;
			// Personalization
			this.liPreference.HeadImage = ImagesManager.Setup_Personalization;
			// System Information
			this.liSystemInfo.HeadImage = ImagesManager.Setup_SystemInfo;
			//Block library
			this.liBlocksMgr.HeadImage = ImagesManager.Setup_HeatBlock;
			// Power grid settings
			this.liPowerGridSpecification.HeadImage = ImagesManager.Setup_PowerGrid;

			// With Electricity enabled only the block library is hidden, so power grid follows the
			// sensor library: 55 + 55 gives Top 110. Otherwise the sensor library is hidden too,
			// communication moves to 0 and power grid to 55.
			if (Electricity.Enabled)
			{
				this.liBlocksMgr.Visible = false;
				this.liPowerGridSpecification.Top = this.liSensorLib.Bottom;
			}
			else
			{
				this.liBlocksMgr.Visible = false;
				this.liSensorLib.Visible = false;

				this.liCommunicationSettings.Top = 0;
				this.liPowerGridSpecification.Top = this.liCommunicationSettings.Bottom;
			}
			// Bottom is Top plus height even for a hidden item, so this chain works whichever
			// branch ran above.
			this.liDataSecurity.Top = this.liPowerGridSpecification.Bottom;

			// if not  High temperature dry block, not show the power grid.
			if (!Controller.Entity.IsHighTemperatureDryBlock)
			{
				// A hidden power grid item gives up its slot to data security, which takes the
				// same Top instead of its Bottom.
				this.liPowerGridSpecification.Visible = false;
				this.liDataSecurity.Top = this.liPowerGridSpecification.Top;
			}
            // From here the order is fixed: cloud, services, personalization, product info. With
            // Electricity enabled and the power grid shown, data security sits at 165, cloud at
            // 220 and product info at 385.
            this.liACloudService.Top = this.liDataSecurity.Bottom;
			this.liServices.Top = this.liACloudService.Bottom;
			this.liPreference.Top = this.liServices.Bottom;
			this.liSystemInfo.Top = this.liPreference.Bottom;
            // Runs after every Top is final, so the scroll bar is set up from the restacked
            // layout.
            pnlList.InitializeScrollBar();
			this.ResumeLayout(false);
		}

		#region Events

		private void liCommunicationSettings_Click(object sender, EventArgs e)
		{
			using (CommunicationForm frmCommunication = new CommunicationForm())
			{
				frmCommunication.ShowDialog();
			}
		}

		private void liServices_Click(object sender, EventArgs e)
		{
			using (ServiceForm frmSystemMaintenance = new ServiceForm())
			{
				// The dialog title reuses this item's head text.
				frmSystemMaintenance.Title = this.liServices.HeadText;
				frmSystemMaintenance.ShowDialog();
			}
		}

		private void liSensorLib_Click(object sender, EventArgs e)
		{
            using (SensorsTypeSelectForm frmSensorsType = new SensorsTypeSelectForm())
			{
				DialogResult result = frmSensorsType.ShowDialog();
			}
		}

		private void liPreference_Click(object sender, EventArgs e)
		{
			using (PersonalizationForm frmPersonalization = new PersonalizationForm())
			{
				frmPersonalization.ShowDialog();
			}
		}

		private void liProductInfo_Click(object sender, EventArgs e)
		{
			using (InformationForm frmInformation = new InformationForm())
			{
				frmInformation.ShowDialog();
			}
		}

		private void liBlocksMgr_Click(object sender, EventArgs e)
		{
			using (BlockMgrForm frmBlocks = new BlockMgrForm(false))
			{
				frmBlocks.Title = this.liBlocksMgr.HeadText;
				if (frmBlocks.ShowDialog() == DialogResult.OK)
				{
				}
			}
		}

		private void liDataSecurity_Click(object sender, EventArgs e)
		{
			using (SafetyDataMgrForm frmDataSafety = new SafetyDataMgrForm())
			{
				frmDataSafety.Title = this.liDataSecurity.HeadText;
				if (frmDataSafety.ShowDialog() == DialogResult.OK)
				{
				}
			}
		}

		private void liPowerGridSpecification_Click(object sender, EventArgs e)
		{
			// The power grid dialog gets the head text through its constructor rather than a Title
			// property.
			using (PowerGridSettingsForm frmPower = new PowerGridSettingsForm(this.liPowerGridSpecification.HeadText))
			{
				if (frmPower.ShowDialog() == DialogResult.OK)
				{

				}
			}
		}

        private void liACloudService_Click(object sender, EventArgs e)
        {
            using (CloudClientSettingsForm frmSettings = new CloudClientSettingsForm())
            {
                if (frmSettings.ShowDialog() == DialogResult.OK)
                {

                }
            }
        }
		#endregion
	}
}
