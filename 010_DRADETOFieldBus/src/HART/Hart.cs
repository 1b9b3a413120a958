using System;
using DRADETO.FieldBus.HART.DataLink;
using DRADETO.FieldBus.HART.Device;

namespace DRADETO.FieldBus.HART
{
    /// <summary>
    /// The HART master: sends command frames through its data link, polls for devices and holds
    /// the device it is connected to.
    /// </summary>
    public class Hart
    {
        /// <summary>
        /// Namespace of the device-specific drivers (classes named VDD_manufacturer_devicetype
        /// with an optional _revision).
        /// </summary>
        private const string DriverNamespace = "BradaTia.FieldBus.HART.Device.DD";

        /// <summary>
        /// Category of a device whose category is not known (the instrument's own kind).
        /// </summary>
        public static readonly HDeviceCategory DEFUALT_DEVICE_CATEGORY = HDeviceCategory.Temperature;

        private readonly HartDataLink _DataLink;
        private readonly object _SyncObject = new object();
        private byte _Preambles = 5;
        private HartDDDevice _OnlineHartDDDevice;

        /// <summary>
        /// Raised with each error a data link publishes (no response and the like).
        /// </summary>
        public event EventHandler<HartErrorReceivedEventArgs> ErrorReceived;

        public Hart(HartDataLink dataLink)
        {
            _DataLink = dataLink;
            _DataLink.Hart = this;
        }

        public HartDataLink DataLink
        {
            get { return _DataLink; }
        }

        /// <summary>
        /// Preambles sent before each request.
        /// </summary>
        public byte Preambles
        {
            get { return _Preambles; }
            set { _Preambles = value; }
        }

        /// <summary>
        /// The connected device, or null.
        /// </summary>
        public HartDDDevice OnlineHartDDDevice
        {
            get { return _OnlineHartDDDevice; }
        }

        public bool Initialize()
        {
            return _DataLink.Initialize();
        }

        internal void ErrorPublished(HartErrorReceivedEventArgs e)
        {
            EventHandler<HartErrorReceivedEventArgs> handler = ErrorReceived;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Sends one request and gives the reply frame (null when none came). Commands above 255
        /// go out as command 31 with the 16-bit number in front of the data.
        /// </summary>
        public HartError SendCommand(byte[] address, ushort command, byte[] data, out HartFrame reply)
        {
            HartFrame request = new HartFrame(_Preambles, address, command, data);
            if (address.Length == 1)
                request.Delimiter = 0x02;

            lock (_SyncObject)
            {
                HartError error = _DataLink.SendFrame(request);
                reply = _DataLink.ReceivedFrame;
                if (error == null)
                    error = HartError.NoError;
                return error;
            }
        }

        private readonly System.Collections.Generic.List<HartUniversalDevice> _Devices = new System.Collections.Generic.List<HartUniversalDevice>();

        /// <summary>
        /// The devices that answered the polls since the last clear.
        /// </summary>
        public System.Collections.Generic.List<HartUniversalDevice> Devices
        {
            get { return _Devices; }
        }

        /// <summary>
        /// Sends command 0 to a polling address (0-15) and gives the device that answers, or null.
        /// </summary>
        public HartUniversalDevice StartPolling(byte address)
        {
            _Devices.RemoveAll(d => d.IdentifierInfo.PollingAddress == address);
            HartFrame reply;
            HartError error = SendCommand(new byte[] { address }, 0, null, out reply);
            if (reply == null || reply.Data == null || (!error.IsNoError && !error.IsWarning))
                return null;

            UniqueIdentifier identifier = UniqueIdentifier.Parse(reply.Data);
            if (identifier == null)
                return null;
            identifier.PollingAddress = address;
            HartUniversalDevice device = new HartUniversalDevice(this, identifier);
            _Devices.Add(device);
            return device;
        }

        /// <summary>
        /// Makes the driver of the polled device the online device: the VDD driver of its
        /// manufacturer, device type and revision, or of its manufacturer and device type, else
        /// the generic device.
        /// </summary>
        public HartDDDevice Connect(HartUniversalDevice device)
        {
            UniqueIdentifier id = device.IdentifierInfo;
            string type = id.DeviceType > 0xFF ? id.DeviceType.ToString("X4") : id.DeviceType.ToString("X2");
            string name = DriverNamespace + ".VDD_" + id.ManufacturerId.ToString("X4") + "_" + type;

            Type driver = typeof(Hart).Assembly.GetType(name + "_" + id.DeviceRevision.ToString("X2"))
                ?? typeof(Hart).Assembly.GetType(name);

            if (driver != null && typeof(HartDDDevice).IsAssignableFrom(driver))
                _OnlineHartDDDevice = (HartDDDevice)Activator.CreateInstance(driver, this, id);
            else
                _OnlineHartDDDevice = new HartDDDevice(this, id);
            return _OnlineHartDDDevice;
        }

        /// <summary>
        /// Forgets the online device.
        /// </summary>
        public void ClearAllConnectedDevices()
        {
            _OnlineHartDDDevice = null;
            _Devices.Clear();
        }

        /// <summary>
        /// IEEE 754 float from four big-endian bytes at index.
        /// </summary>
        public static float BytesToFloat(byte[] data, int index)
        {
            byte[] bytes = new byte[4];
            Array.Copy(data, index, bytes, 0, 4);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes);
            return BitConverter.ToSingle(bytes, 0);
        }

        /// <summary>
        /// The four big-endian bytes of an IEEE 754 float.
        /// </summary>
        public static byte[] FloatToBytes(float value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes);
            return bytes;
        }
    }
}
