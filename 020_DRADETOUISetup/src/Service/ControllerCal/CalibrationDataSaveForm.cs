/*
 * Runs a borderless dialog that collects a name, an operator and a note before calibration data is
 * saved. Tapping a list item opens a keypad limited to ten characters and seeded with the current
 * value. On OK, the typed text goes both to the backing field and to that item's tail text. The
 * bottom toolbar button closes the dialog with OK. The top button asks for confirmation and closes
 * with Cancel only if the user agrees. Callers read DataName, Operator and DataNote after
 * ShowDialog returns.
 */
using System;
using System.Windows.Forms;

using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Resources;
namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public partial class CalibrationDataSaveForm : ucForm
    {
        private string _dataName;
        private string _dataNote;
        private string _operator;

        #region properties

        public string Title
        {
            get { return this.titleBar.Title; }
            set { this.titleBar.Title = value; }
        }

        public string DataName
        {
            get { return _dataName; }
            set { _dataName = value;}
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

        public CalibrationDataSaveForm()
        {
            InitializeComponent();
            this.Title = StringsManager.GetString("DRADETO_Calibration_SaveData");
            // Both buttons start with DialogResult.None, so tapping them does not close the form
            // by itself; the handlers below set the result.
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += new EventHandler(this.btnCancel_Click);
            
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(this.btnSave_Click);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it, and the caller sees OK.
            this.DialogResult = DialogResult.OK;
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Declining the abandon prompt leaves DialogResult unset, so the form stays open with
            // the entered values intact.
            if (DialogResult.OK == IMessageBox.Show(StringsManager.GetString("DRADETO_Applications_MsgAskAbandon"),
                StringsManager.GetString("DRADETO_Applications_PowerQuality"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation))
            {
                this.DialogResult = DialogResult.Cancel;
            } 
        }
        #region ListItem.Click Event

        private void liName_Click(object sender, EventArgs e)
        {
            KeypadBox keypadBox = new KeypadBox();
            keypadBox.MaxLength = 10;
            keypadBox.Title = this.liName.HeadText;
            // Seeding the pad with the stored value lets the user edit it rather than retype it.
            keypadBox.PadText = this.DataName;
            if (keypadBox.ShowDialog() == DialogResult.OK)
            {
                // The chained assignment keeps the stored value and the shown tail text equal; if
                // the keypad is cancelled, both keep their previous values.
                this.DataName = liName.TailText = keypadBox.PadText;
            }
            // The keypad is disposed on both OK and cancel, since ShowDialog does not dispose it.
            keypadBox.Dispose();
        }

        private void liOperator_Click(object sender, EventArgs e)
        {
            KeypadBox keypadBox = new KeypadBox();
            keypadBox.MaxLength = 10;
            keypadBox.Title = this.liOperator.HeadText;
            keypadBox.PadText = this.Operator;
            if (keypadBox.ShowDialog() == DialogResult.OK)
            {
                this.Operator = liOperator.TailText = keypadBox.PadText;
            }
            keypadBox.Dispose();
        }

        private void liNote_Click(object sender, EventArgs e)
        {
            KeypadBox keypadBox = new KeypadBox();
            keypadBox.MaxLength = 10;
            keypadBox.Title = this.liNote.HeadText;
            keypadBox.PadText = this.DataNote;
            if (keypadBox.ShowDialog() == DialogResult.OK)
            {
                this.DataNote = liNote.TailText = keypadBox.PadText;
            }
            keypadBox.Dispose();
        }
        #endregion
    }
}
