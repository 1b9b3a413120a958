using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;

namespace DRADETO.Windows.Forms
{
    /// <summary>
    /// A touch text box typed into from an on-screen key pad (InputChar). While TextSelected the
    /// next input replaces the whole text; the Style limits the characters it takes and shows a
    /// password as stars. SetError shows the text as wrong until the next input.
    /// </summary>
    public class ucTextBox : ucBaseControl
    {
        /// <summary>Typed by a key pad's back space key.</summary>
        public const string BackSpace = "\b";

        /// <summary>Typed by a key pad's clear key.</summary>
        public const string ClearAll = "\u007f";

        private bool textSelected;
        private bool focused;
        private bool error;
        private bool visibleReal = true;
        private int inputIndex = -1;
        private int maxLength = 32767;
        private TextStyle style = TextStyle.Normal;

        public ucTextBox()
        {
            Border = true;
            BackColor = ThemesManager.Theme.LabelBackClr;
        }

        /// <summary>
        /// The whole text is marked; the next input replaces it.
        /// </summary>
        [DefaultValue(false)]
        public bool TextSelected
        {
            get { return textSelected; }
            set { textSelected = value; Invalidate(); }
        }

        /// <summary>
        /// The box takes the key pad's input (drawn with its caret).
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool Focused
        {
            get { return focused; }
            set { focused = value; Invalidate(); }
        }

        /// <summary>
        /// Index of the character the caret follows; -1 (or past the end) puts it at the end.
        /// </summary>
        [DefaultValue(-1)]
        public int InputIndex
        {
            get { return inputIndex; }
            set { inputIndex = value; Invalidate(); }
        }

        [DefaultValue(32767)]
        public int MaxLength
        {
            get { return maxLength; }
            set { maxLength = value; }
        }

        [DefaultValue(TextStyle.Normal)]
        public TextStyle Style
        {
            get { return style; }
            set { style = value; Invalidate(); }
        }

        /// <summary>
        /// The box's own Visible setting, whatever its parents' are.
        /// </summary>
        [Browsable(false)]
        public bool VisibleReal
        {
            get { return visibleReal; }
        }

        protected override void SetVisibleCore(bool value)
        {
            visibleReal = value;
            base.SetVisibleCore(value);
        }

        /// <summary>
        /// Shows the text as wrong (in red) until the next input.
        /// </summary>
        public void SetError()
        {
            error = true;
            Invalidate();
        }

        /// <summary>
        /// Types the key pad's input at the caret: "\b" removes the character before it, "\u007f"
        /// clears the text, other text is inserted when the Style takes it.
        /// </summary>
        public void InputChar(string value)
        {
            if (value == null) return;
            error = false;
            string text = Text ?? string.Empty;
            int caret = inputIndex < 0 || inputIndex >= text.Length ? text.Length : inputIndex + 1;
            if (textSelected)
            {
                text = string.Empty;
                caret = 0;
                textSelected = false;
            }
            if (value == ClearAll)
            {
                text = string.Empty;
                caret = 0;
            }
            else if (value == BackSpace)
            {
                if (caret > 0)
                {
                    text = text.Remove(caret - 1, 1);
                    caret--;
                }
            }
            else if (Accepts(text, caret, value) && text.Length + value.Length <= maxLength)
            {
                text = text.Insert(caret, value);
                caret += value.Length;
            }
            if (inputIndex >= 0) inputIndex = caret - 1;
            Text = text;
        }

        /// <summary>
        /// Whether the Style takes the input at the caret.
        /// </summary>
        private bool Accepts(string text, int caret, string value)
        {
            switch (style)
            {
                case TextStyle.Integer:
                    foreach (char c in value) if (!char.IsDigit(c) && !(c == '-' && caret == 0)) return false;
                    return true;
                case TextStyle.Number:
                    foreach (char c in value)
                    {
                        if (char.IsDigit(c)) continue;
                        if (c == '.' && text.IndexOf('.') < 0) continue;
                        if (c == '-' && (caret == 0 || char.ToUpperInvariant(text[caret - 1]) == 'E')) continue;
                        if (char.ToUpperInvariant(c) == 'E' && text.IndexOfAny(new[] { 'e', 'E' }) < 0) continue;
                        return false;
                    }
                    return true;
                case TextStyle.Clock:
                    foreach (char c in value) if (!char.IsDigit(c) && c != ':') return false;
                    return true;
                default:
                    return true;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            string text = Text ?? string.Empty;
            if (style == TextStyle.PASSWORD) text = new string('*', text.Length);
            Rectangle rect = new Rectangle(6, 0, Width - 12, Height);
            Color color = error ? Color.Red : Enabled ? ForeColor : ThemesManager.Theme.DisabledTextClr;
            if (textSelected && text.Length > 0)
            {
                SizeF size = e.Graphics.MeasureString(text, Font);
                using (Brush brush = new SolidBrush(ThemesManager.Theme.ListItemActivedBackClr))
                {
                    e.Graphics.FillRectangle(brush, rect.X, (Height - size.Height) / 2, Math.Min(size.Width, rect.Width), size.Height);
                }
                color = ThemesManager.Theme.HighlightTextClr;
            }
            GraphicsHelper.DrawString(e.Graphics, text, Font, color, rect, Alignment.MiddleLeft, false);
            if (focused && !textSelected)
            {
                int caret = inputIndex < 0 || inputIndex >= text.Length ? text.Length : inputIndex + 1;
                float x = rect.X + (caret == 0 ? 0 : e.Graphics.MeasureString(text.Substring(0, caret), Font).Width);
                using (Pen pen = new Pen(ForeColor))
                {
                    e.Graphics.DrawLine(pen, x, Height / 4, x, Height * 3 / 4);
                }
            }
            DrawBorder(e.Graphics);
        }
    }
}
