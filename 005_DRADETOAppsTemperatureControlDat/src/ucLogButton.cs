/*
 * A round button that paints a title and, below it, a value text over a round button image.
 * Painting goes to an off-screen bitmap first, which is then drawn onto the control in one call.
 * In design mode a plain rounded rectangle replaces the images. Setting ValueText repaints the
 * button at once.
 */
using System.Windows.Forms;
using System.Drawing;

using DRADETO.Resources;
using DRADETO.Windows.Forms;
using DRADETO.Core.Module;

namespace DRADETO.Apps.TemperatureControlDataLogging
{
    class ucLogButton : ucRoundButton
    {
        private string _ValueText;
        public string Title { get; set; }
        public Font ValueFont { get; set; }
        /// <summary>
        /// Returning false keeps the designer from writing ValueFont into generated code, so the
        /// constructor default applies.
        /// </summary>
        private bool ShouldSerializeValueFont() { return false; }
        public Color ValueTextColor { get; set; }
        private bool ShouldSerializeValueTextColor() { return false; }

        public string ValueText
        {
            get { return this._ValueText; }
            set
            {
                this._ValueText = value;
                // Refresh repaints synchronously, so a new value shows without waiting for a later
                // paint.
                this.Refresh();
            }
        }
        public BaseChannel Channel { get; set; }

        public ucLogButton()
        {
            this.ValueFont = new Font("Arial", 16f, FontStyle.Bold);
            this.ValueTextColor = Color.Empty;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap back = new Bitmap(this.Width, this.Height);
            Graphics dc = Graphics.FromImage(back);

            Region region = new Region(this.ClientRectangle);
            dc.Clip = region;
            dc.Clear(this.BackColor);

            if (ucBaseControl.IsDesignMode)
            { 
                SelreFen.OS.Native.RoundRect(dc, System.Drawing.Drawing2D.DashStyle.Solid, 1, ucButton.activedBackColor, ucButton.activedBackColor, this.ClientRectangle, 6, 6);
            }
            else
            {
                Image imageToUse = null;
                // The highlighted image is used while the button is active or has focus.
                if (this.Active || this.Focused)
                    imageToUse = ImagesManager.RoundButton_Active;
                else
                    imageToUse = ImagesManager.RoundButton;

                // The whole source image is stretched over the client area, whatever its own size.
                dc.DrawImage(imageToUse, this.ClientRectangle, new Rectangle(0, 0, imageToUse.Width, imageToUse.Height), GraphicsUnit.Pixel);
            }

            string text = this.Title;
            Rectangle rect = this.ClientRectangle;
            StringFormat format = new StringFormat();
            // Only horizontal centering is set, so the title is drawn from the top of the client
            // area.
            format.Alignment = StringAlignment.Center; 

            if (!string.IsNullOrEmpty(text))
            {
                // The title uses the control's Font and ForeColor, while the value uses ValueFont
                // and ValueTextColor.
                Font f = this.Font;
                SolidBrush brush = new SolidBrush(this.ForeColor);
                dc.DrawString(text, f, brush, rect, format);

                brush.Dispose();
            }


            text = this.ValueText;
            if (!string.IsNullOrEmpty(text))
            {
                Font f = this.ValueFont;
                SolidBrush brush = new SolidBrush(this.ValueTextColor);
                // The value rectangle starts at the vertical midpoint. For example, an 80-high
                // button draws the value from y 40, and the part beyond the bottom is clipped by
                // the region.
                RectangleF valueRect = new RectangleF(rect.Left, rect.Top + rect.Height / 2, rect.Width, rect.Height);
                dc.DrawString(text, f, brush, valueRect, format);

                brush.Dispose();
            }
             
            // The finished bitmap is drawn in one call. Then the bitmap's Graphics, the bitmap and
            // the clip region are disposed.
            e.Graphics.DrawImage(back, 0, 0);
            dc.Dispose();
            back.Dispose();
            region.Dispose();
            
        } 
        
    }
}
