/*
 * Lets the user build an instrument search condition from category, name, serial number, executed
 * state and a creation-date range, and saves it to a profile file so the next opening starts from
 * the same values. The constructor reads the saved condition into _SearchCondition and shows it
 * through RefreshItems. Each tap handler opens a picker dialog, updates one field, and updates
 * that item's text directly. The bottom toolbar button recomputes SearchAll, writes every field
 * back to the profile, and returns OK. Callers read the result through SearchCondition.
 */
using System;
using DRADETO.Documenting.Instruments;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.IO.Profile;

namespace DRADETO.UI.Documenting.Instrument
{
    public class InstrumentSearchForm : ucForm
    {
        /// <summary>
        /// Only disposed in Dispose when non-null; InitializeComponent does not assign it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The one condition instance that every handler edits in place and the SearchCondition
        /// property hands out; btnReset_Click and the property setter are the only places it is
        /// replaced.
        /// </summary>
        private InstrumentSearchCondition _SearchCondition = null;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListItem liCategory;
        private ucToolButton btnReset;
        /// <summary>
        /// Backed by InstrumentSearchCondition.config under the profiles folder; all reads and
        /// writes use the "Condition" section.
        /// </summary>
        private iProfile profile;
        private ucListItem liSN;
        private ucListItem liName;
        private ucListItem liCreateTime;
        private ucListItem liExecuted;

