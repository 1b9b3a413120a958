/*
 * Shows a picker screen with a title bar, a panel holding one radio button per entry, and a tool
 * bar whose bottom button is hidden. Each entry's value is stored in its button's Tag. Tapping a
 * button with an int Tag records that value and closes the form with OK. The optional custom
 * button has no Tag, so tapping it opens a NumericBox instead. The string-array constructors
 * number their entries by position through ToItems.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.Windows.Forms;

namespace DRADETO.UI.Components
{
    /// <summary>
    /// Lets the user pick one entry of a list: a tap on an entry closes the form with OK, and
    /// SelectedIndex gives the entry's value (its position for a list of texts). With a custom
    /// option, a last entry asks for a number of the user's own (IsCustomOption, CustomValue).
    /// </summary>
    public class RadioListForm : ucForm
    {
        /// <summary>
        /// One entry: the text shown and the value SelectedIndex gives when it is picked.
        /// </summary>
        public class RadioListItem
        {
            public RadioListItem(string text, int value)
            {
                Text = text;
                Value = value;
            }

            public string Text { get; private set; }

            public int Value { get; private set; }
        }

        private const int RowHeight = 60;
        private readonly ucTitleBar titleBar;
        private readonly ucPanel panel;
        private readonly ucToolBar toolBar;
        private readonly List<ucRadioButton> buttons = new List<ucRadioButton>();
        /// <summary>
        /// Holds -1 until the constructor replaces it with the value the caller preselects.
        /// </summary>
        private int selectedIndex = -1;

        public RadioListForm(string title, RadioListItem[] items)
            : this(title, items, -1, false)
        {
        }

        public RadioListForm(string title, string[] options)
            : this(title, ToItems(options), -1, false)
        {
        }

        public RadioListForm(string title, string[] options, int selectedIndex)
            : this(title, ToItems(options), selectedIndex, false)
        {
        }

        public RadioListForm(string title, string[] options, bool hasCustomOption)
            : this(title, ToItems(options), -1, hasCustomOption)
        {
        }

        public RadioListForm(string title, string[] options, int selectedIndex, bool hasCustomOption)
            : this(title, ToItems(options), selectedIndex, hasCustomOption)
        {
        }

        /// <summary>
        /// Every public constructor ends here. With a selectedIndex of -1, no button starts checked
        /// unless some item's value is -1.
        /// </summary>
        private RadioListForm(string title, RadioListItem[] items, int selectedIndex, bool hasCustomOption)
        {
            SuspendLayout();
            FormBorderStyle = FormBorderStyle.None;
            ClientSize = new Size(640, 480);
            BackColor = ThemesManager.Theme.BackColor;
            Name = "RadioListForm";

            titleBar = new ucTitleBar();
            titleBar.Location = new Point(0, 0);
            titleBar.Name = "titleBar";
            titleBar.Title = title;

            panel = new ucPanel();
            panel.Location = new Point(0, 60);
            panel.Size = new Size(540, 420);
            panel.Name = "panel";
            panel.TransParent = true;

            int top = 0;
            foreach (RadioListItem item in items)
            {
                ucRadioButton btn = CreateButton(item.Text, top);
                btn.Tag = item.Value;
                // The check compares the item's value, not its position. For example, items valued
                // 10, 20 and 30 with selectedIndex 20 check the second row.
                btn.Checked = item.Value == selectedIndex;
                buttons.Add(btn);
                panel.Controls.Add(btn);
                top += RowHeight;
            }
            if (hasCustomOption)
            {
                // This button gets no Tag, which is how item_Tapped tells it apart, and it is not
                // added to the buttons list. After three entries, top is 180, so it sits in the
                // fourth row.
                ucRadioButton btn = CreateButton(StringsManager.GetString("DRADETO_Custom"), top);
                btn.Name = "btnCustom";
                panel.Controls.Add(btn);
            }
            // SelectedIndex reports this preselected value even if the user closes the form
            // without tapping an entry.
            this.selectedIndex = selectedIndex;

            toolBar = new ucToolBar();
            toolBar.Location = new Point(540, 0);
            toolBar.Name = "toolBar";
            toolBar.BottomButton.Visible = false;

            Controls.Add(titleBar);
            Controls.Add(panel);
            Controls.Add(toolBar);
            // Called once every row is on the panel. Eight rows of 60 pixels make 480 pixels of
            // content, which is more than the panel's 420-pixel height.
            panel.InitializeScrollBar();
            ResumeLayout(false);
        }

        private static RadioListItem[] ToItems(string[] options)
        {
            RadioListItem[] items = new RadioListItem[options.Length];
            // Each text's value is its index, so SelectedIndex for a string list is the picked
            // row's position.
            for (int i = 0; i < options.Length; i++)
            {
                items[i] = new RadioListItem(options[i], i);
            }
            return items;
        }

        /// <summary>
        /// Gives every row the same size and the same tap handler. The caller decides whether the
        /// button gets a Tag.
        /// </summary>
        private ucRadioButton CreateButton(string text, int top)
        {
            ucRadioButton btn = new ucRadioButton();
            btn.Location = new Point(5, top);
            btn.Size = new Size(525, RowHeight);
            btn.PaddingLeft = 15;
            btn.ForeColor = ThemesManager.Theme.HighlightTextClr;
            btn.Font = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Regular);
            btn.Text = text;
            btn.Tapped += new EventHandler(item_Tapped);
            return btn;
        }

        /// <summary>
        /// The value of the entry picked (-1 before any); for a list of texts, its position.
        /// </summary>
        [Browsable(false)]
        public int SelectedIndex
        {
            get { return selectedIndex; }
        }

        /// <summary>
        /// True when the user gave a number of his own instead of an entry.
        /// </summary>
        [Browsable(false)]
        public bool IsCustomOption { get; private set; }

        /// <summary>
        /// The number the user gave with the custom option.
        /// </summary>
        [Browsable(false)]
        public double CustomValue { get; private set; }

        private void item_Tapped(object sender, EventArgs e)
        {
            ucRadioButton btn = (ucRadioButton)sender;
            // Only entry buttons carry an int Tag, so any other button is treated as the custom
            // option.
            if (btn.Tag is int)
            {
                selectedIndex = (int)btn.Tag;
                IsCustomOption = false;
                // Setting DialogResult on a form shown modally closes it with that result.
                DialogResult = DialogResult.OK;
                return;
            }
            // The box starts from the last custom number, which is 0 the first time. If the user
            // cancels it, this form stays open and keeps its previous result.
            using (NumericBox box = new NumericBox())
            {
                box.Title = titleBar.Title;
                box.Value = CustomValue;
                box.TextSelected = true;
                if (box.ShowDialog() == DialogResult.OK)
                {
                    CustomValue = box.Value;
                    IsCustomOption = true;
                    DialogResult = DialogResult.OK;
                }
            }
        }
    }
}
