/*
 * Builds a fixed 640 by 480 form that edits a date range in which each end is a pair of buttons.
 * One is a toggle whose Active state says whether that end is set; the other shows the date and
 * opens a DateEditForm to change it. The constructor fills both dates from the given values, or
 * with today where a value is missing, and turns each toggle on only if its value was given.
 * Confirming a new date stores it, rewrites its button text and turns its end on. The read-only
 * properties then build the range from the stored dates and toggles, giving null for an end that
 * is off.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Resources;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;

namespace DRADETO.UI.Components
{
    /// <summary>
    /// Asks for a date range whose start and end can each be switched off (an open end): a
    /// switch button and a date button per end; the date button opens a date box.
    /// </summary>
    public class DateRangeForm : ucForm
    {
        private readonly ucButton btnStartEnable;
        private readonly ucButton btnStart;
        private readonly ucButton btnEndEnable;
        private readonly ucButton btnEnd;
        private DateTime start;
        private DateTime end;

        public DateRangeForm(DateTime? startTime, DateTime? endTime)
        {
            // Only the day is kept and the time part is dropped. A missing end still gets today,
            // so its date button has something to show and the date box a day to start from.
            start = startTime.HasValue ? startTime.Value.Date : DateTime.Today;
            end = endTime.HasValue ? endTime.Value.Date : DateTime.Today;

            SuspendLayout();
            FormBorderStyle = FormBorderStyle.None;
            ClientSize = new Size(640, 480);
            BackColor = ThemesManager.Theme.BackColor;
            Name = "DateRangeForm";

            ucTitleBar titleBar = new ucTitleBar();
            titleBar.Location = new Point(0, 0);
            titleBar.Name = "titleBar";
            titleBar.Title = StringsManager.GetString("DRADETO_DateRange");

            btnStartEnable = CreateButton("btnStartEnable", new Rectangle(10, 90, 200, 65), StringsManager.GetString("DRADETO_StartDate"));
            // The toggle starts on only when a value was given, so a null end stays open until the
            // user turns it on or picks a date.
            btnStartEnable.Active = startTime.HasValue;
            btnStartEnable.Tapped += new EventHandler(enable_Tapped);
            btnStart = CreateButton("btnStart", new Rectangle(220, 90, 310, 65), DateTimeEx.ToDateString(start));
            btnStart.Tapped += new EventHandler(date_Tapped);

            btnEndEnable = CreateButton("btnEndEnable", new Rectangle(10, 180, 200, 65), StringsManager.GetString("DRADETO_EndDate"));
            btnEndEnable.Active = endTime.HasValue;
            btnEndEnable.Tapped += new EventHandler(enable_Tapped);
            btnEnd = CreateButton("btnEnd", new Rectangle(220, 180, 310, 65), DateTimeEx.ToDateString(end));
            btnEnd.Tapped += new EventHandler(date_Tapped);

            ucToolBar toolBar = new ucToolBar();
            toolBar.Location = new Point(540, 0);
            toolBar.Name = "toolBar";

            Controls.Add(titleBar);
            Controls.Add(btnStartEnable);
            Controls.Add(btnStart);
            Controls.Add(btnEndEnable);
            Controls.Add(btnEnd);
            Controls.Add(toolBar);
            ResumeLayout(false);
        }

        /// <summary>
        /// The range has a start.
        /// </summary>
        [Browsable(false)]
        public bool StartTimeEnable
        {
            get { return btnStartEnable.Active; }
        }

        /// <summary>
        /// The range has an end.
        /// </summary>
        [Browsable(false)]
        public bool EndTimeEnable
        {
            get { return btnEndEnable.Active; }
        }

        /// <summary>
        /// The first day of the range (at 00:00), or null without a start.
        /// </summary>
        [Browsable(false)]
        public DateTime? StartTime
        {
            get { return StartTimeEnable ? start : (DateTime?)null; }
        }

        /// <summary>
        /// The end of the last day of the range, or null without an end.
        /// </summary>
        [Browsable(false)]
        public DateTime? EndTime
        {
            // Widens the last day to its final tick: a day at 00:00 becomes the same day at
            // 23:59:59.9999999, so a check such as time <= EndTime takes in the whole of that day.
            get { return EndTimeEnable ? end.Date.AddDays(1).AddTicks(-1) : (DateTime?)null; }
        }

        private ucButton CreateButton(string name, Rectangle bounds, string text)
        {
            ucButton btn = new ucButton();
            btn.Name = name;
            btn.Bounds = bounds;
            btn.Border = true;
            btn.ForeColor = ThemesManager.Theme.HighlightTextClr;
            btn.Font = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold);
            btn.Text = text;
            return btn;
        }

        private void enable_Tapped(object sender, EventArgs e)
        {
            ucButton btn = (ucButton)sender;
            // The toggle only flips the end on or off and keeps the stored date, so turning an end
            // back on restores the date last shown.
            btn.Active = !btn.Active;
        }

        private void date_Tapped(object sender, EventArgs e)
        {
            // Both date buttons share this handler. Comparing the sender with btnStart picks which
            // date to edit and which toggle's text becomes the box title.
            bool isStart = sender == btnStart;
            using (DateEditForm form = new DateEditForm(false, isStart ? start : end))
            {
                form.Title = isStart ? btnStartEnable.Text : btnEndEnable.Text;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    if (isStart)
                    {
                        start = form.CurrentDate;
                        btnStart.Text = DateTimeEx.ToDateString(start);
                        // Confirming a date also turns its end on, so a picked date is never left
                        // behind an open end. With any answer but OK, nothing changes.
                        btnStartEnable.Active = true;
                    }
                    else
                    {
                        end = form.CurrentDate;
                        btnEnd.Text = DateTimeEx.ToDateString(end);
                        btnEndEnable.Active = true;
                    }
                }
            }
        }
    }
}