        public InstrumentSearchForm() : base()
        {
            InitializeComponent();
            // The profile must exist before the condition is loaded below, since every field comes
            // from it.
            this.profile = new iProfile(string.Format(@"{0}\task\InstrumentSearchCondition.config", DRADETO.Core.FilePath.Profiles));
            //加载搜索条件
            this._SearchCondition = new InstrumentSearchCondition();
            // bool.Parse and int.Parse throw FormatException when a stored value can't be parsed,
            // so a malformed profile makes the constructor throw. SearchAll read here is replaced
            // anyway when BottomButton_Tapped recomputes it.
            this._SearchCondition.SearchAll = bool.Parse(this.profile.GetValue("Condition", "SearchAll", "true"));
            this._SearchCondition.Name = this.profile.GetValue("Condition", "Name", string.Empty);
            this._SearchCondition.Sn = this.profile.GetValue("Condition", "SN", string.Empty);
            // Each optional filter has an Enable flag next to its value. The value is read only
            // when the flag is true, so a stale value left in the file after the filter was turned
            // off is ignored and the field becomes null, meaning no filter.
            if (bool.Parse(this.profile.GetValue("Condition", "IsCategoryEnable", "false")))
                this._SearchCondition.Category = int.Parse(this.profile.GetValue("Condition", "Category", "0"));
            else
                this._SearchCondition.Category = null;
            if (bool.Parse(this.profile.GetValue("Condition", "IsExecuteEnable", "false")))
                this._SearchCondition.IsExecuted = bool.Parse(this.profile.GetValue("Condition", "IsExecute", "false"));
            else
                this._SearchCondition.IsExecuted = null;
            // Dates are stored as yyyy-MM-dd by BottomButton_Tapped and read back with
            // DateTime.Parse; if the enable flag is set but the value key is missing, today's date
            // is used.
            if (bool.Parse(this.profile.GetValue("Condition", "CreateStartTimeEnable", "false")))
                this._SearchCondition.CreateStartTime = DateTime.Parse(this.profile.GetValue("Condition", "CreateStartTime", DateTime.Now.ToString("yyyy-MM-dd")));
            else
                this._SearchCondition.CreateStartTime = null;
            if (bool.Parse(this.profile.GetValue("Condition", "CreateEndTimeEnable", "false")))
                this._SearchCondition.CreateEndTime = DateTime.Parse(this.profile.GetValue("Condition", "CreateEndTime", DateTime.Now.ToString("yyyy-MM-dd")));
            else
                this._SearchCondition.CreateEndTime = null;
            // Layout is suspended while the button image is set and all five item texts are
            // filled, so the form lays out once.
            this.SuspendLayout();
            this.btnReset.Image = DRADETO.Resources.ImagesManager.Refresh;
            // With DialogResult None, tapping the bottom button does not return a result by
            // itself; the handler first saves the profile and then sets OK.
            this.toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.toolBar.BottomButton.Tapped += BottomButton_Tapped;
            this.RefreshItems();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Persists the current condition, then returns OK to the caller.
        /// </summary>
        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            // SearchAll is true only when every filter is null or an empty string. For example, a
            // Name of "A1" with all other fields null gives false.
            if (this._SearchCondition.Category != null || this._SearchCondition.CreateStartTime != null || this._SearchCondition.CreateEndTime != null || this._SearchCondition.IsExecuted != null || !string.IsNullOrEmpty(this._SearchCondition.Name) || !string.IsNullOrEmpty(this._SearchCondition.Sn))
                this._SearchCondition.SearchAll = false;
            else
                this._SearchCondition.SearchAll = true;
            this.profile.SetValue("Condition", "SearchAll", this._SearchCondition.SearchAll);
            //保存上一次的搜索条件
            this.profile.SetValue("Condition", "Name", this._SearchCondition.Name);
            this.profile.SetValue("Condition", "SN", this._SearchCondition.Sn);
            // Category is written only when set; when cleared, only IsCategoryEnable=false is
            // written and the old Category value stays in the file, where the constructor skips
            // it. The executed and date blocks below follow the same pattern.
            if (this._SearchCondition.Category != null)
            {
                this.profile.SetValue("Condition", "Category", this._SearchCondition.Category);
                this.profile.SetValue("Condition", "IsCategoryEnable", true);
            }
            else
                this.profile.SetValue("Condition", "IsCategoryEnable", false);
            if (this._SearchCondition.IsExecuted != null)
            {
                this.profile.SetValue("Condition", "IsExecuteEnable", true);
                this.profile.SetValue("Condition", "IsExecute", this._SearchCondition.IsExecuted.Value);
            }
            else
                this.profile.SetValue("Condition", "IsExecuteEnable", false);
            if (this._SearchCondition.CreateStartTime != null)
            {
                this.profile.SetValue("Condition", "CreateStartTimeEnable", true);
                // Saved as yyyy-MM-dd, the form the constructor parses back. Any time of day in
                // the value is dropped.
                this.profile.SetValue("Condition", "CreateStartTime", this._SearchCondition.CreateStartTime.Value.ToString("yyyy-MM-dd"));
            }
            else
                this.profile.SetValue("Condition", "CreateStartTimeEnable", false);
            if (this._SearchCondition.CreateEndTime != null)
            {
                this.profile.SetValue("Condition", "CreateEndTimeEnable", true);
                this.profile.SetValue("Condition", "CreateEndTime", this._SearchCondition.CreateEndTime.Value.ToString("yyyy-MM-dd"));
            }
            else
                this.profile.SetValue("Condition", "CreateEndTimeEnable", false);
            // Set last, so the profile is fully written before the caller sees OK.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Rebuilds every item's tail text from _SearchCondition. The tap handlers produce the same
        /// texts for the single field they change.
        /// </summary>
        private void RefreshItems()
        {
            // A category number is cast to InstrumentCategory, and its enum description is used as
            // the string resource key. Null shows the shared All text.
            this.liCategory.TailText = this._SearchCondition.Category != null ? DRADETO.Resources.StringsManager.GetString(((DRADETO.Documenting.Types.InstrumentCategory)this._SearchCondition.Category.Value).GetEnumDescription()) : DRADETO.Resources.StringsManager.GetString("DRADETO_Task_Search_All");
            this.liName.TailText = this._SearchCondition.Name;
            this.liSN.TailText = this._SearchCondition.Sn;
            this.liExecuted.TailText = this._SearchCondition.IsExecuted != null ? (this._SearchCondition.IsExecuted.Value ? DRADETO.Resources.StringsManager.GetString("DRADETO_Yes") : DRADETO.Resources.StringsManager.GetString("DRADETO_No")) : DRADETO.Resources.StringsManager.GetString("DRADETO_Task_Search_All");
            // Shows All when both bounds are null; otherwise it shows "start-end" in yyyy/MM/dd
            // with a missing bound left blank, so a range with only an end date starts with a
            // dash.
            this.liCreateTime.TailText = (this._SearchCondition.CreateStartTime == null && this._SearchCondition.CreateEndTime == null) ? DRADETO.Resources.StringsManager.GetString("DRADETO_Task_Search_All") : string.Format("{0}-{1}", this._SearchCondition.CreateStartTime != null ? this._SearchCondition.CreateStartTime.Value.ToString("yyyy/MM/dd") : "", this._SearchCondition.CreateEndTime != null ? this._SearchCondition.CreateEndTime.Value.ToString("yyyy/MM/dd") : "");
        }

        /// <summary>
        /// Replaces the condition with a new default instance and redraws the items. Nothing is
        /// written to the profile until BottomButton_Tapped runs.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            this._SearchCondition = null;
            this._SearchCondition = new InstrumentSearchCondition();
            this.RefreshItems();
        }

