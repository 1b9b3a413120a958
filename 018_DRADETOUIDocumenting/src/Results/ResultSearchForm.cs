/*
 * Lets the user edit a ResultSearchCondition through a touch list of filters, and keeps it between
 * runs in a profile config file. The constructor reads every field from the profile's Condition
 * section, then RefreshItems shows them as tail texts. Each list item's tap handler opens a
 * keypad, radio list or date range dialog. On OK, the handler writes the choice into
 * _SearchCondition and into its own tail text, so the two stay in step without a full refresh. The
 * reset button swaps in a fresh condition in memory only; nothing reaches the profile until the
 * bottom toolbar button recomputes SearchAll, saves every field and closes the form with OK, after
 * which the caller reads SearchCondition.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using DRADETO.Core;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using DRADETO.Documenting.Types;
using DRADETO.Documenting.Results;

namespace DRADETO.UI.Documenting.Results
{
    /// <summary>
    /// Borderless 640x480 form built on ucForm. Beyond the designer controls, its only state is the
    /// condition being edited and the profile it is loaded from and saved to.
    /// </summary>
    public class ResultSearchForm : ucForm
    {
        private IContainer components = null;
        private DRADETO.UI.Components.ucToolBar toolBar;
        private DRADETO.UI.Components.ucTitleBar titleBar;
        private DRADETO.Windows.Forms.ucListItem liOperator;
        private DRADETO.Windows.Forms.ucListItem liResultType;
        private DRADETO.Windows.Forms.ucListItem liIsPassed;
        private DRADETO.Windows.Forms.ucListItem liExecutedTime;
        private DRADETO.Windows.Forms.ucToolButton btnReset;
        private DRADETO.Windows.Forms.ucPanel pnl;
        private ucListItem liTestName;
        private ucListItem liDUTName;
        private ucListItem liDUTCategory;
        private ucListItem liDUTSN;
        /// <summary>
        /// The condition being edited. Reset replaces this object, so a reference taken from
        /// SearchCondition before a reset no longer sees later edits.
        /// </summary>
        private ResultSearchCondition _SearchCondition = null;
        /// <summary>
        /// Backing store for the saved condition; it is read only in the constructor and written
        /// only in BottomButton_Tapped.
        /// </summary>
        private SelreFen.IO.Profile.iProfile profile;

        /// <summary>
        /// Gives the caller the edited condition once the form returns OK. Assigning it changes
        /// what is edited and saved, but the tail texts are not redrawn, because RefreshItems runs
        /// only from the constructor and the reset button.
        /// </summary>
        public ResultSearchCondition SearchCondition
        {
            get { return _SearchCondition; }
            set { _SearchCondition = value; }
        }

        public ResultSearchForm()
        {
            InitializeComponent();
            // The profile file sits in a task folder under FilePath.Profiles, and every key below
            // lives in its Condition section.
            profile = new SelreFen.IO.Profile.iProfile(string.Format("{0}\\task\\ResultSearchCondition.config", FilePath.Profiles));
           
            _SearchCondition = new ResultSearchCondition();
            // Each nullable filter is stored as an enable flag plus a value. When the flag reads
            // false, the value key is ignored and the filter stays null, which means all.
            // bool.Parse and int.Parse throw FormatException on text they cannot read, and the
            // form is then not built.
            _SearchCondition.SearchAll = bool.Parse(profile.GetValue("Condition", "SearchAll", "true"));
            _SearchCondition.Operator = profile.GetValue("Condition", "Operator", "");
            _SearchCondition.DeviceName = profile.GetValue("Condition", "DeviceName", "");
            _SearchCondition.DeviceSN = profile.GetValue("Condition", "DeviceSN", "");
            _SearchCondition.TestName = profile.GetValue("Condition", "TestName", "");
            // The category is stored as its int number. If IsCategoryEnable is true but the
            // Category key is missing, the default 0 is used.
            _SearchCondition.DeviceCategory = bool.Parse(profile.GetValue("Condition", "IsCategoryEnable", "false")) == false ? new int?() : int.Parse(profile.GetValue("Condition", "Category", "0"));
            // ResultType is stored as 0 or 1. 0 maps to AsFound and any other number maps to
            // AsLeft, matching the write in BottomButton_Tapped.
            _SearchCondition.ResultType = bool.Parse(profile.GetValue("Condition", "IsResultTypeEnable", "false")) == false ? new TResultType?() : int.Parse(profile.GetValue("Condition", "ResultType", "0")) == 0 ? TResultType.AsFound : TResultType.AsLeft;
            _SearchCondition.IsPassed = bool.Parse(profile.GetValue("Condition", "IsPassEnable", "false")) == false ? new bool?() : bool.Parse(profile.GetValue("Condition", "IsPassed", "false"));
            // The today default only matters when the enable flag is true but the date key is
            // missing. Dates are saved without a time, so a reloaded start or end always comes
            // back at midnight.
            _SearchCondition.ExecutedStartTime = bool.Parse(profile.GetValue("Condition", "ExecutedStartTimeEnable", "false")) == false ? new DateTime?() : DateTime.Parse(profile.GetValue("Condition", "ExecutedStartTime", DateTime.Now.ToString("yyyy-MM-dd")));
            _SearchCondition.ExecutedEndTime = bool.Parse(profile.GetValue("Condition", "ExecutedEndTimeEnable", "false")) == false ? new DateTime?() : DateTime.Parse(profile.GetValue("Condition", "ExecutedEndTime", DateTime.Now.ToString("yyyy-MM-dd")));
           

            // Layout is held while the reset icon, the bottom button hook and the tail texts are
            // set, then resumed without forcing an immediate layout pass.
            SuspendLayout();
            btnReset.Image = DRADETO.Resources.ImagesManager.Refresh;

            // None keeps the bottom button from giving the form a result on its own.
            // BottomButton_Tapped saves first and then sets OK itself.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);

            // This must come after the condition is loaded, because it reads every field of
            // _SearchCondition.
            RefreshItems();
            ResumeLayout(false);
        }

        /// <summary>
        /// Saves the edited condition to the profile and closes the form with OK. Every key is
        /// written on each tap, so a filter cleared in the form also clears its enable flag in the
        /// file.
        /// </summary>
        void BottomButton_Tapped(object sender, EventArgs e)
        {
            // SearchAll is true only when all nine filters are unset: each nullable is null and
            // each text is null or empty. Example: with only Operator set to a name, SearchAll is
            // false.
            if (_SearchCondition.ExecutedStartTime == null && _SearchCondition.ExecutedEndTime == null &&
                _SearchCondition.IsPassed == null && _SearchCondition.ResultType == null &&
                _SearchCondition.DeviceCategory == null && string.IsNullOrEmpty(_SearchCondition.Operator) && string.IsNullOrEmpty(_SearchCondition.TestName) &&
                string.IsNullOrEmpty(_SearchCondition.DeviceName) && string.IsNullOrEmpty(_SearchCondition.DeviceSN)
                ) _SearchCondition.SearchAll = true; else _SearchCondition.SearchAll = false;

            profile.SetValue("Condition", "SearchAll", _SearchCondition.SearchAll);
            profile.SetValue("Condition", "Operator", _SearchCondition.Operator);
            profile.SetValue("Condition", "DeviceName", _SearchCondition.DeviceName);
            profile.SetValue("Condition", "DeviceSN", _SearchCondition.DeviceSN);
            profile.SetValue("Condition", "TestName", _SearchCondition.TestName);

            // When a filter is null, only its enable flag is written. The old value key stays in
            // the file but is skipped on the next load because its flag is false.
            if (_SearchCondition.DeviceCategory != null)
            {
                profile.SetValue("Condition", "Category", _SearchCondition.DeviceCategory);
                profile.SetValue("Condition", "IsCategoryEnable", true);
            }
            else profile.SetValue("Condition", "IsCategoryEnable", false);

            if (_SearchCondition.IsPassed != null)
            {
                profile.SetValue("Condition", "IsPassEnable", true);
                profile.SetValue("Condition", "IsPassed", _SearchCondition.IsPassed.Value);
            }
            else profile.SetValue("Condition", "IsPassEnable", false);

            if (_SearchCondition.ResultType != null)
            {
                profile.SetValue("Condition", "IsResultTypeEnable", true);
                profile.SetValue("Condition", "ResultType", _SearchCondition.ResultType == TResultType.AsFound ? 0 : 1);
            }
            else profile.SetValue("Condition", "IsResultTypeEnable", false);

            if (_SearchCondition.ExecutedStartTime != null)
            {
                profile.SetValue("Condition", "ExecutedStartTimeEnable", true);
                // Only the date part is stored, in yyyy-MM-dd form, which DateTime.Parse in the
                // constructor reads back.
                profile.SetValue("Condition", "ExecutedStartTime", _SearchCondition.ExecutedStartTime.Value.ToString("yyyy-MM-dd"));
            }
            else profile.SetValue("Condition", "ExecutedStartTimeEnable", false);

            if (_SearchCondition.ExecutedEndTime != null)
            {
                profile.SetValue("Condition", "ExecutedEndTimeEnable", true);
                profile.SetValue("Condition", "ExecutedEndTime", _SearchCondition.ExecutedEndTime.Value.ToString("yyyy-MM-dd"));
            }
            else profile.SetValue("Condition", "ExecutedEndTimeEnable", false);

            // Setting DialogResult on a form shown with ShowDialog closes it. This is the only
            // place in the form that sets OK.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Redraws all eight tail texts from _SearchCondition. A null filter shows the localized
        /// search-all text. Category and result type show the localized description of their enum
        /// value, and passed shows yes or no.
        /// </summary>
        private void RefreshItems()
        {
            liDUTName.TailText = _SearchCondition.DeviceName;
            liDUTSN.TailText = _SearchCondition.DeviceSN;
            liTestName.TailText = _SearchCondition.TestName;
            liOperator.TailText = _SearchCondition.Operator;
            // The stored int is cast to InstrumentCategory to look up its description key, which
            // is then localized.
            liDUTCategory.TailText = _SearchCondition.DeviceCategory == null ? Resources.StringsManager.GetString("DRADETO_Task_Search_All") : Resources.StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription((InstrumentCategory)_SearchCondition.DeviceCategory.Value));
            liResultType.TailText = _SearchCondition.ResultType == null ? Resources.StringsManager.GetString("DRADETO_Task_Search_All") : _SearchCondition.ResultType.Value == TResultType.AsFound ? Resources.StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(TResultType.AsFound)) : Resources.StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(TResultType.AsLeft));
            liIsPassed.TailText = _SearchCondition.IsPassed == null ? Resources.StringsManager.GetString("DRADETO_Task_Search_All") : _SearchCondition.IsPassed.Value == true ? Resources.StringsManager.GetString("DRADETO_Yes") : Resources.StringsManager.GetString("DRADETO_No");           
            // Dates show as start-end in yyyy/MM/dd, with a missing side left empty. For example,
            // a start date with no end shows the date followed by a bare dash.
            liExecutedTime.TailText = (_SearchCondition.ExecutedStartTime == null && _SearchCondition.ExecutedEndTime == null) ? Resources.StringsManager.GetString("DRADETO_Task_Search_All") :
                                      string.Format("{0}-{1}", _SearchCondition.ExecutedStartTime == null ? "" : _SearchCondition.ExecutedStartTime.Value.ToString("yyyy/MM/dd"), _SearchCondition.ExecutedEndTime == null ? "" : _SearchCondition.ExecutedEndTime.Value.ToString("yyyy/MM/dd"));
        }

        /// <summary>
        /// Rebuilds the condition and redraws the list. The profile is not touched here; it changes
        /// only when the bottom button saves.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            _SearchCondition = null;
            _SearchCondition = new ResultSearchCondition();
            RefreshItems();
        }

        /// <summary>
        /// Edits the operator text with a keypad pre-filled from the current tail text, allowing up
        /// to 16 characters or none. Cancel changes nothing, while OK updates both the condition
        /// and the tail text. The dialog is disposed by hand, since closing a form shown with
        /// ShowDialog does not dispose it.
        /// </summary>
        private void liOperator_Tapped(object sender, EventArgs e)
        {
            KeypadBox dialog = new KeypadBox();
            dialog.PadText = liOperator.TailText;
            dialog.MaxLength = 16;
            dialog.IsEmptyable = true;
            dialog.Title = liOperator.HeadText;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                _SearchCondition.Operator = dialog.PadText;
                liOperator.TailText = dialog.PadText;
            }
            dialog.Dispose();
        }

        /// <summary>
        /// Lets the user pick AsFound, AsLeft or all for the result type.
        /// </summary>
        private void liResultType_Tapped(object sender, EventArgs e)
        {
            // The order of these items matters. The code below maps the selection 0 to AsFound
            // and any other non-minus-one selection to AsLeft.
            RadioListForm.RadioListItem[] items = new RadioListForm.RadioListItem[]
           {
               new RadioListForm.RadioListItem(Resources.StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(TResultType.AsFound)), (int)TResultType.AsFound),
               new RadioListForm.RadioListItem(Resources.StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(TResultType.AsLeft)), (int)TResultType.AsLeft),                
               new RadioListForm.RadioListItem(Resources.StringsManager.GetString("DRADETO_Task_Search_All"), -1)         
           };
            RadioListForm dialog = new RadioListForm(liResultType.HeadText, items);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // -1 clears the filter, so results of either type match.
                if (dialog.SelectedIndex == -1)
                {
                    _SearchCondition.ResultType = new TResultType?();
                    liResultType.TailText = Resources.StringsManager.GetString("DRADETO_Task_Search_All");
                }
                else
                {
                    _SearchCondition.ResultType = dialog.SelectedIndex == 0 ? TResultType.AsFound : TResultType.AsLeft;
                    liResultType.TailText = _SearchCondition.ResultType == TResultType.AsFound ? Resources.StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(TResultType.AsFound)) : Resources.StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(TResultType.AsLeft));
                }
            }
            dialog.Dispose();
        }

        /// <summary>
        /// Lets the user pick passed, not passed or all, with the list in the order No, Yes, All.
        /// </summary>
        private void liIsPassed_Tapped(object sender, EventArgs e)
        {
            RadioListForm.RadioListItem[] items = new RadioListForm.RadioListItem[]
           {
               new RadioListForm.RadioListItem(Resources.StringsManager.GetString("DRADETO_No"), 0),
               new RadioListForm.RadioListItem(Resources.StringsManager.GetString("DRADETO_Yes"), 1),               
               new RadioListForm.RadioListItem(Resources.StringsManager.GetString("DRADETO_Task_Search_All"), -1)         
           };
            RadioListForm dialog = new RadioListForm(liIsPassed.HeadText, items);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                if (dialog.SelectedIndex == -1)
                {
                    _SearchCondition.IsPassed = new bool?();
                    liIsPassed.TailText = Resources.StringsManager.GetString("DRADETO_Task_Search_All");
                }
                else
                {
                    // Selection 0 means not passed; any other selection besides -1 means passed.
                    _SearchCondition.IsPassed = dialog.SelectedIndex == 0 ? false : true;
                    liIsPassed.TailText = _SearchCondition.IsPassed == true ? Resources.StringsManager.GetString("DRADETO_Yes") : Resources.StringsManager.GetString("DRADETO_No");
                }
            }
            dialog.Dispose();
        }

        /// <summary>
        /// Hands the current start and end to DateRangeForm. On OK, each side is kept only if its
        /// enable box was set, so either end of the range can be left open.
        /// </summary>
        private void liExecutedTime_Tapped(object sender, EventArgs e)
        {
            DateRangeForm dialog = new DateRangeForm(_SearchCondition.ExecutedStartTime, _SearchCondition.ExecutedEndTime);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                if (dialog.StartTimeEnable)
                    _SearchCondition.ExecutedStartTime = dialog.StartTime;
                else
                    _SearchCondition.ExecutedStartTime = new DateTime?();
                if (dialog.EndTimeEnable)
                    _SearchCondition.ExecutedEndTime = dialog.EndTime;
                else
                    _SearchCondition.ExecutedEndTime = new DateTime?();
                // The tail text uses the same format as RefreshItems; keep the two in step if
                // either changes.
                if (_SearchCondition.ExecutedStartTime != null || _SearchCondition.ExecutedEndTime != null)
                {
                    liExecutedTime.TailText = string.Format("{0}-{1}", _SearchCondition.ExecutedStartTime == null ? "" : _SearchCondition.ExecutedStartTime.Value.ToString("yyyy/MM/dd"), _SearchCondition.ExecutedEndTime == null ? "" : _SearchCondition.ExecutedEndTime.Value.ToString("yyyy/MM/dd"));
                }
                else
                {
                    liExecutedTime.TailText = Resources.StringsManager.GetString("DRADETO_Task_Search_All");
                }
            }
            dialog.Dispose();
        }

        /// <summary>
        /// Same keypad flow as liOperator_Tapped, here for the device name.
        /// </summary>
        private void liDUTName_Tapped(object sender, EventArgs e)
        {
            KeypadBox dialog = new KeypadBox();
            dialog.PadText = liDUTName.TailText;
            dialog.MaxLength = 16;
            dialog.IsEmptyable = true;
            dialog.Title = liDUTName.HeadText;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                _SearchCondition.DeviceName = dialog.PadText;
                liDUTName.TailText = dialog.PadText;
            }
            dialog.Dispose();
        }

        /// <summary>
        /// Same keypad flow as liOperator_Tapped, here for the device serial number.
        /// </summary>
        private void liDUTSN_Tapped(object sender, EventArgs e)
        {
            KeypadBox dialog = new KeypadBox();
            dialog.PadText = liDUTSN.TailText;
            dialog.MaxLength = 16;
            dialog.IsEmptyable = true;
            dialog.Title = liDUTSN.HeadText;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                _SearchCondition.DeviceSN = dialog.PadText;
                liDUTSN.TailText = dialog.PadText;
            }
            dialog.Dispose();
        }

        /// <summary>
        /// Lets the user pick one instrument category or all.
        /// </summary>
        private void liDUTCategory_Tapped(object sender, EventArgs e)
        {
            RadioListForm.RadioListItem[] items = new RadioListForm.RadioListItem[]
           {
               new RadioListForm.RadioListItem(Resources.StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(InstrumentCategory.RTD)), (int)InstrumentCategory.RTD),
               new RadioListForm.RadioListItem(Resources.StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(InstrumentCategory.TC)), (int)InstrumentCategory.TC),
               new RadioListForm.RadioListItem(Resources.StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(InstrumentCategory.Thermistor)), (int)InstrumentCategory.Thermistor),
               new RadioListForm.RadioListItem(Resources.StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(InstrumentCategory.Transmitter)), (int)InstrumentCategory.Transmitter),
               new RadioListForm.RadioListItem(Resources.StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(InstrumentCategory.Switch)), (int)InstrumentCategory.Switch),
               new RadioListForm.RadioListItem(Resources.StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(InstrumentCategory.LiquidInGlassThermometer)), (int)InstrumentCategory.LiquidInGlassThermometer),
               new RadioListForm.RadioListItem(Resources.StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(InstrumentCategory.TemperatureController)), (int)InstrumentCategory.TemperatureController),
               new RadioListForm.RadioListItem(Resources.StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(InstrumentCategory.BimetallicThermometer)), (int)InstrumentCategory.BimetallicThermometer),
               new RadioListForm.RadioListItem(Resources.StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(InstrumentCategory.FilledSystemThermometer)), (int)InstrumentCategory.FilledSystemThermometer),
               new RadioListForm.RadioListItem(Resources.StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(InstrumentCategory.ThermometersForTransformerWindings)), (int)InstrumentCategory.ThermometersForTransformerWindings),
               new RadioListForm.RadioListItem(Resources.StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(InstrumentCategory.SurfaceThermometer)), (int)InstrumentCategory.SurfaceThermometer),
               new RadioListForm.RadioListItem(Resources.StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(InstrumentCategory.DigitalThermometer)), (int)InstrumentCategory.DigitalThermometer),
               new RadioListForm.RadioListItem(Resources.StringsManager.GetString("DRADETO_Task_Search_All"), 0)         
           };
            RadioListForm dialog = new RadioListForm(liDUTCategory.HeadText, items);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // A selection of 0 clears the filter. Any other selection is stored directly as
                // the category number and cast back to InstrumentCategory for its text.
                if (dialog.SelectedIndex == 0)
                {
                    _SearchCondition.DeviceCategory = new int?();
                    liDUTCategory.TailText = Resources.StringsManager.GetString("DRADETO_Task_Search_All");
                }
                else
                {
                    _SearchCondition.DeviceCategory = dialog.SelectedIndex;
                    liDUTCategory.TailText = Resources.StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription((InstrumentCategory)_SearchCondition.DeviceCategory.Value));
                }
            }
            dialog.Dispose();
        }

        /// <summary>
        /// Same keypad flow as liOperator_Tapped, here for the test name.
        /// </summary>
        private void liTestName_Tapped(object sender, EventArgs e)
        {
            KeypadBox dialog = new KeypadBox();
            dialog.PadText = liTestName.TailText;
            dialog.MaxLength = 16;
            dialog.IsEmptyable = true;
            dialog.Title = liTestName.HeadText;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                _SearchCondition.TestName = dialog.PadText;
                liTestName.TailText = dialog.PadText;
            }
            dialog.Dispose();
        }

        /// <summary>
        /// Releases the designer container if one exists, then runs the base form's own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Eight 55-pixel list items are stacked in the panel at y 0, 55, 110 and so on up to 385:
        /// DUT name, SN, category, test name, operator, result type, passed and executed time.
        /// Together they are 440 pixels tall in a 420-pixel panel, so the panel auto-scrolls. The
        /// toolbar at x 540 holds the reset button. liTestName and liDUTCategory get their head
        /// text only from their localizable keywords.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.btnReset = new DRADETO.Windows.Forms.ucToolButton();
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.liOperator = new DRADETO.Windows.Forms.ucListItem();
            this.liResultType = new DRADETO.Windows.Forms.ucListItem();
            this.liIsPassed = new DRADETO.Windows.Forms.ucListItem();
            this.liExecutedTime = new DRADETO.Windows.Forms.ucListItem();
            this.pnl = new DRADETO.Windows.Forms.ucPanel();
            this.liTestName = new DRADETO.Windows.Forms.ucListItem();
            this.liDUTName = new DRADETO.Windows.Forms.ucListItem();
            this.liDUTCategory = new DRADETO.Windows.Forms.ucListItem();
            this.liDUTSN = new DRADETO.Windows.Forms.ucListItem();
            this.toolBar.SuspendLayout();
            this.pnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnReset);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // btnReset
            // 
            this.btnReset.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnReset.IsDownBorder = true;
            this.btnReset.Location = new System.Drawing.Point(10, 80);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(80, 80);
            this.btnReset.TabIndex = 5;
            this.btnReset.TransParent = true;
            this.btnReset.Tapped += new System.EventHandler(this.btnReset_Click);
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Task_SearchCondition";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "Search Condition";
            // 
            // liOperator
            // 
            this.liOperator.HeadText = "Operator";
            this.liOperator.LocalizableHeadTextKeyword = "DRADETO_Task_Operator";
            this.liOperator.Location = new System.Drawing.Point(4, 220);
            this.liOperator.Name = "liOperator";
            this.liOperator.Size = new System.Drawing.Size(530, 55);
            this.liOperator.TabIndex = 2;
            this.liOperator.Tapped += new System.EventHandler(this.liOperator_Tapped);
            // 
            // liResultType
            // 
            this.liResultType.HeadText = "Result Type";
            this.liResultType.LocalizableHeadTextKeyword = "DRADETO_Task_ResultType";
            this.liResultType.Location = new System.Drawing.Point(4, 275);
            this.liResultType.Name = "liResultType";
            this.liResultType.Size = new System.Drawing.Size(530, 55);
            this.liResultType.TabIndex = 3;
            this.liResultType.Tapped += new System.EventHandler(this.liResultType_Tapped);
            // 
            // liIsPassed
            // 
            this.liIsPassed.HeadText = "Passed";
            this.liIsPassed.LocalizableHeadTextKeyword = "DRADETO_Task_Passed";
            this.liIsPassed.Location = new System.Drawing.Point(4, 330);
            this.liIsPassed.Name = "liIsPassed";
            this.liIsPassed.Size = new System.Drawing.Size(530, 55);
            this.liIsPassed.TabIndex = 4;
            this.liIsPassed.Tapped += new System.EventHandler(this.liIsPassed_Tapped);
            // 
            // liExecutedTime
            // 
            this.liExecutedTime.HeadText = "Execute Date";
            this.liExecutedTime.LocalizableHeadTextKeyword = "DRADETO_Task_ExecDateTime";
            this.liExecutedTime.Location = new System.Drawing.Point(4, 385);
            this.liExecutedTime.Name = "liExecutedTime";
            this.liExecutedTime.Size = new System.Drawing.Size(530, 55);
            this.liExecutedTime.TabIndex = 5;
            this.liExecutedTime.Tapped += new System.EventHandler(this.liExecutedTime_Tapped);
            // 
            // pnl
            // 
            this.pnl.AutoScroll = true;
            this.pnl.Controls.Add(this.liTestName);
            this.pnl.Controls.Add(this.liDUTName);
            this.pnl.Controls.Add(this.liDUTCategory);
            this.pnl.Controls.Add(this.liDUTSN);
            this.pnl.Controls.Add(this.liResultType);
            this.pnl.Controls.Add(this.liExecutedTime);
            this.pnl.Controls.Add(this.liOperator);
            this.pnl.Controls.Add(this.liIsPassed);
            this.pnl.Location = new System.Drawing.Point(0, 60);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(540, 420);
            // 
            // liTestName
            // 
            this.liTestName.LocalizableHeadTextKeyword = "DRADETO_Task_TestName";
            this.liTestName.Location = new System.Drawing.Point(4, 165);
            this.liTestName.Name = "liTestName";
            this.liTestName.Size = new System.Drawing.Size(530, 55);
            this.liTestName.TabIndex = 9;
            this.liTestName.Tapped += new System.EventHandler(this.liTestName_Tapped);
            // 
            // liDUTName
            // 
            this.liDUTName.HeadText = "DUT name";
            this.liDUTName.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_Name";
            this.liDUTName.Location = new System.Drawing.Point(4, 0);
            this.liDUTName.Name = "liDUTName";
            this.liDUTName.Size = new System.Drawing.Size(530, 55);
            this.liDUTName.TabIndex = 8;
            this.liDUTName.Tapped += new System.EventHandler(this.liDUTName_Tapped);
            // 
            // liDUTCategory
            // 
            this.liDUTCategory.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_Category";
            this.liDUTCategory.Location = new System.Drawing.Point(4, 110);
            this.liDUTCategory.Name = "liDUTCategory";
            this.liDUTCategory.Size = new System.Drawing.Size(530, 55);
            this.liDUTCategory.TabIndex = 7;
            this.liDUTCategory.Tapped += new System.EventHandler(this.liDUTCategory_Tapped);
            // 
            // liDUTSN
            // 
            this.liDUTSN.HeadText = "DUT SN";
            this.liDUTSN.LocalizableHeadTextKeyword = "DRADETO_Task_Instrument_SN";
            this.liDUTSN.Location = new System.Drawing.Point(4, 55);
            this.liDUTSN.Name = "liDUTSN";
            this.liDUTSN.Size = new System.Drawing.Size(530, 55);
            this.liDUTSN.TabIndex = 6;
            this.liDUTSN.Tapped += new System.EventHandler(this.liDUTSN_Tapped);
            // 
            // ResultSearchForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ResultSearchForm";
            this.Text = "ResultSearchForm";
            this.toolBar.ResumeLayout(false);
            this.pnl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
