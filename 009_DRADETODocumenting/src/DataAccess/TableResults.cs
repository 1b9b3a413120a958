/*
 * Stores test results in the "Results" record table, listed latest run first by ExecuteDateTime.
 * Save converts the result to DIResult once. It then writes the searchable columns that
 * SearchFilters.ForResults queries, together with that record.
 */
using System.Collections.Generic;
using DRADETO.Documenting.Results;
using DRADETO.Documenting.Serialization.DIResults;

namespace DRADETO.Documenting.DataAccess
{
    /// <summary>
    /// The results table; latest run first.
    /// </summary>
    public static class TableResults
    {
        internal static readonly RecordTable<DIResult> Table = new RecordTable<DIResult>("Results", "ExecuteDateTime DESC");

        /// <summary>
        /// Stores the result.
        /// </summary>
        public static void Save(TResult result)
        {
            // A null result fails this assertion before the conversion runs.
            TaskException.Assert(result != null, "TResult should not be null.");
            // Converting once means the columns and the stored record both come from the same
            // DIResult.
            DIResult di = result;
            Dictionary<string, object> columns = new Dictionary<string, object>
            {
                { "TaskId", di.TaskId.ToString() },
                { "DUTId", di.DUTId.ToString() },
                { "TaskName", di.TaskName },
                { "DUTName", di.DUTName },
                { "DUTSN", di.DUTSN },
                { "Category", (int)di.Category },
                { "Operator", di.Operator },
                { "IsPassed", di.IsPassed ? 1 : 0 },
                { "ResultType", (int)di.ResultType },
                { "ExecuteDateTime", di.ExecuteDateTime.Ticks }
            };
            // The result's Id is the key the row is stored under.
            Table.Save(di.Id, columns, di);
        }
    }
}
