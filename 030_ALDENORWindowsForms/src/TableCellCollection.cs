/*
 * Holds a list of cells of any type, with an indexer that tolerates indexes past the end and a
 * dispose pattern that empties the list on explicit disposal.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ALDENOR.Windows.Forms
{
    public class TableCellCollection<T> : IEnumerable, IDisposable
    {
        private List<T> _Cells = new List<T>();

        protected List<T> Cells => _Cells;

        public int Count =>
            Cells.Count;


        public void Add(T cell) =>
            Cells.Add(cell);

        /// <summary>
        /// Takes the cell first and the index second, the reverse of List.Insert.
        /// </summary>
        public void Insert(T cell, int index) =>
            Cells.Insert(index, cell);

        public void Remove(int index) =>
            Cells.RemoveAt(index);

        public void Clear() =>
            Cells.Clear();

        public virtual T this[int i]
        {
            get
            {
                // Reading past the end returns default(T): index 5 of a 3-item list gives null for
                // reference types. A negative index still throws from the list.
                if (i >= Cells.Count)
                    return default(T);
                return Cells[i];
            }
            set
            {
                // A write past the end is silently ignored rather than growing the list.
                if (i < Cells.Count)
                    Cells[i] = value;
            }
        }

        public IEnumerator GetEnumerator() =>
            Cells.GetEnumerator();


        ~TableCellCollection() =>
            Dispose(false);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            // Only an explicit Dispose call clears the list. The finalizer passes false and leaves
            // it as it is.
            if (disposing)
                Cells.Clear();
        }
        private bool disposed;
    }
}
