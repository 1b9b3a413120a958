using System.IO;
using System.Net.NetworkInformation;

using DRADETO.Core;
using SelreFen.IO.Profile;
using SelreFen.OS.Net;

namespace DRADETO.Communication.Comm
{
    /// <summary>
    /// The wired network adapter: its addresses and DHCP setting, kept in the section "Ethernet" of
    /// the profile file Ethernet.config in <see cref="FilePath.Profiles_Config"/> and saved each
    /// time settings are applied. On this machine it is the loopback interface, so the address
    /// shown under DHCP is the machine's own loopback address.
    /// </summary>
    public class EthernetAdapter : EthernetClass
    {
        const string Section = "Ethernet";

        private static EthernetAdapter entity;

        private readonly iProfile profile;

        protected EthernetAdapter(string adapterName, string profileName)
            : base(adapterName)
        {
            profile = new iProfile(Path.Combine(FilePath.Profiles_Config, profileName));
            bool dhcp;
            SetDHCPEnabled(!bool.TryParse(profile.GetValue(Section, "DHCP", null), out dhcp) || dhcp);
            if (!DhcpEnabled)
            {
                SetIpAddress(profile.GetValue(Section, "IPAddress", null));
                SetSubnetMask(profile.GetValue(Section, "SubnetMask", null));
                SetDefaultGateway(profile.GetValue(Section, "Gateway", null));
            }
            OnIPAddressChanged += Save;
        }

        private void Save()
        {
            profile.SetValue(Section, "DHCP", DhcpEnabled.ToString());
            if (!DhcpEnabled)
            {
                profile.SetValue(Section, "IPAddress", IpAddress);
                profile.SetValue(Section, "SubnetMask", SubnetMask);
                profile.SetValue(Section, "Gateway", Gateway);
            }
        }

        /// <summary>
        /// The one wired adapter.
        /// </summary>
        public static EthernetAdapter Entity
        {
            get
            {
                if (entity == null)
                    entity = new EthernetAdapter(LoopbackName, "Ethernet.config");
                return entity;
            }
        }

        /// <summary>
        /// The name of this machine's loopback interface.
        /// </summary>
        internal static string LoopbackName
        {
            get
            {
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                        return nic.Name;
                }
                return "lo";
            }
        }
    }
}
