namespace DRADETO.UI.Setup.Communication
{
	partial class WlanSettingsForm
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Disposes resources used by the control.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.toolBar = new DRADETO.UI.Components.ucToolBar();
			this.liGateWay = new DRADETO.Windows.Forms.ucListItem();
			this.liSubnetMask = new DRADETO.Windows.Forms.ucListItem();
			this.liIPAddress = new DRADETO.Windows.Forms.ucListItem();
			this.titleBar = new DRADETO.UI.Components.ucTitleBar();
			this.liRadioMode = new DRADETO.Windows.Forms.ucListItem();
			this.liAddressType = new DRADETO.Windows.Forms.ucListOptionsItem();
			this.SuspendLayout();
			// 
			// toolBar
			// 
			this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
			this.toolBar.Location = new System.Drawing.Point(540, 0);
			this.toolBar.Name = "toolBar";
			// 
			// liGateWay
			// 
			this.liGateWay.HeadText = "Gateway";
			this.liGateWay.LocalizableHeadTextKeyword = "DRADETO_WLAN_Advanced_Gateway";
			this.liGateWay.Location = new System.Drawing.Point(5, 280);
			this.liGateWay.Name = "liGateWay";
			this.liGateWay.Size = new System.Drawing.Size(530, 55);
			this.liGateWay.TabIndex = 8;
			this.liGateWay.Text = "ucListItem1";
			this.liGateWay.Tapped += new System.EventHandler(this.liIPAddress_Click);
			// 
			// liSubnetMask
			// 
			this.liSubnetMask.HeadText = "Subnet Mask";
			this.liSubnetMask.LocalizableHeadTextKeyword = "DRADETO_WLAN_Advanced_SubnetMask";
			this.liSubnetMask.Location = new System.Drawing.Point(5, 225);
			this.liSubnetMask.Name = "liSubnetMask";
			this.liSubnetMask.Size = new System.Drawing.Size(530, 55);
			this.liSubnetMask.TabIndex = 7;
			this.liSubnetMask.Tapped += new System.EventHandler(this.liIPAddress_Click);
			// 
			// liIPAddress
			// 
			this.liIPAddress.HeadText = "IP Address";
			this.liIPAddress.LocalizableHeadTextKeyword = "DRADETO_Ethernet_IP";
			this.liIPAddress.Location = new System.Drawing.Point(5, 170);
			this.liIPAddress.Name = "liIPAddress";
			this.liIPAddress.Size = new System.Drawing.Size(530, 55);
			this.liIPAddress.TabIndex = 6;
			this.liIPAddress.Tapped += new System.EventHandler(this.liIPAddress_Click);
			// 
			// titleBar
			// 
			this.titleBar.Image = null;
			this.titleBar.LocalizableTitleKeyword = "DRADETO_WLAN_Advanced_Title";
			this.titleBar.Location = new System.Drawing.Point(0, 0);
			this.titleBar.Name = "titleBar";
			this.titleBar.TabIndex = 9;
			this.titleBar.Title = "WLAN Advanced";
			this.titleBar.HomeButtonVisible=true;
			// 
			// liRadioMode
			// 
			this.liRadioMode.HeadText = "Radio Mode";
			this.liRadioMode.LocalizableHeadTextKeyword = "DRADETO_WLAN_RadioMode";
			this.liRadioMode.Location = new System.Drawing.Point(5, 60);
			this.liRadioMode.Name = "liRadioMode";
			this.liRadioMode.Size = new System.Drawing.Size(530, 55);
			this.liRadioMode.TabIndex = 8;
			this.liRadioMode.Tapped += new System.EventHandler(this.liRadioMode_Tapped);
			// 
			// liAddressType
			// 
			this.liAddressType.Border = true;
			this.liAddressType.HeadText = "Address Type";
			this.liAddressType.LocalizableHeadTextKeyword = "DRADETO_WLAN_Advanced_AddressType";
			this.liAddressType.LocalizeableOptionsTextKeywords = new string[] {
		"DRADETO_WLAN_Advanced_AddressType_DHCP",
		"DRADETO_WLAN_Advanced_AddressType_Static"};
			this.liAddressType.Location = new System.Drawing.Point(5, 115);
			this.liAddressType.Name = "liAddressType";
			this.liAddressType.OptionsTexts = new string[] {
		"DHCP",
		"Static"};
			this.liAddressType.Size = new System.Drawing.Size(530, 55);
			this.liAddressType.TabIndex = 10;
			this.liAddressType.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liAddressType_OnOptionsSelectedChanged);
			// 
			// WlanSettingsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.titleBar);
			
			this.Controls.Add(this.liGateWay);
			this.Controls.Add(this.liSubnetMask);
			this.Controls.Add(this.liIPAddress);
			this.Controls.Add(this.liRadioMode);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.liAddressType);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "WlanSettingsForm";
			this.Text = "DRADETO_Setup_WifiSettingsForm";
			this.ResumeLayout(false);
		}
		
		private DRADETO.UI.Components.ucToolBar toolBar;
		private DRADETO.Windows.Forms.ucListItem liRadioMode;
		private DRADETO.Windows.Forms.ucListItem liGateWay;
		private DRADETO.Windows.Forms.ucListItem liSubnetMask;
		private DRADETO.Windows.Forms.ucListItem liIPAddress;
		private DRADETO.UI.Components.ucTitleBar titleBar;
		private DRADETO.Windows.Forms.ucListOptionsItem liAddressType;
	}
}
