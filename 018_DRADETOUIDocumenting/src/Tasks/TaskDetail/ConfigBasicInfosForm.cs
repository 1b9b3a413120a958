/*
 * Edits a task's basic settings (name, note, process mode, repeat count, dwell time, reading count
 * and reading interval) in a form built from tappable list rows. The constructor copies the given
 * values into private fields and writes them into the rows' tail text. For a temperature
 * controller it hides every run row except Repeats. Tapping a row opens a modal editor (keypad,
 * radio list or numeric box). On OK the handler stores the new value through the matching property
 * and refreshes that row's text, so callers read the edited values back from the public
 * properties.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DRADETO.Documenting;
using DRADETO.Documenting.Types;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;

namespace DRADETO.UI.Documenting.Tasks.TaskDetail
{   
    public partial class ConfigBasicInfosForm : ucForm
    {
        private String _taskName;
        private String _taskNote;
        private ProcessMode _stroke;
        private int _repeat;
        /// <summary>
        /// Held in seconds but shown and edited in whole minutes: 150 seconds shows as "2min"
        /// because of integer division.
        /// </summary>
        private int _dwellTime;
        private int _readingTimes;
        private int _readingInterval;

        public ConfigBasicInfosForm(InstrumentCategory category, String name, String note, ProcessMode stroke, int repeat, int dwellTime, int readingTimes, int readingInterval)
        {
            InitializeComponent();

            // Layout stays suspended until the ResumeLayout call at the end, so the theme, text
            // and visibility changes below are applied in one layout pass.
            SuspendLayout();

            lblRunSetting.Transparent = false;
            lblRunSetting.BackColor = ThemesManager.Theme.LableTitleBackColor;
            lblRunSetting.ForeColor = ThemesManager.Theme.LableTitleForeColor;

            this.TaskName = name;
            this.TaskNote = note;
            this.Stroke = stroke;
            this.Repeat = repeat;
            this.DwellTime = dwellTime;
            this.ReadingTimes = readingTimes;
            this.ReadingInterval = readingInterval;

            this.liName.TailText = TaskName;
            this.liNotes.TailText = TaskNote;

            // In this branch the stroke, dwell, reading-count and interval rows get no tail text,
            // since they are hidden and only Repeats stays visible.
            if (category == InstrumentCategory.TemperatureController)
            {
                liDwelltime.Visible = liStroke.Visible = liReadingTimes.Visible = liReadingInterval.Visible = false;
                lblRunSetting.Visible = liRepeat.Visible = true;
                // Repeat counts from 1 while the option index counts from 0, so Repeat 1 selects
                // option "1" at index 0. liRepeat_OnOptionsSelectedChanged applies the reverse
                // mapping.
                liRepeat.SelectedIndex = Repeat - 1;
            }
            else
            {
                // The stroke is shown as the localized text looked up from the enum value's
                // description.
                liStroke.TailText = StringsManager.GetString(EnumDescription.GetEnumDescription(this.Stroke));
                liRepeat.SelectedIndex = Repeat - 1;
                liDwelltime.TailText = String.Format("{0}min", this.DwellTime / 60);
                this.liReadingTimes.TailText = this.ReadingTimes.ToString();
                this.liReadingInterval.TailText = String.Format("{0}s", this.ReadingInterval);
            }

            ResumeLayout(false);
        }

        public String TaskName
        {
            get { return this._taskName; }
            set { this._taskName = value; }
        }

        public String TaskNote
        {
            get { return this._taskNote; }
            set { this._taskNote = value; }
        }

        public ProcessMode Stroke
        {
            get { return this._stroke; }
            set { this._stroke = value; }
        }

        public int Repeat
        {
            get { return this._repeat; }
            set { this._repeat = value; }
        }

        public int DwellTime
        {
            get { return this._dwellTime; }
            set { this._dwellTime = value; }
        }

        public int ReadingTimes
        {
            get { return this._readingTimes; }
            set { this._readingTimes = value; }
        }

        public int ReadingInterval
        {
            get { return this._readingInterval; }
            set { this._readingInterval = value; }
        }

        private void liName_Tapped(object sender, EventArgs e)
        {
            // Name and note editors share the same 16-character limit. Unlike the notes editor,
            // this one does not set IsEmptyable.
            KeypadBox keypadBox = new KeypadBox();
            keypadBox.PadText = liName.TailText;
            keypadBox.MaxLength = 16;
            keypadBox.Title = liName.HeadText;

            if (keypadBox.ShowDialog() == DialogResult.OK)
            {
                this.TaskName = keypadBox.PadText;
                liName.TailText = keypadBox.PadText;
            }
            // A form shown with ShowDialog is not disposed when it closes, so it is released here
            // on both the OK and cancel paths.
            keypadBox.Dispose();
        }

        private void liNotes_Tapped(object sender, EventArgs e)
        {
            KeypadBox keypadBox = new KeypadBox();
            keypadBox.IsEmptyable = true;
            keypadBox.PadText = liNotes.TailText;
            keypadBox.MaxLength = 16;
            keypadBox.Title = liNotes.HeadText;

            if (keypadBox.ShowDialog() == DialogResult.OK)
            {
                this.TaskNote = keypadBox.PadText;
                liNotes.TailText = keypadBox.PadText;
            }
            keypadBox.Dispose();
        }

        private void liStroke_Tapped(object sender, EventArgs e)
        {
            // The OK path casts SelectedIndex straight to ProcessMode, so this array's order must
            // match the enum's numeric values: index 0 must be NUpNDown and index 1 NUp.
            string[] strStroke = new String[2] {
                                        StringsManager.GetString( EnumDescription.GetEnumDescription(ProcessMode.NUpNDown) ), 
                                        StringsManager.GetString( EnumDescription.GetEnumDescription(ProcessMode.NUp) ) };

            using ( RadioListForm radioForm = new RadioListForm(liStroke.HeadText, strStroke) )
            {                
                if ( radioForm.ShowDialog() == DialogResult.OK )
                {
                    this.Stroke = (ProcessMode) radioForm.SelectedIndex;
                    liStroke.TailText = StringsManager.GetString( EnumDescription.GetEnumDescription(this.Stroke) );
                }
            }
        }

        #region FormEvent

        private void liRepeat_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // Maps option index 0–2 back to a repeat count of 1–3.
            Repeat = liRepeat.SelectedIndex + 1;
        }

        private void liDwelltime_Tapped(object sender, EventArgs e)
        {
            NumericBox numBox = new NumericBox();
            numBox.Style = TextStyle.Integer;
            numBox.LowLimit = 1;
            numBox.HighLimit = 60;
            // The editor works in minutes (1–60), so the stored seconds are divided by 60 before
            // being shown.
            numBox.Value = _dwellTime / 60;
            numBox.Decimals = 0;
            numBox.Message = String.Format("({0} ~ {1})min", (int)numBox.LowLimit, (int)numBox.HighLimit);
            numBox.Title = liDwelltime.HeadText;
            if ( numBox.ShowDialog() == DialogResult.OK )
            {
                // The cast binds before the multiplication, so the entered minutes are truncated
                // to a whole number and then converted to seconds: entering 5 stores 300.
                DwellTime = (ushort)numBox.ValueF * 60;
                liDwelltime.TailText = String.Format("{0}min", DwellTime / 60);
            }

            numBox.Dispose();
        }

        private void liReadingTimes_Tapped(object sender, EventArgs e)
        {
            NumericBox numBox = new NumericBox();
            numBox.Style = TextStyle.Integer;
            // Allows 1 to 10 readings. The value is cast to ushort on OK and stored in an int.
            numBox.LowLimit = 1;
            numBox.HighLimit = 10;
            numBox.Value = ReadingTimes;
            numBox.Decimals = 0;
            numBox.Message = String.Format("({0} ~ {1})", (int)numBox.LowLimit, (int)numBox.HighLimit);
            numBox.Title = liReadingTimes.HeadText;            

            if (numBox.ShowDialog() == DialogResult.OK)
            {
                ReadingTimes = (ushort)numBox.ValueF;
                liReadingTimes.TailText = ReadingTimes.ToString();
            }

            numBox.Dispose();
        }

        private void liReadingInterval_Tapped(object sender, EventArgs e)
        {
            NumericBox numBox = new NumericBox();
            numBox.Style = TextStyle.Integer;
            // Zero seconds is accepted here, unlike the one-unit minimum of the dwell and
            // reading-count editors. The upper bound is one hour.
            numBox.LowLimit = 0;
            numBox.HighLimit = 3600;
            numBox.Value = ReadingInterval;
            numBox.Decimals = 0;
            numBox.Message = String.Format("({0} ~ {1})s", (int)numBox.LowLimit, (int)numBox.HighLimit);
            numBox.Title = liReadingInterval.HeadText;

            if (numBox.ShowDialog() == DialogResult.OK)
            {
                ReadingInterval = (ushort)numBox.ValueF;
                liReadingInterval.TailText = String.Format("{0}s", ReadingInterval);
            }

            numBox.Dispose();
        }

        #endregion FormEvent

        #region Designer
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// When disposing, releases the components container if it exists, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region 蔔озМ 蕨樹 脾呾
        /// <summary>
        /// Creates the title bar, toolbar and list rows, places the rows in a 530-pixel-wide
        /// column, and attaches each row's Tapped or option-changed event to the handlers above.
        /// liRepeat offers exactly three options, "1" to "3", which bounds Repeat to 1–3.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar=new DRADETO.UI.Components.ucTitleBar();
            this.toolBar=new DRADETO.UI.Components.ucToolBar();
            this.liName=new DRADETO.Windows.Forms.ucListItem();
            this.liNotes=new DRADETO.Windows.Forms.ucListItem();
            this.liStroke=new DRADETO.Windows.Forms.ucListItem();
            this.liReadingTimes=new DRADETO.Windows.Forms.ucListItem();
            this.liReadingInterval=new DRADETO.Windows.Forms.ucListItem();
            this.liDwelltime=new DRADETO.Windows.Forms.ucListItem();
            this.lblRunSetting=new DRADETO.Windows.Forms.ucLabel();
            this.liRepeat=new DRADETO.Windows.Forms.ucListOptionsItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image=null;
            this.titleBar.LocalizableTitleKeyword="DRADETO_Task_BasicInfo";
            this.titleBar.Location=new System.Drawing.Point(0,0);
            this.titleBar.Name="titleBar";
            this.titleBar.TabIndex=0;
            this.titleBar.Title="Basic Information";
            // 
            // toolBar
            // 
            this.toolBar.Location=new System.Drawing.Point(540,0);
            this.toolBar.Name="toolBar";
            // 
            // liName
            // 
            this.liName.HeadText="Name";
            this.liName.LocalizableHeadTextKeyword="DRADETO_Task_Name";
            this.liName.Location=new System.Drawing.Point(5,60);
            this.liName.Name="liName";
            this.liName.Size=new System.Drawing.Size(530,55);
            this.liName.TabIndex=2;
            this.liName.Tapped+=new System.EventHandler(this.liName_Tapped);
            // 
            // liNotes
            // 
            this.liNotes.HeadText="Notes";
            this.liNotes.LocalizableHeadTextKeyword="DRADETO_Task_Note";
            this.liNotes.Location=new System.Drawing.Point(5,115);
            this.liNotes.Name="liNotes";
            this.liNotes.Size=new System.Drawing.Size(530,55);
            this.liNotes.TabIndex=3;
            this.liNotes.Tapped+=new System.EventHandler(this.liNotes_Tapped);
            // 
            // liStroke
            // 
            this.liStroke.HeadText="Stroke";
            this.liStroke.LocalizableHeadTextKeyword="DRADETO_Task_ProcessMode";
            this.liStroke.Location=new System.Drawing.Point(5,255);
            this.liStroke.Name="liStroke";
            this.liStroke.Size=new System.Drawing.Size(530,55);
            this.liStroke.TabIndex=4;
            this.liStroke.Tapped+=new System.EventHandler(this.liStroke_Tapped);
            // 
            // liReadingTimes
            // 
            this.liReadingTimes.HeadText="Reading Times";
            this.liReadingTimes.LocalizableHeadTextKeyword="DRADETO_Task_NumberOfReadings";
            this.liReadingTimes.Location=new System.Drawing.Point(5,365);
            this.liReadingTimes.Name="liReadingTimes";
            this.liReadingTimes.Size=new System.Drawing.Size(530,55);
            this.liReadingTimes.TabIndex=6;
            this.liReadingTimes.Tapped+=new System.EventHandler(this.liReadingTimes_Tapped);
            // 
            // liReadingInterval
            // 
            this.liReadingInterval.HeadText="Reading Interval";
            this.liReadingInterval.LocalizableHeadTextKeyword="DRADETO_Task_ReadingInterval";
            this.liReadingInterval.Location=new System.Drawing.Point(5,420);
            this.liReadingInterval.Name="liReadingInterval";
            this.liReadingInterval.Size=new System.Drawing.Size(530,55);
            this.liReadingInterval.TabIndex=7;
            this.liReadingInterval.Tapped+=new System.EventHandler(this.liReadingInterval_Tapped);
            // 
            // liDwelltime
            // 
            this.liDwelltime.HeadText="Dwell Time";
            this.liDwelltime.LocalizableHeadTextKeyword="DRADETO_Task_DwellTime";
            this.liDwelltime.Location=new System.Drawing.Point(5,310);
            this.liDwelltime.Name="liDwelltime";
            this.liDwelltime.Size=new System.Drawing.Size(530,55);
            this.liDwelltime.TabIndex=8;
            this.liDwelltime.Tapped+=new System.EventHandler(this.liDwelltime_Tapped);
            // 
            // lblRunSetting
            // 
            this.lblRunSetting.Alignment=DRADETO.Windows.Forms.Alignment.MiddleLeft;
            this.lblRunSetting.LocalizableTextKeyword="DRADETO_Task_RunningSettings";
            this.lblRunSetting.Location=new System.Drawing.Point(5,170);
            this.lblRunSetting.Name="lblRunSetting";
            this.lblRunSetting.Size=new System.Drawing.Size(530,30);
            this.lblRunSetting.TabIndex=9;
            this.lblRunSetting.Text="Running Settings";
            this.lblRunSetting.TextImageRelationStyle=DRADETO.Windows.Forms.TextImageRelationStyle.None;
            // 
            // liRepeat
            // 
            this.liRepeat.Border=true;
            this.liRepeat.HeadText="Repeats";
            this.liRepeat.LocalizableHeadTextKeyword="DRADETO_Task_Repeats";
            this.liRepeat.LocalizeableOptionsTextKeywords=null;
            this.liRepeat.Location=new System.Drawing.Point(5,200);
            this.liRepeat.Name="liRepeat";
            this.liRepeat.OptionCount=3;
            this.liRepeat.OptionsTexts=new string[] {
        "1",
        "2",
        "3"};
            this.liRepeat.Size=new System.Drawing.Size(530,55);
            this.liRepeat.TabIndex=10;
            this.liRepeat.Text="ucListOptionsItem1";
            this.liRepeat.OnOptionsSelectedChanged+=new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liRepeat_OnOptionsSelectedChanged);
            // 
            // ConfigBasicInfosForm
            // 
            this.AutoScaleDimensions=new System.Drawing.SizeF(96F,96F);
            this.AutoScaleMode=System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize=new System.Drawing.Size(640,480);
            this.Controls.Add(this.liRepeat);
            this.Controls.Add(this.lblRunSetting);
            this.Controls.Add(this.liDwelltime);
            this.Controls.Add(this.liReadingInterval);
            this.Controls.Add(this.liReadingTimes);
            this.Controls.Add(this.liStroke);
            this.Controls.Add(this.liNotes);
            this.Controls.Add(this.liName);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle=System.Windows.Forms.FormBorderStyle.None;
            this.Name="ConfigBasicInfosForm";
            this.Text="ConfigBasicInfosForm";
            this.ResumeLayout(false);
        }
        #endregion

        #region Member
        /// <summary>
        /// Controls created and wired by InitializeComponent. The constructor and handlers read and
        /// update them through their TailText, SelectedIndex and Visible properties.
        /// </summary>
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListItem liName;
        private ucListItem liNotes;
        private ucListItem liStroke;
        private ucListItem liReadingTimes;
        private ucListItem liReadingInterval;
        private ucListItem liDwelltime;
        private ucLabel lblRunSetting;
        private ucListOptionsItem liRepeat;
        #endregion Member
        #endregion Designer             
    }
}
