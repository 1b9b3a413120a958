/*
 * Carries a saved result in protobuf form. It has two layers: header fields that are copied out
 * flat (ids, names, serial number, category, pass flag, operator, time), and the full task,
 * instrument, point data and standards. The constructor fills both from a TResult. ToHeader drops
 * the heavy layer so that lists can show and search results without carrying the data.
 */
using System;
using System.Collections.Generic;
using DRADETO.Documenting.Results;
using DRADETO.Documenting.Serialization.DIInstruments;
using DRADETO.Documenting.Serialization.DITasks;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Serialization.DIResults
{
    /// <summary>
    /// Serialized result; the header fields are the ones the lists show and search.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DIResult
    {
        [ProtoBuf.ProtoMember(1)]
        public Guid Id { get; set; }

        [ProtoBuf.ProtoMember(2, IsRequired = true)]
        public TResultType ResultType { get; set; }

        [ProtoBuf.ProtoMember(3, IsRequired = true)]
        public bool IsPassed { get; set; }

        [ProtoBuf.ProtoMember(4)]
        public string Operator { get; set; }

        [ProtoBuf.ProtoMember(5, IsRequired = true)]
        public DateTime ExecuteDateTime { get; set; }

        [ProtoBuf.ProtoMember(6)]
        public Guid GroupId { get; set; }

        [ProtoBuf.ProtoMember(7)]
        public Guid TaskId { get; set; }

        [ProtoBuf.ProtoMember(8)]
        public string TaskName { get; set; }

        [ProtoBuf.ProtoMember(9)]
        public Guid DUTId { get; set; }

        [ProtoBuf.ProtoMember(10)]
        public string DUTName { get; set; }

        [ProtoBuf.ProtoMember(11)]
        public string DUTSN { get; set; }

        [ProtoBuf.ProtoMember(12, IsRequired = true)]
        public InstrumentCategory Category { get; set; }

        [ProtoBuf.ProtoMember(13)]
        public DITask Task { get; set; }

        [ProtoBuf.ProtoMember(14)]
        public DIInstrument Instrument { get; set; }

        [ProtoBuf.ProtoMember(15)]
        public DIResultData Data { get; set; }

        [ProtoBuf.ProtoMember(16)]
        public List<TStandard> Standards { get; set; }

        public DIResult() { }

        /// <summary>
        /// Task and Instrument are assigned from the TResult's own objects, so each is converted to
        /// its serialized form at this point. Data is always built, even when ResultData is null,
        /// in which case it holds empty lists.
        /// </summary>
        public DIResult(TResult result)
        {
            Id = result.Id;
            ResultType = result.ResultType;
            IsPassed = result.IsPassed;
            Operator = result.Operator;
            ExecuteDateTime = result.ExecuteDateTime;
            GroupId = result.GroupId;
            // With no task, TaskId stays Guid.Empty and TaskName and Task stay null, so the header
            // can still be saved.
            if (result.Task != null)
            {
                TaskId = result.Task.Id;
                TaskName = result.Task.Name;
                Task = result.Task;
            }
            // With no instrument, the DUT fields stay empty, and Category keeps its default while
            // still being written, since it is required.
            if (result.Instrument != null)
            {
                DUTId = result.Instrument.Id;
                DUTName = result.Instrument.Name;
                DUTSN = result.Instrument.SN;
                Category = result.Instrument.Category;
                Instrument = result.Instrument;
            }
            Standards = result.Standards;
            Data = new DIResultData(result.ResultData);
        }

        /// <summary>
        /// A copy with the header fields only (for the lists).
        /// </summary>
        public DIResult ToHeader()
        {
            // MemberwiseClone copies the field values, so nulling the four references on the copy
            // leaves this object's Task, Instrument, Data and Standards untouched.
            DIResult header = (DIResult)MemberwiseClone();
            header.Task = null;
            header.Instrument = null;
            header.Data = null;
            header.Standards = null;
            return header;
        }
    }
}
