using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// A button showing a small index (a number) in its top left corner beside its text.
    /// </summary>
    public class ucIndexButton : ucButton
    {
        private string indexText;

        [DefaultValue(null)]
        public string IndexText
        {
            get { return indexText; }
            set { indexText = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (string.IsNullOrEmpty(indexText)) return;
            using (Font font = new Font(Font.FontFamily, Font.Size * 0.6f, Font.Style))
            using (Brush brush = new SolidBrush(ForeColor))
            {
                e.Graphics.DrawString(indexText, font, brush, 3, 3);
            }
        }
    }
}
