using System;

using DRADETO.Core.Settings;
using SelreFen.Comm.Core;

namespace DRADETO.Communication.Comm
{
    /// <summary>
    /// The program's communication clients: the controller board, the electrical board and the USB
    /// function link (remote control), each on the port its host setting names
    /// ("ControllerPort", "ElectricityPort", "UsbPort"), and the Bluetooth module the host has
    /// ("Bluetooth": None, BT or BLE).
    /// </summary>
    public static class CommClients
    {
        static iSerialCommClient _controllerClient;
        static iSerialCommClient _electricityClient;
        static iSerialCommClient _usbClient;

        /// <summary>
        /// The client of the controller board.
        /// </summary>
        public static iSerialCommClient ControllerClient
        {
            get
            {
                if (_controllerClient == null) _controllerClient = new iSerialCommClient(DRADETOHost.Read("ControllerPort", string.Empty));
                return _controllerClient;
            }
        }

        /// <summary>
        /// The client of the electrical board.
        /// </summary>
        public static iSerialCommClient ElectricityClient
        {
            get
            {
                if (_electricityClient == null) _electricityClient = new iSerialCommClient(DRADETOHost.Read("ElectricityPort", string.Empty));
                return _electricityClient;
            }
        }

        /// <summary>
        /// The client of the USB function link.
        /// </summary>
        public static iSerialCommClient UsbClient
        {
            get
            {
                if (_usbClient == null) _usbClient = new iSerialCommClient(DRADETOHost.Read("UsbPort", string.Empty));
                return _usbClient;
            }
        }

        /// <summary>
        /// Opens (true) or closes (false) the USB function link.
        /// </summary>
        public static void InitializeUsbClient(bool open)
        {
            if (open)
                UsbClient.Connect();
            else
                UsbClient.Close();
        }

        /// <summary>
        /// The Bluetooth module the host has.
        /// </summary>
        public static BluetoothTypes BtTypes
        {
            get
            {
                BluetoothTypes type;
                return Enum.TryParse(DRADETOHost.Read("Bluetooth", null), true, out type) ? type : BluetoothTypes.None;
            }
        }

        /// <summary>
        /// Whether the host has a classic Bluetooth module.
        /// </summary>
        public static bool BTAvaliable
        {
            get { return BtTypes == BluetoothTypes.BT; }
        }

        /// <summary>
        /// Whether the host has a Bluetooth low energy module.
        /// </summary>
        public static bool BLEAvaliable
        {
            get { return BtTypes == BluetoothTypes.BLE; }
        }
    }
}
