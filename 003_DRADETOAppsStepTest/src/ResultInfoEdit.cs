/*
 * Collects three short texts for a step test result. The constructor fills the REF row with the
 * passed name and clears the other two rows. Each row opens a keypad when tapped. The three
 * read-only properties return whatever the rows show, so the caller reads them after the dialog
 * returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

namespace DRADETO.Apps.StepTest
{
    /// <summary>
    /// Asks the operator, the note and the reference's name of a step test result before it is
    /// saved. The values are read after the form closes with OK.
    /// </summary>
    public class ResultInfoEdit : ucForm
    {
        private System.ComponentModel.IContainer components = null;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListItem liREFName;
        private ucListItem liOperator;
        private ucListItem liNote;

        public ResultInfoEdit(string refName)
        {
            InitializeComponent();
            SuspendLayout();
            // A null refName is shown as an empty row rather than passed on.
            this.liREFName.TailText = refName ?? string.Empty;
            this.liOperator.TailText = string.Empty;
            this.liNote.TailText = string.Empty;
            // Only the bottom button gets a new image here; the buttons' closing behaviour is left
            // to ucToolBar.
            this.toolBar.BottomButton.Image = ImagesManager.File_Save;
            ResumeLayout(false);
        }

        public string REFName
        {
            get { return this.liREFName.TailText; }
        }

        public string RecordOperator
        {
            get { return this.liOperator.TailText; }
        }

        public string RecordNote
        {
            get { return this.liNote.TailText; }
        }

        private void liText_Click(object sender, EventArgs e)
        {
            // All three rows share this handler through NewRow, so the sender tells which row is
            // being edited.
            ucListItem item = (ucListItem)sender;
            using (KeypadBox keypadBox = new KeypadBox())
            {
                keypadBox.MaxLength = 10;
                keypadBox.Title = item.HeadText;
                // Cancelling the keypad leaves the row's previous text unchanged.
                if (keypadBox.ShowDialog() == DialogResult.OK)
                {
                    item.TailText = keypadBox.PadText;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds one 530×55 row at x = 5 and attaches the keypad handler. The callers place rows
        /// at 60, 115 and 170, exactly one row height apart, so they stack without gaps.
        /// </summary>
        private ucListItem NewRow(string name, string headText, string keyword, int top)
        {
            ucListItem item = new ucListItem();
            item.HeadText = headText;
            item.LocalizableHeadTextKeyword = keyword;
            item.Location = new Point(5, top);
            item.Name = name;
            item.Size = new Size(530, 55);
            item.Tapped += new EventHandler(this.liText_Click);
            return item;
        }

        private void InitializeComponent()
        {
            this.titleBar = new ucTitleBar();
            this.toolBar = new ucToolBar();
            this.liREFName = NewRow("liREFName", "REF", "", 60);
            this.liOperator = NewRow("liOperator", "Operator", "DRADETO_RecordCommonOperator", 115);
            this.liNote = NewRow("liNote", "Notes", "DRADETO_RecordCommonNotes", 170);
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Apps_StepTest_ResultInfo";
            this.titleBar.Location = new Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Information";
            // 
            // toolBar
            // 
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // ResultInfoEdit
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.liNote);
            this.Controls.Add(this.liOperator);
            this.Controls.Add(this.liREFName);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ResultInfoEdit";
            this.Text = "ResultInfoEdit";
            this.ResumeLayout(false);
        }
    }
}
