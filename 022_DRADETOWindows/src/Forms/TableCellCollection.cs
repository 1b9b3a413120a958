/*
 * Wraps a generic list of cells behind add, insert, remove, clear and index operations, and
 * exposes it for non-generic enumeration. Calling Dispose empties the list, while the finalizer
 * path leaves it untouched.
 */
using System;
using System.Collections.Generic;

namespace DRADETO.Windows.Forms
{
    public class TableCellCollection<T> : System.Collections.IEnumerable , IDisposable
    {
        private System.Collections.Generic.List<T> _Cells = new System.Collections.Generic.List<T>();

        protected System.Collections.Generic.List<T> Cells
        {
            get
            {
                return _Cells;
            }
        }

        public int Count
        {
            get
            {
                return Cells.Count;
            }
        }

        public void Add(T cell)
        {
            Cells.Add(cell);
        }
        /// <summary>
        /// Takes the cell before the index, the reverse of List.Insert's order; an index above
        /// Count throws.
        /// </summary>
        public void Insert(T cell, int index)
        {
            Cells.Insert(index, cell);
        }

        public void Remove(int index)
        {
            Cells.RemoveAt(index);
        }

        public void Clear()
        {
            Cells.Clear();
        }

        public virtual T this[int i]
        {
            get
            {
                // Reading at or past the end returns default(T): with three cells, index 3 gives
                // null for reference types. A negative index still reaches the list and throws.
                if (i >= Cells.Count)
                    return default(T);

                return Cells[i];
            }
            set
            {
                // Writes at or past Count are ignored rather than appended.
                if (i < Cells.Count)
                    Cells[i] = value;
            }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return Cells.GetEnumerator();
        }
        ~TableCellCollection()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private bool disposed;
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            // Only explicit disposal clears the list.
            if (disposing)
                Cells.Clear();
        }
    }
}
