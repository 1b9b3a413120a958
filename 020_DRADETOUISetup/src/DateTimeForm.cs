/*
 * Shows and edits the device's date and time settings: the time, date, date format, date
 * separator, 24-hour mode and time zone. Each row writes its change straight to the static
 * DateTimeEx or TimeZoneEx state, either from its option handler or after a modal editor returns.
 * A subscription to SystemClock keeps the time, date and format texts current, and Cancel_Click
 * removes it before closing the form. The constructor taking startup flags first runs the default
 * constructor. It then retitles the form and, for an ATCDLM303 controller at startup, adds a
 * supply-voltage row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Core.Settings;
using DRADETO.Module.Controller;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.IO.Profile;
using SelreFen.OS;

namespace DRADETO.UI.Setup
{
    public partial class DateTimeForm : ucForm
    {
        private static iProfile profile = new iProfile(string.Format(@"{0}\app.config", FilePath.Profiles_Config));

        #region Contructors
        public DateTimeForm()
        {
            InitializeComponent();

            this.SuspendLayout();
            this.Text = StringsManager.GetString("DRADETO_Setup_DateTimeForm");
            this.titleBar.Title = StringsManager.GetString("DRADETO_Setup_DateTime");
            // With DialogResult.None, tapping the top button does not close the form by itself;
            // Cancel_Click decides when the form closes.
            this.toolBar.TopButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.toolBar.TopButton.Tapped += Cancel_Click;
            this.liDateFormat.TailText = SelreFen.Application.Core.DateTimeEx.FinalDateFormat;
            // Option 0 is the "On" text and option 1 is "Off", so index 0 means 24-hour format;
            // li24HourTime_OnOptionsSelectedChanged uses the same mapping.
            this.li24HourTime.SelectedIndex = SelreFen.Application.Core.DateTimeEx.Is24HourFormat ? 0 : 1;
            this.liTimeZone.TailText = TimeZoneEx.SystemTimeZone.DisplayName;

            int count = SelreFen.Application.Core.DateTimeEx.DateSeparators.Length;
            // The separator row shows at most three options; for example, five entries in
            // DateSeparators give OptionCount 3, and the last two are never offered.
            this.liDateSeparator.OptionCount = count > 3 ? 3 : count;
            this.liDateSeparator.OptionsTexts = new string[this.liDateSeparator.OptionCount];
            int index = 0;
            int selectedIndex = 0;
            bool separatorIsfounded = false;
            // OptionsTexts is sized to the capped count, so the loop stops there.
            foreach (char p in SelreFen.Application.Core.DateTimeEx.DateSeparators)
            {
                if (index >= this.liDateSeparator.OptionCount) break;
                // Only the first match is selected; if the current separator is absent or lies
                // beyond the cap, selectedIndex stays 0 and the first option is highlighted.
                if (!separatorIsfounded && p == SelreFen.Application.Core.DateTimeEx.DateSeparator)
                {
                    selectedIndex = index;
                    separatorIsfounded = true;
                }
                this.liDateSeparator.OptionsTexts[index++] = p.ToString();
            }
            this.liDateSeparator.SelectedIndex = selectedIndex;
            SelreFen.Application.Core.SystemClock.OnDateTimeChanged += SystemClock_OnDateTimeChanged;
            // Calling the handler once right away replaces the designer placeholder texts
            // ("11:11", "2000-1-1") before the first clock event arrives.
            SystemClock_OnDateTimeChanged(this, SelreFen.Application.Core.DateTimeEx.Now);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Chains to the default constructor, so all of its setup, including the clock
        /// subscription, runs before these overrides.
        /// </summary>
        public DateTimeForm(bool isStartUp, bool isControllerOk)
            : this()
        {
            this.SuspendLayout();
            _isStartup = isStartUp;
            _isControllerOk = isControllerOk;
            this.toolBar.TopButton.Image = Resources.ImagesManager.SkipPoint;

            this.li24HourTime.SelectedIndex = SelreFen.Application.Core.DateTimeEx.Is24HourFormat ? 0 : 1;
            this.liTimeZone.TailText = TimeZoneEx.SystemTimeZone.DisplayName;

            this.titleBar.Title = StringsManager.GetString("DRADETO_Main_Initialization");

            // The supply-voltage row is built in code only for this case; it sits directly below
            // the time-zone row, aligned with the other rows' left edge.
            if (isStartUp && Controller.Entity.ControllerType == ControllerType.ATCDLM303)
            {
                this.liSupplyVoltage = new ucListOptionsItem();
                this.liSupplyVoltage.Top = this.liTimeZone.Bottom;
                this.liSupplyVoltage.Left = this.liDateSeparator.Left;
                this.liSupplyVoltage.Size = new System.Drawing.Size(530, 55);
                this.liSupplyVoltage.Parent = this;
                this.liSupplyVoltage.Name = "liSupplyVoltage";
                this.liSupplyVoltage.HeadText = string.Format("{0}(V)", StringsManager.GetString("DRADETO_Applications_PowerQuality_SupplyPower"));
                this.liSupplyVoltage.OptionCount = 2;
                this.liSupplyVoltage.OptionsTexts = new string[] { "220", "110" };
                // The stored mode is used directly as the option index, so 0 maps to "220" and 1
                // to "110".
                this.liSupplyVoltage.SelectedIndex = SystemSettings.PowerGridVoltageMode;
                this.liSupplyVoltage.OnOptionsSelectedChanged += liSupplyVoltage_OnOptionsSelectedChanged;
            }
            this.ResumeLayout(false);
        }

        void liSupplyVoltage_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            SystemSettings.PowerGridVoltageMode = liSupplyVoltage.SelectedIndex;
        }

        private void Cancel_Click(object sender, System.EventArgs e)
        {
            // The clock event is static, so unsubscribing here stops it from calling this handler
            // after the form closes.
            SelreFen.Application.Core.SystemClock.OnDateTimeChanged -= SystemClock_OnDateTimeChanged;
            this.DialogResult = DialogResult.Cancel;
        }

        private bool _isStartup = false;
        private bool _isControllerOk = false;
        /// <summary>
        /// This stays null unless the startup ATCDLM303 branch creates it; its handler is attached
        /// only in that branch.
        /// </summary>
        private ucListOptionsItem liSupplyVoltage = null;
        #endregion

        #region Event Handlers

        private void SystemClock_OnDateTimeChanged(object sender, DateTimeEx dt)
        {
            // All three texts are refreshed in one UIHelper.UIThreadSafe call, with this form as
            // the target; the format text is re-read because DateTimeEx.FinalDateFormat can change
            // between ticks.
            UIHelper.UIThreadSafe(this, delegate()
            {
                this.liTime.TailText = dt.ToTimeString();
                this.liDate.TailText = dt.ToDateString();
                this.liDateFormat.TailText = SelreFen.Application.Core.DateTimeEx.FinalDateFormat;
            });
        }

        private void liDate_Click(object sender, EventArgs e)
        {
            using (DateEditForm f = new DateEditForm(true))
            {
                f.Title = this.liDate.HeadText;
                f.ShowDialog();
            }
        }

        private void liTime_Click(object sender, EventArgs e)
        {
            using (TimeEditForm f = new TimeEditForm())
            {
                f.Title = this.liTime.HeadText;
                f.ShowDialog();
            }
        }

        private void liDateFormat_Click(object sender, EventArgs e)
        {
            using (DateFormatEditForm f = new DateFormatEditForm())
            {
                // The format text is refreshed only when the editor returns OK; any other result
                // leaves the row as it was.
                if (f.ShowDialog() == DialogResult.OK) this.liDateFormat.TailText = SelreFen.Application.Core.DateTimeEx.FinalDateFormat;
            }
        }

        private void liDateSeparator_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // OptionsTexts was filled from DateSeparators in order starting at 0, so option i
            // always stands for DateSeparators[i].
            SelreFen.Application.Core.DateTimeEx.DateSeparator = SelreFen.Application.Core.DateTimeEx.DateSeparators[liDateSeparator.SelectedIndex];
        }

        private void li24HourTime_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            SelreFen.Application.Core.DateTimeEx.Is24HourFormat = li24HourTime.SelectedIndex == 0;
        }

        private void liTimeZone_Tapped(object sender, EventArgs e)
        {
            List<string> options = new List<string>();
            // If no list entry equals the current zone, selIndex stays -1 and the list form opens
            // with that value.
            int selIndex = -1;
            int index = 0;
            iTimeZoneInfo.TimeZoneInfoList.ForEach(x =>
                {
                    options.Add(x.ToString());
                    if (x == TimeZoneEx.SystemTimeZone) selIndex = index;
                    index++;
                });
            using (RadioListForm f = new RadioListForm(liTimeZone.HeadText, options.ToArray(), selIndex))
            {
                if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The returned index is range-checked against the list; an out-of-range value
                    // after OK plays an error sound and changes nothing.
                    if (f.SelectedIndex >= 0 && f.SelectedIndex < iTimeZoneInfo.TimeZoneInfoList.Count)
                    {
                        TimeZoneEx.SystemTimeZone = iTimeZoneInfo.TimeZoneInfoList[f.SelectedIndex];
                        liTimeZone.TailText = TimeZoneEx.SystemTimeZone.DisplayName;
                        // The zone is saved only after both the static value and the row text have
                        // been updated.
                        TimeZoneEx.SaveProfile();
                    }
                    else Core.Sound.Error();
                }
            }
        }
        #endregion
    }
}
