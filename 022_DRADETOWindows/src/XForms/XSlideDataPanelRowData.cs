/*
 * Holds the column values of one row, built only through Parse, which splits a comma-separated
 * string. Dispose blanks and releases that array.
 */
using System;

namespace DRADETO.Windows.XForms
{
    /// <summary>
    /// Provides data management for a single data row (entry) to be displayed as a visual package.
    /// </summary>
    public class XSlideDataPanelRowData : IDisposable
    {
        private string[] colDatas;

        private bool disposed;

        #region · Public Properties ·

        public string[] ColDatas
        {
            get { return colDatas; }
            set { colDatas = value; }
        }

        #endregion · Public Properties ·

        #region · Constructor non-static ·

        /// <summary>
        /// Private, so rows come from Parse. The array is stored as given, not copied.
        /// </summary>
        private XSlideDataPanelRowData(string[] colDatas)
        {
            this.colDatas = colDatas;
        }

        #endregion · Constructor non-static ·

        #region · Destructor ·

        ~XSlideDataPanelRowData()
        {
            Dispose(false);
        }

        #endregion · Destructor ·

        #region · Dispose, Virtual Dispose ·

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here, so clearing runs at most once.
            if (disposed) return;

            // The finalizer passes false, so the array is cleared only by an explicit Dispose.
            if (disposing)
            {
                if (colDatas != null)
                {
                    // Blanking the elements first means anyone still holding this array, for
                    // example through ColDatas, sees nulls.
                    Array.Clear(colDatas, 0, colDatas.Length);
                    colDatas = null;
                }
            }

            disposed = true;
        }

        #endregion · Dispose, Virtual Dispose ·

        #region · Static Constructor & Parse ·

        public static XSlideDataPanelRowData Parse(string data)
        {
            // "a,,b" gives three columns: "a", "" and "b". Nothing is trimmed or unquoted, and
            // null data throws.
            string[] colData = data.Split(',');

            return new XSlideDataPanelRowData(colData);
        }

        #endregion · Static Constructor & Parse ·
    }
}
