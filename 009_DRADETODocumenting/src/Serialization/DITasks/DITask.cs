/*
 * Stores a task in protobuf form: id, name, notes, creation flag, executed flag, and create and
 * update times. It also holds the task's test info and instruments as they were when it was saved.
 * The constructor converts a TTask's test info and each instrument to serialized form. TTask's own
 * conversion reads them back.
 */
using System;
using System.Collections.Generic;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Serialization.DIInstruments;
using DRADETO.Documenting.Tasks;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Serialization.DITasks
{
    /// <summary>
    /// Serialized task, with its instruments as they were when it was saved.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class DITask
    {
        [ProtoBuf.ProtoMember(1)]
        public Guid Id { get; set; }

        [ProtoBuf.ProtoMember(2)]
        public string Name { get; set; }

        [ProtoBuf.ProtoMember(3)]
        public string Notes { get; set; }

        [ProtoBuf.ProtoMember(4, IsRequired = true)]
        public CreationFlag CreationFlag { get; set; }

        [ProtoBuf.ProtoMember(5, IsRequired = true)]
        public bool IsExecuted { get; set; }

        [ProtoBuf.ProtoMember(6, IsRequired = true)]
        public DateTime CreateTime { get; set; }

        [ProtoBuf.ProtoMember(7, IsRequired = true)]
        public DateTime UpdateTime { get; set; }

        [ProtoBuf.ProtoMember(8)]
        public DITestInfo TestInfo { get; set; }

        /// <summary>
        /// Instruments starts as an empty list, so a task with no instruments is stored with an
        /// empty list.
        /// </summary>
        private List<DIInstrument> _instruments = new List<DIInstrument>();

        [ProtoBuf.ProtoMember(9)]
        public List<DIInstrument> Instruments
        {
            get { return _instruments; }
            set { _instruments = value; }
        }

        public DITask() { }

        public DITask(TTask task)
        {
            Id = task.Id;
            Name = task.Name;
            Notes = task.Notes;
            CreationFlag = task.CreationFlag;
            IsExecuted = task.IsExecuted;
            CreateTime = task.CreateTime;
            UpdateTime = task.UpdateTime;
            TestInfo = task.TestInfo;
            // Each TInstrument is converted to a DIInstrument as it is added, and the order of the
            // task's instruments is kept.
            foreach (TInstrument current in task.Instruments)
                _instruments.Add(current);
        }
    }
}
