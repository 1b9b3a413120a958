using System.Collections.Generic;

namespace DRADETO.Documenting.Results
{
    /// <summary>
    /// The recorded points of a result: process results per indicating channel and contact
    /// results per contact.
    /// </summary>
    public class TResultData
    {
        public List<TProcessResultPointList> ProcessResultPointLists { get; private set; }

        public List<TContactResultPointList> ContactResultPointLists { get; private set; }

        public TResultData(List<TProcessResultPointList> processResultPointLists, List<TContactResultPointList> contactResultPointLists)
        {
            ProcessResultPointLists = processResultPointLists ?? new List<TProcessResultPointList>();
            ContactResultPointLists = contactResultPointLists ?? new List<TContactResultPointList>();
        }
    }
}
