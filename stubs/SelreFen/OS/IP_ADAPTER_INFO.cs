// Replacement of the maker's framework SelreFen.OS: IP_ADAPTER_INFO, the addresses of a network
// adapter as the device OS gives them (Native.GetAdapterInfo), in the shape of the Windows structure.
namespace SelreFen.OS
{
    /// <summary>
    /// An address and its mask, as text.
    /// </summary>
    public class IP_ADDR_STRING
    {
        public IP_ADDRESS_STRING IpAddress = new IP_ADDRESS_STRING();
        public IP_ADDRESS_STRING IpMask = new IP_ADDRESS_STRING();
    }

    /// <summary>
    /// An address as text ("0.0.0.0" when none).
    /// </summary>
    public class IP_ADDRESS_STRING
    {
        public string Address = "0.0.0.0";
    }

    /// <summary>
    /// The addresses of a network adapter.
    /// </summary>
    public class IP_ADAPTER_INFO
    {
        public string AdapterName = string.Empty;
        /// <summary>The MAC address ("00-11-22-33-44-55").</summary>
        public string Address = string.Empty;
        public IP_ADDR_STRING IpAddressList = new IP_ADDR_STRING();
        public IP_ADDR_STRING GatewayList = new IP_ADDR_STRING();
    }
}
