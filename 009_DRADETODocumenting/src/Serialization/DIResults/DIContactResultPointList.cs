/*
 * Wraps the flattened contact points of one contact so that a list of contacts can be stored as a
 * list of these.
 */
using System.Collections.Generic;
using DRADETO.Documenting.Results;

namespace DRADETO.Documenting.Serialization.DIResults
{
    /// <summary>
    /// Serialized contact results of one contact.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DIContactResultPointList
    {
        private List<DIContactResultPoint> _points = new List<DIContactResultPoint>();

        [ProtoBuf.ProtoMember(1)]
        public List<DIContactResultPoint> Points
        {
            get { return _points; }
            // Assigning null leaves an empty list, so Points never returns null and callers can
            // Add without a check.
            set { _points = value ?? new List<DIContactResultPoint>(); }
        }
    }
}
