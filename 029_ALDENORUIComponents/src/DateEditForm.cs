using System;
using System.ComponentModel;
using DRADETO.Resources;
using SelreFen.Application.Core;

namespace DRADETO.UI.Components
{
    /// <summary>
    /// Asks for a date (year, month, day). Built for the system date it starts from today.
    /// </summary>
    public class DateEditForm : SpinEditForm
    {
        private const int Year = 0, Month = 1, Day = 2;

        private readonly bool isSystemDate;

        public DateEditForm()
            : this(false, DateTimeEx.Now)
        {
        }

        /// <param name="isSystemDate">The box edits the system date (starts from today); OK sets the
        /// instrument's clock to it, keeping the time of day.</param>
        public DateEditForm(bool isSystemDate)
            : this(isSystemDate, DateTimeEx.Now)
        {
        }

        public DateEditForm(DateTimeEx date)
            : this(false, date)
        {
        }

        public DateEditForm(bool isSystemDate, DateTimeEx date)
        {
            DateTime start = date != null ? date.DateTime : DateTime.Now;
            this.isSystemDate = isSystemDate;
            Name = "DateEditForm";
            AddColumn(StringsManager.GetString("DRADETO_Year"), 2000, 2099, start.Year, "0000");
            AddColumn(StringsManager.GetString("DRADETO_Month"), 1, 12, start.Month, "00");
            AddColumn(StringsManager.GetString("DRADETO_Day"), 1, 31, start.Day, "00");
            SetMax(Day, DateTime.DaysInMonth(GetValue(Year), GetValue(Month)));
            SetValue(Day, start.Day);
        }

        /// <summary>
        /// The date picked.
        /// </summary>
        [Browsable(false)]
        public DateTime CurrentDate
        {
            get { return new DateTime(GetValue(Year), GetValue(Month), GetValue(Day)); }
        }

        /// <summary>
        /// The date picked, as DateTimeEx.
        /// </summary>
        [Browsable(false)]
        public DateTimeEx CurrentDateEx
        {
            get { return new DateTimeEx(CurrentDate); }
        }

        protected override bool OnConfirm()
        {
            if (isSystemDate)
                SystemClock.Set(CurrentDate.Add(DateTimeEx.Now.DateTime.TimeOfDay));
            return true;
        }

        protected override void OnValueChanged(int index)
        {
            if (index != Day)
                SetMax(Day, DateTime.DaysInMonth(GetValue(Year), GetValue(Month)));
        }
    }
}
