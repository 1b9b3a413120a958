using Laird.WIFI.SDK;
using SelreFen.OS.Net;
using DRADETO.Communication.Comm;

namespace DRADETO.Wlan.WIFI.Lrd
{
    /// <summary>
    /// The network adapter of the WLAN radio: its addresses and DHCP setting, kept as the wired
    /// adapter's are, in the profile file WIFIAdapter.config; the MAC is the radio's own.
    /// </summary>
    public class WIFIAdapter : EthernetAdapter
    {
        private static WIFIAdapter entity;

        private WIFIAdapter(string adapterName)
            : base(adapterName, "WIFIAdapter.config")
        {
        }

        /// <summary>
        /// The one WLAN adapter.
        /// </summary>
        public static new WIFIAdapter Entity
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
