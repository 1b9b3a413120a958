using System.Collections.Generic;

namespace DRADETO.Documenting.Results
{
    /// <summary>
    /// The process results of one unit under test: one list of points per repeat.
    /// </summary>
    public class TProcessResultPointList : List<List<TProcessResultPoint>>
    {
        public TProcessResultPointList() { }

        public TProcessResultPointList(IEnumerable<List<TProcessResultPoint>> repeats)
            : base(repeats)
        {
        }
    }
}
