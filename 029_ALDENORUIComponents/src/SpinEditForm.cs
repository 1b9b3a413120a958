/*
 * Keeps a list of columns, each a range with a current value and a label showing it. For each
 * column it also keeps four controls laid out in one vertical strip. A subclass builds its columns
 * with AddColumn in its constructor and reads and writes them by index through GetValue and
 * SetValue. It reacts to changes in OnValueChanged, where it may narrow another column with
 * SetMax. The step buttons wrap a value at its ends and pass it through SetValue, and the tool
 * bar's bottom button gives OK only when OnConfirm agrees.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Components
{
    /// <summary>
    /// Base of the date and time boxes: columns of numbers, each stepped by an up and a down
    /// button (wrapping at its ends); the bottom button of the tool bar confirms with OK.
    /// </summary>
    public abstract class SpinEditForm : ucForm
    {
        /// <summary>
        /// One spinning column: its bounds, its value kept inside them, the number format for
        /// display, and the label that shows it.
        /// </summary>
        private class Column
        {
            public int Min;
            public int Max;
            public int Value;
            public string Format;
            public ucLabel Label;
        }

        private readonly ucTitleBar titleBar;
        private readonly ucToolBar toolBar;
        private readonly List<Column> columns = new List<Column>();
        /// <summary>
        /// For each column, its controls in the order head, up, value, down; Relayout places them
        /// by that position.
        /// </summary>
        private readonly List<Control[]> parts = new List<Control[]>();

        protected SpinEditForm()
        {
            SuspendLayout();
            FormBorderStyle = FormBorderStyle.None;
            ClientSize = new Size(640, 480);
            BackColor = ThemesManager.Theme.BackColor;

            titleBar = new ucTitleBar();
            titleBar.Location = new Point(0, 0);
            titleBar.Name = "titleBar";

            toolBar = new ucToolBar();
            toolBar.Location = new Point(540, 0);
            toolBar.Name = "toolBar";
            // The bottom button has no result of its own; the form gets OK only from
            // BottomButton_Tapped, after OnConfirm.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);

            Controls.Add(titleBar);
            Controls.Add(toolBar);
            ResumeLayout(false);
        }

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// Adds a column headed by the caption; columns are spread evenly over the form.
        /// </summary>
        protected void AddColumn(string caption, int min, int max, int value, string format)
        {
            // The starting value is clamped: with min 1 and max 12, a value of 0 starts at 1.
            Column col = new Column { Min = min, Max = max, Value = Math.Max(min, Math.Min(max, value)), Format = format };
            int index = columns.Count;
            columns.Add(col);

            ucLabel head = new ucLabel();
            head.Text = caption;
            head.Alignment = Alignment.MiddleCenter;
            head.ForeColor = ThemesManager.Theme.InfoTextClr;
            head.TransParent = true;
            head.Size = new Size(150, 40);

            ucButton up = CreateStepButton("\u25B2", index, 1);
            col.Label = new ucLabel();
            col.Label.Name = "value" + index;
            col.Label.Alignment = Alignment.MiddleCenter;
            col.Label.Border = true;
            col.Label.ForeColor = ThemesManager.Theme.HighlightTextClr;
            col.Label.Font = new Font(FontFamily.GenericSansSerif, 24f, FontStyle.Bold);
            col.Label.Size = new Size(150, 80);
            ucButton down = CreateStepButton("\u25BC", index, -1);

            Controls.Add(head);
            Controls.Add(up);
            Controls.Add(col.Label);
            Controls.Add(down);
            parts.Add(new Control[] { head, up, col.Label, down });
            // Every column is placed again, because each column's width depends on how many
            // columns there are.
            for (int i = 0; i < parts.Count; i++)
                Relayout(i);
            // Shows the value without going through SetValue, so adding a column never calls
            // OnValueChanged.
            ShowValue(index);
        }

        /// <summary>
        /// Places column i, the columns sharing the width left of the tool bar.
        /// </summary>
        private void Relayout(int i)
        {
            // With three columns the width is 180, so x is 15, 195 and 375, centring each 150-wide
            // strip. The rows sit at y 70, 115, 205 and 290.
            int width = 540 / parts.Count;
            int x = i * width + (width - 150) / 2;
            parts[i][0].Location = new Point(x, 70);
            parts[i][1].Location = new Point(x, 115);
            parts[i][2].Location = new Point(x, 205);
            parts[i][3].Location = new Point(x, 290);
        }

        private ucButton CreateStepButton(string text, int index, int step)
        {
            ucButton btn = new ucButton();
            btn.Name = (step > 0 ? "up" : "down") + index;
            btn.Text = text;
            btn.Size = new Size(150, 80);
            btn.Border = true;
            btn.ForeColor = ThemesManager.Theme.HighlightTextClr;
            btn.Font = new Font(FontFamily.GenericSansSerif, 20f, FontStyle.Bold);
            // The column index and the step (+1 or −1), read back by step_Tapped.
            btn.Tag = new int[] { index, step };
            btn.Tapped += new EventHandler(step_Tapped);
            return btn;
        }

        private void step_Tapped(object sender, EventArgs e)
        {
            int[] tag = (int[])((ucButton)sender).Tag;
            Column col = columns[tag[0]];
            int value = col.Value + tag[1];
            // Steps are ±1, so a value can only leave the range by one, and it wraps to the other
            // end: max 59 plus one gives 0, and min 0 minus one gives 59.
            if (value > col.Max) value = col.Min;
            if (value < col.Min) value = col.Max;
            SetValue(tag[0], value);
        }

        protected int GetValue(int index)
        {
            return columns[index].Value;
        }

        protected void SetValue(int index, int value)
        {
            Column col = columns[index];
            // Values set by a subclass are clamped rather than wrapped. Every change shows the
            // value and then calls OnValueChanged.
            col.Value = Math.Max(col.Min, Math.Min(col.Max, value));
            ShowValue(index);
            OnValueChanged(index);
        }

        /// <summary>
        /// Changes the highest value of a column (e.g. the days of a month), keeping its value inside.
        /// </summary>
        protected void SetMax(int index, int max)
        {
            Column col = columns[index];
            col.Max = max;
            // Only a value above the new max moves; for example, day 31 becomes 30 when max drops
            // to 30. This does not call OnValueChanged, so a handler can call SetMax without
            // running itself again.
            if (col.Value > max)
            {
                col.Value = max;
                ShowValue(index);
            }
        }

        private void ShowValue(int index)
        {
            Column col = columns[index];
            // Format is a .NET numeric format string; "00" shows 5 as 05.
            col.Label.Text = col.Value.ToString(col.Format);
        }

        /// <summary>
        /// Called after a column's value changed.
        /// </summary>
        protected virtual void OnValueChanged(int index)
        {
        }

        /// <summary>
        /// Called when the user confirms; false keeps the form open.
        /// </summary>
        protected virtual bool OnConfirm()
        {
            return true;
        }

        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            if (OnConfirm())
                DialogResult = DialogResult.OK;
        }
    }
}
