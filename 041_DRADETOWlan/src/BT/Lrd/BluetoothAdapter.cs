using Laird.BT;
using SelreFen.OS.Net;
using DRADETO.Communication.Comm;

namespace DRADETO.Wlan.BT.Lrd
{
    /// <summary>
    /// The network adapter of the Bluetooth radio; the MAC is the radio's own.
    /// </summary>
    public class BluetoothAdapter : EthernetClass
    {
        private static BluetoothAdapter entity;

        private BluetoothAdapter(string adapterName)
            : base(adapterName)
        {
        }

        /// <summary>
        /// The one Bluetooth adapter.
        /// </summary>
        public static BluetoothAdapter Entity
        {
            get
            {
                if (entity == null)
                    entity = new BluetoothAdapter(EthernetAdapter.LoopbackName);
                return entity;
            }
        }

        /// <summary>
        /// The address of the radio.
        /// </summary>
        public new string PhysicalAddress
        {
            get { return BtRadio.Address; }
        }
    }
}
