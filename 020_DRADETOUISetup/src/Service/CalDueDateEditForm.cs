using System;
using DRADETO.Core.Settings;
using DRADETO.UI.Components;
using SelreFen.Application.Core;

namespace DRADETO.UI.Setup.Service
{
    /// <summary>
    /// Edits the instrument's calibration due date: starts from the kept date and keeps the date
    /// picked when the user confirms.
    /// </summary>
    public class CalDueDateEditForm : DateEditForm
    {
        public CalDueDateEditForm()
            : base(new DateTimeEx(DRADETOCalibration.CalDueDate))
        {
        }

        protected override bool OnConfirm()
        {
            DRADETOCalibration.CalDueDate = CurrentDate;
            return true;
        }
    }
}
