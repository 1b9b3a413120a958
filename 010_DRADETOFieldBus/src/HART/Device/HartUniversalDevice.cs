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
        /// What the device measures: a connected device is a temperature transmitter when its
        /// driver says so, else a pressure transmitter (the devices the service screens zero);
        /// the default category for a device only polled.
        /// </summary>
        public virtual HDeviceCategory DeviceCategory
        {
            get
            {
                HartCommonDevice device = this as HartCommonDevice;
                if (device == null) return Hart.DEFUALT_DEVICE_CATEGORY;
                return device.IsTemperatureHart ? HDeviceCategory.Temperature : HDeviceCategory.Pressure;
            }
        }
    }
}
