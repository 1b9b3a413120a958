/*
 * Lists every formula of CombinationFuncProfile.Functions as a row and closes with OK on a tap,
 * leaving the result in Function and SelectIndex. Every row but the last shows the formula itself.
 * The last row shows a custom label with the stored formula as its tail text and opens a keypad
 * first, so the typed text becomes Function. The toolbar's bottom button is hidden, so a tap on a
 * row is the only way the form sets OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Base.Main.ElectricSettings
{
    /// <summary>
    /// Picks the formula of Func(A,B) from those of <see cref="CombinationFuncProfile"/>: a fixed
    /// one closes the screen at once, the last (the user's own) is typed first.
    /// </summary>
    public class CalculationSelectForm : ucForm
    {
        private const int RowHeight = 55;

        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucPanel panel;
        private int selectIndex;
        private string function;

        /// <summary>
        /// The screen with the current formula marked.
        /// </summary>
        public CalculationSelectForm(string function)
        {
            SuspendLayout();
            FormBorderStyle = FormBorderStyle.None;
            ClientSize = new Size(640, 480);
            BackColor = ThemesManager.Theme.BackColor;
            Name = "CalculationSelectForm";

            titleBar = new ucTitleBar();
            titleBar.Location = new Point(0, 0);
            titleBar.Name = "titleBar";

            panel = new ucPanel();
            panel.Location = new Point(0, 55);
            panel.Size = new Size(540, 425);
            panel.Name = "panel";
            panel.TransParent = true;

            toolBar = new ucToolBar();
            toolBar.Location = new Point(540, 0);
            toolBar.Name = "toolBar";
            toolBar.BottomButton.Visible = false;

            this.function = function;
            // Stays -1 if no formula equals the one passed in.
            this.selectIndex = -1;
            // Index of the last formula, the custom one; an empty Functions list gives -1 and no
            // rows.
            int custom = CombinationFuncProfile.Functions.Count - 1;
            for (int i = 0; i <= custom; i++)
            {
                string text = CombinationFuncProfile.Functions[i];
                // Only the first equal formula is taken, so a duplicate further down does not move
                // the index.
                if (selectIndex < 0 && text == function) selectIndex = i;
                ucListItem item = new ucListItem();
                // Rows stack from the panel's top: row 3 sits at 3 * 55 = 165.
                item.Location = new Point(5, i * RowHeight);
                item.Size = new Size(530, RowHeight);
                item.HeadText = i == custom ? StringsManager.GetString("DRADETO_Custom") : text;
                item.TailText = i == custom ? text : string.Empty;
                item.Checked = false;
                // The Functions index rides on the row so item_Tapped can find the formula without
                // searching.
                item.Tag = i;
                item.Tapped += new EventHandler(item_Tapped);
                panel.Controls.Add(item);
            }

            Controls.Add(titleBar);
            Controls.Add(panel);
            Controls.Add(toolBar);
            ResumeLayout(false);
        }

        /// <summary>
        /// Title of the screen.
        /// </summary>
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// The formula picked.
        /// </summary>
        public string Function
        {
            get { return function; }
        }

        /// <summary>
        /// The index of the formula picked in <see cref="CombinationFuncProfile.Functions"/>.
        /// </summary>
        public int SelectIndex
        {
            get { return selectIndex; }
        }

        private void item_Tapped(object sender, EventArgs e)
        {
            ucListItem item = (ucListItem)sender;
            int index = (int)item.Tag;
            string text = CombinationFuncProfile.Functions[index];
            if (index == CombinationFuncProfile.Functions.Count - 1)
            {
                using (KeypadBox box = new KeypadBox())
                {
                    box.Title = item.HeadText;
                    box.PadText = item.TailText;
                    box.MaxLength = 40;
                    // Cancelling, or confirming an empty text, returns without closing, and
                    // Function and SelectIndex keep their values.
                    if (box.ShowDialog() != DialogResult.OK || string.IsNullOrEmpty(box.PadText))
                        return;
                    text = box.PadText;
                }
            }
            // For the custom row Function holds the typed text, which is not written into
            // CombinationFuncProfile.Functions here.
            this.function = text;
            this.selectIndex = index;
            this.DialogResult = DialogResult.OK;
        }
    }
}