        #region OnTaped
        /// <summary>
        /// Offers the twelve instrument categories, each carrying its enum's int value, plus a
        /// final All entry carrying 0.
        /// </summary>
        private void liCategory_Tapped(object sender, EventArgs e)
        {
            System.Collections.Generic.List<RadioListForm.RadioListItem> items = new System.Collections.Generic.List<RadioListForm.RadioListItem>();
            items.Add(new RadioListForm.RadioListItem(DRADETO.Resources.StringsManager.GetString(DRADETO.Documenting.Types.InstrumentCategory.RTD.GetEnumDescription()), (int)DRADETO.Documenting.Types.InstrumentCategory.RTD));
            items.Add(new RadioListForm.RadioListItem(DRADETO.Resources.StringsManager.GetString(DRADETO.Documenting.Types.InstrumentCategory.TC.GetEnumDescription()), (int)DRADETO.Documenting.Types.InstrumentCategory.TC));
            items.Add(new RadioListForm.RadioListItem(DRADETO.Resources.StringsManager.GetString(DRADETO.Documenting.Types.InstrumentCategory.Thermistor.GetEnumDescription()), (int)DRADETO.Documenting.Types.InstrumentCategory.Thermistor));
            items.Add(new RadioListForm.RadioListItem(DRADETO.Resources.StringsManager.GetString(DRADETO.Documenting.Types.InstrumentCategory.Transmitter.GetEnumDescription()), (int)DRADETO.Documenting.Types.InstrumentCategory.Transmitter));
            items.Add(new RadioListForm.RadioListItem(DRADETO.Resources.StringsManager.GetString(DRADETO.Documenting.Types.InstrumentCategory.Switch.GetEnumDescription()), (int)DRADETO.Documenting.Types.InstrumentCategory.Switch));
            items.Add(new RadioListForm.RadioListItem(DRADETO.Resources.StringsManager.GetString(DRADETO.Documenting.Types.InstrumentCategory.LiquidInGlassThermometer.GetEnumDescription()), (int)DRADETO.Documenting.Types.InstrumentCategory.LiquidInGlassThermometer));
            items.Add(new RadioListForm.RadioListItem(DRADETO.Resources.StringsManager.GetString(DRADETO.Documenting.Types.InstrumentCategory.TemperatureController.GetEnumDescription()), (int)DRADETO.Documenting.Types.InstrumentCategory.TemperatureController));
            items.Add(new RadioListForm.RadioListItem(DRADETO.Resources.StringsManager.GetString(DRADETO.Documenting.Types.InstrumentCategory.BimetallicThermometer.GetEnumDescription()), (int)DRADETO.Documenting.Types.InstrumentCategory.BimetallicThermometer));
            items.Add(new RadioListForm.RadioListItem(DRADETO.Resources.StringsManager.GetString(DRADETO.Documenting.Types.InstrumentCategory.FilledSystemThermometer.GetEnumDescription()), (int)DRADETO.Documenting.Types.InstrumentCategory.FilledSystemThermometer));
            items.Add(new RadioListForm.RadioListItem(DRADETO.Resources.StringsManager.GetString(DRADETO.Documenting.Types.InstrumentCategory.ThermometersForTransformerWindings.GetEnumDescription()), (int)DRADETO.Documenting.Types.InstrumentCategory.ThermometersForTransformerWindings));
            items.Add(new RadioListForm.RadioListItem(DRADETO.Resources.StringsManager.GetString(DRADETO.Documenting.Types.InstrumentCategory.SurfaceThermometer.GetEnumDescription()), (int)DRADETO.Documenting.Types.InstrumentCategory.SurfaceThermometer));
            items.Add(new RadioListForm.RadioListItem(DRADETO.Resources.StringsManager.GetString(DRADETO.Documenting.Types.InstrumentCategory.DigitalThermometer.GetEnumDescription()), (int)DRADETO.Documenting.Types.InstrumentCategory.DigitalThermometer));
            items.Add(new RadioListForm.RadioListItem(DRADETO.Resources.StringsManager.GetString("DRADETO_Task_Search_All"), 0));
            RadioListForm form = new RadioListForm(this.liCategory.HeadText, items.ToArray());
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // A SelectedIndex of 0 clears the category filter; any other value is stored as
                // the category number and cast back to InstrumentCategory for display.
                if (form.SelectedIndex == 0)
                {
                    this._SearchCondition.Category = null;
                    this.liCategory.TailText = DRADETO.Resources.StringsManager.GetString("DRADETO_Task_Search_All");
                }
                else
                {
                    this._SearchCondition.Category = form.SelectedIndex;
                    this.liCategory.TailText = DRADETO.Resources.StringsManager.GetString(((DRADETO.Documenting.Types.InstrumentCategory)this._SearchCondition.Category.Value).GetEnumDescription());
                }
            }
            // Disposed whatever the dialog returned.
            form.Dispose();
        }

