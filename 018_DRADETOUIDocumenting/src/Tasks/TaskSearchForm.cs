/*
 * Lets the user edit a task search condition, keeping it between sessions in a profile file. The
 * constructor loads every criterion from the profile's "Condition" section into _SearchCondition
 * and then calls RefreshItems to fill the list items. Each item's tap handler opens an editor
 * dialog and, on OK, changes both the condition and that item's tail text. Reset swaps in a fresh
 * condition and redraws. The toolbar's bottom button recomputes SearchAll, writes every criterion
 * back to the profile and sets DialogResult to OK.
 */
using System;
using System.Text;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Core;
using SelreFen.IO.Profile;
using DRADETO.Documenting.Tasks;

namespace DRADETO.UI.Documenting.Tasks
{
    public partial class TaskSearchForm : ucForm
    {
        /// <summary>
        /// The condition being edited, shared by all handlers. Reset replaces the whole object, so
        /// a reference taken earlier through SearchCondition keeps the old one.
        /// </summary>
        private TaskSearchCondition _SearchCondition=null;

        /// <summary>
        /// Read by the caller once the dialog returns. The setter only swaps the object and does
        /// not call RefreshItems, so the shown tail texts stay as they were.
        /// </summary>
        public TaskSearchCondition SearchCondition
        {
            get { return _SearchCondition; }
            set { _SearchCondition = value; }
        }

        /// <summary>
        /// Profile store holding the saved condition. It is read in the constructor and written
        /// only in BottomButton_Tapped.
        /// </summary>
        iProfile profile;

        public TaskSearchForm()
        {

            InitializeComponent();

            profile = new iProfile(string.Format("{0}\\task\\TaskSearchCondition.config", FilePath.Profiles));
            _SearchCondition = new TaskSearchCondition();
            // bool.Parse accepts only "true" or "false" in any letter case and throws on anything
            // else. A missing key falls back to "true".
            _SearchCondition.SearchAll = bool.Parse(profile.GetValue("Condition", "SearchAll", "true"));
            _SearchCondition.DeviceName = profile.GetValue("Condition", "DeviceName", "");
            _SearchCondition.Name = profile.GetValue("Condition", "Name", "");
            _SearchCondition.DeviceSN = profile.GetValue("Condition", "DeviceSN", "");
            // Each optional criterion is stored as a value key plus an "...Enable" flag, and a
            // false flag loads as null, meaning no filter. Example: IsExecuteEnable=true with
            // IsExecute=false gives IsExecuted=false, while IsExecuteEnable=false gives null
            // whatever IsExecute holds.
            if (bool.Parse(profile.GetValue("Condition", "IsExecuteEnable", "false"))) _SearchCondition.IsExecuted = bool.Parse(profile.GetValue("Condition", "IsExecute", "false"));
            else _SearchCondition.IsExecuted = null;
            // Today's date in yyyy-MM-dd is the fallback only when the enable flag is true but the
            // value key is missing. The same pattern repeats for the three date bounds below.
            if (bool.Parse(profile.GetValue("Condition", "CreateStartTimeEnable", "false"))) _SearchCondition.CreateStartTime = DateTime.Parse(profile.GetValue("Condition", "CreateStartTime", DateTime.Now.ToString("yyyy-MM-dd")));
            else _SearchCondition.CreateStartTime =null;
            if (bool.Parse(profile.GetValue("Condition", "CreateEndTimeEnable", "false"))) _SearchCondition.CreateEndTime = DateTime.Parse(profile.GetValue("Condition", "CreateEndTime", DateTime.Now.ToString("yyyy-MM-dd")));
            else _SearchCondition.CreateEndTime = null;
            if (bool.Parse(profile.GetValue("Condition", "UpdateStartTimeEnable", "false"))) _SearchCondition.UpdateStartTime = DateTime.Parse(profile.GetValue("Condition", "UpdateStartTime", DateTime.Now.ToString("yyyy-MM-dd")));
            else _SearchCondition.UpdateStartTime = null;
            if (bool.Parse(profile.GetValue("Condition", "UpdateEndTimeEnable", "false"))) _SearchCondition.UpdateEndTime = DateTime.Parse(profile.GetValue("Condition", "UpdateEndTime", DateTime.Now.ToString("yyyy-MM-dd")));
            else _SearchCondition.UpdateEndTime = null;

            this.SuspendLayout();

            this.btnReset.Image = ImagesManager.Refresh;

            // The toolbar's bottom button is the confirm action, handled by BottomButton_Tapped.
            this.toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);

