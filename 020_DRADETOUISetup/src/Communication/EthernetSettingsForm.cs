/*
 * Lets the user view and set the Ethernet adapter's addressing, either DHCP or static with IP
 * address, netmask and gateway. The constructor reads the adapter's DHCP flag and physical
 * address, then fills the rows through the address-type handler. While DHCP is selected, the
 * address rows are read-only text showing live adapter values, refreshed on each IP-change event.
 * In static mode they become buttons that open an IP editor. The OK button writes the choices to
 * the adapter and applies them, and closing the form unsubscribes from the IP-change event.
 */
namespace DRADETO.UI.Setup.Communication
{
	using DRADETO.Communication.Comm;
	using DRADETO.Core;
	using DRADETO.Windows.Forms;
	using Microsoft.Win32;
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using SelreFen.OS;
	using SelreFen.OS.Net;

	public class EthernetSettingsForm : ucForm
	{
		private DRADETO.UI.Components.ucTitleBar titleBar;
		private DRADETO.UI.Components.ucToolBar toolBar;
		private DRADETO.Windows.Forms.ucListOptionsItem liAddressType;
		private DRADETO.Windows.Forms.ucListItem liIPAddress;
		private DRADETO.Windows.Forms.ucListItem liMask;
		private DRADETO.Windows.Forms.ucListItem liGateway;
		private DRADETO.Windows.Forms.ucListItem liPort;
		private DRADETO.Windows.Forms.ucListItem liPhyicalAddress;

		protected override void Dispose(bool disposing)
		{
			if (disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.titleBar = new DRADETO.UI.Components.ucTitleBar();
			this.toolBar = new DRADETO.UI.Components.ucToolBar();
			this.liAddressType = new DRADETO.Windows.Forms.ucListOptionsItem();
			this.liIPAddress = new DRADETO.Windows.Forms.ucListItem();
			this.liMask = new DRADETO.Windows.Forms.ucListItem();
			this.liGateway = new DRADETO.Windows.Forms.ucListItem();
			this.liPort = new DRADETO.Windows.Forms.ucListItem();
			this.liPhyicalAddress = new DRADETO.Windows.Forms.ucListItem();
			this.SuspendLayout();
			// 
			// titleBar
			// 
			this.titleBar.Image = null;
			this.titleBar.LocalizableTitleKeyword = "DRADETO_Communication_Ethernet";
			this.titleBar.Location = new System.Drawing.Point(0, 0);
			this.titleBar.Name = "titleBar";
			this.titleBar.TabIndex = 0;
			this.titleBar.Title = "Ethernet";
			this.titleBar.HomeButtonVisible = true;
			// 
			// toolBar
			// 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
			this.toolBar.Name = "toolBar";
			// 
			// liAddressType
			// 
			this.liAddressType.Border = true;
			this.liAddressType.HeadText = "Address Type";
			this.liAddressType.LocalizableHeadTextKeyword = "DRADETO_Ethernet_AddressType";
			this.liAddressType.LocalizeableOptionsTextKeywords = new string[] {
        "DRADETO_Ethernet_DHCP",
        "DRADETO_Ethernet_Manual"};
			this.liAddressType.Location = new System.Drawing.Point(5, 55);
			this.liAddressType.Name = "liAddressType";
            this.liAddressType.OptionsTexts = new string[] {
        "DHCP",
        "Static"};
			this.liAddressType.Size = new System.Drawing.Size(530, 55);
			this.liAddressType.TabIndex = 2;
			this.liAddressType.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liAddressType_OnOptionsSelectedChanged);
			// 
			// liIPAddress
			// 
			this.liIPAddress.HeadText = "IP Address";
			this.liIPAddress.LocalizableHeadTextKeyword = "DRADETO_Ethernet_IP";
			this.liIPAddress.Location = new System.Drawing.Point(5, 110);
			this.liIPAddress.Name = "liIPAddress";
			this.liIPAddress.Size = new System.Drawing.Size(530, 55);
			this.liIPAddress.TabIndex = 3;
			this.liIPAddress.Text = "ucListItem1";
			this.liIPAddress.Tapped += new System.EventHandler(this.liIPAddress_Click);
			// 
			// liMask
			// 
			this.liMask.HeadText = "Netmask";
			this.liMask.LocalizableHeadTextKeyword = "DRADETO_Ethernet_SubnetMask";
			this.liMask.Location = new System.Drawing.Point(5, 165);
			this.liMask.Name = "liMask";
			this.liMask.Size = new System.Drawing.Size(530, 55);
			this.liMask.TabIndex = 3;
			this.liMask.Text = "ucListItem1";
			this.liMask.Tapped += new System.EventHandler(this.liIPAddress_Click);
			// 
			// liGateway
			// 
			this.liGateway.HeadText = "Gateway";
			this.liGateway.LocalizableHeadTextKeyword = "DRADETO_Ethernet_Gateway";
			this.liGateway.Location = new System.Drawing.Point(5, 220);
			this.liGateway.Name = "liGateway";
			this.liGateway.Size = new System.Drawing.Size(530, 55);
			this.liGateway.TabIndex = 3;
			this.liGateway.Text = "ucListItem1";
			this.liGateway.Tapped += new System.EventHandler(this.liIPAddress_Click);
			// 
			// liPort
			// 
			this.liPort.HeadText = "Network Port";
			this.liPort.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Text;
			this.liPort.LocalizableHeadTextKeyword = "DRADETO_Ethernet_Port";
			this.liPort.Location = new System.Drawing.Point(5, 275);
			this.liPort.Name = "liPort";
			this.liPort.Size = new System.Drawing.Size(530, 55);
			this.liPort.TabIndex = 3;
			this.liPort.TailText = "8000";
			this.liPort.Text = "ucListItem1";
			// 
			// liPhyicalAddress
			// 
			this.liPhyicalAddress.HeadText = "Physical Address";
			this.liPhyicalAddress.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Text;
			this.liPhyicalAddress.LocalizableHeadTextKeyword = "DRADETO_Ethernet_PhysicalAddress";
			this.liPhyicalAddress.Location = new System.Drawing.Point(5, 330);
			this.liPhyicalAddress.Name = "liPhyicalAddress";
			this.liPhyicalAddress.Size = new System.Drawing.Size(530, 55);
			this.liPhyicalAddress.TabIndex = 3;
			this.liPhyicalAddress.Text = "ucListItem1";
			// 
			// EthernetSettingsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.liPhyicalAddress);
			this.Controls.Add(this.liPort);
			this.Controls.Add(this.liGateway);
			this.Controls.Add(this.liMask);
			this.Controls.Add(this.liIPAddress);
			this.Controls.Add(this.liAddressType);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.titleBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "EthernetSettingsForm";
			this.Text = "DRADETO_Setup_EthernetSettingsForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.EthernetSettingsForm_Closing);
			this.ResumeLayout(false);

		}

