using System;
using System.ComponentModel;
using DRADETO.Resources;

namespace DRADETO.UI.Components
{
    /// <summary>
    /// Asks for a time span of less than a day (hours, minutes, seconds).
    /// </summary>
    public class TimeSpanEditForm : SpinEditForm
    {
        public TimeSpanEditForm(TimeSpan timeSpan)
        {
            Name = "TimeSpanEditForm";
            AddColumn(StringsManager.GetString("DRADETO_Hour"), 0, 23, timeSpan.Hours, "00");
            AddColumn(StringsManager.GetString("DRADETO_Minute"), 0, 59, timeSpan.Minutes, "00");
            AddColumn(StringsManager.GetString("DRADETO_Second"), 0, 59, timeSpan.Seconds, "00");
        }

        /// <summary>
        /// The time span picked.
        /// </summary>
        [Browsable(false)]
        public TimeSpan TimeSpan
        {
            get { return new TimeSpan(GetValue(0), GetValue(1), GetValue(2)); }
        }
    }
}
