using ProtoBuf;

using DRADETO.Core.Settings;

namespace DRADETO.CloudClient.BusinessObjects
{
    /// <summary>
    /// The instrument's identity for upload (protobuf): serial number, model and program version.
    /// </summary>
    [ProtoContract]
    public class DeviceInfo
    {
        /// <summary>Version of this record's layout.</summary>
        [ProtoMember(1)]
        public string Version { get; set; } = "1.0";

        [ProtoMember(2)]
        public string SerialNumber { get; set; }

        [ProtoMember(3)]
        public string Model { get; set; }

        [ProtoMember(4)]
        public string SoftwareVersion { get; set; }

        /// <summary>
        /// Fills the record with the instrument's values now.
        /// </summary>
        public void InitialData()
        {
            SerialNumber = DRADETOHost.SerialNumber;
            Model = DRADETOHost.Model;
            SoftwareVersion = DRADETOHost.AppVersion.ToString();
        }
    }
}
