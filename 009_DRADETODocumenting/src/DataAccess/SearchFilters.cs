/*
 * Turns a search condition into RecordTable filter clauses for the tasks, instruments and results
 * tables. Each field the user filled in adds one SQL clause with its own named parameter. A null
 * condition, or one with SearchAll set, returns a filter with no clauses added. The column names
 * and value encodings must match what TableTasks, TableInstruments and TableResults write:
 * booleans as 1/0, enums as ints and times as DateTime ticks.
 */
using System;
using DRADETO.Documenting.Serialization.DIInstruments;
using DRADETO.Documenting.Serialization.DIResults;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Results;
using DRADETO.Documenting.Serialization.DITasks;
using DRADETO.Documenting.Tasks;

namespace DRADETO.Documenting.DataAccess
{
    /// <summary>
    /// The table filters of the search conditions. Texts match as parts (LIKE), an end date
    /// takes in its whole day.
    /// </summary>
    public static class SearchFilters
    {
        public static RecordTable<DITask>.Filter ForTasks(TaskSearchCondition condition)
        {
            RecordTable<DITask>.Filter filter = new RecordTable<DITask>.Filter();
            // Once SearchAll is set, every other field of the condition is ignored.
            if (condition == null || condition.SearchAll) return filter;
            // Empty strings are skipped just like nulls, so a cleared text box never narrows the
            // search.
            if (!string.IsNullOrEmpty(condition.Name)) filter.Add("Name LIKE @name", "@name", Like(condition.Name));
            // DeviceNames holds all of a task's instrument names joined by newlines, so this finds
            // a task if any one of its instruments has a matching name.
            if (!string.IsNullOrEmpty(condition.DeviceName)) filter.Add("DeviceNames LIKE @dname", "@dname", Like(condition.DeviceName));
            if (!string.IsNullOrEmpty(condition.DeviceSN)) filter.Add("DeviceSNs LIKE @dsn", "@dsn", Like(condition.DeviceSN));
            // Stored as 1 or 0 by the table's Save, hence the same encoding here.
            if (condition.IsExecuted.HasValue) filter.Add("IsExecuted = @exec", "@exec", condition.IsExecuted.Value ? 1 : 0);
            // The start is truncated to midnight, so any time of day on the start date includes
            // that whole day.
            if (condition.CreateStartTime.HasValue) filter.Add("CreateTime >= @cstart", "@cstart", condition.CreateStartTime.Value.Date.Ticks);
            // The end becomes midnight of the following day with a strict "<". For example, an end
            // of 15:30 on some day compares against 00:00 of the next day, so everything on the
            // end day matches.
            if (condition.CreateEndTime.HasValue) filter.Add("CreateTime < @cend", "@cend", condition.CreateEndTime.Value.Date.AddDays(1).Ticks);
            if (condition.UpdateStartTime.HasValue) filter.Add("UpdateTime >= @ustart", "@ustart", condition.UpdateStartTime.Value.Date.Ticks);
            if (condition.UpdateEndTime.HasValue) filter.Add("UpdateTime < @uend", "@uend", condition.UpdateEndTime.Value.Date.AddDays(1).Ticks);
            return filter;
        }

        public static RecordTable<DIInstrument>.Filter ForInstruments(InstrumentSearchCondition condition)
        {
            RecordTable<DIInstrument>.Filter filter = new RecordTable<DIInstrument>.Filter();
            if (condition == null || condition.SearchAll) return filter;
            if (!string.IsNullOrEmpty(condition.Name)) filter.Add("Name LIKE @name", "@name", Like(condition.Name));
            if (!string.IsNullOrEmpty(condition.Sn)) filter.Add("SN LIKE @sn", "@sn", Like(condition.Sn));
            if (condition.Category.HasValue) filter.Add("Category = @cat", "@cat", condition.Category.Value);
            if (condition.IsExecuted.HasValue) filter.Add("IsExecuted = @exec", "@exec", condition.IsExecuted.Value ? 1 : 0);
            if (condition.CreateStartTime.HasValue) filter.Add("CreateTime >= @cstart", "@cstart", condition.CreateStartTime.Value.Date.Ticks);
            if (condition.CreateEndTime.HasValue) filter.Add("CreateTime < @cend", "@cend", condition.CreateEndTime.Value.Date.AddDays(1).Ticks);
            return filter;
        }

        public static RecordTable<DIResult>.Filter ForResults(ResultSearchCondition condition)
        {
            RecordTable<DIResult>.Filter filter = new RecordTable<DIResult>.Filter();
            if (condition == null || condition.SearchAll) return filter;
            // TestName is matched against the TaskName column that TableResults fills from the
            // result.
            if (!string.IsNullOrEmpty(condition.TestName)) filter.Add("TaskName LIKE @tname", "@tname", Like(condition.TestName));
            if (!string.IsNullOrEmpty(condition.DeviceName)) filter.Add("DUTName LIKE @dname", "@dname", Like(condition.DeviceName));
            if (!string.IsNullOrEmpty(condition.DeviceSN)) filter.Add("DUTSN LIKE @dsn", "@dsn", Like(condition.DeviceSN));
            if (condition.DeviceCategory.HasValue) filter.Add("Category = @cat", "@cat", condition.DeviceCategory.Value);
            if (!string.IsNullOrEmpty(condition.Operator)) filter.Add("Operator LIKE @op", "@op", Like(condition.Operator));
            if (condition.IsPassed.HasValue) filter.Add("IsPassed = @passed", "@passed", condition.IsPassed.Value ? 1 : 0);
            // The enum is cast to int to match the (int) value TableResults.Save writes.
            if (condition.ResultType.HasValue) filter.Add("ResultType = @rtype", "@rtype", (int)condition.ResultType.Value);
            if (condition.ExecutedStartTime.HasValue) filter.Add("ExecuteDateTime >= @estart", "@estart", condition.ExecutedStartTime.Value.Date.Ticks);
            if (condition.ExecutedEndTime.HasValue) filter.Add("ExecuteDateTime < @eend", "@eend", condition.ExecutedEndTime.Value.Date.AddDays(1).Ticks);
            return filter;
        }

        /// <summary>
        /// Wraps the text in % so it matches anywhere in the column. Any % or _ inside the user's
        /// text also acts as a LIKE wildcard.
        /// </summary>
        private static string Like(string text)
        {
            return "%" + text + "%";
        }
    }
}
