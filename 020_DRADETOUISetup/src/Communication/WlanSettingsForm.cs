/*
 * Lets the user edit the WLAN adapter's address settings and radio mode. The constructor picks
 * DHCP or Static from the adapter and runs the change handler so the address rows match that
 * choice from the start. Tapping an address row opens an IP editor and keeps the typed text in the
 * row. OK writes the rows to the adapter and sets the dialog result from whether Apply succeeds.
 * Radio mode changes only after a password check.
 */
using System;
using System.Windows.Forms;

using DRADETO.Core;
using DRADETO.Wlan.WIFI.Lrd;
using DRADETO.UI.Components;
using Laird.WIFI.SDK;

namespace DRADETO.UI.Setup.Communication
{
	public partial class WlanSettingsForm : DRADETO.Windows.Forms.ucForm
	{
		/// <summary>
		/// The WLAN radio's network adapter.
		/// </summary>
		SelreFen.OS.Net.EthernetClass adapter=WIFIAdapter.Entity;
		
		public WlanSettingsForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			// As on the Ethernet screen: OK applies the settings and then closes the form, and the
			// address rows start from the adapter's mode.
			this.toolBar.BottomButton.DialogResult = DialogResult.None;
			this.toolBar.BottomButton.Tapped += new EventHandler(this.Ok_Click);
			this.liAddressType.SelectedIndex = adapter.DhcpEnabled ? 0 : 1;
			// Calling the handler directly makes the rows match the starting index whether or not
			// setting SelectedIndex raised the event.
			this.liAddressType_OnOptionsSelectedChanged(this.liAddressType, EventArgs.Empty);
		}
		
		void liAddressType_OnOptionsSelectedChanged(object sender, EventArgs e)
		{
			// Index 0 is DHCP, following the order of OptionsTexts; its address rows are hidden.
			if(liAddressType.SelectedIndex==0)
			{
				liIPAddress.Visible = liSubnetMask.Visible = liGateWay.Visible =false;
			}
			else
			{
				liIPAddress.Visible = liSubnetMask.Visible = liGateWay.Visible =true;
				// Each switch to Static reloads the adapter's current values, so text edited
				// before switching away is replaced.
				liIPAddress.TailText = adapter.IpAddress;
				liSubnetMask.TailText = adapter.SubnetMask;
				liGateWay.TailText= adapter.Gateway;
				liIPAddress.ItemStyle = liSubnetMask.ItemStyle = liGateWay.ItemStyle = DRADETO.Windows.Forms.ListItemStyle.Link;
			}
		}
		
		 void Ok_Click(object sender, EventArgs e)
		{
			Wlan.WIFI.Lrd.WLAN.Entity.DisConnect();
			// Index 0 turns DHCP on; in that case no address values are written.
			adapter.SetDHCPEnabled(liAddressType.SelectedIndex==0? true : false);
			if(liAddressType.SelectedIndex==1)  //静态
			{
				// The rows' tail texts are passed to the adapter exactly as the user left them.
				adapter.SetIpAddress(liIPAddress.TailText);
				adapter.SetSubnetMask(liSubnetMask.TailText);
				adapter.SetDefaultGateway(liGateWay.TailText);
				Microsoft.Win32.Registry.LocalMachine.Flush();
			}
			// Both branches set DialogResult, which ends the dialog when it is shown modally; a
			// failed Apply also plays the error sound.
			if (!adapter.Apply())
			{
				Core.Sound.Error();
				this.DialogResult = DialogResult.Cancel;
			}
			else { this.DialogResult = DialogResult.OK; }
		}
		
		/// <summary>
		/// Shared by the IP, subnet and gateway rows; the sender decides which row is edited. Its
		/// head text titles the editor, and Cancel leaves its text as it was.
		/// </summary>
		void liIPAddress_Click(object sender, EventArgs e)
		{
			DRADETO.Windows.Forms.ucListItem item=sender as DRADETO.Windows.Forms.ucListItem;
			if(item!=null)
			{
				IPEditBoxForm frm=new IPEditBoxForm(item.HeadText,item.TailText);
				if(frm.ShowDialog()==DialogResult.OK)
				{
					item.TailText=frm.IPAddressText;
				}
				frm.Dispose();
			}
		}
		
		#region [   无   线   列    表   操   作  ]
		
		void liRadioMode_Tapped(object sender, EventArgs e)
		{
			string dataPassword = AuthorityManager.DataPassword;
			string[] engPasswords = new System.String[2];
			engPasswords[0] = AuthorityManager.FacturerAdminPassword;
			engPasswords[1] = AuthorityManager.EngineerPassword;
			// The radio list opens only after NumericBox returns OK.
			using (NumericBox numBox = new NumericBox(AuthorityManager.ComparePassword, dataPassword,engPasswords))
			{
				numBox.Title = this.liRadioMode.HeadText;
				if (numBox.ShowDialog() == DialogResult.OK)
				{
					// The values skip numbers. The form gives the picked entry's value, which is
					// applied and stored; the shown name is the entry's text.
					RadioListForm.RadioListItem[] items=new RadioListForm.RadioListItem[]{
						new RadioListForm.RadioListItem("B", 0),
						new RadioListForm.RadioListItem("BG",1),
						new RadioListForm.RadioListItem("G",2),
						new RadioListForm.RadioListItem("ABG",5),
						new RadioListForm.RadioListItem("GN",8),
						new RadioListForm.RadioListItem("AN",9),
						new RadioListForm.RadioListItem("ABGN",10),
						new RadioListForm.RadioListItem("BGAN",11),
						new RadioListForm.RadioListItem("BGN",12)};
					using(RadioListForm form=new RadioListForm(liRadioMode.HeadText,items))
					{
						if (form.ShowDialog() == DialogResult.OK)
						{
							// SelectedIndex holds the picked entry's value, not its position;
							// picking ABG gives 5, and Find maps 5 back to the text ABG.
							liRadioMode.TailText = Array.Find(items, item => item.Value == form.SelectedIndex).Text;
							WLAN.DefaultRadioMode=(RADIOMODE)form.SelectedIndex;
							Core.Configs.Settings.WLANSettingProfile.RadioMode = form.SelectedIndex;
							// Connects only when the callback reports that the open succeeded.
							WLAN.AsyncOpen(delegate(object obj)
							               {	bool ok = (bool)obj; //发通知方式
							               	if(ok)
							               	{
							               		WLAN.AsyncConnect(null);
							               	}
							               });
						}
					}
				}
			}
		}
		
		#endregion
	}
}
