/*
 * Draws a 4×4 grid of keys from a fixed caption table and acts only when a finger goes down and
 * comes up on the same enabled key. OnMouseDown records the key under the finger and repaints it
 * highlighted. OnMouseUp clears that key, then raises OnPadEnter for OK or OnPadKeyPressed with
 * the typed text and key code. KeyEnabled, driven by Style and IsScientificNum, decides both
 * whether a key acts and whether it is drawn greyed. Key rectangles are computed from the current
 * size on every call.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// An on-screen number pad: digits, the decimal point, the sign, the exponent (when
    /// IsScientificNum), back space, clear and Enter. A tapped key raises OnPadKeyPressed with the
    /// text it types (see ucTextBox.InputChar); Enter raises OnPadEnter. Keys the Style does not
    /// take are drawn disabled.
    /// </summary>
    public class ucNumericKeyPad : ucBaseControl
    {
        /// <summary>
        /// Row-major order: index i sits at column i % 4 and row i / 4, so the table must keep
        /// exactly 16 entries to fill the grid.
        /// </summary>
        private static readonly string[] Captions =
        {
            "7", "8", "9", "\u2190",
            "4", "5", "6", "C",
            "1", "2", "3", "-",
            "0", ".", "E", "OK",
        };

        private TextStyle style = TextStyle.Number;
        private bool isScientificNum;
        /// <summary>
        /// -1 means no key is held; it is set only between a mouse down and the following mouse up.
        /// </summary>
        private int pressedKey = -1;

        public event OnKeyboardClickEventHander OnPadKeyPressed;

        public event OnPadEnterEventHandler OnPadEnter;

        public ucNumericKeyPad()
        {
            BackColor = ThemesManager.Theme.KeyPadBackColor;
        }

        [DefaultValue(TextStyle.Number)]
        public TextStyle Style
        {
            get { return style; }
            set { style = value; Invalidate(); }
        }

        /// <summary>
        /// Offers the exponent key "E".
        /// </summary>
        [DefaultValue(false)]
        public bool IsScientificNum
        {
            get { return isScientificNum; }
            set { isScientificNum = value; Invalidate(); }
        }

        private bool KeyEnabled(int key)
        {
            switch (Captions[key])
            {
                // With the Integer style, "." and "E" are disabled while "-" stays enabled.
                case ".": return style != TextStyle.Integer;
                case "-": return style == TextStyle.Number || style == TextStyle.Integer;
                case "E": return isScientificNum && style == TextStyle.Number;
                default: return true;
            }
        }

        private Rectangle KeyRect(int key)
        {
            // Integer division: on a 203×101 pad, w = 50 and h = 25, so key 5 starts at (50, 25).
            // The leftover 3 and 1 pixels at the right and bottom belong to no key, and KeyAt
            // returns -1 there.
            int w = Width / 4, h = Height / 4;
            return new Rectangle(key % 4 * w, key / 4 * h, w, h);
        }

        private int KeyAt(Point p)
        {
            for (int i = 0; i < Captions.Length; i++) if (KeyRect(i).Contains(p)) return i;
            return -1;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A locked or disabled pad leaves pressedKey at -1, so the matching mouse up does
            // nothing.
            if (Locked || !Enabled) return;
            pressedKey = KeyAt(e.Location);
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The key is read and cleared first, so the highlight goes even when the finger lifts
            // elsewhere.
            int key = pressedKey;
            pressedKey = -1;
            base.OnMouseUp(e);
            Invalidate();
            if (key < 0 || key != KeyAt(e.Location) || !KeyEnabled(key)) return;
            string caption = Captions[key];
            if (caption == "OK")
            {
                if (OnPadEnter != null) OnPadEnter(this, EventArgs.Empty);
                return;
            }
            string value;
            Keys k;
            switch (caption)
            {
                case "\u2190": value = ucTextBox.BackSpace; k = Keys.Back; break;
                case "C": value = ucTextBox.ClearAll; k = Keys.Delete; break;
                case "-": value = "-"; k = Keys.OemMinus; break;
                case ".": value = "."; k = Keys.Decimal; break;
                case "E": value = "E"; k = Keys.E; break;
                // Digits are mapped by their offset from Keys.D0: "7" gives Keys.D7.
                default: value = caption; k = Keys.D0 + (caption[0] - '0'); break;
            }
            if (OnPadKeyPressed != null) OnPadKeyPressed(value, k);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (Pen pen = new Pen(ThemesManager.Theme.LineClr))
            using (Brush pressedBrush = new SolidBrush(ThemesManager.Theme.ButtonActivedBackColor))
            {
                for (int i = 0; i < Captions.Length; i++)
                {
                    Rectangle rect = KeyRect(i);
                    if (i == pressedKey) e.Graphics.FillRectangle(pressedBrush, rect);
                    // One is taken off the width and height so the right and bottom edges stay
                    // inside the key's own rectangle.
                    e.Graphics.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                    // The disabled colour wins over the pressed colour.
                    Color color = !KeyEnabled(i) || !Enabled ? ThemesManager.Theme.DisabledTextClr : i == pressedKey ? ThemesManager.Theme.ButtonActivedForeColor : ForeColor;
                    GraphicsHelper.DrawString(e.Graphics, Captions[i], Font, color, rect, Alignment.MiddleCenter, false);
                }
            }
        }
    }
}
