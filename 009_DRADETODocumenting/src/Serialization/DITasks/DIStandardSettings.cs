/*
 * Holds a task's standard settings in protobuf form. These are the controller's reference type,
 * stability tolerance and time, target deviation and slew rate, the IsDUTCh1 flag, and the DUT's
 * stability tolerance and time. The constructor copies them one to one from TStandardSettings, and
 * no value is checked or scaled on the way.
 */
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Serialization.DITasks
{
    /// <summary>
    /// Serialized standard settings.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DIStandardSettings
    {
        /// <summary>
        /// ControllerRefType is kept as a raw byte, and its values are set by TStandardSettings,
        /// not here.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired = true)]
        public byte ControllerRefType { get; set; }

        [ProtoBuf.ProtoMember(2, IsRequired = true)]
        public float ControllerStabilityTolerance { get; set; }

        [ProtoBuf.ProtoMember(3, IsRequired = true)]
        public ushort ControllerStabilityTimeSeconds { get; set; }

        [ProtoBuf.ProtoMember(4, IsRequired = true)]
        public float ControllerTargetDeviation { get; set; }

        [ProtoBuf.ProtoMember(5, IsRequired = true)]
        public float ControllerSlewRateCelsius { get; set; }

        [ProtoBuf.ProtoMember(6, IsRequired = true)]
        public bool IsDUTCh1 { get; set; }

        [ProtoBuf.ProtoMember(7, IsRequired = true)]
        public float DUTStabilityTolerance { get; set; }

        [ProtoBuf.ProtoMember(8, IsRequired = true)]
        public ushort DUTStabilityTimeSeconds { get; set; }

        public DIStandardSettings() { }

        /// <summary>
        /// Each field is taken from the matching TStandardSettings member. The DUT stability
        /// tolerance comes from the member spelled DUTStatbilityTolerance.
        /// </summary>
        public DIStandardSettings(TStandardSettings settings)
        {
            ControllerRefType = settings.ControllerRefType;
            ControllerStabilityTolerance = settings.ControllerStabilityTolerance;
            ControllerStabilityTimeSeconds = settings.ControllerStabilityTimeSeconds;
            ControllerTargetDeviation = settings.ControllerTargetDeviation;
            ControllerSlewRateCelsius = settings.ControllerSlewRateCelsius;
            IsDUTCh1 = settings.IsDUTCh1;
            DUTStabilityTolerance = settings.DUTStatbilityTolerance;
            DUTStabilityTimeSeconds = settings.DUTStabilityTimeSeconds;
        }
    }
}
