/*
 * Serves the SCPI TASK subsystem: counts, paged header catalogs and full records of instruments,
 * tasks and results, plus deleting and adding records. Each handler reads its parameters from
 * commandInfo by position and checks them with the Try helpers, which queue an error and return
 * false on bad input. It then calls the matching manager and writes a single reply string to
 * Entity's output buffer. Catalog replies hold one comma-separated header per record, joined by
 * ';', and full records go both ways as base64-encoded protobuf. Handlers return true when a reply
 * was written or an action was done, and false when an error was queued.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using SelreFen.Protocols.SCPI;

using DRADETO.Core;
using DRADETO.Core.Settings;
using DRADETO.Documenting;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Results;
using DRADETO.Documenting.Serialization.DIInstruments;
using DRADETO.Documenting.Serialization.DIResults;
using DRADETO.Documenting.Serialization.DITasks;
using DRADETO.Documenting.Tasks;

namespace DRADETO.SCPI
{
    public partial class SCPICommand
    {
        #region Helpers

        /// <summary>
        /// The id parameter as a Guid; false (ParameterError queued) when it isn't one.
        /// </summary>
        private static bool TryGetGuid(CommandInfo commandInfo, int index, out Guid id)
        {
            // Guid.TryParse accepts the usual text forms, with or without hyphens or braces, so
            // clients may send either; any other text, including an empty parameter, queues
            // ParameterError and leaves id as Guid.Empty.
            if (Guid.TryParse(GetParam(commandInfo, index), out id)) return true;
            AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
            return false;
        }

        /// <summary>
        /// The start and count parameters at index and index + 1.
        /// </summary>
        private static bool TryGetPage(CommandInfo commandInfo, int index, out int start, out int count)
        {
            double s, c;
            // The out values must be set before any early return, so both start at 0 and keep that
            // value when validation fails.
            start = count = 0;
            // Both values go through TryGetInRange with 0 to int.MaxValue, so negatives are
            // refused before the cast. The || stops at the first bad value, so the count is not
            // read when the start is bad.
            if (!TryGetInRange(commandInfo, index, 0, int.MaxValue, out s) || !TryGetInRange(commandInfo, index + 1, 0, int.MaxValue, out c)) return false;
            // The cast to int drops any fraction, so a start of 2.7 becomes 2.
            start = (int)s;
            count = (int)c;
            return true;
        }

        /// <summary>
        /// Refuses (PasswordError) deleting task data while it is password protected.
        /// </summary>
        private static bool CheckTaskDataUnprotected(CommandInfo commandInfo)
        {
            if (!AuthorityManager.EnabledTaskDataSecurity) return true;
            AddMessageToErrorQueue(CustomError.PasswordError, commandInfo);
            return false;
        }

        /// <summary>
        /// A record as base64 protobuf.
        /// </summary>
        private static string ToBase64Record<T>(T record)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // The record is written to a memory buffer first because base64 needs the whole
                // byte array. ToArray returns only the written bytes, for example 10 bytes become
                // 16 base64 characters.
                ProtoBuf.Serializer.Serialize(stream, record);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// A record from base64 protobuf, or null (ParameterError queued).
        /// </summary>
        private static T FromBase64Record<T>(CommandInfo commandInfo, int index) where T : class
        {
            byte[] bytes = FromBase64(GetParam(commandInfo, index), commandInfo);
            // When FromBase64 returns null the method returns null at once; this method queues
            // ParameterError only when the protobuf read fails.
            if (bytes == null) return null;
            try
            {
                using (MemoryStream stream = new MemoryStream(bytes))
                {
                    return ProtoBuf.Serializer.Deserialize<T>(stream);
                }
            }
            catch (Exception ex) when (ex is ProtoBuf.ProtoException || ex is EndOfStreamException || ex is InvalidOperationException)
            {
                AddMessageToErrorQueue(ExecutionError.ParameterError, commandInfo);
                return null;
            }
        }

        private static string Time(DateTime time)
        {
            // InvariantCulture and a 24-hour clock give the same text on every device locale, for
            // example 14:05:09 rather than 2:05:09 PM.
            return time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>"id,name,sn,category,create time,executed" of an instrument.</summary>
        private static string GetHeaderText(DIInstrumentHeader h)
        {
            // The category is sent as its integer value, not its name. No field is quoted or
            // escaped, so the client splits on ',' and ';' as they appear.
            return string.Format("{0},{1},{2},{3},{4},{5}", h.Id, h.Name, h.SN, (int)h.Category, Time(h.CreateTime), ToText(h.IsExecuted));
        }

        /// <summary>"id,name,create time,update time,executed" of a task.</summary>
        private static string GetHeaderText(DITask t)
        {
            return string.Format("{0},{1},{2},{3},{4}", t.Id, t.Name, Time(t.CreateTime), Time(t.UpdateTime), ToText(t.IsExecuted));
        }

        /// <summary>"id,task,device,sn,executed time,passed,operator" of a result.</summary>
        private static string GetHeaderText(DIResult r)
        {
            return string.Format("{0},{1},{2},{3},{4},{5},{6}", r.Id, r.TaskName, r.DUTName, r.DUTSN, Time(r.ExecuteDateTime), ToText(r.IsPassed), r.Operator);
        }

        private static void WriteHeaders<T>(IEnumerable<T> headers, Func<T, string> text)
        {
            // Records are joined with ';' and the fields inside each record with ','. An empty
            // page writes an empty string, so the client still gets a reply.
            Entity.WriteToOutBuffer(string.Join(";", headers.Select(text).ToArray()));
        }

        #endregion

        #region Instruments

        /// <summary>TASK:INSTrument:COUNt? : the number of instruments.</summary>
        private static bool QueryInstrumentCount(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(InstrumentManager.GetInstrumentCount().ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>TASK:INSTrument:RESult:COUNt? id : the number of results of an instrument.</summary>
        private static bool QueryInstrumentResultCount(CommandInfo commandInfo)
        {
            Guid id;
            if (!TryGetGuid(commandInfo, 0, out id)) return false;
            Entity.WriteToOutBuffer(ResultManager.GetInstrumentResultCount(id).ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>TASK:INSTrument:CATalog? start,count : the instruments' headers, separated by ';'.</summary>
        private static bool QueryInstrumentHeader(CommandInfo commandInfo)
        {
            int start, count;
            if (!TryGetPage(commandInfo, 0, out start, out count)) return false;
            // Here the manager pages the headers, unlike the per-instrument result catalog below.
            WriteHeaders(InstrumentManager.LoadInstrumentHeaders(start, count), GetHeaderText);
            return true;
        }

        /// <summary>TASK:INSTrument:RESult:CATalog? id,start,count : the headers of an instrument's results.</summary>
        private static bool QueryInstrumentResultHeader(CommandInfo commandInfo)
        {
            Guid id;
            int start, count;
            // The id is the first parameter, so start and count are read at indexes 1 and 2.
            if (!TryGetGuid(commandInfo, 0, out id) || !TryGetPage(commandInfo, 1, out start, out count)) return false;
            // Every result of the instrument is loaded, then paged in memory. With start 10 and
            // count 5, records 10 to 14 are sent, and a start past the end gives an empty reply.
            WriteHeaders(ResultManager.LoadInstrumentResult(id).Skip(start).Take(count), GetHeaderText);
            return true;
        }

        /// <summary>TASK:INSTrument:INFo? id : the instrument record in base64 protobuf.</summary>
        private static bool QueryInstrumentInfo(CommandInfo commandInfo)
        {
            Guid id;
            if (!TryGetGuid(commandInfo, 0, out id)) return false;
            TInstrument instrument = InstrumentManager.Load(id);
            // A well-formed id that matches no instrument queues DataOutOfRange, not
            // ParameterError, so clients can tell an unknown record from a malformed id.
            if (instrument == null)
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            // The stored instrument is converted to its serialization type before encoding, and
            // AddInstrument accepts that same type.
            Entity.WriteToOutBuffer(ToBase64Record((DIInstrument)instrument));
            return true;
        }

        /// <summary>TASK:INSTrument:RESult:CLEAr id : deletes an instrument's results.</summary>
        private static bool ClearInstrumentResults(CommandInfo commandInfo)
        {
            Guid id;
            // Protection is checked before the id is parsed, so while task data is protected only
            // PasswordError is queued and nothing is deleted.
            if (!CheckTaskDataUnprotected(commandInfo) || !TryGetGuid(commandInfo, 0, out id)) return false;
            ResultManager.DeleteInstrumentAllResult(id);
            return true;
        }

        private static InstrumentSearchCondition GetInstrumentCondition(CommandInfo commandInfo)
        {
            // SearchAll is false, so the search uses the name in parameter 0. The catalog variant
            // reads the name at index 0 and the page at indexes 1 and 2.
            return new InstrumentSearchCondition { SearchAll = false, Name = GetParam(commandInfo, 0) };
        }

        /// <summary>TASK:INSTrument:SEARch:COUNt? "name" : the number of instruments found.</summary>
        private static bool QueryInstrumentSearchCount(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(InstrumentManager.GetSearchInstrumentCount(GetInstrumentCondition(commandInfo)).ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>TASK:INSTrument:SEARch:CATalog? "name",start,count : headers of the instruments found.</summary>
        private static bool QueryInstrumentSearchHeader(CommandInfo commandInfo)
        {
            int start, count;
            // The page starts at index 1 because parameter 0 holds the search name.
            if (!TryGetPage(commandInfo, 1, out start, out count)) return false;
            WriteHeaders(InstrumentManager.LoadSearchInstrumentHeaders(start, count, GetInstrumentCondition(commandInfo)), GetHeaderText);
            return true;
        }

        #endregion

        #region Tasks

        /// <summary>TASK:TEST:COUNt? : the number of tasks.</summary>
        private static bool QueryTaskCount(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(TaskManager.GetTaskCount().ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>TASK:TEST:RESult:COUNt? id : the number of results of a task.</summary>
        private static bool QueryTaskResultCount(CommandInfo commandInfo)
        {
            Guid id;
            if (!TryGetGuid(commandInfo, 0, out id)) return false;
            Entity.WriteToOutBuffer(ResultManager.GetTaskResultCount(id).ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>TASK:TEST:CATalog? start,count : the tasks' headers, separated by ';'.</summary>
        private static bool QueryTaskHeader(CommandInfo commandInfo)
        {
            int start, count;
            if (!TryGetPage(commandInfo, 0, out start, out count)) return false;
            WriteHeaders(TaskManager.LoadTaskHeaders(start, count), GetHeaderText);
            return true;
        }

        /// <summary>TASK:TEST:RESult:CATalog? id,start,count : the headers of a task's results.</summary>
        private static bool QueryTaskResultHeader(CommandInfo commandInfo)
        {
            Guid id;
            int start, count;
            // A bad id stops the handler before the page is read, so only one error is queued.
            if (!TryGetGuid(commandInfo, 0, out id) || !TryGetPage(commandInfo, 1, out start, out count)) return false;
            // Like the instrument results, the task's results are all loaded and then paged with
            // Skip and Take.
            WriteHeaders(ResultManager.LoadTaskResult(id).Skip(start).Take(count), GetHeaderText);
            return true;
        }

        /// <summary>TASK:TEST:INFo? id : the task record in base64 protobuf.</summary>
        private static bool QueryTaskInfo(CommandInfo commandInfo)
        {
            Guid id;
            if (!TryGetGuid(commandInfo, 0, out id)) return false;
            TTask task = TaskManager.Load(id);
            if (task == null)
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            // Unlike instruments and results, which are cast, tasks are wrapped in a new DITask
            // built from the loaded task.
            Entity.WriteToOutBuffer(ToBase64Record(new DITask(task)));
            return true;
        }

        /// <summary>TASK:TEST:RESult:CLEAr id : deletes a task's results.</summary>
        private static bool ClearTaskResults(CommandInfo commandInfo)
        {
            Guid id;
            if (!CheckTaskDataUnprotected(commandInfo) || !TryGetGuid(commandInfo, 0, out id)) return false;
            ResultManager.DeleteTaskAllResult(id);
            return true;
        }

        private static TaskSearchCondition GetTaskCondition(CommandInfo commandInfo)
        {
            // The search text is whatever parameter 0 holds; no other task field takes part in the
            // search.
            return new TaskSearchCondition { SearchAll = false, Name = GetParam(commandInfo, 0) };
        }

        /// <summary>TASK:TEST:SEARch:COUNt? "name" : the number of tasks found.</summary>
        private static bool QueryTaskSearchCount(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(TaskManager.GetSearchTaskCount(GetTaskCondition(commandInfo)).ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>TASK:TEST:SEARch:CATalog? "name",start,count : headers of the tasks found.</summary>
        private static bool QueryTaskSearchHeader(CommandInfo commandInfo)
        {
            int start, count;
            if (!TryGetPage(commandInfo, 1, out start, out count)) return false;
            WriteHeaders(TaskManager.LoadSearchTaskHeaders(start, count, GetTaskCondition(commandInfo)), GetHeaderText);
            return true;
        }

        #endregion

        #region Results

        /// <summary>TASK:RESult:COUNt? : the number of results.</summary>
        private static bool QueryResultCount(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(ResultManager.GetResultCount().ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>TASK:RESult:CATalog? start,count : the results' headers, separated by ';'.</summary>
        private static bool QueryResultHeader(CommandInfo commandInfo)
        {
            int start, count;
            if (!TryGetPage(commandInfo, 0, out start, out count)) return false;
            WriteHeaders(ResultManager.LoadResultHeaders(start, count), GetHeaderText);
            return true;
        }

        /// <summary>TASK:RESult:INFo? id : the result record in base64 protobuf.</summary>
        private static bool QueryResultInfo(CommandInfo commandInfo)
        {
            Guid id;
            if (!TryGetGuid(commandInfo, 0, out id)) return false;
            TResult result = ResultManager.Load(id);
            if (result == null)
            {
                AddMessageToErrorQueue(ExecutionError.DataOutOfRange, commandInfo);
                return false;
            }
            Entity.WriteToOutBuffer(ToBase64Record((DIResult)result));
            return true;
        }

        private static ResultSearchCondition GetResultCondition(CommandInfo commandInfo)
        {
            // Results are searched by TestName, so the parameter holds a task name, not a device
            // or serial number.
            return new ResultSearchCondition { SearchAll = false, TestName = GetParam(commandInfo, 0) };
        }

        /// <summary>TASK:RESult:SEARch:COUNt? "task name" : the number of results found.</summary>
        private static bool QueryResultSearchCount(CommandInfo commandInfo)
        {
            Entity.WriteToOutBuffer(ResultManager.GetSearchResultCount(GetResultCondition(commandInfo)).ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>TASK:RESult:SEARch:CATalog? "task name",start,count : headers of the results found.</summary>
        private static bool QueryResultSearchHeader(CommandInfo commandInfo)
        {
            int start, count;
            // The search text is at index 0, so start and count sit at indexes 1 and 2.
            if (!TryGetPage(commandInfo, 1, out start, out count)) return false;
            WriteHeaders(ResultManager.LoadSearchResultHeaders(start, count, GetResultCondition(commandInfo)), GetHeaderText);
            return true;
        }

        #endregion

        #region Delete and add

        /// <summary>
        /// TASK:DELete TASK|RESult|INSTrument,id : deletes a record (refused while task data is
        /// password protected).
        /// </summary>
        private static bool ExecuteDelete(CommandInfo commandInfo)
        {
            Guid id;
            // The id is the second parameter, after the record kind. Protection is checked first,
            // the same way as in the clear handlers.
            if (!CheckTaskDataUnprotected(commandInfo) || !TryGetGuid(commandInfo, 1, out id)) return false;
            // The match is exact and case-sensitive, so only the literal TASK and RESult choose
            // those branches. Any other value, short or lower-case forms included, deletes an
            // instrument with that id.
            switch (GetParam(commandInfo, 0))
            {
                case "TASK": TaskManager.Delete(id); break;
                // DeleteResults takes a list of id strings, so the single Guid goes in as a
                // one-element array in the default hyphenated format.
                case "RESult": ResultManager.DeleteResults(new[] { id.ToString() }); break;
                default: InstrumentManager.Delete(id); break;
            }
            return true;
        }

        /// <summary>TASK:ADD:TEST base64 : stores a task record (protobuf).</summary>
        private static bool AddTask(CommandInfo commandInfo)
        {
            DITask task = FromBase64Record<DITask>(commandInfo, 0);
            if (task == null) return false;
            // Tasks are stored through Update, while instruments and results use Add.
            TaskManager.Update((TTask)task);
            return true;
        }

        /// <summary>TASK:ADD:INSTrument category,base64 : stores an instrument record (protobuf).</summary>
        private static bool AddInstrument(CommandInfo commandInfo)
        {
            // The record is read from index 1; the category in parameter 0 is not read by this
            // handler.
            DIInstrument instrument = FromBase64Record<DIInstrument>(commandInfo, 1);
            if (instrument == null) return false;
            InstrumentManager.Add((TInstrument)instrument);
            return true;
        }

        /// <summary>TASK:ADD:RESult base64 : stores a result record (protobuf).</summary>
        private static bool AddResult(CommandInfo commandInfo)
        {
            DIResult result = FromBase64Record<DIResult>(commandInfo, 0);
            if (result == null) return false;
            ResultManager.Add((TResult)result);
            return true;
        }

        #endregion
    }
}
