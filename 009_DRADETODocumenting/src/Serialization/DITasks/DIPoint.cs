/*
 * Stores a test point in protobuf form: its id, validity flag and set value. The set value is
 * split into a plain double and its decimal count.
 */
using System;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Serialization.DITasks
{
    /// <summary>
    /// Serialized test point.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DIPoint
    {
        [ProtoBuf.ProtoMember(1)]
        public Guid Id { get; set; }

        [ProtoBuf.ProtoMember(2, IsRequired = true)]
        public bool IsValid { get; set; }

        [ProtoBuf.ProtoMember(3, IsRequired = true)]
        public double SetValue { get; set; }

        [ProtoBuf.ProtoMember(4, IsRequired = true)]
        public int Decimals { get; set; }

        public DIPoint() { }

        public DIPoint(TPoint point)
        {
            Id = point.Id;
            IsValid = point.IsValid;
            SetValue = point.SetValue.Value;
            // Decimals keeps the set value's own precision, so together with SetValue it describes
            // the point fully.
            Decimals = point.SetValue.Decimals;
        }
    }
}
