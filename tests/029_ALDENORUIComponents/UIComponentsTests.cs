/*
 * Exercises the shared UI components with simulated taps and drags: a radio list that scrolls,
 * modal message boxes, a numeric entry box with its key pad, a title bar that takes its text from
 * a string key, and date and time dialogs that set the program's clock. A message box is answered
 * either by a timer callback or by its own time limit. The Language collection runs these apart
 * from other tests that change the current language, because the title bar test switches it to
 * English. The date and time test resets the program clock in finally, so later tests see machine
 * time again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using Tests.Windows;
using Xunit;

namespace Tests.Components
{
    [Collection("Language")]
    public class UIComponentsTests
    {
        /// <summary>
        /// Taps the key of the numeric key pad at the row and column (4x4 keys: 7 8 9 ←, 4 5 6 C,
        /// 1 2 3 -, 0 . E OK).
        /// </summary>
        private static void TapKey(ucNumericKeyPad pad, int row, int col)
        {
            // Aims at the centre of the key, using integer division: on a 240 × 240 pad each key
            // is 60, so row 2, column 2 (the 3 key) is hit at (150, 150).
            Finger.Tap(pad, new Point(col * (pad.Width / 4) + pad.Width / 8, row * (pad.Height / 4) + pad.Height / 8));
        }

        [Fact]
        public void ListLongerThanTheScreenScrollsToItsLastEntry()
        {
            string[] options = new string[13];
            for (int i = 0; i < options.Length; i++) options[i] = "Category " + i;
            using (RadioListForm form = new RadioListForm("Category", options))
            {
                form.Show();
                System.Collections.Generic.List<ucRadioButton> rows = Finger.FindAll<ucRadioButton>(form);

                // 13 rows of 60 in a 420 high panel: the list moves up by 360 at most.
                Finger.Drag(rows[0], new Point(100, 30), new Point(100, -400));
                // The rows take 13 × 60 = 780, so the list can move up by 780 − 420 = 360. The
                // drag asks for 430 and is held at 360, which moves the last row from 720 to 360,
                // with its bottom on the panel's edge at 420.
                Assert.Equal(360, rows[12].Top);
                Finger.Tap(rows[12]);
                // Tapping the last row after the scroll selects it.
                Assert.Equal(12, form.SelectedIndex);
            }
        }

        [Fact]
        public void MessageBoxAnswersTheButtonTapped()
        {
            // Show blocks until the box closes, so the tap on btnNo has to come from the timer
            // once the box has opened; the timer is disposed afterwards so it can't act on a later
            // box.
            Timer timer = Finger.WhenOpens<IMessageBox>(f => Finger.Tap(f.Controls["btnNo"]));
            DialogResult answer = IMessageBox.Show("Delete?", "Test", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            timer.Dispose();
            Assert.Equal(DialogResult.No, answer);
        }

        [Fact]
        public void MessageBoxWithTimeLimitClosesItselfWithCancel()
        {
            // No one taps, so the box closes when its time limit runs out and answers Cancel
            // rather than any of its buttons.
            Assert.Equal(DialogResult.Cancel, IMessageBox.Show("Wait", "Test", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, 300));
        }

        [Fact]
        public void NumericBoxRefusesANumberOutsideItsRange()
        {
            using (NumericBox box = new NumericBox())
            {
                box.Style = TextStyle.Integer;
                box.LowLimit = 1;
                box.HighLimit = 240;
                box.Value = 5;
                box.Decimals = 0;
                box.TextSelected = true;
                ucNumericKeyPad pad = Finger.FindAll<ucNumericKeyPad>(box)[0];

                TapKey(pad, 2, 2);  // 3
                TapKey(pad, 3, 0);  // 0
                TapKey(pad, 3, 0);  // 0
                TapKey(pad, 3, 3);  // OK: 300 is above 240
                // OK with 300 leaves the box open and the value at 5, because 300 is above the
                // HighLimit of 240.
                Assert.Equal(DialogResult.None, box.DialogResult);
                Assert.Equal(5, box.Value);

                // C clears the entry, so 1 and 5 make 15, which lies inside 1 to 240 and is
                // accepted.
                TapKey(pad, 1, 3);  // C
                TapKey(pad, 2, 0);  // 1
                TapKey(pad, 1, 1);  // 5
                TapKey(pad, 3, 3);  // OK
                Assert.Equal(DialogResult.OK, box.DialogResult);
                Assert.Equal(15, box.Value);
                Assert.Equal("15", box.ValueText);
            }
        }

        [Fact]
        public void TitleBarShowsTheEnglishTextOfItsKey()
        {
            StringsManager.SetCurrentLanguage("en");
            using (ucTitleBar bar = new ucTitleBar())
            {
                bar.LocalizableTitleKeyword = "DRADETO_Applications_PowerQuality";
                Assert.Equal("Power quality", bar.Title);
                // The designer's empty title keeps the key's text.
                bar.Title = "";
                Assert.Equal("Power quality", bar.Title);
                // Nor does the Designer's own text, set before the bar is on its form.
                bar.Title = "Designer";
                Assert.Equal("Power quality", bar.Title);
            }
            // Disposing the bar leaves the current language at English.
            Assert.Equal("Yes", StringsManager.GetString("DRADETO_Yes"));
        }
    
        [Fact]
        public void DateAndTimeSetInTheBoxesAreTheProgramsTimeNotTheMachines()
        {
            try
            {
                using (DateEditForm form = new DateEditForm(true))
                {
                    Finger.Tap(form.Controls["up0"]);  // year + 1
                    Finger.Tap(((ucToolBar)form.Controls["toolBar"]).BottomButton);
                }
                // DateTimeEx.Now has moved on a year, while the later asserts still compare
                // against the machine's DateTime.Now.
                Assert.Equal(DateTime.Now.Year + 1, DateTimeEx.Now.Year);
                using (TimeEditForm form = new TimeEditForm())
                {
                    Finger.Tap(form.Controls["up0"]);  // hour + 1
                    Finger.Tap(((ucToolBar)form.Controls["toolBar"]).BottomButton);
                }
                // The % 24 keeps the expectation right when the hour wraps from 23 to 0; the year
                // set by the first dialog is kept.
                Assert.Equal((DateTime.Now.Hour + 1) % 24, DateTimeEx.Now.DateTime.Hour);
                Assert.Equal(DateTime.Now.Year + 1, DateTimeEx.Now.Year);
            }
            finally
            {
                SystemClock.Set(DateTime.Now);
            }
        }
    }
}
