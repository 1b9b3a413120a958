namespace DRADETO.FieldBus.HART.Device
{
    /// <summary>
    /// A device found by polling: its master and identity.
    /// </summary>
    public class HartUniversalDevice
    {
        private readonly Hart _Hart;
        private readonly UniqueIdentifier _IdentifierInfo;

        public HartUniversalDevice(Hart hart, UniqueIdentifier uniqIdentifier)
        {
            _Hart = hart;
            _IdentifierInfo = uniqIdentifier;
        }

        public Hart Hart
        {
            get { return _Hart; }
        }

        public UniqueIdentifier IdentifierInfo
        {
            get { return _IdentifierInfo; }
        }

        public byte PollingAddress
        {
            get { return _IdentifierInfo.PollingAddress; }
        }

        public ushort DeviceType
        {
            get { return _IdentifierInfo.DeviceType; }
        }

        /// <summary>
        /// What the device measures; the default category unless a driver knows better.
        /// </summary>
        public virtual HDeviceCategory DeviceCategory
        {
            get { return Hart.DEFUALT_DEVICE_CATEGORY; }
        }
    }
}
