/*
 * Drives touch controls and dialogs with simulated finger input from Finger, which finds child
 * controls by type and taps or drags them at points relative to a control; each test then checks
 * the state the control reports. The two language-list tests write throwaway language files into a
 * fresh temp folder and build the selection form from them. They delete that folder in finally,
 * even when an assertion fails. The other tests build a control or form directly, so every
 * expected point follows from the sizes set here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRADETO.UI.HART;
using DRADETO.UI.Setup.Service.ControllerCal;
using DRADETO.UI.Setup.Service.Update;
using DRADETO.Windows.Forms;
using SelreFen.Resources.Strings;
using Xunit;

namespace Tests.Windows
{
    public class ControlsTests
    {
        /// <summary>
        /// Writes a language file that holds only the name attributes and loads it back, so each
        /// list row has a real file behind it. A selected row shows up as that file's name: "de"
        /// becomes "de.xml".
        /// </summary>
        private static StringResource Language(string dir, string name)
        {
            string path = Path.Combine(dir, name + ".xml");
            File.WriteAllText(path, "<Language LangName=\"" + name + "\" NativeName=\"" + name + "\" EnglishName=\"" + name + "\"></Language>");
            return StringResource.Load(path, true);
        }

        [Fact]
        public void TappedListItemRaisesItsHandler()
        {
            // A unique folder per run keeps files from other or earlier runs out of the list.
            string dir = Path.Combine(Path.GetTempPath(), "controls-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                using (LanguagePackageSelect form = new LanguagePackageSelect(new List<StringResource> { Language(dir, "de"), Language(dir, "fr") }))
                {
                    List<ucListItem> items = Finger.FindAll<ucListItem>(form);
                    Assert.Equal(2, items.Count);
                    // Every language starts selected, in the order it was given.
                    Assert.Equal(new[] { "de.xml", "fr.xml" }, form.SelectedItems);

                    // Tapping a selected row clears it, leaving only the other file.
                    Finger.Tap(items[0]);

                    Assert.False(items[0].Checked);
                    Assert.Equal(new[] { "fr.xml" }, form.SelectedItems);
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void DraggedListScrollsWithoutTapping()
        {
            string dir = Path.Combine(Path.GetTempPath(), "controls-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                List<StringResource> langs = Enumerable.Range(0, 12).Select(i => Language(dir, "l" + i)).ToList();
                using (LanguagePackageSelect form = new LanguagePackageSelect(langs))
                {
                    form.Show();
                    ucPanel panel = Finger.FindAll<ucPanel>(form).Single();
                    ucListItem first = Finger.FindAll<ucListItem>(form)[0];

                    // 12 rows of 55 in a 410 high panel: the finger moves the list up by 200.
                    Finger.Drag(first, new System.Drawing.Point(100, 30), new System.Drawing.Point(100, -170));

                    // The rows take 12 × 55 = 660, so the panel could scroll up by as much as 660
                    // − 410 = 250; the drag of 200 stays inside that and is taken in full.
                    Assert.Equal(200, panel.GetScrollInfo().nPos);
                    Assert.Equal(-200, first.Top);
                    // A drag that starts on a row does not toggle it, so all 12 stay selected.
                    Assert.True(first.Checked);
                    Assert.Equal(12, form.SelectedItems.Count);
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ReadOnlyListItemIgnoresTaps()
        {
            // The item is 200 wide, so the tap at x 300 further down falls outside it.
            using (ucListItem item = new ucListItem { Size = new System.Drawing.Size(200, 50), ItemStyle = ListItemStyle.Text })
            {
                int taps = 0;
                item.Tapped += (s, e) => taps++;
                Finger.Tap(item);
                item.ItemStyle = ListItemStyle.Normal;
                item.Locked = true;
                Finger.Tap(item);
                item.Locked = false;
                Finger.Tap(item, new System.Drawing.Point(300, 20));
                // None of the three taps counts: the first hits a Text-style item, the second a
                // locked one, the third lands outside the bounds.
                Assert.Equal(0, taps);
                Finger.Tap(item);
                // Only a tap inside the bounds of an unlocked Normal item raises Tapped.
                Assert.Equal(1, taps);
            }
        }

        [Fact]
        public void OptionsRowWithImagesTakesATap()
        {
            using (ucListOptionsItem item = new ucListOptionsItem { Size = new System.Drawing.Size(530, 55), ItemStyle = ListOptionsItemStyle.Image })
            {
                item.OptionImages = new System.Drawing.Image[] { new System.Drawing.Bitmap(24, 24), new System.Drawing.Bitmap(24, 24) };
                int changes = 0;
                item.OnOptionsSelectedChanged += (s, e) => changes++;
                // Two options in the right half of the row: the second from x 393.
                Finger.Tap(item, new System.Drawing.Point(457, 27));
                // x 457 is 64 into the second option, so index 1 is chosen and the change event
                // fires once.
                Assert.Equal(1, item.SelectedIndex);
                Assert.Equal(1, changes);
            }
        }

        [Fact]
        public void TableShowsTheRowsItWasGiven()
        {
            // The arguments come as four pairs of a sensor type and a serial.
            using (TempFieldCalSensorInconsistentForm form = new TempFieldCalSensorInconsistentForm("Pt100", "A1", "Pt25", "B1", "Pt100", "A2", "Pt25", "B2"))
            {
                ucTable table = Finger.FindAll<ucTable>(form).Single();

                Assert.Equal(9, table.RowCount);
                // Row 2, labelled Tex, shows the third pair, and row 6, labelled Tgrd, shows the
                // second, so the rows do not follow argument order.
                Assert.Equal(new[] { "Tex", "Pt100", "A2" }, new[] { table[2, 0].Text, table[2, 1].Text, table[2, 2].Text });
                Assert.Equal(new[] { "Tgrd", "Pt25", "B1" }, new[] { table[6, 0].Text, table[6, 1].Text, table[6, 2].Text });
                // The caption rows are merged across all three columns.
                Assert.Same(table[1][0].MergedCell, table[1][2].MergedCell);
            }
        }

        [Fact]
        public void TappedGridItemPicksItsValue()
        {
            // The keys are not consecutive; the third item tapped below carries key 5, the third
            // entry given.
            Dictionary<uint, string> values = new Dictionary<uint, string> { { 1, "Linear" }, { 2, "Square root" }, { 5, "Off" } };
            using (EnumEditForm form = new EnumEditForm(values))
            {
                form.Show();
                ucGridView grid = Finger.FindAll<ucGridView>(form).Single();

                // Items of 170 x 50 in three columns from (4, 4), 5 apart: the third is at x 354.
                Finger.Tap(grid, new System.Drawing.Point(354 + 85, 4 + 25));

                // Columns start at x 4, 4 + 170 + 5 = 179 and 179 + 175 = 354; the tap lands on
                // the centre of the third item, which picks its key and closes the form with OK.
                Assert.Equal(5u, form.SelectValue);
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
        }
    }
}
