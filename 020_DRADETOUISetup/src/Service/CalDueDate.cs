/*
 * Shows the calibration due date and an on/off switch for it, both read from and written to
 * DRADETOCalibration. The constructor fills both rows. Tapping the date row opens a modal editor
 * and refreshes the text on OK. Changing the option writes the flag at once.
 */
using System;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using DRADETO.Resources;
using DRADETO.UI.Components;
using SelreFen.Application.Core;
using DRADETO.Core.Settings;

namespace DRADETO.UI.Setup.Service
{
    public partial class CalDueDate : ucForm
    {
        private CalibrationRole Role = CalibrationRole.USER;
        public CalDueDate(CalibrationRole role)
        {
            InitializeComponent();
            Role = role; 

            toolBar.TitleButtons = TitleButtons.None;

            // The invariant culture keeps the yyyy-MM-dd text the same whatever the device locale
            // is.
            liCalDueDate.TailText =DRADETOCalibration.CalDueDate.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo);    
            liCalDueDate.HeadText = StringsManager.GetString("DRADETO_CalDueDate");
            liCalDueDateEnable.HeadText = StringsManager.GetString("DRADETO_CalDueDate_Enable");
            // Option 0 is the enable keyword and option 1 the disable keyword, in the order the
            // designer lists them.
            liCalDueDateEnable.SelectedIndex = DRADETOCalibration.CalDueDateEnable == true ? 0 : 1;
        }
        #region properties
        public string Title
        {
            get
            {
                return this.titleBar.Title;
            }
            set
            {
                this.titleBar.Title = value;
            }
        }
        #endregion

        private void liCalDueDate_Tapped(object sender, EventArgs e)
        {
            using (CalDueDateEditForm form = new CalDueDateEditForm())
            {
                form.Title = StringsManager.GetString("DRADETO_CalDueDate_Edit");
                DialogResult res = form.ShowDialog();
                // Any result other than OK leaves the row showing the date it had before.
                if (DialogResult.OK == res)
                {
                    liCalDueDate.TailText = DRADETOCalibration.CalDueDate.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                }
            }
        }

        private void liCalDueDateEnable_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            int sel;
            if (this.liCalDueDateEnable.SelectedIndex == 0)
                sel =  0;
            else
                sel =  1;

            // Every index other than 0, not just 1, turns the due-date check off.
            DRADETOCalibration.CalDueDateEnable = sel == 0;
        }
    }
}
