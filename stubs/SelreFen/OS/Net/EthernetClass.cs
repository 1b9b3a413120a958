// Replacement of the maker's framework SelreFen.OS.Net: EthernetClass, a network adapter of the
// device with its addresses and DHCP setting. On this machine the adapter's live addresses are
// read from the operating system; the settings a user applies are kept by the adapter object (the
// host's own network configuration is not changed) and reported as its addresses.
using System;
using System.Net.NetworkInformation;

namespace SelreFen.OS.Net
{
    /// <summary>
    /// Called when an adapter's addresses have changed.
    /// </summary>
    public delegate void OnIPAddressChangedEventHandler();

    /// <summary>
    /// A network adapter.
    /// </summary>
    public class EthernetClass
    {
        private bool dhcpEnabled = true;
        private string ipAddress;
        private string subnetMask;
        private string gateway;

        /// <summary>
        /// Raised when the addresses of an adapter change (also when settings are applied).
        /// </summary>
        public static event OnIPAddressChangedEventHandler OnIPAddressChanged;

        static EthernetClass()
        {
            NetworkChange.NetworkAddressChanged += delegate { RaiseIPAddressChanged(); };
        }

        public EthernetClass(string adapterName)
        {
            this.AdapterName = adapterName;
        }

        public string AdapterName { get; private set; }

        /// <summary>
        /// True when the adapter takes its addresses from DHCP.
        /// </summary>
        public bool DhcpEnabled
        {
            get { return dhcpEnabled; }
        }

        /// <summary>
        /// The MAC address ("00-11-22-33-44-55"), or empty.
        /// </summary>
        public string PhysicalAddress
        {
            get
            {
                IP_ADAPTER_INFO info = Native.GetAdapterInfo(AdapterName);
                return info.Address;
            }
        }

        public string IpAddress
        {
            get { return dhcpEnabled || ipAddress == null ? Native.GetAdapterInfo(AdapterName).IpAddressList.IpAddress.Address : ipAddress; }
        }

        public string SubnetMask
        {
            get { return dhcpEnabled || subnetMask == null ? Native.GetAdapterInfo(AdapterName).IpAddressList.IpMask.Address : subnetMask; }
        }

        public string Gateway
        {
            get { return dhcpEnabled || gateway == null ? Native.GetAdapterInfo(AdapterName).GatewayList.IpAddress.Address : gateway; }
        }

        public void SetDHCPEnabled(bool enabled)
        {
            dhcpEnabled = enabled;
        }

        public void SetIpAddress(string address)
        {
            ipAddress = address;
        }

        public void SetSubnetMask(string mask)
        {
            subnetMask = mask;
        }

        public void SetDefaultGateway(string address)
        {
            gateway = address;
        }

        /// <summary>
        /// Takes the settings into use and tells the listeners.
        /// </summary>
        public bool Apply()
        {
            RaiseIPAddressChanged();
            return true;
        }

        private static void RaiseIPAddressChanged()
        {
            OnIPAddressChangedEventHandler handler = OnIPAddressChanged;
            if (handler != null)
                handler();
        }
    }
}