            // With no DialogResult on the button itself, tapping it does not end the dialog by
            // itself. The handler sets OK only after the profile has been written.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;

            // Must run after _SearchCondition is loaded, since every tail text is read from it.
            this.RefreshItems();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Confirms the search and stores it in the profile. SearchAll is derived here rather than
        /// edited: it is true only when every nullable criterion is null and all three strings are
        /// null or empty. Example: only DeviceSN set to "A1" gives SearchAll false.
        /// </summary>
        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            if (_SearchCondition.CreateStartTime==null &&
                _SearchCondition.CreateEndTime==null &&
                _SearchCondition.IsExecuted==null &&
                _SearchCondition.UpdateStartTime==null &&
                _SearchCondition.UpdateEndTime==null &&
                string.IsNullOrEmpty(_SearchCondition.Name) &&
                string.IsNullOrEmpty(_SearchCondition.DeviceSN) &&
                string.IsNullOrEmpty(_SearchCondition.DeviceName))
            {
                _SearchCondition.SearchAll = true;
            }
            else
            {
                _SearchCondition.SearchAll = false;
            }
            profile.SetValue("Condition", "SearchAll", _SearchCondition.SearchAll);
            profile.SetValue("Condition", "DeviceName", _SearchCondition.DeviceName);
            profile.SetValue("Condition", "Name", _SearchCondition.Name);
            profile.SetValue("Condition", "DeviceSN", _SearchCondition.DeviceSN);
            // When a criterion is null only its Enable flag is written as false, so the old value
            // key stays in the file. The constructor ignores that key because the flag is false.
            if (_SearchCondition.IsExecuted == null)
            {
                profile.SetValue("Condition", "IsExecuteEnable", false);
            }
            else
            {
                profile.SetValue("Condition", "IsExecuteEnable", true);
                profile.SetValue("Condition", "IsExecute", _SearchCondition.IsExecuted.Value);
            }

            if (_SearchCondition.CreateStartTime == null)
            {
                profile.SetValue("Condition", "CreateStartTimeEnable", false);
            }
            else
            {
                profile.SetValue("Condition", "CreateStartTimeEnable", true);
                // Dates are saved as yyyy-MM-dd, which drops the time of day. This is the same
                // form the constructor parses.
                profile.SetValue("Condition", "CreateStartTime", _SearchCondition.CreateStartTime.Value.ToString("yyyy-MM-dd"));
            }

            if (_SearchCondition.CreateEndTime == null)
            {
                profile.SetValue("Condition", "CreateEndTimeEnable", false);
            }
            else
            {
                profile.SetValue("Condition", "CreateEndTimeEnable", true);
                profile.SetValue("Condition", "CreateEndTime", _SearchCondition.CreateEndTime.Value.ToString("yyyy-MM-dd"));
            }

            if (_SearchCondition.UpdateStartTime == null)
            {
                profile.SetValue("Condition", "UpdateStartTimeEnable", false);
            }
            else
            {
                profile.SetValue("Condition", "UpdateStartTimeEnable", true);
                profile.SetValue("Condition", "UpdateStartTime", _SearchCondition.UpdateStartTime.Value.ToString("yyyy-MM-dd"));
            }

