using System.Net.NetworkInformation;

using SelreFen.OS.Net;

namespace DRADETO.Communication.Comm
{
    /// <summary>
    /// The wired network adapter: its addresses and DHCP setting. On this machine it is the
    /// loopback interface, so the address shown is the machine's own loopback address.
    /// </summary>
    public class EthernetAdapter : EthernetClass
    {
        private static EthernetAdapter entity;

        private EthernetAdapter(string adapterName)
            : base(adapterName)
        {
        }

        /// <summary>
        /// The one wired adapter.
        /// </summary>
        public static EthernetAdapter Entity
        {
            get
            {
                if (entity == null)
                    entity = new EthernetAdapter(LoopbackName);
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
