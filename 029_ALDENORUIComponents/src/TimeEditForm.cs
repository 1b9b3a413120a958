using System;
using DRADETO.Resources;
using SelreFen.Application.Core;

namespace DRADETO.UI.Components
{
    /// <summary>
    /// Asks for the system time of day (hour, minute, second), starting from now; OK sets the
    /// instrument's clock to it, keeping the date.
    /// </summary>
    public class TimeEditForm : SpinEditForm
    {
        public TimeEditForm()
        {
            DateTime now = DateTimeEx.Now;
            Name = "TimeEditForm";
            AddColumn(StringsManager.GetString("DRADETO_Hour"), 0, 23, now.Hour, "00");
            AddColumn(StringsManager.GetString("DRADETO_Minute"), 0, 59, now.Minute, "00");
            AddColumn(StringsManager.GetString("DRADETO_Second"), 0, 59, now.Second, "00");
        }

        protected override bool OnConfirm()
        {
            SystemClock.Set(DateTimeEx.Now.Date.Add(new TimeSpan(GetValue(0), GetValue(1), GetValue(2))));
            return true;
        }
    }
}
