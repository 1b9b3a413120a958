/*
 * Holds one recorded contact action in protobuf form: switch state, action value with its
 * decimals, repeat index and direction. DIResultData fills these fields directly, one object per
 * recorded item.
 */
using System.Collections.Generic;
using DRADETO.Documenting.Results;

namespace DRADETO.Documenting.Serialization.DIResults
{
    /// <summary>
    /// Serialized contact action.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DIContactResultPoint
    {
        [ProtoBuf.ProtoMember(1, IsRequired = true)]
        public DRADETO.Core.Module.SwitchStatus SWState { get; set; }

        [ProtoBuf.ProtoMember(2, IsRequired = true)]
        public double ActionValue { get; set; }

        [ProtoBuf.ProtoMember(3, IsRequired = true)]
        public int Decimals { get; set; }

        /// <summary>
        /// RepeatIndex keeps which repeat the point came from, because DIContactResultPointList
        /// stores every repeat of a contact in one flat list.
        /// </summary>
        [ProtoBuf.ProtoMember(4, IsRequired = true)]
        public int RepeatIndex { get; set; }

        [ProtoBuf.ProtoMember(5, IsRequired = true)]
        public DRADETO.Documenting.Types.ProcessDirection Direction { get; set; }
    }
}
