/*
 * Holds a contact test's slew rate and low and high limits in protobuf form, copied straight from
 * TContactTestSettings.
 */
using DRADETO.Documenting.Tasks;

namespace DRADETO.Documenting.Serialization.DITasks
{
    /// <summary>
    /// Serialized contact test settings.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DIContactTestSettings
    {
        [ProtoBuf.ProtoMember(1, IsRequired = true)]
        public float SlewRate { get; set; }

        [ProtoBuf.ProtoMember(2, IsRequired = true)]
        public float LowLimit { get; set; }

        [ProtoBuf.ProtoMember(3, IsRequired = true)]
        public float HighLimit { get; set; }

        public DIContactTestSettings() { }

        /// <summary>
        /// The three floats are copied as they are, with no check that the low limit is below the
        /// high limit.
        /// </summary>
        public DIContactTestSettings(TContactTestSettings settings)
        {
            SlewRate = settings.SlewRate;
            LowLimit = settings.LowLimit;
            HighLimit = settings.HighLimit;
        }
    }
}
