/*
 * Stores instruments in the "Instruments" record table, listed newest first by CreateTime. Save
 * writes the searchable columns that SearchFilters.ForInstruments queries, alongside the
 * instrument's DIInstrument record.
 */
using System.Collections.Generic;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Serialization.DIInstruments;

namespace DRADETO.Documenting.DataAccess
{
    /// <summary>
    /// The instruments table; newest first.
    /// </summary>
    public static class TableInstruments
    {
        internal static readonly RecordTable<DIInstrument> Table = new RecordTable<DIInstrument>("Instruments", "CreateTime DESC");

        /// <summary>
        /// Stores the instrument (new or changed).
        /// </summary>
        public static void Save(TInstrument instrument)
        {
            // A null instrument fails this assertion before any column is read.
            TaskException.Assert(instrument != null, "TInstrument should not be null.");
            // Bools go in as 1/0 and times as ticks, the same encoding SearchFilters uses when
            // comparing.
            Dictionary<string, object> columns = new Dictionary<string, object>
            {
                { "Name", instrument.Name },
                { "SN", instrument.SN },
                { "Category", (int)instrument.Category },
                { "IsExecuted", instrument.IsExecuted ? 1 : 0 },
                { "CreateTime", instrument.CreateTime.Ticks },
                { "UpdateTime", instrument.UpdateTime.Ticks }
            };
            // The instrument's Id is the key passed to the table, so saving an instrument that is
            // already stored passes the same key again.
            Table.Save(instrument.Id, columns, (DIInstrument)instrument);
        }
    }
}
