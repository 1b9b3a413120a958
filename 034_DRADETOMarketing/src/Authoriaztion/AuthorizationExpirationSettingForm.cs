/*
 * Loads the static AuthorizationExpiration setting into a check box and a date picker when the
 * form is built. Both are written back only when OK is clicked; Cancel or Esc leaves the setting
 * unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DRADETO.Resources;

namespace DRADETO.Marketing.Authoriaztion
{
    /// <summary>
    /// Lets the marketer set whether the instrument's authorization expires and its last day; OK
    /// keeps the setting in the <see cref="AuthorizationExpiration"/> record.
    /// </summary>
    public class AuthorizationExpirationSettingForm : Form
    {
        private CheckBox cbEnable;
        private DateTimePicker dtpDate;
        private Button btnOK;
        private Button btnCancel;

        public AuthorizationExpirationSettingForm()
        {
            this.SuspendLayout();
            this.cbEnable = new CheckBox();
            this.cbEnable.Location = new Point(10, 10);
            this.cbEnable.Size = new Size(300, 30);
            this.cbEnable.Checked = AuthorizationExpiration.ExpirationEnable;
            this.dtpDate = new DateTimePicker();
            this.dtpDate.Location = new Point(10, 50);
            this.dtpDate.Size = new Size(300, 30);
            this.dtpDate.Format = DateTimePickerFormat.Custom;
            this.dtpDate.CustomFormat = "yyyy-MM-dd";
            // The stored date must lie inside the picker's MinDate..MaxDate range, or setting
            // Value throws.
            this.dtpDate.Value = AuthorizationExpiration.ExpirationDate;
            this.btnOK = new Button();
            this.btnOK.Location = new Point(10, 100);
            this.btnOK.Size = new Size(140, 40);
            this.btnOK.Text = "OK";
            // OK has no DialogResult of its own: its handler saves first and then sets the result
            // that closes the dialog.
            this.btnOK.Click += new EventHandler(btnOK_Click);
            this.btnCancel = new Button();
            this.btnCancel.Location = new Point(170, 100);
            this.btnCancel.Size = new Size(140, 40);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.Controls.Add(this.cbEnable);
            this.Controls.Add(this.dtpDate);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.ClientSize = new Size(320, 150);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.CancelButton = this.btnCancel;
            this.Text = StringsManager.GetString("Expire_ExpireSetting");
            // The check box uses the same StringsManager text as the window title for its caption.
            this.cbEnable.Text = this.Text;
            this.ResumeLayout(false);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            AuthorizationExpiration.ExpirationEnable = this.cbEnable.Checked;
            // Only the day is kept; the time part becomes midnight.
            AuthorizationExpiration.ExpirationDate = this.dtpDate.Value.Date;
            this.DialogResult = DialogResult.OK;
        }
    }
}
