using System;

using ProtoBuf;

using DRADETO.Core.Settings;
using DRADETO.Module.Controller;

namespace DRADETO.CloudClient.BusinessObjects
{
    /// <summary>
    /// One live-data record of the instrument for upload (protobuf): serial number, time, and the
    /// block's temperature, set point and stability.
    /// </summary>
    [ProtoContract]
    public class LiveDataInfo
    {
        /// <summary>Version of this record's layout.</summary>
        [ProtoMember(1)]
        public string Version { get; set; } = "1.0";

        [ProtoMember(2)]
        public string SerialNumber { get; set; }

        /// <summary>Time of the record, milliseconds since 1970-01-01 UTC.</summary>
        [ProtoMember(3)]
        public long Time { get; set; }

        /// <summary>Block temperature, in the controller's unit.</summary>
        [ProtoMember(4)]
        public double PV { get; set; }

        /// <summary>Set point, in the controller's unit.</summary>
        [ProtoMember(5)]
        public double SV { get; set; }

        [ProtoMember(6)]
        public bool IsStable { get; set; }

        /// <summary>
        /// Fills the record with the instrument's values now.
        /// </summary>
        public void InitialData()
        {
            Controller controller = Controller.Entity;
            SerialNumber = DRADETOHost.SerialNumber;
            Time = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            PV = controller.PV;
            SV = controller.TargetValue;
            IsStable = controller.IsStabled;
        }
    }
}
