using System;
using DRADETO.Resources;

namespace DRADETO.UI.Components
{
    /// <summary>
    /// Asks for the system time of day (hour, minute, second), starting from now; setting the clock
    /// waits for a clock setter in the framework replacement.
    /// </summary>
    public class TimeEditForm : SpinEditForm
    {
        public TimeEditForm()
        {
            DateTime now = DateTime.Now;
            Name = "TimeEditForm";
            AddColumn(StringsManager.GetString("DRADETO_Hour"), 0, 23, now.Hour, "00");
            AddColumn(StringsManager.GetString("DRADETO_Minute"), 0, 59, now.Minute, "00");
            AddColumn(StringsManager.GetString("DRADETO_Second"), 0, 59, now.Second, "00");
        }
    }
}
