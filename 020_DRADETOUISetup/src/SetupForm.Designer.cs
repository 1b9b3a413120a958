namespace DRADETO.UI.Setup
{
	partial class SetupForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.toolBar = new DRADETO.UI.Components.ucToolBar();
			this.titleBar = new DRADETO.UI.Components.ucTitleBar();
			this.liCommunicationSettings = new DRADETO.Windows.Forms.ucListItem();
			this.liSensorLib = new DRADETO.Windows.Forms.ucListItem();
			this.liServices = new DRADETO.Windows.Forms.ucListItem();
			this.liPreference = new DRADETO.Windows.Forms.ucListItem();
			this.liSystemInfo = new DRADETO.Windows.Forms.ucListItem();
			this.pnlList = new DRADETO.Windows.Forms.ucPanel();
			this.liDataSecurity = new DRADETO.Windows.Forms.ucListItem();
			this.liPowerGridSpecification = new DRADETO.Windows.Forms.ucListItem();
			this.liBlocksMgr = new DRADETO.Windows.Forms.ucListItem();
            this.liACloudService = new DRADETO.Windows.Forms.ucListItem();
			this.pnlList.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolBar
			// 
			this.toolBar.AutoScroll = true;
			this.toolBar.Location = new System.Drawing.Point(540, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.TitleButtons = DRADETO.UI.Components.TitleButtons.None;
			// 
			// titleBar
			// 
			this.titleBar.Image = null;
			this.titleBar.LocalizableTitleKeyword = "DRADETO_Setup_Title";
			this.titleBar.Location = new System.Drawing.Point(0, 0);
			this.titleBar.Name = "titleBar";
			this.titleBar.TabIndex = 0;
			this.titleBar.Title = "Setup";
			// 
			// liCommunicationSettings
			// 
			this.liCommunicationSettings.HeadImageVisible = true;
			this.liCommunicationSettings.HeadText = "Communication";
			this.liCommunicationSettings.LocalizableHeadTextKeyword = "DRADETO_Setup_CommunicationSettings";
			this.liCommunicationSettings.Location = new System.Drawing.Point(5, 0);
			this.liCommunicationSettings.Name = "liCommunicationSettings";
			this.liCommunicationSettings.Size = new System.Drawing.Size(530, 55);
			this.liCommunicationSettings.TabIndex = 2;
			this.liCommunicationSettings.Text = "ucListItem1";
			this.liCommunicationSettings.Tapped += new System.EventHandler(this.liCommunicationSettings_Click);
			// 
			// liSensorLib
			// 
			this.liSensorLib.HeadImageVisible = true;
			this.liSensorLib.HeadText = "Sensor Library";
			this.liSensorLib.LocalizableHeadTextKeyword = "DRADETO_Sensor_SensorLib";
			this.liSensorLib.Location = new System.Drawing.Point(5, 55);
			this.liSensorLib.Name = "liSensorLib";
			this.liSensorLib.Size = new System.Drawing.Size(530, 55);
			this.liSensorLib.TabIndex = 2;
			this.liSensorLib.Text = "ucListItem1";
			this.liSensorLib.Tapped += new System.EventHandler(this.liSensorLib_Click);
			// 
			// liServices
			// 
			this.liServices.HeadImageVisible = true;
			this.liServices.HeadText = "Services";
			this.liServices.LocalizableHeadTextKeyword = "DRADETO_Setup_Services";
			this.liServices.Location = new System.Drawing.Point(5, 330);
			this.liServices.Name = "liServices";
			this.liServices.Size = new System.Drawing.Size(530, 55);
			this.liServices.TabIndex = 2;
			this.liServices.Text = "ucListItem1";
			this.liServices.Tapped += new System.EventHandler(this.liServices_Click);
			// 
			// liPreference
			// 
			this.liPreference.HeadImageVisible = true;
			this.liPreference.HeadText = "Personalization";
			this.liPreference.LocalizableHeadTextKeyword = "DRADETO_Setup_Personalization";
			this.liPreference.Location = new System.Drawing.Point(5, 385);
			this.liPreference.Name = "liPreference";
			this.liPreference.Size = new System.Drawing.Size(530, 55);
			this.liPreference.TabIndex = 2;
			this.liPreference.Text = "ucListItem1";
			this.liPreference.Tapped += new System.EventHandler(this.liPreference_Click);
			// 
			// liSystemInfo
			// 
			this.liSystemInfo.HeadImageVisible = true;
			this.liSystemInfo.HeadText = "Product Information";
			this.liSystemInfo.LocalizableHeadTextKeyword = "DRADETO_Setup_ProductInfo";
			this.liSystemInfo.Location = new System.Drawing.Point(5, 440);
			this.liSystemInfo.Name = "liSystemInfo";
			this.liSystemInfo.Size = new System.Drawing.Size(530, 55);
			this.liSystemInfo.TabIndex = 2;
			this.liSystemInfo.Text = "ucListItem1";
			this.liSystemInfo.Tapped += new System.EventHandler(this.liProductInfo_Click);
			// 
			// pnlList
			// 
			this.pnlList.Controls.Add(this.liDataSecurity);
			this.pnlList.Controls.Add(this.liPowerGridSpecification);
			this.pnlList.Controls.Add(this.liBlocksMgr);
			this.pnlList.Controls.Add(this.liSystemInfo);
			this.pnlList.Controls.Add(this.liCommunicationSettings);
			this.pnlList.Controls.Add(this.liPreference);
			this.pnlList.Controls.Add(this.liServices);
			this.pnlList.Controls.Add(this.liSensorLib);
            this.pnlList.Controls.Add(this.liACloudService);
			this.pnlList.Location = new System.Drawing.Point(0, 55);
			this.pnlList.Name = "pnlList";
			this.pnlList.Size = new System.Drawing.Size(540, 425);
			// 
			// liDataSecurity
			// 
			this.liDataSecurity.HeadImageVisible = true;
			this.liDataSecurity.HeadText = "Password Protection";
			this.liDataSecurity.LocalizableHeadTextKeyword = "DRADETO_Setup_DataProtection";
			this.liDataSecurity.Location = new System.Drawing.Point(5, 220);
			this.liDataSecurity.Name = "liDataSecurity";
			this.liDataSecurity.Size = new System.Drawing.Size(530, 55);
			this.liDataSecurity.TabIndex = 13;
			this.liDataSecurity.Text = "ucListItem1";
			this.liDataSecurity.Tapped += new System.EventHandler(this.liDataSecurity_Click);
			// 
			// liPowerGridSpecification
			// 
			this.liPowerGridSpecification.HeadImageVisible = true;
			this.liPowerGridSpecification.HeadText = "Power Grid Settings";
			this.liPowerGridSpecification.LocalizableHeadTextKeyword = "DRADETO_Setup_PowerGridSettings";
			this.liPowerGridSpecification.Location = new System.Drawing.Point(5, 165);
			this.liPowerGridSpecification.Name = "liPowerGridSpecification";
			this.liPowerGridSpecification.Size = new System.Drawing.Size(530, 55);
			this.liPowerGridSpecification.TabIndex = 7;
			this.liPowerGridSpecification.Tapped += new System.EventHandler(this.liPowerGridSpecification_Click);
			// 
			// liBlocksMgr
			// 
			this.liBlocksMgr.HeadImageVisible = true;
			this.liBlocksMgr.HeadText = "Insert Block Library";
			this.liBlocksMgr.LocalizableHeadTextKeyword = "DRADETO_Setup_BlockMgr";
			this.liBlocksMgr.Location = new System.Drawing.Point(5, 110);
			this.liBlocksMgr.Name = "liBlocksMgr";
			this.liBlocksMgr.Size = new System.Drawing.Size(530, 55);
			this.liBlocksMgr.TabIndex = 7;
			this.liBlocksMgr.Text = "ucListItem1";
			this.liBlocksMgr.Tapped += new System.EventHandler(this.liBlocksMgr_Click);
			// 
			// liACloudService
			// 
			this.liACloudService.HeadImageVisible = true;
			this.liACloudService.HeadText = "ACloud   Service";
			this.liACloudService.LocalizableHeadTextKeyword = "DRADETO_CloudServices";
			this.liACloudService.Location = new System.Drawing.Point(5, 275);
			this.liACloudService.Name = "liACloudService";
			this.liACloudService.Size = new System.Drawing.Size(530, 55);
			this.liACloudService.TabIndex = 7;
			this.liACloudService.Text = "ucListItem1";
			this.liACloudService.Tapped += new System.EventHandler(this.liACloudService_Click);
			// 
			// SetupForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.pnlList);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.titleBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SetupForm";
			this.Text = "DRADETO_Setup_Form";
			this.pnlList.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private DRADETO.UI.Components.ucToolBar toolBar;
		private DRADETO.UI.Components.ucTitleBar titleBar;
		private DRADETO.Windows.Forms.ucListItem liCommunicationSettings;
		private DRADETO.Windows.Forms.ucListItem liSensorLib;
		private DRADETO.Windows.Forms.ucListItem liServices;
		private DRADETO.Windows.Forms.ucListItem liPreference;
		private DRADETO.Windows.Forms.ucListItem liSystemInfo;
		private DRADETO.Windows.Forms.ucPanel pnlList;
		private DRADETO.Windows.Forms.ucListItem liBlocksMgr;
		private DRADETO.Windows.Forms.ucListItem liDataSecurity;
		private DRADETO.Windows.Forms.ucListItem liPowerGridSpecification;
		private DRADETO.Windows.Forms.ucListItem liACloudService;
	}
}