            if (_SearchCondition.UpdateEndTime == null)
            {
                profile.SetValue("Condition", "UpdateEndTimeEnable", false);
            }
            else
            {
                profile.SetValue("Condition", "UpdateEndTimeEnable", true);
                profile.SetValue("Condition", "UpdateEndTime", _SearchCondition.UpdateEndTime.Value.ToString("yyyy-MM-dd"));
            }
            // Set last so that all profile writes finish before the dialog ends.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Clears every criterion in memory only. The profile keeps the old values until the bottom
        /// button is tapped, so closing without confirming leaves the saved condition as it was.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            _SearchCondition = null;
            _SearchCondition = new TaskSearchCondition();
            this.RefreshItems();
        }
        /// <summary>
        /// Redraws all tail texts from _SearchCondition. The tap handlers repeat the same
        /// formatting for their own item, so both places must change together.
        /// </summary>
        private void RefreshItems()
        { 
            liName.TailText=_SearchCondition.Name;
            liDeviceName.TailText=_SearchCondition.DeviceName;
            liDeviceSn.TailText=_SearchCondition.DeviceSN;
            // A null IsExecuted shows the localized "all" text, true shows Yes and false shows No.
            liExecuted.TailText = _SearchCondition.IsExecuted == null ? StringsManager.GetString("DRADETO_Task_Search_All") : (_SearchCondition.IsExecuted.Value ? StringsManager.GetString("DRADETO_Yes") : StringsManager.GetString("DRADETO_No"));
            // When both bounds are null the "all" text is shown. Otherwise the text is "start-end"
            // in yyyy/MM/dd with a missing bound left blank, so a start date alone shows as that
            // date followed by a trailing hyphen.
            liCreateTime.TailText = (_SearchCondition.CreateStartTime == null && _SearchCondition.CreateEndTime == null) ? StringsManager.GetString("DRADETO_Task_Search_All") : string.Format("{0}-{1}", (_SearchCondition.CreateStartTime == null) ? "" : _SearchCondition.CreateStartTime.Value.ToString("yyyy/MM/dd"), (_SearchCondition.CreateEndTime == null) ? "" : _SearchCondition.CreateEndTime.Value.ToString("yyyy/MM/dd"));
            liUpdateTIme.TailText = (_SearchCondition.UpdateStartTime == null && _SearchCondition.UpdateEndTime == null) ? StringsManager.GetString("DRADETO_Task_Search_All") : string.Format("{0}-{1}", (_SearchCondition.UpdateStartTime == null) ? "" : _SearchCondition.UpdateStartTime.Value.ToString("yyyy/MM/dd"), (_SearchCondition.UpdateEndTime == null) ? "" : _SearchCondition.UpdateEndTime.Value.ToString("yyyy/MM/dd"));
        }

        #region item tapped
        /// <summary>
        /// The keypad is prefilled from the tail text, which the handlers keep equal to the
        /// condition's Name. Input is limited to 16 characters, and an empty entry is allowed so
        /// the filter can be cleared. Cancel leaves both the condition and the item unchanged.
        /// </summary>
        private void liName_Tapped(object sender, EventArgs e)
        {
            KeypadBox sb = new KeypadBox();
            sb.PadText = liName.TailText;
            sb.MaxLength = 16;
            sb.Title = liName.HeadText;
            sb.IsEmptyable = true;
            if (sb.ShowDialog() == DialogResult.OK)
            {
                this._SearchCondition.Name = sb.PadText;
                liName.TailText = sb.PadText;
            }

            // The keypad is disposed whether or not the user confirmed.
            sb.Dispose();
            sb = null;
        }
        /// <summary>
        /// Same keypad flow as liName_Tapped, but for DeviceName.
        /// </summary>
        private void liDeviceName_Tapped(object sender, EventArgs e)
        {
            KeypadBox sb = new KeypadBox();
            sb.PadText = liDeviceName.TailText;
            sb.MaxLength = 16;
            sb.Title = liDeviceName.HeadText;
            sb.IsEmptyable = true;
            if (sb.ShowDialog() == DialogResult.OK)
            {
                this._SearchCondition.DeviceName = sb.PadText;
                liDeviceName.TailText = sb.PadText;
            }

            sb.Dispose();
            sb = null;

        }
        /// <summary>
        /// Same keypad flow as liName_Tapped, but for DeviceSN.
        /// </summary>
        private void liDeviceSn_Tapped(object sender, EventArgs e)
        {
            KeypadBox sb = new KeypadBox();
            sb.PadText = liDeviceSn.TailText;
            sb.MaxLength = 16;
            sb.Title = liDeviceSn.HeadText;
            sb.IsEmptyable = true;
            if (sb.ShowDialog() == DialogResult.OK)
            {
                this._SearchCondition.DeviceSN = sb.PadText;
                liDeviceSn.TailText = sb.PadText;
            }

            sb.Dispose();
            sb = null;

        }

