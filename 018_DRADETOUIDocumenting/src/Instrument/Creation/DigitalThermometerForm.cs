/*
 * Edits the settings of a digital thermometer instrument and saves them as a DigitGaugeInstrument:
 * input temperature range, accuracy, scale interval, up to two contact setpoints with lower and
 * upper bounds, and an optional analog output. The constructor fills the private fields from the
 * instrument being edited, or otherwise from a profile read from a JSON file, and then calls
 * ReLayout. Each tap handler opens an input dialog, writes the result into a field and calls
 * ReLayout, which pushes every field into the list items and restacks the visible rows. The bottom
 * button checks the setpoints, builds the instrument, then either edits the referenced instrument
 * or adds a new one; outside Copy mode it also writes the values back to the profile file.
 * Contacts and analog output exclude each other: a nonzero contact count forces output off, and
 * turning output on sets the contact count to 0.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SelreFen.Application.Core;
using DRADETO.Documenting;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Types;
using DRADETO.Documenting.Errors;
using DRADETO.Documenting.Tools;
using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Documenting.Instrument.Profile;
using DRADETO.Resources;

using SelreFen.OS;
using SelreFen.Conversion;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;

using Newtonsoft.Json;
using System.IO;

namespace DRADETO.UI.Documenting.Instrument.Creation
{
	/// <summary>
	/// The private fields are the editing state and the list items only display it, so any new
	/// handler should change a field and then call ReLayout rather than writing item text alone.
	/// </summary>
	public class DigitalThermometerForm : InstrumentInfoForm
	{
		/// <summary>
		/// Temperature input range. Its Decimals and UnitText format every contact value and the
		/// scale interval. It is rebuilt with the current resolution whenever the range or the
		/// scale interval changes.
		/// </summary>
		DRADETO.Documenting.Types.TRange inputRange;
		/// <summary>
		/// Kept as text produced by TextConverter.Format with three decimals. It is shown with a
		/// trailing "%" and is also embedded in the sensor error text.
		/// </summary>
		string accuracy;

		/// <summary>
		/// Can stay true only while contactCount is 0; ReLayout clears it in every other case.
		/// </summary>
		bool isOutEnable;
		/// <summary>
		/// Analog output range. Its unit toggles between mA and V, and its dialog limits values to
		/// -30..30.
		/// </summary>
		DRADETO.Documenting.Types.TRange analogOutputRange;
		string analogAccuracy;

		/// <summary>
		/// Entered within 0.01..1000. The resolution that sets the input range's decimals is
		/// derived from it.
		/// </summary>
		double scaleInterval;
        /// <summary>
        /// 0, 1 or 2, matching the option index of liContactCount whose texts are "0", "1", "2".
        /// </summary>
        int contactCount;
        /// <summary>
        /// First setpoint and its bounds. The tap handlers keep lower and upper on either side of
        /// the setpoint and inside the input range.
        /// </summary>
        double firstContact;
        double firstContactLower;
        double firstContactUpper;
        /// <summary>
        /// Second setpoint and its bounds, kept by the same rules as the first.
        /// </summary>
        double secondContact;
        double secondContactUpper;
        double secondContactLower;
		/// <summary>
		/// Derived from scaleInterval by GetResolution and passed into every TRange rebuilt for the
		/// input.
		/// </summary>
		double resolution;

		private ucListItem liOutput;
        private ucListItem liInput;
        private ucListItem liAccuracy;
        private ucListOptionsItem liContactCount;
        private ucListOptionsItem liOutputEnable;
        private ucListItem liScaleInterval;
        private ucListItem liAnalogAccuracy;
        private ucListItem liSecondContactLower;
        private ucListItem liSecondContact;
        private ucListItem liFirstContactUpper;
        private ucListItem liSecondContactUpper;
        private ucListItem liFirstContactLower;
        private ucListItem liFirstContact;

		/// <summary>
		/// The setter ignores null, so a failed or mismatched deserialization keeps the previous
		/// instance instead of clearing it.
		/// </summary>
		public DigitalThermometerProfile Profile
		{
			get { return _Profile; }
			private set
			{
				if (value != null)
					_Profile = value;
			}
		}

		/// <summary>
		/// Default instance used when no profile file exists or the stored one cannot be read as
		/// this type.
		/// </summary>
		private DigitalThermometerProfile _Profile = new DigitalThermometerProfile();

		private IContainer components = null;

		/// <summary>
		/// oldName is used only in Copy mode to derive the new name. instrument may be null or of
		/// another type, and then the profile supplies the values.
		/// </summary>
		public DigitalThermometerForm(string title, TInstrument instrument, CreationMode mode, string oldName)
            : base(title, instrument, mode)
        {
            InitializeComponent();

            // The saved profile replaces the defaults only when the file is present. Otherwise the
            // newly constructed profile is used.
            if (File.Exists(DigitalThermometerProfile.FILEPATH))
            {
                using (StreamReader sr = new StreamReader(DigitalThermometerProfile.FILEPATH))
                {
                    JsonSerializer r = new JsonSerializer();
                    // The `as` cast yields null when the result is not a
                    // DigitalThermometerProfile, and the Profile setter then leaves the default in
                    // place.
                    Profile = r.Deserialize(sr, typeof(DigitalThermometerProfile)) as DigitalThermometerProfile;
                }
            }

            // Both edit modes keep the existing name and switch the name and serial number items
            // to TailControl style. Copy derives a name from oldName, and any other mode numbers
            // the profile's stored name.
            if(CreationMode == CreationMode.Edit || CreationMode == CreationMode.TaskEdit)
            {
                TaskName = instrument != null ? instrument.Name : string.Empty;
                liName.ItemStyle = ListItemStyle.TailControl;
                liSN.ItemStyle = ListItemStyle.TailControl;
            }
            else if (CreationMode == CreationMode.Copy)
				TaskName = TaskHelper.GetCopyTaskName(oldName);
            else
                TaskName = TaskHelper.GenerateNameIncreasedByNumber(Profile.Name);

            // DialogResult.None stops the button from closing the dialog by itself, so the form
            // stays open when BottomButton_Click returns early. It sets OK only after a successful
            // save.
            toolBar.BottomButton.DialogResult = DialogResult.None;
			toolBar.BottomButton.Tapped += BottomButton_Click;

            // Only a DigitGaugeInstrument supplies values here, including serial number, location,
            // notes and owner. A null or other instrument falls through to the profile branch, and
            // those texts keep their defaults.
            if (instrument != null && instrument is DigitGaugeInstrument)
            {
                DigitGaugeInstrument info = instrument as DigitGaugeInstrument;
                inputRange = info.InputInfo;
                accuracy = info.Accuracy;
                scaleInterval = info.ScaleInterval;
                isOutEnable = info.IsOutEnable;
                analogOutputRange = info.AnalogOutputInfo;
                analogAccuracy = info.AnalogAccuracy;
                contactCount = info.ContactCount;
                firstContact = info.FirstContact;
                secondContact = info.SecondContact;
                firstContactLower = info.FirstContactLower;
                firstContactUpper = info.FirstContactUpper;
                secondContactLower = info.SecondContactLower;
                secondContactUpper = info.SecondContactUpper;
                liSN.TailText = info.SN;
                liLocation.TailText = info.Location;
                liNotes.TailText = info.Note;
                liOwner.TailText = info.Owner;
            }
            else
            {
                // Profile ranges are rebuilt with °C for the input and mA for the output passed to
                // the helpers.
                inputRange = GetInputRange(Profile, TemperatureUnit.C);
                accuracy = Profile.Accuracy;
                scaleInterval = Profile.ScaleInterval;
                isOutEnable = Profile.IsOutEnable;
                analogOutputRange = GetOutputRange(Profile, ElectricUnit.mA);
                analogAccuracy = Profile.AnalogAccuracy;
                contactCount = Profile.ContactCount;
                firstContact = Profile.FirstContact;
                secondContact = Profile.SecondContact;
                firstContactLower = Profile.FirstContactLower;
                firstContactUpper = Profile.FirstContactUpper;
                secondContactLower = Profile.SecondContactLower;
                secondContactUpper = Profile.SecondContactUpper;
            }

			// Runs after both branches, so an edited instrument also gets a range whose decimals
			// follow its scale interval.
			resolution = GetResolution(scaleInterval);
            inputRange = new TRange(IOType.Temperature, resolution, inputRange.Lrv, inputRange.Urv, inputRange.Unit);

            // initial = true makes ReLayout resume layout without forcing it during construction.
            ReLayout(true);
        }

        /// <summary>
        /// Rewrites the text of every item from the fields, decides which contact and output rows
        /// are visible, and moves the rows below the contact count so they sit without gaps.
        /// </summary>
        private void ReLayout(bool initial)
        {
            SuspendLayout();
            pnlInfo.SuspendLayout();
			// The scroll position is read before any rows move. It is used at the end to rebuild
			// the panel's scroll range.
			int scrollbarPosition = pnlInfo.GetScrollInfo().nPos;
			int currentBottom = 0;

			liName.TailText = TaskName;

            liInput.TailAdditionalText = inputRange.UnitText;
            liInput.TailText = inputRange.ToLowerUpperString();

            liAccuracy.TailText = string.Format("{0}%", accuracy);
            liScaleInterval.TailText = string.Format("{0}", TextConverter.Format(scaleInterval, inputRange.Decimals, false));
            liScaleInterval.TailAdditionalText = inputRange.UnitText;
            liOutput.TailText = analogOutputRange.ToLowerUpperString();
            liOutput.TailAdditionalText = analogOutputRange.Unit.Name;
            liAnalogAccuracy.TailText = string.Format("{0}%", analogAccuracy);

            // The option index is the count itself because the option texts are "0", "1", "2".
            liContactCount.SelectedIndex = contactCount;

            // Each case places liOutputEnable directly under the last visible contact row. For
            // example, with count 1 its Top becomes liFirstContactUpper.Bottom and the output rows
            // follow. A count outside 0..2 leaves visibility and positions as they were.
            if (contactCount == 0)
            {
                liFirstContact.Visible = liFirstContactLower.Visible = liFirstContactUpper.Visible = liSecondContact.Visible 
                    = liSecondContactLower.Visible = liSecondContactUpper.Visible = false;

                liOutputEnable.Top = liContactCount.Bottom;
                liOutput.Top = liOutputEnable.Bottom;
                liAnalogAccuracy.Top = liOutput.Bottom;
                currentBottom = liAnalogAccuracy.Bottom;
            }
            else if(contactCount == 1)
            {
                liFirstContact.Visible = liFirstContactLower.Visible = liFirstContactUpper.Visible = true;
                liSecondContact.Visible = liSecondContactLower.Visible = liSecondContactUpper.Visible = false;

                // Contact values use the input range's decimals and unit text, so a change of
                // scale interval or unit changes how they read.
                liFirstContact.TailText = TextConverter.Format(firstContact, inputRange.Decimals, false);
                liFirstContact.TailAdditionalText = inputRange.UnitText;
                liFirstContactLower.TailText = TextConverter.Format(firstContactLower, inputRange.Decimals, false);
                liFirstContactLower.TailAdditionalText = inputRange.UnitText;
                liFirstContactUpper.TailText = TextConverter.Format(firstContactUpper, inputRange.Decimals, false);
                liFirstContactUpper.TailAdditionalText = inputRange.UnitText;

                liOutputEnable.Top = liFirstContactUpper.Bottom;
                liOutput.Top = liOutputEnable.Bottom;
                liAnalogAccuracy.Top = liOutput.Bottom;
                currentBottom = liAnalogAccuracy.Bottom;
            }
            else if(contactCount == 2)
            {
                liFirstContact.Visible = liFirstContactLower.Visible = liFirstContactUpper.Visible = true;
                liSecondContact.Visible = liSecondContactLower.Visible = liSecondContactUpper.Visible = true;

                liFirstContact.TailText = TextConverter.Format(firstContact, inputRange.Decimals, false);
                liFirstContact.TailAdditionalText = inputRange.UnitText;
                liFirstContactLower.TailText = TextConverter.Format(firstContactLower, inputRange.Decimals, false);
                liFirstContactLower.TailAdditionalText = inputRange.UnitText;
                liFirstContactUpper.TailText = TextConverter.Format(firstContactUpper, inputRange.Decimals, false);
                liFirstContactUpper.TailAdditionalText = inputRange.UnitText;

                liSecondContact.TailText = TextConverter.Format(secondContact, inputRange.Decimals, false);
                liSecondContact.TailAdditionalText = inputRange.UnitText;
                liSecondContactLower.TailText = TextConverter.Format(secondContactLower, inputRange.Decimals, false);
                liSecondContactLower.TailAdditionalText = inputRange.UnitText;
                liSecondContactUpper.TailText = TextConverter.Format(secondContactUpper, inputRange.Decimals, false);
                liSecondContactUpper.TailAdditionalText = inputRange.UnitText;

                liOutputEnable.Top = liSecondContactUpper.Bottom;
                liOutput.Top = liOutputEnable.Bottom;
                liAnalogAccuracy.Top = liOutput.Bottom;
                currentBottom = liAnalogAccuracy.Bottom;
            }

            // This second pass decides the output rows and overrides the currentBottom set above.
            // It is the value used for the scroll range.
            if (contactCount == 0)
            {
                if(!isOutEnable)
                {
                    // Index 1 is OFF. With output off the output and analog accuracy rows are
                    // hidden, so the content ends at liOutputEnable.
                    liOutputEnable.SelectedIndex = 1;
                    liOutput.Visible = liAnalogAccuracy.Visible = false;

                    currentBottom = liOutputEnable.Bottom;
                }
                else
                {
                    liOutputEnable.SelectedIndex = 0;
                    liOutput.Visible = liAnalogAccuracy.Visible = true;

                    currentBottom = liAnalogAccuracy.Bottom;
                }
            }
            else
            {
                // Clearing the flag here keeps the rule that a saved instrument never has both
                // contacts and an enabled output.
                isOutEnable = false;
                liOutputEnable.SelectedIndex = 1;
                liOutput.Visible = liAnalogAccuracy.Visible = false;

                currentBottom = liOutputEnable.Bottom;
            }

            // Builds the scroll range from the bottom of the last visible row plus the position
            // saved at the start, and keeps the current position.
            pnlInfo.SetScrollInfo(new SCROLLINFO(scrollbarPosition, pnlInfo.Height, 0, currentBottom + scrollbarPosition));
			// Passing !initial performs the pending layout for later calls but not during
			// construction.
			pnlInfo.ResumeLayout(!initial);
            ResumeLayout(!initial);
		}

		/// <summary>
		/// Saves the form. The early returns leave DialogResult at None, so the dialog stays open
		/// for correction.
		/// </summary>
		void BottomButton_Click(object sender, EventArgs e)
		{
			if(IsNameEmpty())
				return; 
			
			// Only the setpoints of active contacts are checked against the input range; the
			// bounds are not checked. Example: range 0..100, count 2, secondContact 120 shows the
			// message and saves nothing.
			if((contactCount == 1 && (firstContact < inputRange.Lrv || firstContact > inputRange.Urv))
                    || (contactCount == 2 && (firstContact < inputRange.Lrv || firstContact > inputRange.Urv 
                        || secondContact < inputRange.Lrv || secondContact > inputRange.Urv)))
			{
				IMessageBox.Show(StringsManager.GetString("DRADETO_Task_SetpointOutRange"),
				                StringsManager.GetString("DRADETO_Task_Title"),
				                MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			// Both error descriptions use Simple segmentation and Absolute mode. The sensor entry
			// has type Normal and the analog entry Offset. Each text reads "± {accuracy}%*FS"
			// followed by the range's unit text.
			var cat = InstrumentCategory.DigitalThermometer;
			var errSegMethod = ErrorSegmentMethod.Simple;
			var errMode = ErrorMode.Absolute;
			var errorInfoSensor = new TErrorDataInfo(cat, errSegMethod, errMode, null
			                                        ,new string[] { string.Format("± {0}%*FS {1}", accuracy, inputRange.UnitText) }
			                                        ,new string[] { string.Format("± {0}%*FS {1}", accuracy, inputRange.UnitText) }
			                                        ,ErrorType.Normal, null);
			var errorInfoAnalog = new TErrorDataInfo(cat, errSegMethod, errMode, null
			                                        ,new string[] { string.Format("± {0}%*FS {1}", analogAccuracy, analogOutputRange.UnitText) }
			                                        ,new string[] { string.Format("± {0}%*FS {1}", analogAccuracy, analogOutputRange.UnitText) }
			                                        ,ErrorType.Offset, null);
			// All contact values and the output range are stored even when contactCount is 0 or
			// output is off. The two date arguments both take the current time.
			var newInstrument = new DigitGaugeInstrument(
                                                        InstrumentCategory.DigitalThermometer,
				                                        TaskName,
				                                        liSN.TailText,
				                                        liLocation.TailText,
				                                        liOwner.TailText,
				                                        liNotes.TailText,
				                                        0,
                                                        inputRange,
				                                        accuracy,
				                                        errorInfoSensor,
				                                        DateTime.Now,
				                                        DateTime.Now,
				                                        contactCount,firstContact,firstContactLower,firstContactUpper,
                                                        secondContact,secondContactLower,secondContactUpper,
                                                        isOutEnable,
                                                        analogOutputRange,
				                                        errorInfoAnalog,
				                                        analogAccuracy,
                                                        scaleInterval,
                                                        resolution
				                                    );

            // Both edit modes apply the new values to the referenced instrument in place and pass
            // it to InstrumentManager.Update instead of adding a new entry.
            if (CreationMode == CreationMode.Edit || CreationMode == CreationMode.TaskEdit)
            {
                if (RefInstrument != null)
                    RefInstrument.Edit(newInstrument);
                InstrumentManager.Update(RefInstrument);
            }
            else
            {
                // Copy mode adds the instrument without touching the profile file. New and other
                // modes store the values as the defaults the constructor will load next time.
                if (CreationMode != CreationMode.Copy)
                {
                    // Ranges are stored as LRV, URV, digits and unit id. The constructor turns
                    // them back into ranges through GetInputRange and GetOutputRange.
                    Profile.Name = TaskName;
                    Profile.InputLRV = inputRange.Lrv;
                    Profile.InputURV = inputRange.Urv;
                    Profile.InputDigits = inputRange.Digits;
                    Profile.InputUnitId = inputRange.Unit.Id;
                    Profile.Accuracy = accuracy;
                    Profile.ScaleInterval = scaleInterval;
                    Profile.ContactCount = contactCount;
                    Profile.FirstContact = firstContact;
                    Profile.SecondContact = secondContact;
                    Profile.FirstContactLower = firstContactLower;
                    Profile.FirstContactUpper = firstContactUpper;
                    Profile.SecondContactLower = secondContactLower;
                    Profile.SecondContactUpper = secondContactUpper;
                    Profile.IsOutEnable = isOutEnable;
                    Profile.OutputLRV = analogOutputRange.Lrv;
                    Profile.OutputURV = analogOutputRange.Urv;
                    Profile.OutputDigits = analogOutputRange.Digits;
                    Profile.OutputUnitId = analogOutputRange.Unit.Id;
                    Profile.AnalogAccuracy = analogAccuracy;

                    // append = false overwrites the whole file with the current profile.
                    using (StreamWriter sw = new StreamWriter(DigitalThermometerProfile.FILEPATH, false))
                    {
                        JsonSerializer w = new JsonSerializer();
                        w.Serialize(sw, Profile);
                    }
                }
                InstrumentManager.Add(newInstrument);
            }

            // Setting OK closes the modal dialog and tells the caller the instrument was saved.
            DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Lets the user edit the input range through EditRange. It then converts the contact
		/// values into the new unit and pulls back any value that left the range.
		/// </summary>
		void liInput_Tapped(object sender, EventArgs e)
        {
            Unit beforeSelected = inputRange.Unit;
			inputRange = EditRange(inputRange, liInput.HeadText);
			// Rebuilt because the edited range does not carry the resolution derived from the
			// scale interval.
			inputRange = new TRange(IOType.Temperature, resolution, inputRange.Lrv, inputRange.Urv, inputRange.Unit);
			// Conversion runs only when the unit id changed, so editing only the limits never
			// rescales the contacts.
			if (inputRange.Unit.Id != beforeSelected.Id)
			{
				firstContact = Unit.Convert(firstContact, beforeSelected, inputRange.Unit);
				secondContact = Unit.Convert(secondContact, beforeSelected, inputRange.Unit);
                firstContactLower = Unit.Convert(firstContactLower, beforeSelected, inputRange.Unit);
                firstContactUpper = Unit.Convert(firstContactUpper, beforeSelected, inputRange.Unit);
                secondContactUpper = Unit.Convert(secondContactUpper, beforeSelected, inputRange.Unit);
                secondContactLower = Unit.Convert(secondContactLower, beforeSelected, inputRange.Unit);
			}
			// Any of the six values outside the new range, upper bounds included, is reset to the
			// lower range value. Example: new range 0..100 and firstContactUpper 150 gives 0.
			if (firstContact < inputRange.Lrv || firstContact > inputRange.Urv)
				firstContact = inputRange.Lrv;
			if (secondContact < inputRange.Lrv || secondContact > inputRange.Urv)
				secondContact = inputRange.Lrv;
            if (firstContactLower < inputRange.Lrv || firstContactLower > inputRange.Urv)
                firstContactLower = inputRange.Lrv;
            if (firstContactUpper < inputRange.Lrv || firstContactUpper > inputRange.Urv)
                firstContactUpper = inputRange.Lrv;
            if (secondContactUpper < inputRange.Lrv || secondContactUpper > inputRange.Urv)
                secondContactUpper = inputRange.Lrv;
            if (secondContactLower < inputRange.Lrv || secondContactLower > inputRange.Urv)
                secondContactLower = inputRange.Lrv;


            ReLayout(false);
		}

		/// <summary>
		/// Offers AccuracyArray as "%" options plus a custom entry. A custom value is rounded to
		/// two decimals, for example 0.256 becomes 0.26. Cancelling leaves accuracy unchanged.
		/// </summary>
		void liAccuracy_Tapped(object sender, EventArgs e)
		{
			var strAccuracyArr = new string[DigitGaugeInstrument.AccuracyArray.Length];
			for (int i = 0; i < DigitGaugeInstrument.AccuracyArray.Length; i++)
				strAccuracyArr[i] = string.Format("{0}%", SelreFen.Conversion.TextConverter.Format(DigitGaugeInstrument.AccuracyArray[i], 3, false));
			
		    double accuracyValue = 0.0;
            using (var frm = new RadioListForm(liAccuracy.HeadText, strAccuracyArr, true))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    if (frm.IsCustomOption)
                    {
                        accuracyValue = Math.Round(frm.CustomValue, 2);
                    }
                    else
                    {
                        accuracyValue = DigitGaugeInstrument.AccuracyArray[frm.SelectedIndex];
                    }
                    // Stored without "%"; the "%" is added only for display and in the error text.
                    accuracy = string.Format("{0}", TextConverter.Format(accuracyValue, 3, false));
                    liAccuracy.TailText = string.Format("{0}%", SelreFen.Conversion.TextConverter.Format(accuracyValue, 3, false));
                }
            }
        }

        /// <summary>
        /// The option index is the new count. ReLayout forces output off when the count is nonzero.
        /// </summary>
        void liContactCount_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            contactCount = liContactCount.SelectedIndex;

            ReLayout(false);
        }

        /// <summary>
        /// Index 0 is ON. Turning output on sets the contact count to 0 so ReLayout hides the
        /// contact rows. Turning it off leaves the count as it is.
        /// </summary>
        void liOutputEnable_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            isOutEnable = liOutputEnable.SelectedIndex == 0 ? true : false;

            if(isOutEnable) contactCount = 0;
            ReLayout(false);
        }
		
		/// <summary>
		/// Edits the analog output range with a -30..30 limit that does not depend on the selected
		/// unit. Nothing changes on cancel, and the box is disposed on both paths.
		/// </summary>
		void liOutput_Tapped(object sender, EventArgs e)
		{
			NumericRangeBox box = new NumericRangeBox();
			box.Unit = analogOutputRange.Unit;
			box.UnitVisible = true;
			box.UnitClickHandle = new NumericRangeBoxUnitHandler(RangeBox_UnitHandle);
			box.Values = new double[] { analogOutputRange.Lrv, analogOutputRange.Urv };
			// Decimals come from the range's digit setting and the values already loaded into the
			// box. The same count is used to build the new Lrv and Urv.
			int decimals = TRange.GetDecimals(analogOutputRange.Digits, box.Lower, box.Upper);
			box.Decimals = decimals;
			box.LowLimit = -30.0;
			box.HighLimit = 30.0;
			box.Title = liOutput.HeadText;
			box.Message = string.Format("({0}~{1}){2}", box.LowLimit, box.HighLimit, box.Unit.Name);
			if (box.ShowDialog() == DialogResult.OK)
			{
				analogOutputRange.Unit = box.Unit;
				analogOutputRange.Lrv = new TValue(box.Lower, decimals);
				analogOutputRange.Urv = new TValue(box.Upper, decimals);
				liOutput.TailText = analogOutputRange.ToLowerUpperString();
				liOutput.TailAdditionalText = analogOutputRange.Unit.Name;
			}
			box.Dispose();
		}
		
		/// <summary>
		/// The unit button switches mA to V and V to mA and leaves any other unit unchanged. The
		/// button caption and the limit message then show the resulting unit.
		/// </summary>
		void RangeBox_UnitHandle(NumericRangeBox rangeBox, ucButton btnUnit, Unit unit)
		{
			if (unit.Id == ElectricUnit.mA.Id)
			{
				rangeBox.Unit = ElectricUnit.V;
			}
			else if (unit.Id == ElectricUnit.V.Id)
			{
				rangeBox.Unit = ElectricUnit.mA;
			}
			btnUnit.Text = rangeBox.Unit.Name;
			rangeBox.Message = string.Format("({0}~{1}){2}", rangeBox.LowLimit, rangeBox.HighLimit, rangeBox.Unit.Name);
		}

		/// <summary>
		/// Edits the scale interval within 0.01..1000, showing the current value rounded to two
		/// decimals. On OK it recomputes the resolution and input range, so every value shown with
		/// the range's decimals changes precision too.
		/// </summary>
		void liScaleInterval_Tapped(object sender, EventArgs e)
        {
            var box = new NumericBox();
			box.LowLimit = 0.01;
			box.HighLimit = 1000;
            box.Title = liScaleInterval.HeadText;
            box.Value = (float)Math.Round(scaleInterval, 2);
			box.Decimals = inputRange.Decimals;
			box.Message = string.Format("({0}~{1}){2}", SelreFen.Conversion.TextConverter.Format(box.LowLimit, 4, false),
			                            SelreFen.Conversion.TextConverter.Format(box.HighLimit, 4, false), inputRange.UnitText);
			if(box.ShowDialog() == DialogResult.OK)
            {
                scaleInterval = box.Value;
                resolution = GetResolution(scaleInterval);
                inputRange = new TRange(IOType.Temperature, resolution, inputRange.Lrv, inputRange.Urv, inputRange.Unit);
                ReLayout(false);
            }
            box.Dispose();
        }

        /// <summary>
        /// Same picker as liAccuracy_Tapped, but the result goes into analogAccuracy, which is used
        /// only for the analog output error text.
        /// </summary>
        void liAnalogAccuracy_Tapped(object sender, EventArgs e)
        {
            var strAccuracyArr = new string[DigitGaugeInstrument.AccuracyArray.Length];
            for (int i = 0; i < DigitGaugeInstrument.AccuracyArray.Length; i++)
                strAccuracyArr[i] = string.Format("{0}%", SelreFen.Conversion.TextConverter.Format(DigitGaugeInstrument.AccuracyArray[i], 3, false));

            double accuracyValue = 0.0;
            using (var frm = new RadioListForm(liAnalogAccuracy.HeadText, strAccuracyArr, true))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    if (frm.IsCustomOption)
                    {
                        accuracyValue = Math.Round(frm.CustomValue, 2);
                    }
                    else
                    {
                        accuracyValue = DigitGaugeInstrument.AccuracyArray[frm.SelectedIndex];
                    }
                    analogAccuracy = string.Format("{0}", TextConverter.Format(accuracyValue, 3, false));
                    liAnalogAccuracy.TailText = string.Format("{0}%", SelreFen.Conversion.TextConverter.Format(accuracyValue, 3, false));
                    
                }
            }
        }

        /// <summary>
        /// Edits the first setpoint within the input range, then resets a bound that no longer sits
        /// on its side. Example: lower 20, upper 40, new setpoint 50 keeps lower 20 and resets
        /// upper to Urv.
        /// </summary>
        void liFirstContact_Tapped(object sender, EventArgs e)
        {
            var box = new NumericBox();
            box.LowLimit = inputRange.Lrv;
            box.HighLimit = inputRange.Urv;
            box.Value = (float)Math.Round(firstContact, 3);
            box.Decimals = inputRange.Decimals;
            box.TextSelected = true;
            box.Title = liFirstContact.HeadText;
            box.Message = string.Format("({0}~{1}){2}", TextConverter.Format(box.LowLimit, inputRange.Decimals, false),
                                        TextConverter.Format(box.HighLimit, inputRange.Decimals, false), inputRange.UnitText);
            if (box.ShowDialog() == DialogResult.OK)
            {
                firstContact = box.Value;
                if (firstContact <= firstContactLower || firstContactLower < inputRange.Lrv) firstContactLower = inputRange.Lrv;
                if (firstContact >= firstContactUpper || firstContactUpper > inputRange.Urv) firstContactUpper = inputRange.Urv;

                ReLayout(false);
            }

            box.Dispose();
        }

        /// <summary>
        /// The bound may go from the range's lower value up to the current setpoint; the setpoint
        /// itself is allowed. The tail text set here is rewritten by ReLayout in the same way.
        /// </summary>
        void liFirstContactLower_Tapped(object sender, EventArgs e)
        {
            var box = new NumericBox();
            box.LowLimit = inputRange.Lrv;
            box.HighLimit = firstContact;
            box.Title = liFirstContactLower.HeadText;
            box.Value = (float)Math.Round(firstContactLower, 3);
            box.Decimals = inputRange.Decimals;
            box.TextSelected = true;
            box.Message = string.Format("({0}~{1}){2}", TextConverter.Format(box.LowLimit, inputRange.Decimals, false),
                                        TextConverter.Format(box.HighLimit, inputRange.Decimals, false), inputRange.UnitText);
            if (box.ShowDialog() == DialogResult.OK )
            {
                firstContactLower = box.Value;
                liFirstContactLower.TailText = TextConverter.Format(firstContactLower, inputRange.Decimals, false);

                ReLayout(false);
            }

            box.Dispose();
        }

        /// <summary>
        /// The bound may go from the current setpoint up to the range's upper value. Moving the
        /// setpoint later can reset it through liFirstContact_Tapped.
        /// </summary>
        void liFirstContactUpper_Tapped(object sender, EventArgs e)
        {
            var box = new NumericBox();
            box.LowLimit = firstContact;
            box.HighLimit = inputRange.Urv;
            box.Title = liFirstContactUpper.HeadText;
            box.Value = (float)Math.Round(firstContactUpper, 3);
            box.Decimals = inputRange.Decimals;
            box.TextSelected = true;
            box.Message = string.Format("({0}~{1}){2}", TextConverter.Format(box.LowLimit, inputRange.Decimals, false),
                                        TextConverter.Format(box.HighLimit, inputRange.Decimals, false), inputRange.UnitText);
            if (box.ShowDialog() == DialogResult.OK)
            {
                firstContactUpper = box.Value;
                liFirstContactUpper.TailText = TextConverter.Format(firstContactUpper, inputRange.Decimals, false);

                ReLayout(false);
            }

            box.Dispose();
        }

        /// <summary>
        /// Same rules as liFirstContact_Tapped, applied to the second setpoint and its bounds.
        /// </summary>
        void liSecondContact_Tapped(object sender, EventArgs e)
        {
            var box = new NumericBox();
            box.LowLimit = inputRange.Lrv;
            box.HighLimit = inputRange.Urv;
            box.Title = liSecondContact.HeadText;
            box.Value = (float)Math.Round(secondContact, 3);
            box.Decimals = inputRange.Decimals;
            box.TextSelected = true;
            box.Message = string.Format("({0}~{1}){2}", TextConverter.Format(box.LowLimit, inputRange.Decimals, false),
                                        TextConverter.Format(box.HighLimit, inputRange.Decimals, false), inputRange.UnitText);
            if (box.ShowDialog() == DialogResult.OK)
            {
                secondContact = box.Value;
                if (secondContact <= secondContactLower || secondContactLower < inputRange.Lrv) secondContactLower = inputRange.Lrv;
                if (secondContact >= secondContactUpper || secondContactUpper > inputRange.Urv) secondContactUpper = inputRange.Urv;

                ReLayout(false);
            }

            box.Dispose();
        }

        /// <summary>
        /// Limited to the range's lower value up to the second setpoint.
        /// </summary>
        void liSecondContactLower_Tapped(object sender, EventArgs e)
        {
            var box = new NumericBox();
            box.LowLimit = inputRange.Lrv;
            box.HighLimit = secondContact;
            box.Title = liSecondContactLower.HeadText;
            box.Value = (float)Math.Round(secondContactLower, 3);
            box.Decimals = inputRange.Decimals;
            box.TextSelected = true;
            box.Message = string.Format("({0}~{1}){2}", TextConverter.Format(box.LowLimit, inputRange.Decimals, false),
                                        TextConverter.Format(box.HighLimit, inputRange.Decimals, false), inputRange.UnitText);
            if (box.ShowDialog() == DialogResult.OK)
            {
                secondContactLower = box.Value;
                liSecondContactLower.TailText = TextConverter.Format(secondContactLower, inputRange.Decimals, false);

                ReLayout(false);
            }

            box.Dispose();
        }

        /// <summary>
        /// Limited to the second setpoint up to the range's upper value.
        /// </summary>
        void liSecondContactUpper_Tapped(object sender, EventArgs e)
        {
            var box = new NumericBox();
            box.LowLimit = secondContact;
            box.HighLimit = inputRange.Urv;
            box.Title = liSecondContactUpper.HeadText;
            box.Value = (float)Math.Round(secondContactUpper, 3);
            box.Decimals = inputRange.Decimals;
            box.TextSelected = true;
            box.Message = string.Format("({0}~{1}){2}", TextConverter.Format(box.LowLimit, inputRange.Decimals, false),
                                        TextConverter.Format(box.HighLimit, inputRange.Decimals, false), inputRange.UnitText);
            if (box.ShowDialog() == DialogResult.OK)
            {
                secondContactUpper = box.Value;
                liSecondContactUpper.TailText = TextConverter.Format(secondContactUpper, inputRange.Decimals, false);

                ReLayout(false);
            }

            box.Dispose();
        }

		/// <summary>
		/// components stays null unless something assigns it, so usually only the base class
		/// disposes anything here.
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
		/// 설계자 지원에 필요한 메서드입니다. 
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
        {
            this.liOutput = new ucListItem();
            this.liInput = new ucListItem();
            this.liAccuracy = new ucListItem();
            this.liContactCount = new ucListOptionsItem();
            this.liOutputEnable = new ucListOptionsItem();
            this.liScaleInterval = new ucListItem();
            this.liAnalogAccuracy = new ucListItem();
            this.liSecondContactLower = new ucListItem();
            this.liSecondContact = new ucListItem();
            this.liFirstContactUpper = new ucListItem();
            this.liSecondContactUpper = new ucListItem();
            this.liFirstContactLower = new ucListItem();
            this.liFirstContact = new ucListItem();
            this.pnlInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlInfo
            // 
            this.pnlInfo.Controls.Add(this.liSecondContactLower);
            this.pnlInfo.Controls.Add(this.liSecondContact);
            this.pnlInfo.Controls.Add(this.liFirstContactUpper);
            this.pnlInfo.Controls.Add(this.liSecondContactUpper);
            this.pnlInfo.Controls.Add(this.liFirstContactLower);
            this.pnlInfo.Controls.Add(this.liFirstContact);
            this.pnlInfo.Controls.Add(this.liAnalogAccuracy);
            this.pnlInfo.Controls.Add(this.liScaleInterval);
            this.pnlInfo.Controls.Add(this.liContactCount);
            this.pnlInfo.Controls.Add(this.liOutput);
            this.pnlInfo.Controls.Add(this.liInput);
            this.pnlInfo.Controls.Add(this.liAccuracy);
            this.pnlInfo.Controls.Add(this.liOutputEnable);
            this.pnlInfo.Controls.SetChildIndex(this.liOutputEnable, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liAccuracy, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liInput, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liOutput, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liContactCount, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liScaleInterval, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liAnalogAccuracy, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liName, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liSN, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liLocation, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liNotes, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liOwner, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liFirstContact, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liFirstContactLower, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liSecondContactUpper, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liFirstContactUpper, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liSecondContact, 0);
            this.pnlInfo.Controls.SetChildIndex(this.liSecondContactLower, 0);
            // 
            // liOutput
            // 
            this.liOutput.HeadText = "Output";
            this.liOutput.LocalizableHeadTextKeyword = "DRADETO_Task_Output";
            this.liOutput.Location = new System.Drawing.Point(4, 880);
            this.liOutput.Name = "liOutput";
            this.liOutput.Size = new System.Drawing.Size(530, 55);
            this.liOutput.TabIndex = 9;
            this.liOutput.Tapped += new EventHandler(this.liOutput_Tapped);
            // 
            // liInput
            // 
            this.liInput.HeadText = "Input";
            this.liInput.LocalizableHeadTextKeyword = "DRADETO_Task_Input";
            this.liInput.Location = new System.Drawing.Point(4, 275);
            this.liInput.Name = "liInput";
            this.liInput.Size = new System.Drawing.Size(530, 55);
            this.liInput.TabIndex = 8;
            this.liInput.Tapped += new EventHandler(this.liInput_Tapped);
            // 
            // liAccuracy
            // 
            this.liAccuracy.HeadText = "Accuracy";
            this.liAccuracy.LocalizableHeadTextKeyword = "DRADETO_Task_Accuracy";
            this.liAccuracy.Location = new System.Drawing.Point(4, 330);
            this.liAccuracy.Name = "liAccuracy";
            this.liAccuracy.Size = new System.Drawing.Size(530, 55);
            this.liAccuracy.TabIndex = 10;
            this.liAccuracy.Tapped += new EventHandler(this.liAccuracy_Tapped);
            // 
            // liContactCount
            // 
            this.liContactCount.Border = true;
            this.liContactCount.HeadText = "Electrictal Contact Count";
            this.liContactCount.LocalizableHeadTextKeyword = "DRADETO_Task_ContactCount";
            this.liContactCount.LocalizeableOptionsTextKeywords = null;
            this.liContactCount.Location = new System.Drawing.Point(4, 440);
            this.liContactCount.Name = "liContactCount";
            this.liContactCount.OptionCount = 3;
            this.liContactCount.OptionsTexts = new string[] { "0", "1", "2" };
            this.liContactCount.Size = new System.Drawing.Size(530, 55);
            this.liContactCount.TabIndex = 11;
            this.liContactCount.Text = "ucListOptionsItem1";
            this.liContactCount.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(this.liContactCount_OnOptionsSelectedChanged);
            // 
            // liOutputEnable
            // 
            this.liOutputEnable.Border = true;
            this.liOutputEnable.HeadText = "Output Enable";
            this.liOutputEnable.LocalizableHeadTextKeyword = "DRADETO_Task_OutputEnable";
            this.liOutputEnable.LocalizeableOptionsTextKeywords = new string[] { "DRADETO_On","DRADETO_Off" };
            this.liOutputEnable.Location = new System.Drawing.Point(4, 825);
            this.liOutputEnable.Name = "liOutputEnable";
            this.liOutputEnable.OptionsTexts = new string[] { "ON", "OFF" };
            this.liOutputEnable.Size = new System.Drawing.Size(530, 55);
            this.liOutputEnable.TabIndex = 14;
            this.liOutputEnable.Text = "ucListOptionsItem1";
            this.liOutputEnable.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(this.liOutputEnable_OnOptionsSelectedChanged);
            // 
            // liScaleInterval
            // 
            this.liScaleInterval.HeadText = "Scale Interval";
            this.liScaleInterval.LocalizableHeadTextKeyword = "DRADETO_Task_ScaleInterval";
            this.liScaleInterval.Location = new System.Drawing.Point(4, 385);
            this.liScaleInterval.Name = "liScaleInterval";
            this.liScaleInterval.Size = new System.Drawing.Size(530, 55);
            this.liScaleInterval.TabIndex = 20;
            this.liScaleInterval.Tapped += new EventHandler(this.liScaleInterval_Tapped);
            // 
            // liAnalogAccuracy
            // 
            this.liAnalogAccuracy.HeadText = "Analog Output Accuracy";
            this.liAnalogAccuracy.LocalizableHeadTextKeyword = "DRADETO_Task_AnalogAccuracy";
            this.liAnalogAccuracy.Location = new System.Drawing.Point(4, 935);
            this.liAnalogAccuracy.Name = "liAnalogAccuracy";
            this.liAnalogAccuracy.Size = new System.Drawing.Size(530, 55);
            this.liAnalogAccuracy.TabIndex = 21;
            this.liAnalogAccuracy.Tapped += new EventHandler(this.liAnalogAccuracy_Tapped);
            // 
            // liSecondContactLower
            // 
            this.liSecondContactLower.HeadText = "Second Electrictal Contact Lower";
            this.liSecondContactLower.LocalizableHeadTextKeyword = "DRADETO_Task_SecondContact_Lower";
            this.liSecondContactLower.Location = new System.Drawing.Point(4, 715);
            this.liSecondContactLower.Name = "liSecondContactLower";
            this.liSecondContactLower.Size = new System.Drawing.Size(530, 55);
            this.liSecondContactLower.TabIndex = 27;
            this.liSecondContactLower.Tapped += new EventHandler(this.liSecondContactLower_Tapped);
            // 
            // liSecondContact
            // 
            this.liSecondContact.HeadText = "Second Electrictal Contact";
            this.liSecondContact.LocalizableHeadTextKeyword = "DRADETO_Task_SecondContact";
            this.liSecondContact.Location = new System.Drawing.Point(4, 660);
            this.liSecondContact.Name = "liSecondContact";
            this.liSecondContact.Size = new System.Drawing.Size(530, 55);
            this.liSecondContact.TabIndex = 26;
            this.liSecondContact.Tapped += new EventHandler(this.liSecondContact_Tapped);
            // 
            // liFirstContactUpper
            // 
            this.liFirstContactUpper.HeadText = "First Electrictal Contact Upper";
            this.liFirstContactUpper.LocalizableHeadTextKeyword = "DRADETO_Task_FirstContact_Upper";
            this.liFirstContactUpper.Location = new System.Drawing.Point(4, 605);
            this.liFirstContactUpper.Name = "liFirstContactUpper";
            this.liFirstContactUpper.Size = new System.Drawing.Size(530, 55);
            this.liFirstContactUpper.TabIndex = 25;
            this.liFirstContactUpper.Tapped += new EventHandler(this.liFirstContactUpper_Tapped);
            // 
            // liSecondContactUpper
            // 
            this.liSecondContactUpper.HeadText = "Second Electrictal Contact Upper";
            this.liSecondContactUpper.LocalizableHeadTextKeyword = "DRADETO_Task_SecondContact_Upper";
            this.liSecondContactUpper.Location = new System.Drawing.Point(4, 770);
            this.liSecondContactUpper.Name = "liSecondContactUpper";
            this.liSecondContactUpper.Size = new System.Drawing.Size(530, 55);
            this.liSecondContactUpper.TabIndex = 24;
            this.liSecondContactUpper.Tapped += new EventHandler(this.liSecondContactUpper_Tapped);
            // 
            // liFirstContactLower
            // 
            this.liFirstContactLower.HeadText = "First Electrictal Contact Lower";
            this.liFirstContactLower.LocalizableHeadTextKeyword = "DRADETO_Task_FirstContact_Lower";
            this.liFirstContactLower.Location = new System.Drawing.Point(4, 550);
            this.liFirstContactLower.Name = "liFirstContactLower";
            this.liFirstContactLower.Size = new System.Drawing.Size(530, 55);
            this.liFirstContactLower.TabIndex = 23;
            this.liFirstContactLower.Tapped += new EventHandler(this.liFirstContactLower_Tapped);
            // 
            // liFirstContact
            // 
            this.liFirstContact.HeadText = "First Electrictal Contact";
            this.liFirstContact.LocalizableHeadTextKeyword = "DRADETO_Task_FirstContact";
            this.liFirstContact.Location = new System.Drawing.Point(4, 495);
            this.liFirstContact.Name = "liFirstContact";
            this.liFirstContact.Size = new System.Drawing.Size(530, 55);
            this.liFirstContact.TabIndex = 22;
            this.liFirstContact.Tapped += new EventHandler(this.liFirstContact_Tapped);
            // 
            // DigitalThermometerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Name = "DigitalThermometerForm";
            this.Text = "RTDForm";
            this.pnlInfo.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
