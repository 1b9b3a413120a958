using System.Collections.Generic;
using System.Drawing;

using DRADETO.Documenting.Results;
using DRADETO.UI.Documenting.Results;

namespace DRADETO.UI.Documenting.Print
{
    /// <summary>
    /// Lays a result's report (the rows <see cref="ResultInfoForm"/> shows) out on pages.
    /// </summary>
    public static class PrintManager
    {
        /// <summary>
        /// Height of one report row, in page units before scaling.
        /// </summary>
        internal const int RowHeight = 22;

        private const int Margin = 20;

        /// <summary>
        /// Draws the report on pages of pageSize pixels; scaleX and scaleY are the pixels per
        /// page unit, so a page is pageSize.Width / scaleX units wide.
        /// </summary>
        public static List<Bitmap> InitializePages(TResult result, int scaleX, int scaleY, Size pageSize)
        {
            List<string[]> rows = ResultInfoForm.GetRows(result);
            int width = pageSize.Width / scaleX;
            int rowsPerPage = (pageSize.Height / scaleY - 2 * Margin) / RowHeight;
            List<Bitmap> pages = new List<Bitmap>();
            for (int first = 0; first < rows.Count || pages.Count == 0; first += rowsPerPage)
            {
                Bitmap page = new Bitmap(pageSize.Width, pageSize.Height);
                using (Graphics g = Graphics.FromImage(page))
                {
                    g.Clear(Color.White);
                    g.ScaleTransform(scaleX, scaleY);
                    DrawRows(g, rows, first, rowsPerPage, width, Margin);
                }
                pages.Add(page);
            }
            return pages;
        }

        /// <summary>
        /// Draws count rows from first on, from top downwards. A row of two cells is a label and
        /// its value; longer rows are table lines split into equal columns.
        /// </summary>
        internal static void DrawRows(Graphics g, List<string[]> rows, int first, int count, int width, int top)
        {
            using (Font font = new Font("Arial", 8F, FontStyle.Regular))
            using (Brush brush = new SolidBrush(Color.Black))
            {
                int y = top;
                for (int i = first; i < rows.Count && i < first + count; i++, y += RowHeight)
                {
                    string[] cells = rows[i];
                    if (cells.Length <= 2)
                    {
                        g.DrawString(cells.Length > 0 ? cells[0] : string.Empty, font, brush, Margin, y);
                        if (cells.Length > 1)
                            g.DrawString(cells[1], font, brush, Margin + 200, y);
                        continue;
                    }
                    int columnWidth = (width - 2 * Margin) / cells.Length;
                    for (int c = 0; c < cells.Length; c++)
                        g.DrawString(cells[c], font, brush, new RectangleF(Margin + c * columnWidth, y, columnWidth, RowHeight));
                }
            }
        }
    }
}
