using System.Collections.Generic;
using DRADETO.Documenting.Results;

namespace DRADETO.Documenting.Serialization.DIResults
{
    /// <summary>
    /// Serialized process results of one unit under test, one group per repeat.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DIProcessResultPointList
    {
        private List<DIResultPointGroup> _repeats = new List<DIResultPointGroup>();

        [ProtoBuf.ProtoMember(1)]
        public List<DIResultPointGroup> Repeats
        {
            get { return _repeats; }
            set { _repeats = value ?? new List<DIResultPointGroup>(); }
        }
    }
}
