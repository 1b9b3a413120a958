/*
 * Holds the result points of one repeat, in the order they were added.
 */
using System.Collections.Generic;
using DRADETO.Documenting.Results;

namespace DRADETO.Documenting.Serialization.DIResults
{
    /// <summary>
    /// Serialized result points of one repeat.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DIResultPointGroup
    {
        private List<DIResultPoint> _points = new List<DIResultPoint>();

        [ProtoBuf.ProtoMember(1)]
        public List<DIResultPoint> Points
        {
            get { return _points; }
            // Null is replaced by an empty list, so Points is never null.
            set { _points = value ?? new List<DIResultPoint>(); }
        }
    }
}
