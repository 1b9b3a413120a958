/*
 * Stores tasks in the "Tasks" record table, newest first by CreateTime. Add and Update both assert
 * the task is not null and then share Save. Update also stamps UpdateTime with the current time
 * first. Save flattens the task's instruments into newline-joined name and serial columns, which
 * SearchFilters.ForTasks matches with LIKE.
 */
using System;
using System.Collections.Generic;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Serialization.DITasks;
using DRADETO.Documenting.Tasks;

namespace DRADETO.Documenting.DataAccess
{
    /// <summary>
    /// The tasks table; newest first.
    /// </summary>
    public static class TableTasks
    {
        internal static readonly RecordTable<DITask> Table = new RecordTable<DITask>("Tasks", "CreateTime DESC");

        /// <summary>
        /// Stores a new task.
        /// </summary>
        public static void Add(TTask task)
        {
            // Add leaves UpdateTime as the task already holds it.
            TaskException.Assert(task != null, "TTask should not be null.");
            Save(task);
        }

        /// <summary>
        /// Stores the task's changes (adds it when it is not stored yet).
        /// </summary>
        public static void Update(TTask task)
        {
            TaskException.Assert(task != null, "TTask should not be null.");
            // This stamp is set on the task object itself, before Save writes it into the
            // UpdateTime column.
            task.UpdateTime = DateTime.Now;
            Save(task);
        }

        /// <summary>
        /// Save assumes task and task.Instruments are not null; the public callers check only the
        /// task.
        /// </summary>
        private static void Save(TTask task)
        {
            List<string> names = new List<string>();
            List<string> sns = new List<string>();
            foreach (TInstrument instrument in task.Instruments)
            {
                // Null entries are skipped for both lists, so names and serials stay paired at the
                // same positions.
                if (instrument == null) continue;
                names.Add(instrument.Name);
                sns.Add(instrument.SN);
            }
            // For two instruments named A and B, DeviceNames becomes "A\nB", and a filter of %B%
            // finds the task.
            Dictionary<string, object> columns = new Dictionary<string, object>
            {
                { "Name", task.Name },
                { "DeviceNames", string.Join("\n", names.ToArray()) },
                { "DeviceSNs", string.Join("\n", sns.ToArray()) },
                { "IsExecuted", task.IsExecuted ? 1 : 0 },
                { "CreateTime", task.CreateTime.Ticks },
                { "UpdateTime", task.UpdateTime.Ticks }
            };
            Table.Save(task.Id, columns, (DITask)task);
        }
    }
}
