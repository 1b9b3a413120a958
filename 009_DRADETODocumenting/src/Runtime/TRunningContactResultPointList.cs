/*
 * Collects the contact actions recorded for one contact during a run and turns them into the
 * stored TContactResultPointList. Actions are kept per repeat index in a dictionary keyed by
 * switch state. The indexer's setter grows the list as needed, and its getter returns null for
 * anything not recorded. Conversion strips each entry down to its TContactResultPoint and keeps
 * one dictionary per repeat.
 */
using System.Collections.Generic;
using DRADETO.Core.Module;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Results;

namespace DRADETO.Documenting.Runtime
{
    /// <summary>
    /// The contact actions being recorded for one contact: per repeat, the action of each
    /// switch state.
    /// </summary>
    public class TRunningContactResultPointList
    {
        /// <summary>
        /// The position in this list is the repeat index.
        /// </summary>
        private readonly List<Dictionary<SwitchStatus, TRunningContactResultPoint>> _repeats =
            new List<Dictionary<SwitchStatus, TRunningContactResultPoint>>();

        public TInstrument Instrument { get; set; }

        public TRunningContactResultPointList(TInstrument instrument)
        {
            Instrument = instrument;
        }

        /// <summary>
        /// The action of the state in the repeat; null when not recorded.
        /// </summary>
        public TRunningContactResultPoint this[int repeatIndex, SwitchStatus state]
        {
            get
            {
                TRunningContactResultPoint point;
                if (repeatIndex < _repeats.Count && _repeats[repeatIndex].TryGetValue(state, out point))
                    return point;
                return null;
            }
            // Setting pads the list with empty repeats, so setting repeat 3 first creates repeats
            // 0 to 3. Setting the same repeat and state again replaces the entry. Getting never
            // grows the list.
            set
            {
                while (_repeats.Count <= repeatIndex)
                    _repeats.Add(new Dictionary<SwitchStatus, TRunningContactResultPoint>());
                _repeats[repeatIndex][state] = value;
            }
        }

        /// <summary>
        /// Counts every stored entry across all repeats, including entries set to null.
        /// </summary>
        public int ActualRunningResultPointCount
        {
            get
            {
                int count = 0;
                foreach (var repeat in _repeats)
                    count += repeat.Count;
                return count;
            }
        }

        /// <summary>
        /// The recorded actions for saving; null when none was recorded.
        /// </summary>
        public TContactResultPointList ConvertToContactResultPointList()
        {
            // Returns null rather than an empty list when nothing was recorded, so callers must
            // check for it.
            if (ActualRunningResultPointCount == 0) return null;
            TContactResultPointList list = new TContactResultPointList(Instrument);
            foreach (var repeat in _repeats)
            {
                // Every repeat yields a dictionary, even an empty one, so repeat positions match
                // the running list. Null entries are left out.
                Dictionary<SwitchStatus, TContactResultPoint> points = new Dictionary<SwitchStatus, TContactResultPoint>();
                foreach (var item in repeat)
                {
                    if (item.Value != null)
                        points[item.Key] = item.Value.ContactResultPoint;
                }
                list.Add(points);
            }
            return list;
        }
    }
}