        /// <summary>
        /// Edits the name filter in a keypad seeded with the current text, limited to 16
        /// characters. Empty input is allowed, and an empty Name counts as no filter in
        /// BottomButton_Tapped.
        /// </summary>
        private void liName_Tapped(object sender, EventArgs e)
        {
            KeypadBox form = new KeypadBox();
            form.PadText = this.liName.TailText;
            form.MaxLength = 16;
            form.Title = this.liName.HeadText;
            form.IsEmptyable = true;
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this._SearchCondition.Name = form.PadText;
                this.liName.TailText = form.PadText;
            }
            form.Dispose();
        }

        /// <summary>
        /// Same as liName_Tapped but for the serial number; an empty result likewise means no
        /// serial-number filter.
        /// </summary>
        private void liSN_Tapped(object sender, EventArgs e)
        {
            KeypadBox form = new KeypadBox();
            form.PadText = this.liSN.TailText;
            form.MaxLength = 16;
            form.Title = this.liSN.HeadText;
            form.IsEmptyable = true;
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this._SearchCondition.Sn = form.PadText;
                this.liSN.TailText = form.PadText;
            }
            form.Dispose();
        }

        /// <summary>
        /// The three entries carry values 0 (No), 1 (Yes) and -1 (All).
        /// </summary>
        private void liExecuted_Tapped(object sender, EventArgs e)
        {
            System.Collections.Generic.List<RadioListForm.RadioListItem> items = new System.Collections.Generic.List<RadioListForm.RadioListItem>();
            items.Add(new RadioListForm.RadioListItem(DRADETO.Resources.StringsManager.GetString("DRADETO_No"), 0));
            items.Add(new RadioListForm.RadioListItem(DRADETO.Resources.StringsManager.GetString("DRADETO_Yes"), 1));
            items.Add(new RadioListForm.RadioListItem(DRADETO.Resources.StringsManager.GetString("DRADETO_Task_Search_All"), -1));
            RadioListForm form = new RadioListForm(this.liExecuted.HeadText, items.ToArray());
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // A SelectedIndex of -1 clears the filter. Otherwise 0 maps to false and any other
                // value to true.
                if (form.SelectedIndex == -1)
                {
                    this._SearchCondition.IsExecuted = null;
                    this.liExecuted.TailText = DRADETO.Resources.StringsManager.GetString("DRADETO_Task_Search_All");
                }
                else
                {
                    this._SearchCondition.IsExecuted = (form.SelectedIndex == 0 ? false : true);
                    this.liExecuted.TailText = this._SearchCondition.IsExecuted.Value ? DRADETO.Resources.StringsManager.GetString("DRADETO_Yes") : DRADETO.Resources.StringsManager.GetString("DRADETO_No");
                }
            }
            form.Dispose();
        }

        /// <summary>
        /// Opens the date-range dialog seeded with the current nullable bounds. On OK, each bound
        /// is kept only if its enable flag is set and becomes null otherwise.
        /// </summary>
        private void liCreateTime_Tapped(object sender, EventArgs e)
        {
            DateRangeForm form = new DateRangeForm(this._SearchCondition.CreateStartTime, this._SearchCondition.CreateEndTime);
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (form.StartTimeEnable)
                    this._SearchCondition.CreateStartTime = form.StartTime;
                else
                    this._SearchCondition.CreateStartTime = null;
                if (form.EndTimeEnable)
                    this._SearchCondition.CreateEndTime = form.EndTime;
                else
                    this._SearchCondition.CreateEndTime = null;
                // Uses the same "start-end" formatting as RefreshItems, falling back to the All
                // text when both bounds are null.
                if (this._SearchCondition.CreateStartTime != null || this._SearchCondition.CreateEndTime != null)
                    this.liCreateTime.TailText = string.Format("{0}-{1}", this._SearchCondition.CreateStartTime != null ? this._SearchCondition.CreateStartTime.Value.ToString("yyyy/MM/dd") : "", this._SearchCondition.CreateEndTime != null ? this._SearchCondition.CreateEndTime.Value.ToString("yyyy/MM/dd") : "");
                else
                {
                    this.liCreateTime.TailText = DRADETO.Resources.StringsManager.GetString("DRADETO_Task_Search_All");
                }
            }
            form.Dispose();
        }
        #endregion

        #region Init Form
        /// <summary>
        /// Disposes the designer container when disposing managed resources, then lets the base
        /// form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the controls on a 640x480 borderless form. The five 530x55 list items
        /// are stacked from y=60 in steps of 55, in the order category, name, serial number,
        /// executed, create time. The reset button sits inside the toolbar at x=540. The Tapped
        /// events are wired here, except for the bottom button, which the constructor wires.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new DRADETO.UI.Components.ucTitleBar();
            this.toolBar = new DRADETO.UI.Components.ucToolBar();
            this.liCategory = new DRADETO.Windows.Forms.ucListItem();
            this.btnReset = new DRADETO.Windows.Forms.ucToolButton();
            this.liSN = new DRADETO.Windows.Forms.ucListItem();
            this.liName = new DRADETO.Windows.Forms.ucListItem();
            this.liCreateTime = new DRADETO.Windows.Forms.ucListItem();
            this.liExecuted = new DRADETO.Windows.Forms.ucListItem();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Task_SearchCondition";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Search Condition";
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnReset);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // liCategory
            // 
            this.liCategory.HeadText = "Category";
            this.liCategory.LocalizableHeadTextKeyword = "DRADETO_Task_Category";
            this.liCategory.Location = new System.Drawing.Point(5, 60);
            this.liCategory.Name = "liCategory";
            this.liCategory.Size = new System.Drawing.Size(530, 55);
            this.liCategory.TabIndex = 2;
            this.liCategory.Tapped += new System.EventHandler(this.liCategory_Tapped);
            // 
            // btnReset
            // 
            this.btnReset.IsDownBorder = true;
            this.btnReset.Location = new System.Drawing.Point(10, 80);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(80, 80);
            this.btnReset.TabIndex = 3;
            this.btnReset.TransParent = true;
            this.btnReset.Tapped += new System.EventHandler(this.btnReset_Click);
            // 
            // liSN
            // 
            this.liSN.HeadText = "Serial Number";
            this.liSN.LocalizableHeadTextKeyword = "DRADETO_Task_SN";
            this.liSN.Location = new System.Drawing.Point(5, 170);
            this.liSN.Name = "liSN";
            this.liSN.Size = new System.Drawing.Size(530, 55);
            this.liSN.TabIndex = 4;
            this.liSN.Tapped += new System.EventHandler(this.liSN_Tapped);
            // 
            // liName
            // 
            this.liName.HeadText = "Name";
            this.liName.LocalizableHeadTextKeyword = "DRADETO_RecordCommonName";
            this.liName.Location = new System.Drawing.Point(5, 115);
            this.liName.Name = "liName";
            this.liName.Size = new System.Drawing.Size(530, 55);
            this.liName.TabIndex = 3;
            this.liName.Tapped += new System.EventHandler(this.liName_Tapped);
            // 
            // liCreateTime
            // 
            this.liCreateTime.HeadText = "Create Time";
            this.liCreateTime.LocalizableHeadTextKeyword = "DRADETO_Task_CreateTime";
            this.liCreateTime.Location = new System.Drawing.Point(5, 280);
            this.liCreateTime.Name = "liCreateTime";
            this.liCreateTime.Size = new System.Drawing.Size(530, 55);
            this.liCreateTime.TabIndex = 8;
            this.liCreateTime.Tapped += new System.EventHandler(this.liCreateTime_Tapped);
            // 
            // liExecuted
            // 
            this.liExecuted.HeadText = "Executed";
            this.liExecuted.LocalizableHeadTextKeyword = "DRADETO_Task_Executed";
            this.liExecuted.Location = new System.Drawing.Point(5, 225);
            this.liExecuted.Name = "liExecuted";
            this.liExecuted.Size = new System.Drawing.Size(530, 55);
            this.liExecuted.TabIndex = 7;
            this.liExecuted.Tapped += new System.EventHandler(this.liExecuted_Tapped);
            // 
            // InstrumentSearchForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liCreateTime);
            this.Controls.Add(this.liExecuted);
            this.Controls.Add(this.liSN);
            this.Controls.Add(this.liName);
            this.Controls.Add(this.liCategory);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "InstrumentSearchForm";
            this.Text = "InstrumentSearchForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Returns the same instance the handlers edit. Setting it replaces that instance without
        /// updating the displayed item texts.
        /// </summary>
        public InstrumentSearchCondition SearchCondition
        {
            set { this._SearchCondition = value; }
            get { return this._SearchCondition; }
        }

    }
}
