using System;

namespace DRADETO.FieldBus.HART.Device
{
    /// <summary>
    /// Identity of a field device from its command 0 reply, and the 5-byte long address made
    /// from it.
    /// </summary>
    public class UniqueIdentifier
    {
        private ushort _ManufacturerId;
        private ushort _DeviceType;
        private byte _Preambles;
        private byte _UniversalRevision;
        private byte _DeviceRevision;
        private byte _SoftwareRevisionLevel;
        private uint _DeviceId;
        private byte _PollingAddress;

        public ushort ManufacturerId
        {
            get { return _ManufacturerId; }
        }

        /// <summary>
        /// Device type; expanded (two bytes) from universal revision 7 on.
        /// </summary>
        public ushort DeviceType
        {
            get { return _DeviceType; }
        }

        /// <summary>
        /// Preambles the device asks for in requests.
        /// </summary>
        public byte Preambles
        {
            get { return _Preambles; }
        }

        public byte UniversalRevision
        {
            get { return _UniversalRevision; }
        }

        public byte DeviceRevision
        {
            get { return _DeviceRevision; }
        }

        public byte SoftwareRevisionLevel
        {
            get { return _SoftwareRevisionLevel; }
        }

        /// <summary>
        /// 24-bit device identification number.
        /// </summary>
        public uint DeviceId
        {
            get { return _DeviceId; }
        }

        public byte PollingAddress
        {
            get { return _PollingAddress; }
            set { _PollingAddress = value; }
        }

        /// <summary>
        /// Long address: the device type (manufacturer and type before revision 7) with the top
        /// two bits cleared, then the device ID.
        /// </summary>
        public byte[] LongAddress
        {
            get
            {
                byte[] address = new byte[5];
                if (_UniversalRevision >= 7)
                {
                    address[0] = (byte)((_DeviceType >> 8) & 0x3F);
                    address[1] = (byte)_DeviceType;
                }
                else
                {
                    address[0] = (byte)(_ManufacturerId & 0x3F);
                    address[1] = (byte)_DeviceType;
                }
                address[2] = (byte)(_DeviceId >> 16);
                address[3] = (byte)(_DeviceId >> 8);
                address[4] = (byte)_DeviceId;
                return address;
            }
        }

        /// <summary>
        /// Reads a command 0 reply: 254, manufacturer and device type (revision 7: the expanded
        /// device type, manufacturer at 17-18), preambles, universal revision, device revision,
        /// software revision, hardware revision, flags, device ID. Null when it is too short.
        /// </summary>
        public static UniqueIdentifier Parse(byte[] data)
        {
            if (data == null || data.Length < 12)
                return null;

            UniqueIdentifier id = new UniqueIdentifier();
            id._UniversalRevision = data[4];
            if (id._UniversalRevision >= 7)
            {
                id._DeviceType = (ushort)(data[1] << 8 | data[2]);
                id._ManufacturerId = data.Length >= 19 ? (ushort)(data[17] << 8 | data[18]) : data[1];
            }
            else
            {
                id._ManufacturerId = data[1];
                id._DeviceType = data[2];
            }
            id._Preambles = data[3];
            id._DeviceRevision = data[5];
            id._SoftwareRevisionLevel = data[6];
            id._DeviceId = (uint)(data[9] << 16 | data[10] << 8 | data[11]);
            return id;
        }

        /// <summary>
        /// True for the same manufacturer, device type and device ID.
        /// </summary>
        public bool IsEqual(UniqueIdentifier other)
        {
            return other != null && other._ManufacturerId == _ManufacturerId
                && other._DeviceType == _DeviceType && other._DeviceId == _DeviceId;
        }
    }
}
