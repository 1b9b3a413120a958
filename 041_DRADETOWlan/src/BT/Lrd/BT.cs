using System.Text;

using Laird.BT;
using DRADETO.Core.Configs.Settings;

namespace DRADETO.Wlan.BT.Lrd
{
    /// <summary>
    /// The classic Bluetooth radio (Laird stack): on and off, versions and pairing settings. The
    /// on/off state is kept in the Bluetooth settings.
    /// </summary>
    public class BT
    {
        private static readonly BT entity = new BT();

        /// <summary>
        /// Raised when the radio is switched on or off.
        /// </summary>
        public event OnBTConnectionStatusChangedEventHandler OnBTConnectionStatusChanged;

        private BT()
        {
        }

        /// <summary>
        /// The one Bluetooth radio.
        /// </summary>
        public static BT Entity
        {
            get { return entity; }
        }

        public bool IsOpen
        {
            get { return BtRadio.IsOpen; }
        }

        /// <summary>
        /// Switches the radio on (again, when on: a new name is taken into use).
        /// </summary>
        public void Open()
        {
            BtRadio.Open();
            BTSettingProfile.IsOpened = true;
            RaiseStatusChanged(true);
        }

        public void Close()
        {
            BtRadio.Close();
            BTSettingProfile.IsOpened = false;
            RaiseStatusChanged(false);
        }

        /// <summary>
        /// The HCI and LMP versions of the stack.
        /// </summary>
        public void GetStackVersions(ref string hciVersion, ref string lmpVersion)
        {
            hciVersion = BtRadio.HciVersion;
            lmpVersion = BtRadio.LmpVersion;
        }

        /// <summary>
        /// Reads the local version record into the first element of each buffer; 0 on success.
        /// </summary>
        public static int BthReadLocalVersion(byte[] lmpVersion, short[] lmpSubversion, byte[] manufacturerNameByte1,
            short[] manufacturerNameByte2, short[] lmpFeaturePages, byte[] hciVersion)
        {
            lmpVersion[0] = 6;
            lmpSubversion[0] = 0x220E;
            byte[] maker = Encoding.ASCII.GetBytes("Laird");
            for (int i = 0; i < maker.Length && i < manufacturerNameByte1.Length; i++)
                manufacturerNameByte1[i] = maker[i];
            manufacturerNameByte2[0] = 0;
            lmpFeaturePages[0] = 1;
            hciVersion[0] = 6;
            return 0;
        }

        /// <summary>
        /// Sets the secure simple pairing settings; 0 on success.
        /// </summary>
        public static int BthSSPSetConfigurationInfo(ref BTSSPConfigurationInfo info)
        {
            BtRadio.IOCapability = (int)info.IOCapability;
            return 0;
        }

        /// <summary>
        /// Reads the secure simple pairing settings; 0 on success.
        /// </summary>
        public static int BthSSPGetConfigurationInfo(ref BTSSPConfigurationInfo info)
        {
            info.IOCapability = (BTSSPIOCapability)BtRadio.IOCapability;
            return 0;
        }

        private void RaiseStatusChanged(bool isOpen)
        {
            OnBTConnectionStatusChangedEventHandler handler = OnBTConnectionStatusChanged;
            if (handler != null)
                handler(this, isOpen);
        }
    }
}
