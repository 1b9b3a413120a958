using System;
using System.Collections.Generic;
using DRADETO.Documenting.DataAccess;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Serialization.DIInstruments;

namespace DRADETO.Documenting
{
    /// <summary>
    /// The stored instruments under test: add, update, delete, count and list them, all or as a
    /// search finds them.
    /// </summary>
    public static class InstrumentManager
    {
        /// <summary>
        /// True while the instrument lists show a search instead of all instruments.
        /// </summary>
        public static bool IsSearchState { get; set; }

        public static void Add(TInstrument instrument)
        {
            TableInstruments.Save(instrument);
        }

        public static void Update(TInstrument instrument)
        {
            TaskException.Assert(instrument != null, "TInstrument should not be null.");
            instrument.UpdateTime = DateTime.Now;
            TableInstruments.Save(instrument);
        }

        /// <summary>
        /// The instrument of the id; null when there is none.
        /// </summary>
        public static TInstrument Load(Guid id)
        {
            return TableInstruments.Table.Load(id);
        }

        /// <summary>
        /// Marks the stored instrument executed (or not); nothing when it is not stored.
        /// </summary>
        public static void UpdateExecuteInfo(Guid id, bool isExecuted, DateTime updateTime)
        {
            TInstrument instrument = Load(id);
            if (instrument == null) return;
            instrument.IsExecuted = isExecuted;
            instrument.UpdateTime = updateTime;
            TableInstruments.Save(instrument);
        }

        public static void Delete(Guid id)
        {
            TableInstruments.Table.Delete(id);
        }

        /// <summary>
        /// Deletes the instruments of the ids (as texts); texts that are no id are skipped.
        /// </summary>
        public static void DeleteInstruments(string[] ids)
        {
            if (ids == null) return;
            foreach (string text in ids)
            {
                Guid id;
                if (Guid.TryParse(text, out id))
                    TableInstruments.Table.Delete(id);
            }
        }

        public static void DeleteAll()
        {
            TableInstruments.Table.Delete(new RecordTable<DIInstrument>.Filter());
        }

        public static int GetInstrumentCount()
        {
            return TableInstruments.Table.Count(new RecordTable<DIInstrument>.Filter());
        }

        public static int GetSearchInstrumentCount(InstrumentSearchCondition condition)
        {
            return TableInstruments.Table.Count(SearchFilters.ForInstruments(condition));
        }

        /// <summary>
        /// Headers of the instruments from index on, newest first.
        /// </summary>
        public static List<DIInstrumentHeader> LoadInstrumentHeaders(int index, int count)
        {
            return Headers(TableInstruments.Table.Query(new RecordTable<DIInstrument>.Filter(), index, count));
        }

        public static List<DIInstrumentHeader> LoadSearchInstrumentHeaders(int index, int count, InstrumentSearchCondition condition)
        {
            return Headers(TableInstruments.Table.Query(SearchFilters.ForInstruments(condition), index, count));
        }

        private static List<DIInstrumentHeader> Headers(List<DIInstrument> instruments)
        {
            return instruments.ConvertAll(x => x.Header);
        }
    }
}
