// Replacement of the vendor Bluetooth stack Laird.BT (classic Bluetooth radio module): a stand-in
// radio that switches on and off and reports its address, versions and pairing capability.

namespace Laird.BT
{
    /// <summary>
    /// The classic Bluetooth radio.
    /// </summary>
    public static class BtRadio
    {
        /// <summary>The radio's address.</summary>
        public const string Address = "00-17-E9-4B-22-C1";

        /// <summary>HCI version and revision.</summary>
        public const string HciVersion = "HCI 4.0 (0x0006), rev 0x1F1C";

        /// <summary>LMP version and subversion.</summary>
        public const string LmpVersion = "LMP 4.0 (0x06), sub 0x220E";

        /// <summary>True while the radio is on.</summary>
        public static bool IsOpen { get; private set; }

        /// <summary>Secure simple pairing input/output capability (stack number).</summary>
        public static int IOCapability { get; set; }

        public static void Open()
        {
            IsOpen = true;
        }

        public static void Close()
        {
            IsOpen = false;
        }
    }
}
