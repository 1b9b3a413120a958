using System;
using System.Collections.Generic;
using DRADETO.Documenting.DataAccess;
using DRADETO.Documenting.Results;
using DRADETO.Documenting.Serialization.DIResults;

namespace DRADETO.Documenting
{
    /// <summary>
    /// The stored results: add, delete, count and list them, all, of a task, of an instrument,
    /// or as a search finds them.
    /// </summary>
    public static class ResultManager
    {
        /// <summary>
        /// True while the result lists show a search instead of all results.
        /// </summary>
        public static bool IsSearchState { get; set; }

        public static void Add(TResult result)
        {
            TableResults.Save(result);
        }

        /// <summary>
        /// The result of the id; null when there is none.
        /// </summary>
        public static TResult Load(Guid id)
        {
            return TableResults.Table.Load(id);
        }

        public static int GetResultCount()
        {
            return TableResults.Table.Count(new RecordTable<DIResult>.Filter());
        }

        public static int GetSearchResultCount(ResultSearchCondition condition)
        {
            return TableResults.Table.Count(SearchFilters.ForResults(condition));
        }

        public static int GetTaskResultCount(Guid taskId)
        {
            return TableResults.Table.Count(ByTask(taskId));
        }

        public static int GetInstrumentResultCount(Guid instrumentId)
        {
            return TableResults.Table.Count(ByInstrument(instrumentId));
        }

        /// <summary>
        /// Headers of the results from index on, latest run first.
        /// </summary>
        public static List<DIResult> LoadResultHeaders(int index, int count)
        {
            return Headers(TableResults.Table.Query(new RecordTable<DIResult>.Filter(), index, count));
        }

        public static List<DIResult> LoadSearchResultHeaders(int index, int count, ResultSearchCondition condition)
        {
            return Headers(TableResults.Table.Query(SearchFilters.ForResults(condition), index, count));
        }

        public static List<DIResult> LoadTaskResult(Guid taskId)
        {
            return Headers(TableResults.Table.Query(ByTask(taskId), 0, -1));
        }

        public static List<DIResult> LoadInstrumentResult(Guid instrumentId)
        {
            return Headers(TableResults.Table.Query(ByInstrument(instrumentId), 0, -1));
        }

        /// <summary>
        /// Deletes the results of the ids (as texts); texts that are no id are skipped.
        /// </summary>
        public static void DeleteResults(string[] ids)
        {
            if (ids == null) return;
            foreach (string text in ids)
            {
                Guid id;
                if (Guid.TryParse(text, out id))
                    TableResults.Table.Delete(id);
            }
        }

        public static void DeleteAll()
        {
            TableResults.Table.Delete(new RecordTable<DIResult>.Filter());
        }

        public static void DeleteTaskAllResult(Guid taskId)
        {
            TableResults.Table.Delete(ByTask(taskId));
        }

        public static void DeleteInstrumentAllResult(Guid instrumentId)
        {
            TableResults.Table.Delete(ByInstrument(instrumentId));
        }

        private static RecordTable<DIResult>.Filter ByTask(Guid taskId)
        {
            return new RecordTable<DIResult>.Filter().Add("TaskId = @task", "@task", taskId.ToString());
        }

        private static RecordTable<DIResult>.Filter ByInstrument(Guid instrumentId)
        {
            return new RecordTable<DIResult>.Filter().Add("DUTId = @dut", "@dut", instrumentId.ToString());
        }

        private static List<DIResult> Headers(List<DIResult> results)
        {
            return results.ConvertAll(x => x.ToHeader());
        }
    }
}