		private IContainer components = null;

		/// <summary>
		/// Shared adapter instance; every read and write on this form goes through it.
		/// </summary>
		private EthernetAdapter adapter = EthernetAdapter.Entity;

		public EthernetSettingsForm()
        {
            InitializeComponent();

            this.SuspendLayout();

            // With no DialogResult on the button, tapping it does not close the form by itself;
            // Ok_Click sets OK only after the settings have been applied.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
			this.toolBar.BottomButton.Tapped += new EventHandler(this.Ok_Click);
			EthernetClass.OnIPAddressChanged+=new OnIPAddressChangedEventHandler(EthernetClass_OnIPAddressChanged);
			this.liAddressType.SelectedIndex = adapter.DhcpEnabled ? 0 : 1;
            // Called directly so the rows are filled and styled for the starting mode.
            this.liAddressType_OnOptionsSelectedChanged(this.liAddressType, EventArgs.Empty);
			this.liPhyicalAddress.TailText=adapter.PhysicalAddress;
			this.ResumeLayout(false);
		}

		void EthernetClass_OnIPAddressChanged()
		{
			if (this.liAddressType.SelectedIndex == 0)
			{
				// Adapter info is read on the event's thread; only the row updates are passed to
				// UIHelper.UIThreadSafe.
				IP_ADAPTER_INFO info = Native.GetAdapterInfo(adapter.AdapterName);
				UIHelper.UIThreadSafe(this,()=>
				{
					this.liIPAddress.TailText = info.IpAddressList.IpAddress.Address;
					this.liMask.TailText = info.IpAddressList.IpMask.Address;
					this.liGateway.TailText = info.GatewayList.IpAddress.Address;
				});
			}
		}

		void Ok_Click(object sender, EventArgs e)
		{
			adapter.SetDHCPEnabled(liAddressType.SelectedIndex == 0?true:false);			
			if (liAddressType.SelectedIndex == 1)
			{
				adapter.SetIpAddress(liIPAddress.TailText);
				adapter.SetSubnetMask(liMask.TailText);
				adapter.SetDefaultGateway(liGateway.TailText);
				RegistryKey key = Registry.LocalMachine;
				key.Flush();
			}
			// Apply is tried twice, and the error sound plays only if both attempts fail; the form
			// returns OK either way.
			if (!adapter.Apply())
			{
				if (!adapter.Apply())
					Sound.Error();
			}
			this.DialogResult = DialogResult.OK;
		}

		private void liAddressType_OnOptionsSelectedChanged(object sender, EventArgs e)
		{
			if (this.liAddressType.SelectedIndex == 0)
			{
				EthernetClass_OnIPAddressChanged();
				liIPAddress.ItemStyle = liMask.ItemStyle = liGateway.ItemStyle = ListItemStyle.Text;
			}
			else
			{
				liIPAddress.TailText = adapter.IpAddress;
				liMask.TailText = adapter.SubnetMask;
				liGateway.TailText = adapter.Gateway;
				liIPAddress.ItemStyle = liMask.ItemStyle = liGateway.ItemStyle = ListItemStyle.Button;
			}
		}

		private void liIPAddress_Click(object sender, EventArgs e)
		{
			// The IP, mask and gateway rows share this handler, and the sender picks which row is
			// edited. An edit only changes the row text; nothing reaches the adapter until OK.
			ucListItem li = sender as ucListItem;
			if (li != null)
			{
				using (DRADETO.UI.Components.IPEditBoxForm form = new DRADETO.UI.Components.IPEditBoxForm(li.HeadText, li.TailText))
				{
					if (form.ShowDialog() == DialogResult.OK)
					{
						li.TailText = form.IPAddressText;
					}
				}
			}
		}

		void EthernetSettingsForm_Closing(object sender, CancelEventArgs e)
		{
			// Removes the constructor's handler so the static event no longer calls into this form
			// once it is closed.
			EthernetClass.OnIPAddressChanged-=new OnIPAddressChangedEventHandler(EthernetClass_OnIPAddressChanged);
		}
	}

}
