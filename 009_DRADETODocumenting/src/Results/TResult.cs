/*
 * Holds the saved outcome of one instrument in one run, with the task, instrument and standards as
 * they were then, and converts it to and from the stored DIResult. Building from values draws a
 * new Id. Building from a DIResult keeps the stored Id and rebuilds ResultData from the stored
 * point lists. Process lists come back as lists of repeats, each repeat a list of points. Contact
 * points are stored flat with a repeat index and are grouped back into one dictionary per repeat,
 * keyed by switch state. Both implicit operators map null to null.
 */
using System;
using System.Collections.Generic;
using DRADETO.Core.Module;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Serialization.DIResults;
using DRADETO.Documenting.Tasks;
using DRADETO.Documenting.Types;
using SelreFen.Application.Core;

namespace DRADETO.Documenting.Results
{
    /// <summary>
    /// The saved result of one instrument in one run of a task (as found or as left).
    /// </summary>
    public class TResult
    {
        public Guid Id { get; set; }

        public TResultType ResultType { get; set; }

        public bool IsPassed { get; set; }

        public string Operator { get; set; }

        public DateTime ExecuteDateTime { get; set; }

        /// <summary>
        /// Shared by all results saved together.
        /// </summary>
        public Guid GroupId { get; set; }

        public TResultData ResultData { get; set; }

        /// <summary>
        /// The task as it was run.
        /// </summary>
        public TTask Task { get; set; }

        /// <summary>
        /// The instrument as it was tested.
        /// </summary>
        public TInstrument Instrument { get; set; }

        /// <summary>
        /// Guid.Empty stands for no instrument, so callers can compare ids without a null check.
        /// </summary>
        public Guid DUTId
        {
            get { return Instrument == null ? Guid.Empty : Instrument.Id; }
        }

        public List<TStandard> Standards { get; set; }

        public TResult(TResultType resultType, bool isPassed, string operatorName, DateTime executeDateTime, Guid groupId,
            TResultData resultData, TTask task, TInstrument instrument, List<TStandard> standards)
        {
            Id = Guid.NewGuid();
            ResultType = resultType;
            IsPassed = isPassed;
            Operator = operatorName;
            ExecuteDateTime = executeDateTime;
            GroupId = groupId;
            ResultData = resultData;
            Task = task;
            Instrument = instrument;
            // A null list is replaced by an empty one, so Standards is never null after
            // construction.
            Standards = standards ?? new List<TStandard>();
        }

        internal TResult(DIResult di)
        {
            Id = di.Id;
            ResultType = di.ResultType;
            IsPassed = di.IsPassed;
            Operator = di.Operator;
            ExecuteDateTime = di.ExecuteDateTime;
            GroupId = di.GroupId;
            Task = di.Task;
            // Instrument is set before the contact lists are rebuilt below, because each
            // TContactResultPointList is created with it.
            Instrument = di.Instrument;
            Standards = di.Standards ?? new List<TStandard>();
            List<TProcessResultPointList> process = new List<TProcessResultPointList>();
            List<TContactResultPointList> contact = new List<TContactResultPointList>();
            // Without stored data, ResultData still holds two empty lists rather than null.
            if (di.Data != null)
            {
                foreach (DIProcessResultPointList list in di.Data.ProcessLists)
                {
                    TProcessResultPointList points = new TProcessResultPointList();
                    foreach (DIResultPointGroup group in list.Repeats)
                    {
                        List<TProcessResultPoint> repeat = new List<TProcessResultPoint>();
                        foreach (DIResultPoint point in group.Points)
                        {
                            // Points whose conversion is not a process point are dropped. The
                            // repeat is still added even when it ends up empty, so the repeat
                            // positions stay in order.
                            TProcessResultPoint processPoint = point.ConverToTResultPoint() as TProcessResultPoint;
                            if (processPoint != null) repeat.Add(processPoint);
                        }
                        points.Add(repeat);
                    }
                    process.Add(points);
                }
                foreach (DIContactResultPointList list in di.Data.ContactLists)
                {
                    TContactResultPointList points = new TContactResultPointList(Instrument);
                    foreach (DIContactResultPoint point in list.Points)
                    {
                        // Pads the list with empty dictionaries up to the point's repeat index.
                        // For example, a first point with RepeatIndex 2 adds three dictionaries
                        // and leaves repeats 0 and 1 empty.
                        while (points.Count <= point.RepeatIndex)
                            points.Add(new Dictionary<SwitchStatus, TContactResultPoint>());
                        // A later point with the same repeat and switch state replaces the earlier
                        // one. The stored Decimals restore the precision of the action value.
                        points[point.RepeatIndex][point.SWState] = new TContactResultPoint(point.SWState,
                            new TValue(point.ActionValue, point.Decimals), point.RepeatIndex, point.Direction);
                    }
                    contact.Add(points);
                }
            }
            ResultData = new TResultData(process, contact);
        }

        public static implicit operator DIResult(TResult result)
        {
            return result == null ? null : new DIResult(result);
        }

        public static implicit operator TResult(DIResult di)
        {
            return di == null ? null : new TResult(di);
        }
    }
}
