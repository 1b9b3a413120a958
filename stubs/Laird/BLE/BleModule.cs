// Replacement of the vendor BLE module Laird.BLE (Bluetooth low energy radio module): a stand-in
// module that starts up, reports its versions and keeps the phones bonded with it.
using System.Collections.Generic;

namespace Laird.BLE
{
    /// <summary>
    /// The Bluetooth low energy module.
    /// </summary>
    public static class BleModule
    {
        private static readonly List<string> bondedDevices = new List<string> { "C8-3A-35-10-7F-02" };

        public const string FirmwareVersion = "BL652 v29.4.6.0";

        public const string HardwareVersion = "BL652-SA rev 2";

        /// <summary>
        /// Starts the module; true when it answers.
        /// </summary>
        public static bool Initialize()
        {
            return true;
        }

        /// <summary>
        /// The addresses of the phones bonded with the module.
        /// </summary>
        public static string[] BondedDevices
        {
            get
            {
                lock (bondedDevices)
                {
                    return bondedDevices.ToArray();
                }
            }
        }

        /// <summary>
        /// Forgets all bonded phones.
        /// </summary>
        public static void ClearBondings()
        {
            lock (bondedDevices)
            {
                bondedDevices.Clear();
            }
        }
    }
}
