/*
 * Shows one check-box row per language resource in a scrolling panel and tracks the chosen
 * language file names. Every row starts checked, so every file name starts in the list. Tapping a
 * row flips it and updates the list, which callers read through SelectedItems.
 */
using System;
using System.Collections.Generic;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.IO.Profile;
using SelreFen.Resources.Strings;

namespace DRADETO.UI.Setup.Service.Update
{
    public partial class LanguagePackageSelect : ucForm
    {
        private List<string> selectedItems = new List<string>();

        public LanguagePackageSelect(List<StringResource> langs)
        {
            InitializeComponent();
            for (int i = 0; i < langs.Count; i++)
            {
                ucListItem item = new ucListItem();
                item.Size = new System.Drawing.Size(520, 55);
                // Rows are 55 pixels high and stacked by index, so the row at index 2 starts at y
                // = 110.
                item.Location = new System.Drawing.Point(5, 55 * i);
                item.ItemStyle = ListItemStyle.CheckBox;
                // The Tag holds only the file name, not the full path; the handler below uses this
                // same string as the list entry.
                item.Tag = System.IO.Path.GetFileName(langs[i].LangFilePath);
                item.HeadText = langs[i].NativeName + " ( " + langs[i].EnglishName + " )";
                item.Parent = ucPanel1;
                item.Checked = true;
                item.Tapped += new EventHandler(langPack_CheckedChanged);
                selectedItems.Add(System.IO.Path.GetFileName(langs[i].LangFilePath));
            }
        }

        public List<string> SelectedItems
        {
            get
            {
                return selectedItems;
            }
        }

        /// <summary>
        /// The handler flips Checked itself, then syncs the list: a tap that unchecks removes the
        /// file name, and a tap that checks adds it if it is not already listed.
        /// </summary>
        private void langPack_CheckedChanged(object sender, EventArgs e)
        {
            ucListItem item = (ucListItem)sender;
            item.Checked = !item.Checked;
            if (item.Checked && !selectedItems.Contains((string)item.Tag))
            {
                selectedItems.Add((string)item.Tag);
            }
            else if (selectedItems.Contains((string)item.Tag))
            {
                selectedItems.Remove((string)item.Tag);
            }
        }
    }
}
