using System;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using DRADETO;
using DRADETO.Resources;
using SelreFen;
using SelreFen.Application.Core;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Tools;
using DRADETO.UI.Documenting.Instrument.Profile;
using DRADETO.UI.Documenting.Common;
using DRADETO.Documenting.Types;
using DRADETO.Documenting;
using DRADETO.Documenting.Errors;
using SelreFen.Conversion;
using DRADETO.Module.Electric.Enums;
using DRADETO.UI.Base;

namespace DRADETO.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// Form for creating, copying or editing a switch instrument. Values are kept in fields and the
    /// list items only show them, so any handler that changes range decimals or unit must redraw
    /// the items that depend on them.
    /// </summary>
    public  class SwitchForm : InstrumentInfoForm
    {
        #region Members

        private System.ComponentModel.IContainer components = null;

        private ucListOptionsItem liSwitchType;
        private ucListItem liSetpoint;
        private ucListItem liRange;
        private ucListItem liSetpointError;
        private ucListItem liDeadband;
        private ucListItem liSwitchCategory;
        private ucListItem liSetpointRange;

        private SwitchProfile _Profile = new SwitchProfile();
        private TRange range;
        private string accuracy;
        private SwitchType switchType;
        private double setpoint;
        private double setpointError;
        private double deadbandMin, deadbandMax;
        private double setpointLower, setpointUpper;
        private SwitchCategory switchCategory;
        private double resolution;

        #endregion


        #region Properties

        /// <summary>
        /// The setter ignores null so Profile is never null after a failed load.
        /// </summary>
        public SwitchProfile Profile
        {
            get { return _Profile; }
            private set { if (value != null) _Profile = value; }
        }

        #endregion


        #region Constructor

        public SwitchForm(string title, TInstrument instrument, CreationMode mode, string oldName)
            : base(title, instrument, mode)
        {
            InitializeComponent();

            // Saved defaults replace the built-in profile only when the file exists and
            // deserializes; a null result leaves the current profile, because the setter ignores
            // null.
            if (File.Exists(SwitchProfile.FILEPATH))
            {
                using (StreamReader sr = new StreamReader(SwitchProfile.FILEPATH))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    this.Profile = serializer.Deserialize(sr, typeof(SwitchProfile)) as SwitchProfile;
                }
            }

            // When editing, name and serial number become plain text entries; a copy takes a
            // derived name, and a new instrument gets the last saved name with its number
            // increased.
            if (CreationMode == CreationMode.Edit || CreationMode == CreationMode.TaskEdit)
            {
                TaskName = instrument != null ? instrument.Name : string.Empty;

                liName.ItemStyle = ListItemStyle.TextEntry;
                liSN.ItemStyle = ListItemStyle.TextEntry;
            }
            else if (CreationMode == CreationMode.Copy)
            {
                TaskName = TaskHelper.GetCopyTaskName(oldName);
            }
            else
            {
                TaskName = TaskHelper.GenerateNameIncreasedByNumber(Profile.Name);
            }

            SuspendLayout();

            // DialogResult None keeps the form open after the tap, so BottomButton_Click can
            // reject input; it sets OK itself only after saving.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += BottomButton_Click;
            liName.TailText = TaskName;

            // An existing switch instrument supplies the values; for anything else, including
            // null, the saved profile supplies them and the range is read in °C.
            if (instrument != null && instrument is SwitchInstrument)
            {
                SwitchInstrument temp = instrument as SwitchInstrument;
                range = temp.InputInfo;
                accuracy = temp.Accuracy;
                resolution = temp.Resolution;
                switchType = temp.SwitchType;
                setpoint = temp.SetPoint;
                setpointError = temp.SetpointError;
                deadbandMin = temp.DeadBandMin;
                deadbandMax = temp.DeadBandMax;
                setpointLower = temp.SetpointLower;
                setpointUpper = temp.SetpointUpper;
                switchCategory = temp.SwitchCatgory;

                liSN.TailText = temp.SN;
                liLocation.TailText = temp.Location;
                liNotes.TailText = temp.Note;
                liOwner.TailText = temp.Owner;
            }
            else
            {
                range = GetInputRange(Profile, TemperatureUnit.C);
                accuracy = Profile.Accuracy;
                resolution = Profile.Resolution;
                switchType = Profile.SwitchType;
                setpoint = Profile.SetPoint;
                setpointError = Profile.SetpointError;
                deadbandMin = Profile.DeadBandMin;
                deadbandMax = Profile.DeadBandMax;
                setpointLower = Profile.SetpointLower;
                setpointUpper = Profile.SetpointUpper;
                switchCategory = Profile.SwitchCatgory;
            }

            // The range is rebuilt with the resolution so its Decimals follow the resolution and
            // not only the stored range; every value below is formatted with these decimals.
            range = new TRange(IOType.Temperature,resolution, range.Lrv, range.Urv, range.Unit);

            liRange.TailAdditionalText = range.UnitText;
            liRange.TailText = range.ToLowerUpperString();

            liSetpoint.TailAdditionalText = range.UnitText;
            liSetpoint.TailText = TextConverter.Format(setpoint, range.Decimals, false);

            liSetpointRange.TailAdditionalText = range.UnitText;
            liSetpointRange.TailText = string.Format("({0} ~ {1})", TextConverter.Format(setpointLower, range.Lrv.Decimals, false),
                TextConverter.Format(setpointUpper, range.Urv.Decimals, false));

            // The option index is cast straight to SwitchType, so the order of the NO and NC
            // options must match the enum values.
            liSwitchType.SelectedIndex = (int)switchType;

            liSwitchCategory.TailText = StringsManager.GetString(EnumDescription.GetEnumDescription(switchCategory));

            liDeadband.TailAdditionalText = range.UnitText;
            liDeadband.TailText = string.Format("({0}~{1})", TextConverter.Format(deadbandMin, range.Decimals, false),
                TextConverter.Format(deadbandMax, range.Decimals, false));

            liSetpointError.TailAdditionalText = range.UnitText;
            liSetpointError.TailText = TextConverter.Format(setpointError, range.Decimals, false);


            ResumeLayout(false);
        }

        #endregion


        #region Generate Code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SwitchForm));
            this.liSetpoint = new DRADETO.Windows.Forms.ucListItem();
            this.liRange = new DRADETO.Windows.Forms.ucListItem();
            this.liSetpointError = new DRADETO.Windows.Forms.ucListItem();
            this.liDeadband = new DRADETO.Windows.Forms.ucListItem();
            this.liSwitchType = new DRADETO.Windows.Forms.ucListOptionsItem();
            this.liSetpointRange = new DRADETO.Windows.Forms.ucListItem();
            this.liSwitchCategory = new DRADETO.Windows.Forms.ucListItem();
            this.pnlInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlInfo
            // 
            this.pnlInfo.Controls.Add(this.liSwitchCategory);
            this.pnlInfo.Controls.Add(this.liSetpointRange);
            this.pnlInfo.Controls.Add(this.liSwitchType);
            this.pnlInfo.Controls.Add(this.liSetpoint);
            this.pnlInfo.Controls.Add(this.liRange);
            this.pnlInfo.Controls.Add(this.liSetpointError);
            this.pnlInfo.Controls.Add(this.liDeadband);
            this.pnlInfo.Controls.SetChildIndex(this.liName, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liSN, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liLocation, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liNotes, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liOwner, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liDeadband, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liSetpointError, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liRange, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liSetpoint, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liSwitchType, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liSetpointRange, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liSwitchCategory, 0);
            // 
            // liSetpoint
            // 
            this.liSetpoint.HeadText = "Setpoint";
            this.liSetpoint.LocalizableHeadTextKeyword = "DRADETO_Task_SwitchSetpoint";
            this.liSetpoint.Location = new System.Drawing.Point(4, 330);
            this.liSetpoint.Name = "liSetpoint";
            this.liSetpoint.Size = new System.Drawing.Size(530, 55);
            this.liSetpoint.TabIndex = 18;
            this.liSetpoint.Tapped += new System.EventHandler(this.liSetpoint_Tapped);
            // 
            // liRange
            // 
            this.liRange.HeadText = "Range";
            this.liRange.LocalizableHeadTextKeyword = "DRADETO_Task_Range";
            this.liRange.Location = new System.Drawing.Point(4, 275);
            this.liRange.Name = "liRange";
            this.liRange.Size = new System.Drawing.Size(530, 55);
            this.liRange.TabIndex = 17;
            this.liRange.Tapped += new System.EventHandler(this.liRange_Tapped);
            // 
            // liSetpointError
            // 
            this.liSetpointError.LocalizableHeadTextKeyword = "DRADETO_Task_Switch_SetpointError";
            this.liSetpointError.Location = new System.Drawing.Point(4, 440);
            this.liSetpointError.Name = "liSetpointError";
            this.liSetpointError.Size = new System.Drawing.Size(530, 55);
            this.liSetpointError.TabIndex = 20;
            this.liSetpointError.Tapped += new System.EventHandler(this.liSetpointError_Tapped);
            // 
            // liDeadband
            // 
            this.liDeadband.HeadText = "Dead Band";
            this.liDeadband.LocalizableHeadTextKeyword = "DRADETO_Task_Deadband";
            this.liDeadband.Location = new System.Drawing.Point(4, 605);
            this.liDeadband.Name = "liDeadband";
            this.liDeadband.Size = new System.Drawing.Size(530, 55);
            this.liDeadband.TabIndex = 19;
            this.liDeadband.Tapped += new System.EventHandler(this.liDeadband_Tapped);
            // 
            // liSwitchType
            // 
            this.liSwitchType.Border = true;
            this.liSwitchType.HeadText = "Switch Type";
            this.liSwitchType.LocalizableHeadTextKeyword = "DRADETO_Task_SwitchTypes";
            this.liSwitchType.LocalizeableOptionsTextKeywords = new string[] {
        "DRADETO_SwitchTypes_NO",
        "DRADETO_SwitchTypes_NC"};
            this.liSwitchType.Location = new System.Drawing.Point(4, 495);
            this.liSwitchType.Name = "liSwitchType";
            this.liSwitchType.OptionsTexts = new string[] {
        "NO",
        "NC"};
            this.liSwitchType.Size = new System.Drawing.Size(530, 55);
            this.liSwitchType.TabIndex = 21;
            this.liSwitchType.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liSwitchType_OnOptionsSelectedChanged);
            // 
            // liSetpointRange
            // 
            this.liSetpointRange.HeadText = "Setpoint Range";
            this.liSetpointRange.LocalizableHeadTextKeyword = "DRADETO_Task_SetpointRange";
            this.liSetpointRange.Location = new System.Drawing.Point(4, 385);
            this.liSetpointRange.Name = "liSetpointRange";
            this.liSetpointRange.Size = new System.Drawing.Size(530, 55);
            this.liSetpointRange.TabIndex = 22;
            this.liSetpointRange.Tapped += new System.EventHandler(this.liSetpointRange_Tapped);
            // 
            // liSwitchCategory
            // 
            this.liSwitchCategory.HeadText = "Switch Channel Type";
            this.liSwitchCategory.LocalizableHeadTextKeyword = "DRADETO_Task_SwitchCategory";
            this.liSwitchCategory.Location = new System.Drawing.Point(4, 550);
            this.liSwitchCategory.Name = "liSwitchCategory";
            this.liSwitchCategory.Size = new System.Drawing.Size(530, 55);
            this.liSwitchCategory.TabIndex = 23;
            this.liSwitchCategory.Tapped += new System.EventHandler(this.liSwitchCategory_Tapped);
            // 
            // SwitchForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Name = "SwitchForm";
            this.Text = "TSwitchForm";
            this.pnlInfo.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion


        #region Events

        void BottomButton_Click(object sender, EventArgs e)
        {
            // The setpoint window may have been entered in either order, so its bounds are sorted
            // before checking. The setpoint must lie inside both the window and the range, and the
            // window must lie inside the range; any failure shows one message and keeps the dialog
            // open.
            double minValue = setpointLower < setpointUpper ? setpointLower : setpointUpper;
            double maxValue = setpointUpper > setpointLower ? setpointUpper : setpointLower;

            if (setpoint > range.Urv || setpoint < range.Lrv || setpoint < minValue || setpoint > maxValue
                || minValue < range.Lrv || maxValue > range.Urv)
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Task_SetpointOutRange"), StringsManager.GetString("DRADETO_Task_Title"),
            MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The range check comes before the name check, so a bad setpoint is reported even when
            // the name is empty.
            if (IsNameEmpty()) return;

            InstrumentCategory category = InstrumentCategory.Switch;
            ErrorSegmentMethod errorMethod = ErrorSegmentMethod.Simple;
            ErrorMode mode = ErrorMode.Absolute;

            // The allowed error is written as an absolute formula such as "± 0.5 °C", the same for
            // the lower and upper side.
            string[] minErrorFormulas = new string[] { string.Format("± {0} {1}", setpointError, range.UnitText) };
            string[] maxErrorFormulas = new string[] { string.Format("± {0} {1}", setpointError, range.UnitText) };
            var errorInfo = new TErrorDataInfo(category, errorMethod, mode, null, minErrorFormulas, maxErrorFormulas, ErrorType.Normal, null);
            SwitchInstrument stInstru = new SwitchInstrument(InstrumentCategory.Switch, TaskName, liSN.TailText,liLocation.TailText,liOwner.TailText, liNotes.TailText,CreationFlag.None,
                range, accuracy, setpoint, setpointError, errorInfo, switchType, setpointLower, setpointUpper,switchCategory, deadbandMin, deadbandMax,resolution);

            if (CreationMode == CreationMode.Edit || CreationMode == CreationMode.TaskEdit)
            {
                if (RefInstrument != null)
                    RefInstrument.Edit(stInstru);
                // Update is called even when RefInstrument is null.
                InstrumentManager.Update(RefInstrument);
            }
            else
            {
                // Only a new instrument updates the stored defaults; a copy or an edit never
                // overwrites the profile file.
                if (CreationMode != CreationMode.Copy)
                {
                    Profile.Name = TaskName;
                    Profile.InputLRV = range.Lrv;
                    Profile.InputURV = range.Urv;
                    Profile.InputDigits = range.Digits;
                    Profile.InputUnitId = range.Unit.Id;
                    Profile.Accuracy = accuracy;
                    Profile.SwitchType = switchType;
                    Profile.SetPoint = setpoint;
                    Profile.SetpointError = setpointError;
                    Profile.DeadBandMin = deadbandMin;
                    Profile.DeadBandMax = deadbandMax;
                    Profile.SetpointLower = setpointLower;
                    Profile.SetpointUpper = setpointUpper;
                    Profile.SwitchCatgory = switchCategory;
                    Profile.Resolution = resolution;

                    // The file is overwritten, not appended, so it always holds a single profile
                    // that the constructor reads back on the next open.
                    using (StreamWriter sw = new StreamWriter(SwitchProfile.FILEPATH, false))
                    {
                        JsonSerializer serializ = new JsonSerializer();
                        serializ.Serialize(sw, Profile);
                    }
                }

                InstrumentManager.Add(stInstru);
            }

            this.DialogResult = DialogResult.OK;
        }

        private void liRange_Tapped(object sender, EventArgs e)
        {
            Unit oldUnit = range.Unit;
            range = EditRange(range, liRange.HeadText);
            // EditRange returns a range without the current resolution, so it is rebuilt here as
            // in the constructor.
            range = new TRange(IOType.Temperature, resolution, range.Lrv, range.Urv, range.Unit);
            liRange.TailText = range.ToLowerUpperString();
            liRange.TailAdditionalText = range.UnitText;

            // When the unit changes, the setpoint and its window are converted to the new unit.
            // The deadband and setpoint error keep their numbers and only get the new unit label.
            if (oldUnit.Id != range.Unit.Id)
            {
                setpoint = Unit.Convert(setpoint, oldUnit, range.Unit);
                setpointLower = Unit.Convert(setpointLower, oldUnit, range.Unit);
                setpointUpper = Unit.Convert(setpointUpper, oldUnit, range.Unit);

                liSetpoint.TailText = TextConverter.Format(setpoint, range.Decimals);
                liSetpoint.TailAdditionalText = range.UnitText;

                liSetpointRange.TailAdditionalText = range.UnitText;
                liSetpointRange.TailText = string.Format("({0} ~ {1})", TextConverter.Format(setpointLower, range.Lrv.Decimals, false),
                    TextConverter.Format(setpointUpper, range.Urv.Decimals, false));

                liSetpointError.TailAdditionalText = range.UnitText;

                liDeadband.TailText = string.Format("({0}~{1})", TextConverter.Format(deadbandMin, range.Decimals, false),
                    TextConverter.Format(deadbandMax, range.Decimals, false));
                liDeadband.TailAdditionalText = range.UnitText;
            }
        }

        private void liSetpoint_Tapped(object sender, EventArgs e)
        {
            NumericBox frmNumberBox = new NumericBox();
            // The setpoint is limited to the range and shown rounded to its decimals; the value
            // goes through float in the box, so it may lose precision.
            frmNumberBox.Value = (float)Math.Round(setpoint, range.Decimals);
            frmNumberBox.Decimals = range.Decimals;
            frmNumberBox.LowLimit = range.Lrv;
            frmNumberBox.HighLimit = range.Urv;
            frmNumberBox.Title = string.Format("{0}{1}", range.ToLowerUpperString(), range.Unit.Name);

            if (frmNumberBox.ShowDialog() == DialogResult.OK)
            {
                setpoint = frmNumberBox.Value;
                liSetpoint.TailText = TextConverter.Format(setpoint, range.Decimals, false);
            }
            frmNumberBox.Dispose();
        }

        /// <summary>
        /// Same index-to-enum rule as in the constructor: reordering the options changes the stored
        /// switch type.
        /// </summary>
        private void liSwitchType_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            switchType = (SwitchType)liSwitchType.SelectedIndex;
        }

        private void liDeadband_Tapped(object sender, EventArgs e)
        {
            NumericRangeBox frmUpDnBox = new NumericRangeBox();
            frmUpDnBox.Unit = range.Unit;

            // The deadband may span the whole range in either direction, so both limits are built
            // from the span: for a range of 0 to 150 the allowed deadband is -150 to 150, and an
            // inverted range gives the same limits.
            if (range.Lrv > range.Urv)
            {
                frmUpDnBox.LowLimit = (range.Urv - range.Lrv);
                frmUpDnBox.HighLimit = (range.Lrv - range.Urv);
            }
            else
            {
                frmUpDnBox.LowLimit = (range.Lrv - range.Urv);
                frmUpDnBox.HighLimit = (range.Urv - range.Lrv);
            }

            frmUpDnBox.Values = new double[] { Math.Round(deadbandMin, range.Decimals), Math.Round(deadbandMax, range.Decimals) };
            frmUpDnBox.Decimals = range.Decimals;
            frmUpDnBox.Title = string.Format("({0} ~ {1}) {2}", Math.Round(frmUpDnBox.LowLimit, range.Decimals), Math.Round(frmUpDnBox.HighLimit, range.Decimals), range.Unit.Name);

            if (frmUpDnBox.ShowDialog() == DialogResult.OK)
            {
                int decimals = TRange.GetDecimals(range.Digits, frmUpDnBox.Lower, frmUpDnBox.Upper);
                if (frmUpDnBox.Lower > frmUpDnBox.Upper)
                {
                    // Lower above Upper is swapped so deadbandMin never exceeds deadbandMax; both
                    // are rounded to the decimals from the digits of the entered pair and stored
                    // at float precision.
                    deadbandMin = (float)Math.Round(frmUpDnBox.Upper, decimals);
                    deadbandMax = (float)Math.Round(frmUpDnBox.Lower, decimals);
                }
                else
                {
                    deadbandMin = (float)Math.Round(frmUpDnBox.Lower, decimals);
                    deadbandMax = (float)Math.Round(frmUpDnBox.Upper, decimals);
                }

                liDeadband.TailText = string.Format("({0}~{1})", TextConverter.Format(deadbandMin, range.Decimals, false),
                    TextConverter.Format(deadbandMax, range.Decimals, false));
            }

            frmUpDnBox.Dispose();
        }

        private void liAccuracy_Tapped(object sender, EventArgs e)
        {

        }

        private void liSetpointRange_Tapped(object sender, EventArgs e)
        {
            NumericRangeBox frmUpDnBox = new NumericRangeBox();
            frmUpDnBox.Unit = range.Unit;
            frmUpDnBox.UnitVisible = true;
            frmUpDnBox.Values = new double[] { setpointLower, setpointUpper };
            // The window uses the larger of the decimals of the two range ends and is limited to
            // the range; Lower and Upper are stored as entered, in either order.
            frmUpDnBox.Decimals = Math.Max(range.Lrv.Decimals, range.Urv.Decimals);
            frmUpDnBox.LowLimit = range.Lrv;
            frmUpDnBox.HighLimit = range.Urv;
            frmUpDnBox.Title = liSetpointRange.HeadText;
            frmUpDnBox.Message = string.Format("({0}~{1}){2}", TextConverter.Format(frmUpDnBox.LowLimit, 3), TextConverter.Format(frmUpDnBox.HighLimit, 3), frmUpDnBox.Unit.Name);

            if (frmUpDnBox.ShowDialog() == DialogResult.OK)
            {
                setpointLower = frmUpDnBox.Lower;
                setpointUpper = frmUpDnBox.Upper;

                liSetpointRange.TailText = string.Format("({0} ~ {1})", TextConverter.Format(setpointLower, range.Lrv.Decimals, false),
                    TextConverter.Format(setpointUpper, range.Urv.Decimals, false));
            }

            frmUpDnBox.Dispose();
        }

        private void liSwitchCategory_Tapped(object sender, EventArgs e)
        {
            // The order of these items must match the SwitchCategory values, because the selected
            // index is cast straight to the enum.
            string[] items = new string[]
            {
                StringsManager.GetString(EnumDescription.GetEnumDescription(SwitchCategory.Switch)),
                StringsManager.GetString(EnumDescription.GetEnumDescription(SwitchCategory.Switch_NPN)),
                StringsManager.GetString(EnumDescription.GetEnumDescription(SwitchCategory.Switch_PNP)),
                StringsManager.GetString(EnumDescription.GetEnumDescription(SwitchCategory.Switch_V))
            };

            using ( RadioListForm frmRadioList = new RadioListForm(liSwitchCategory.HeadText , items))
            { 

                if (frmRadioList.ShowDialog() == DialogResult.OK)
                {
                    switchCategory = (SwitchCategory)frmRadioList.SelectedIndex;
                    liSwitchCategory.TailText = StringsManager.GetString(EnumDescription.GetEnumDescription(switchCategory));
                }
             }
          
        }

        private void liSetpointError_Tapped(object sender, EventArgs e)
        {
            NumericBox frmNumberBox = new NumericBox();
            frmNumberBox.Value = (float)Math.Round(setpointError, range.Decimals);
            frmNumberBox.Decimals = range.Decimals;
            // The error is limited to 0 to 100 in range units whatever the range span is.
            frmNumberBox.LowLimit = 0;
            frmNumberBox.HighLimit = 100;
            frmNumberBox.Title = string.Format("({0} ~ {1}) {2}",
                TextConverter.Format(frmNumberBox.LowLimit, range.Decimals, false), TextConverter.Format(frmNumberBox.HighLimit, range.Decimals, false),
                range.UnitText);

            if (frmNumberBox.ShowDialog() == DialogResult.OK)
            {
                // The entered error sets the resolution, and the range is rebuilt with it, so
                // range.Decimals can change here; the error is rounded with the new decimals and
                // every value shown in range units is redrawn to match.
                resolution = GetResolution(frmNumberBox.Value);
                range = new TRange(IOType.Temperature, resolution, range.Lrv, range.Urv, range.Unit);
                setpointError = Math.Round(frmNumberBox.Value, range.Decimals);


                liRange.TailText = range.ToLowerUpperString();
                liSetpointError.TailText = TextConverter.Format(setpointError, range.Decimals, false);
                liSetpoint.TailText = TextConverter.Format(setpoint, range.Decimals, false);

                liSetpointRange.TailText = string.Format("({0} ~ {1})", TextConverter.Format(setpointLower, range.Lrv.Decimals, false),
                   TextConverter.Format(setpointUpper, range.Urv.Decimals, false));

                liDeadband.TailText = string.Format("({0}~{1})", TextConverter.Format(deadbandMin, range.Decimals, false),
                   TextConverter.Format(deadbandMax, range.Decimals, false));
            }

            frmNumberBox.Dispose();
        }

        #endregion
    }
}
