using Laird.WIFI.SDK;
using SelreFen.OS.Net;
using DRADETO.Communication.Comm;

namespace DRADETO.Wlan.WIFI.Lrd
{
    /// <summary>
    /// The network adapter of the WLAN radio: its addresses and DHCP setting; the MAC is the
    /// radio's own.
    /// </summary>
    public class WIFIAdapter : EthernetClass
    {
        private static WIFIAdapter entity;

        private WIFIAdapter(string adapterName)
            : base(adapterName)
        {
        }

        /// <summary>
        /// The one WLAN adapter.
        /// </summary>
        public static WIFIAdapter Entity
        {
            get
            {
                if (entity == null)
                    entity = new WIFIAdapter(EthernetAdapter.LoopbackName);
                return entity;
            }
        }

        /// <summary>
        /// The MAC address of the radio.
        /// </summary>
        public new string PhysicalAddress
        {
            get { return Radio.MacAddress; }
        }
    }
}
