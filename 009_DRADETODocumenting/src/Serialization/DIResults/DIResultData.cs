/*
 * Converts a TResultData's point lists into protobuf form. Process results keep their shape: each
 * list holds repeats as DIResultPointGroup objects, and each repeat holds points. Contact results
 * are flattened: all repeats of a contact go into one DIContactResultPointList, and each point
 * keeps its RepeatIndex. Both lists start empty, and the null-coalescing setters keep them from
 * ever being null.
 */
using System.Collections.Generic;
using DRADETO.Documenting.Results;

namespace DRADETO.Documenting.Serialization.DIResults
{
    /// <summary>
    /// Serialized result points.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DIResultData
    {
        private List<DIProcessResultPointList> _processLists = new List<DIProcessResultPointList>();
        private List<DIContactResultPointList> _contactLists = new List<DIContactResultPointList>();

        [ProtoBuf.ProtoMember(1)]
        public List<DIProcessResultPointList> ProcessLists
        {
            get { return _processLists; }
            // A null assignment becomes an empty list, so the conversion loop and readers never
            // meet a null ProcessLists.
            set { _processLists = value ?? new List<DIProcessResultPointList>(); }
        }

        [ProtoBuf.ProtoMember(2)]
        public List<DIContactResultPointList> ContactLists
        {
            get { return _contactLists; }
            set { _contactLists = value ?? new List<DIContactResultPointList>(); }
        }

        public DIResultData() { }

        public DIResultData(TResultData data)
        {
            // A null TResultData gives an object with two empty lists rather than an exception.
            if (data == null) return;
            foreach (TProcessResultPointList list in data.ProcessResultPointLists)
            {
                DIProcessResultPointList diList = new DIProcessResultPointList();
                // Each inner list is one repeat. Its points are cast one by one to
                // DIProcessResultPoint and kept in the same order.
                foreach (List<TProcessResultPoint> repeat in list)
                {
                    DIResultPointGroup group = new DIResultPointGroup();
                    foreach (TProcessResultPoint point in repeat)
                        group.Points.Add((DIProcessResultPoint)point);
                    diList.Repeats.Add(group);
                }
                _processLists.Add(diList);
            }
            foreach (TContactResultPointList list in data.ContactResultPointLists)
            {
                DIContactResultPointList diList = new DIContactResultPointList();
                // The repeat layer is not kept as a group. Each item's Value becomes one flat
                // point carrying its own RepeatIndex. For example, 2 repeats with 3 items each
                // give 6 points in one list.
                foreach (var repeat in list)
                {
                    foreach (var item in repeat)
                    {
                        diList.Points.Add(new DIContactResultPoint
                        {
                            SWState = item.Value.SWState,
                            ActionValue = item.Value.ActionValue.Value,
                            Decimals = item.Value.ActionValue.Decimals,
                            RepeatIndex = item.Value.RepeatIndex,
                            Direction = item.Value.Direction
                        });
                    }
                }
                _contactLists.Add(diList);
            }
        }
    }
}
