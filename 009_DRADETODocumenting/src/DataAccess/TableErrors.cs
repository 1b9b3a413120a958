using System;
using System.Collections.Generic;
using DRADETO.Documenting.DIErrors;

namespace DRADETO.Documenting.DataAccess
{
    /// <summary>
    /// The tolerance library: tolerances of the standards (mark) and their classes (level) per
    /// instrument category, in the order of the standards.
    /// </summary>
    public static class TableErrors
    {
        internal static readonly RecordTable<DITErrorDataInfo> Table = new RecordTable<DITErrorDataInfo>("Errors", "Mark, Level, Name");

        /// <summary>
        /// The tolerance of the id; null when there is none.
        /// </summary>
        public static DITErrorDataInfo Load(Guid id)
        {
            return Table.Load(id);
        }

        public static int GetCategoryCount(int category)
        {
            return Table.Count(ByCategory(category));
        }

        public static int GetCountByMark(int category, string mark)
        {
            return Table.Count(ByCategory(category).Add("Mark = @mark", "@mark", mark ?? string.Empty));
        }

        public static List<DITErrorDataInfo> LoadCategoryPage(int category, int index, int count)
        {
            return Table.Query(ByCategory(category), index, count);
        }

        public static List<DITErrorDataInfo> LoadPageByMark(int index, int count, int category, string mark)
        {
            return Table.Query(ByCategory(category).Add("Mark = @mark", "@mark", mark ?? string.Empty), index, count);
        }

        private static RecordTable<DITErrorDataInfo>.Filter ByCategory(int category)
        {
            return new RecordTable<DITErrorDataInfo>.Filter().Add("Category = @cat", "@cat", category);
        }
    }
}
