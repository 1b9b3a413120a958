using System;
using System.Collections.Generic;
using DRADETO.Documenting.DataAccess;
using DRADETO.Documenting.Serialization.DITasks;
using DRADETO.Documenting.Tasks;
using SelreFen.Application.Core;

namespace DRADETO.Documenting
{
    /// <summary>
    /// The stored tasks: load, update, delete, count and list them, all or as a search finds
    /// them.
    /// </summary>
    public static class TaskManager
    {
        /// <summary>
        /// True while the task lists show a search instead of all tasks.
        /// </summary>
        public static bool IsSearchState { get; set; }

        /// <summary>
        /// The task of the id; null when there is none.
        /// </summary>
        public static TTask Load(Guid id)
        {
            return TableTasks.Table.Load(id);
        }

        public static void Update(TTask task)
        {
            TableTasks.Update(task);
        }

        /// <summary>
        /// Marks the task executed after a run and stores it with its test info.
        /// </summary>
        public static void UpdateExecuteInfo(TTask task)
        {
            TaskException.Assert(task != null, "TTask should not be null.");
            task.IsExecuted = true;
            TableTasks.Update(task);
        }

        public static void Delete(Guid id)
        {
            TableTasks.Table.Delete(id);
        }

        /// <summary>
        /// Deletes the tasks of the ids (as texts); texts that are no id are skipped.
        /// </summary>
        public static void DeleteTasks(string[] ids)
        {
            if (ids == null) return;
            foreach (string text in ids)
            {
                Guid id;
                if (Guid.TryParse(text, out id))
                    TableTasks.Table.Delete(id);
            }
        }

        public static void DeleteAll()
        {
            TableTasks.Table.Delete(new RecordTable<DITask>.Filter());
        }

        public static int GetTaskCount()
        {
            return TableTasks.Table.Count(new RecordTable<DITask>.Filter());
        }

        public static int GetSearchTaskCount(TaskSearchCondition condition)
        {
            return TableTasks.Table.Count(SearchFilters.ForTasks(condition));
        }

        /// <summary>
        /// Tasks from index on, newest first.
        /// </summary>
        public static List<DITask> LoadTaskHeaders(int index, int count)
        {
            return TableTasks.Table.Query(new RecordTable<DITask>.Filter(), index, count);
        }

        public static List<DITask> LoadSearchTaskHeaders(int index, int count, TaskSearchCondition condition)
        {
            return TableTasks.Table.Query(SearchFilters.ForTasks(condition), index, count);
        }

        /// <summary>
        /// A factory restore by the administrator empties the documenting records (tasks,
        /// instruments, results); other roles keep them.
        /// </summary>
        public static void FactoryReset(Roles role)
        {
            if (role == Roles.Administrator)
                DocumentingDB.Clear();
        }
    }
}