        private void liExecuted_Tapped(object sender, EventArgs e)
        {
            // The three choices carry the values 0 for No, 1 for Yes and -1 for all.
            RadioListForm.RadioListItem[] items = new RadioListForm.RadioListItem[3];
            items[0] = new RadioListForm.RadioListItem(StringsManager.GetString("DRADETO_No"), 0);
            items[1] = new RadioListForm.RadioListItem(StringsManager.GetString("DRADETO_Yes"), 1);
            items[2] = new RadioListForm.RadioListItem(StringsManager.GetString("DRADETO_Task_Search_All"), -1);

            RadioListForm f = new RadioListForm(liExecuted.HeadText, items);
            if (f.ShowDialog() == DialogResult.OK)
            {
                // The result is mapped from SelectedIndex. -1 clears the filter, 0 sets false and
                // any other index sets true.
                if (f.SelectedIndex == -1)
                {
                    this._SearchCondition.IsExecuted = null;
                    liExecuted.TailText = StringsManager.GetString("DRADETO_Task_Search_All");
                }
                else
                {
                    this._SearchCondition.IsExecuted = (f.SelectedIndex == 0 ? false : true);
                    liExecuted.TailText = _SearchCondition.IsExecuted.Value? StringsManager.GetString("DRADETO_Yes"): StringsManager.GetString("DRADETO_No");

                }
            }
            f.Dispose();
            f = null;

        }
        private void liCreateTime_Tapped(object sender, EventArgs e)
        {
            // The date range dialog is seeded with the current create-time bounds, either of which
            // may be null.
            DateRangeForm f = new DateRangeForm(_SearchCondition.CreateStartTime, _SearchCondition.CreateEndTime);
            if (f.ShowDialog() == DialogResult.OK)
            {
                // Each bound is kept only when its enable flag is on; otherwise it becomes null.
                // This lets the user leave one or both ends of the range open.
                if (f.StartTimeEnable) _SearchCondition.CreateStartTime =f.StartTime;
                else _SearchCondition.CreateStartTime =null;
                if (f.EndTimeEnable) _SearchCondition.CreateEndTime = f.EndTime;
                else _SearchCondition.CreateEndTime =null;

                // Same formatting as RefreshItems, applied only to this item.
                if (_SearchCondition.CreateStartTime == null && _SearchCondition.CreateEndTime == null)
                {
                    liCreateTime.TailText = StringsManager.GetString("DRADETO_Task_Search_All");
                }
                else
                {
                    liCreateTime.TailText = string.Format("{0}-{1}", 
                        _SearchCondition.CreateStartTime == null ? "" : _SearchCondition.CreateStartTime.Value.ToString("yyyy/MM/dd"), 
                        _SearchCondition.CreateEndTime == null ? "" : _SearchCondition.CreateEndTime.Value.ToString("yyyy/MM/dd"));
                }
            }
            // The dialog is disposed whether or not the user confirmed.
            f.Dispose();
            f = null;
        }

        private void liUpdateTIme_Tapped(object sender, EventArgs e)
        {
            // Same flow as liCreateTime_Tapped, applied to the update-time bounds and
            // liUpdateTIme.
            DateRangeForm f = new DateRangeForm(_SearchCondition.UpdateStartTime, _SearchCondition.UpdateEndTime);
            if (f.ShowDialog() == DialogResult.OK)
            {
                if (f.StartTimeEnable) _SearchCondition.UpdateStartTime =f.StartTime;
                else _SearchCondition.UpdateStartTime =null;
                if (f.EndTimeEnable) _SearchCondition.UpdateEndTime = f.EndTime;
                else _SearchCondition.UpdateEndTime =null;

                if (_SearchCondition.UpdateStartTime == null && _SearchCondition.UpdateEndTime == null)
                {
                    liUpdateTIme.TailText = StringsManager.GetString("DRADETO_Task_Search_All");
                }
                else
                {
                    liUpdateTIme.TailText = string.Format("{0}-{1}",
                        _SearchCondition.UpdateStartTime == null ? "" : _SearchCondition.UpdateStartTime.Value.ToString("yyyy/MM/dd"),
                        _SearchCondition.UpdateEndTime == null ? "" : _SearchCondition.UpdateEndTime.Value.ToString("yyyy/MM/dd"));
                }
            }
            f.Dispose();
            f = null;
        }
        #endregion
    }
}
