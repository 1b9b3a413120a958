/*
 * Collects a name, operator and note for a record in a borderless dialog, and returns OK only once
 * a name is set. The constructor seeds the three string properties and the matching list-item tail
 * texts. Tapping an item opens a KeypadBox and, on OK, writes the typed text to both the property
 * and the tail text at once, so the two stay equal. The top toolbar button cancels, and the bottom
 * one validates and confirms; the caller then reads DataName, Operator and DataNote.
 */
using DRADETO.Core;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using System;
using System.Text;
using System.Windows.Forms;

namespace DRADETO.Apps.TemperatureControlDataLogging
{
    public class SaveForm : ucForm
    {
        #region Fields
        private ucTitleBar titleBar;
        private ucToolBar toolBar;

        private ucListItem liName;
        private ucListItem liOperator;
        private ucListItem liNote;

        private string _dataName;
        private string _dataNote;
        private string _operator;

        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Constructors
        public SaveForm(string name, string person, string note)
        {
            InitializeComponent();
            this.SuspendLayout();
            // Button results are cleared here and the form's result is set in the Tapped handlers
            // instead, which lets BottomButton_Click keep the dialog open while the name is empty.
            toolBar.TopButton.DialogResult = DialogResult.None;
            toolBar.TopButton.Tapped += TopButton_Click;
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(this.BottomButton_Click);

            // Properties and tail texts are seeded separately here; after this, the click handlers
            // update each pair together.
            DataName = name;
            DataNote = note;
            Operator = person;
            liName.TailText = name;
            liNote.TailText = note;
            liOperator.TailText = person;

            this.ResumeLayout(false);
        }


        #endregion

        #region Private Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.liName = new DRADETO.Windows.Forms.ucListItem();
            this.liOperator = new DRADETO.Windows.Forms.ucListItem();
            this.liNote = new DRADETO.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // liName
            // 
            this.liName.HeadText = "Name";
            this.liName.LocalizableHeadTextKeyword = "DRADETO_RecordCommonName";
            this.liName.Location = new System.Drawing.Point(2, 66);
            this.liName.Name = "liName";
            this.liName.Size = new System.Drawing.Size(534, 60);
            this.liName.TabIndex = 3;
            this.liName.Tapped += new System.EventHandler(this.liName_Click);
            // 
            // liOperator
            // 
            this.liOperator.HeadText = "Operator";
            this.liOperator.LocalizableHeadTextKeyword = "DRADETO_RecordCommonOperator";
            this.liOperator.Location = new System.Drawing.Point(2, 126);
            this.liOperator.Name = "liOperator";
            this.liOperator.Size = new System.Drawing.Size(534, 60);
            this.liOperator.TabIndex = 4;
            this.liOperator.Tapped += new System.EventHandler(this.liOperator_Click);
            // 
            // liNote
            // 
            this.liNote.HeadText = "Notes";
            this.liNote.LocalizableHeadTextKeyword = "DRADETO_RecordCommonNotes";
            this.liNote.Location = new System.Drawing.Point(2, 186);
            this.liNote.Name = "liNote";
            this.liNote.Size = new System.Drawing.Size(534, 60);
            this.liNote.TabIndex = 5;
            this.liNote.Tapped += new System.EventHandler(this.liNote_Click);
            // 
            // SaveForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liNote);
            this.Controls.Add(this.liOperator);
            this.Controls.Add(this.liName);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SaveForm";
            this.Text = "SaveForm";
            this.ResumeLayout(false);

        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Held by the title bar rather than a field; InitializeComponent leaves it empty until a
        /// caller sets it.
        /// </summary>
        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        public string DataName
        {
            get { return _dataName; }
            set { _dataName = value; }
        }

        public string DataNote
        {
            get { return _dataNote; }
            set { _dataNote = value; }
        }

        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Cancels without validation; edits made so far remain in the properties, so callers must
        /// check the dialog result before using them.
        /// </summary>
        private void TopButton_Click(Object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void BottomButton_Click(Object sender, EventArgs e)
        {
            // Only the name is required: a null or empty name shows a warning and leaves the
            // result unchanged, so the form stays open, while operator and note may be empty.
            if (string.IsNullOrEmpty(DataName))
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_TemperatureControlDataLogging_NameCannotBeEmpty"), StringsManager.GetString("DRADETO_Applications_TemperatureControlDataLogging"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
        }

        private void liName_Click(object sender, EventArgs e)
        {
            KeypadBox keypadBox = new KeypadBox();
            keypadBox.MaxLength = 10;
            keypadBox.Title = liName.HeadText;
            // Input is capped at 10 characters; cancelling the keypad leaves both the property and
            // the shown text as they were, and the keypad is disposed after either outcome.
            if (keypadBox.ShowDialog() == DialogResult.OK)
            {
                DataName = liName.TailText = keypadBox.PadText;
            }
            keypadBox.Dispose();
        }

        private void liOperator_Click(object sender, EventArgs e)
        {
            KeypadBox keypadBox = new KeypadBox();
            keypadBox.MaxLength = 10;
            keypadBox.Title = liOperator.HeadText;
            if (keypadBox.ShowDialog() == DialogResult.OK)
            {
                Operator = liOperator.TailText = keypadBox.PadText;
            }
            keypadBox.Dispose();
        }

        private void liNote_Click(object sender, EventArgs e)
        {
            KeypadBox keypadBox = new KeypadBox();
            keypadBox.MaxLength = 10;
            keypadBox.Title = liNote.HeadText;
            if (keypadBox.ShowDialog() == DialogResult.OK)
            {
                DataNote = liNote.TailText = keypadBox.PadText;
            }
            keypadBox.Dispose();
        }
        #endregion
    }
}
