/*
 * A calibration task with its test info, its instruments under test, a creation flag and create
 * and update times. New tasks get a fresh id and the current time. The internal constructor
 * instead takes every value, id included, from a stored DITask. The two implicit operators convert
 * between TTask and DITask, turning null into null. The instrument list is never null: its setter
 * replaces null with an empty list.
 */
using System;
using System.Collections.Generic;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Serialization.DIInstruments;
using DRADETO.Documenting.Serialization.DITasks;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Tasks
{
    /// <summary>
    /// A calibration task: one or two instruments under test and how they are tested.
    /// </summary>
    public class TTask
    {
        private List<TInstrument> _instruments = new List<TInstrument>();

        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Notes { get; set; }

        public TTestInfo TestInfo { get; set; }

        public List<TInstrument> Instruments
        {
            get { return _instruments; }
            // Null becomes an empty list, so InstrumentsCount and the loops over Instruments never
            // meet null.
            set { _instruments = value ?? new List<TInstrument>(); }
        }

        public int InstrumentsCount
        {
            get { return _instruments.Count; }
        }

        public CreationFlag CreationFlag { get; set; }

        /// <summary>
        /// True once a result of the task has been saved.
        /// </summary>
        public bool IsExecuted { get; set; }

        public DateTime CreateTime { get; set; }

        public DateTime UpdateTime { get; set; }

        /// <summary>
        /// An empty task, new id, created now.
        /// </summary>
        public TTask()
        {
            // UpdateTime starts equal to CreateTime, so a new task counts as unchanged since it
            // was made.
            Id = Guid.NewGuid();
            Name = string.Empty;
            Notes = string.Empty;
            CreateTime = DateTime.Now;
            UpdateTime = CreateTime;
        }

        public TTask(string name, string notes, TTestInfo testInfo, List<TInstrument> instruments)
            : this()
        {
            Name = name;
            Notes = notes;
            TestInfo = testInfo;
            // The caller's list is copied, so later changes to it do not reach the task. Null goes
            // through the setter and gives an empty list.
            Instruments = instruments == null ? null : new List<TInstrument>(instruments);
        }

        /// <summary>
        /// This constructor does not call the public parameterless one, so the id and times come
        /// from the stored task and no new ones are made. The instrument field's initializer still
        /// runs, so a null list in the stored task gives an empty list.
        /// </summary>
        internal TTask(DITask diTask)
        {
            Id = diTask.Id;
            Name = diTask.Name;
            Notes = diTask.Notes;
            CreationFlag = diTask.CreationFlag;
            IsExecuted = diTask.IsExecuted;
            CreateTime = diTask.CreateTime;
            UpdateTime = diTask.UpdateTime;
            TestInfo = diTask.TestInfo;
            if (diTask.Instruments != null)
            {
                foreach (DIInstrument current in diTask.Instruments)
                    _instruments.Add(current);
            }
        }

        /// <summary>
        /// Replaces the instruments under test.
        /// </summary>
        public void UpdateUUTs(List<TInstrument> instruments)
        {
            // The new list is copied, or made empty for null, like in the constructor. UpdateTime
            // marks the change.
            Instruments = instruments == null ? null : new List<TInstrument>(instruments);
            UpdateTime = DateTime.Now;
        }

        /// <summary>
        /// Null maps to null, so a result without a task converts without a check.
        /// </summary>
        public static implicit operator DITask(TTask task)
        {
            return task == null ? null : new DITask(task);
        }

        public static implicit operator TTask(DITask diTask)
        {
            return diTask == null ? null : new TTask(diTask);
        }
    }
}
