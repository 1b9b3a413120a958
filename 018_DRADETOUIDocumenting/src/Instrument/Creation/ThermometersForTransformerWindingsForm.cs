/*
 * Collects the settings of a thermometer instrument in a dialog and then edits, copies or creates
 * it. The last profile saved as JSON gives the defaults, and an existing instrument of the same
 * type overrides them. The settings are range, accuracy, scale interval, electrical contact count
 * and up to two contact setpoints, each with a lower and an upper value. The private fields hold
 * the editing state: tap handlers change them, and ReLayout copies them into the list items. The
 * bottom button checks the setpoints, builds the instrument and updates or adds it. A new (not
 * copied) instrument also saves its values back as the profile.
 */
using System;
using System.Windows.Forms;
using DRADETO.Documenting;
using DRADETO.Documenting.Instruments;
using DRADETO.UI.Components;
using System.IO;
using DRADETO.Windows.Forms;
using DRADETO.Documenting.Tools;
using DRADETO.Documenting.Types;
using DRADETO.UI.Documenting.Instrument.Profile;
using DRADETO.UI.Documenting.Common;
using DRADETO.Documenting.Errors;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace DRADETO.UI.Documenting.Instrument.Creation
{
	public class ThermometersForTransformerWindingsForm : InstrumentInfoForm
	{
		/// <summary>
		/// The range's resolution always comes from scaleInterval, so Decimals, which sets how
		/// every value is displayed, follows the scale interval.
		/// </summary>
		private DRADETO.Documenting.Types.TRange range;
		/// <summary>
		/// Held as the formatted number without the percent sign; "%" is added only when shown.
		/// </summary>
		private string accuracy;

		// 电接点
		private int contactCount;
		/// <summary>
		/// Each contact setpoint has a lower and an upper companion value; the tap handlers keep
		/// lower ≤ contact ≤ upper.
		/// </summary>
		private double firstContact;
		private double firstContactLower;
		private double firstContactUpper;
		private double secondContact;
		private double secondContactUpper;
		private double secondContactLower;


		private double scaleInterval;
		/// <summary>
		/// Derived from scaleInterval through GetResolution and passed into every TRange rebuilt
		/// here.
		/// </summary>
		private double resolution;


		private DRADETO.Windows.Forms.ucListOptionsItem liContactCount;
		private DRADETO.Windows.Forms.ucListItem liAccuracy;
		private DRADETO.Windows.Forms.ucListItem liRange;
		private DRADETO.Windows.Forms.ucListItem liScaleInterval;
		private DRADETO.Windows.Forms.ucListItem liSecondContactLower;
		private DRADETO.Windows.Forms.ucListItem liSecondContact;
		private DRADETO.Windows.Forms.ucListItem liFirstContactUpper;
		private DRADETO.Windows.Forms.ucListItem liSecondContactUpper;
		private DRADETO.Windows.Forms.ucListItem liFirstContactLower;
		private DRADETO.Windows.Forms.ucListItem liFirstContact;

		/// <summary>
		/// Starts as a default profile so a missing profile file still yields usable defaults.
		/// </summary>
		private ThermometersForTransformerWindingsProfile _Profile = new ThermometersForTransformerWindingsProfile();
		public ThermometersForTransformerWindingsProfile Profile
		{
			get { return _Profile; }
			// Null is ignored, so a failed deserialization or cast keeps the current profile.
			private set
			{
				if (value != null)
					_Profile = value;
			}
		}

		/// <summary>
		/// The field values must all be set before the closing ReLayout(true), which renders them.
		/// </summary>
		public ThermometersForTransformerWindingsForm(string title, TInstrument instrument, CreationMode mode,
			 string oldName)
			: base(title, instrument, mode)
		{
			/// 实现了Windows Form 窗体设计器支持所需的方法
			/// 该方法的内容不能用代码编辑器修改
			InitializeComponent();


			// 读取上次保存的Profile
			if (File.Exists(ThermometersForTransformerWindingsProfile.FILEPATH))
			{
				using (StreamReader sr = new StreamReader(ThermometersForTransformerWindingsProfile.FILEPATH))
				{
					//构建Json.net的序列化对象  
					Newtonsoft.Json.JsonSerializer js = new Newtonsoft.Json.JsonSerializer();
					// The "as" cast gives null for an unexpected type, and the setter then keeps
					// the default profile.
					this.Profile = js.Deserialize(sr, typeof(ThermometersForTransformerWindingsProfile)) as ThermometersForTransformerWindingsProfile;
				}
			}

			// When editing, name and serial number are read-only, so the edited record keeps its
			// identity.
			if (CreationMode == CreationMode.Edit || CreationMode == CreationMode.TaskEdit)
			{
				TaskName = instrument != null ? instrument.Name : string.Empty;
				liName.ItemStyle = ListItemStyle.Readonly;
				liSN.ItemStyle = ListItemStyle.Readonly;

			}
			else if (CreationMode == CreationMode.Copy)
			{
				TaskName = TaskHelper.GetCopyTaskName(oldName);
			}
			else
			{
				// A new instrument is named from the last saved profile name, made unique by
				// TaskHelper.GenerateNameIncreasedByNumber.
				TaskName = TaskHelper.GenerateNameIncreasedByNumber(Profile.Name);
			}

			SuspendLayout();
			// With DialogResult None the button does not close the dialog by itself, so
			// BottomButton_Click can refuse invalid input and keep the form open.
			toolBar.BottomButton.DialogResult = DialogResult.None;
			toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Click);

			if (instrument != null && instrument is ThermometersForTransformerWindingsInstrument)
			{
				ThermometersForTransformerWindingsInstrument ins =
					instrument as ThermometersForTransformerWindingsInstrument;
				range = ins.InputInfo;
				accuracy = ins.Accuracy;
				scaleInterval = ins.ScaleInterval;
				contactCount = ins.ContactCount;
				firstContact = ins.FirstContact;
				secondContact = ins.SecondContact;
				firstContactLower = ins.FirstContactLower;
				firstContactUpper = ins.FirstContactUpper;
				secondContactLower = ins.SecondContactLower;
				secondContactUpper = ins.SecondContactUpper;
				liSN.TailText = ins.SN;
				liLocation.TailText = ins.Location;
				liNotes.TailText = ins.Note;
				liOwner.TailText = ins.Owner;
			}
			else
			{
				// Profile defaults are read in degrees Celsius.
				range = GetInputRange(Profile, TemperatureUnit.C);
				accuracy = Profile.Accuracy;
				scaleInterval = Profile.ScaleInterval;
				contactCount = Profile.ContactCount;
				firstContact = Profile.FirstContact;
				secondContact = Profile.SecondContact;
				firstContactLower = Profile.FirstContactLower;
				firstContactUpper = Profile.FirstContactUpper;
				secondContactLower = Profile.SecondContactLower;
				secondContactUpper = Profile.SecondContactUpper;
			}

			resolution = GetResolution(scaleInterval);
			// The range is rebuilt with the same bounds and unit but the derived resolution, so
			// displayed decimals match the scale interval.
			range = new TRange(IOType.Temperature, resolution, range.Lrv, range.Urv, range.Unit);


			ReLayout(true);
		}


		/// <summary>
		/// Pushes the field values into the list items and shows only the contact rows the contact
		/// count needs. It then sets the scroll extent to the last visible row. With initial true,
		/// layout resumes without an immediate relayout.
		/// </summary>
		private void ReLayout(bool initial)
		{
			SuspendLayout();
			pnlInfo.SuspendLayout();

			// The current scroll position is kept so redrawing after an edit does not jump the
			// list.
			int scrollPos = pnlInfo.GetScrollInfo().nPos;
			int liBottom = 0;

			liName.TailText = TaskName;

			liRange.TailAdditionalText = range.UnitText;
			liRange.TailText = range.ToLowerUpperString();

			liAccuracy.TailText = string.Format("{0}%", accuracy);
			liScaleInterval.TailText = string.Format("{0}", scaleInterval.Format(range.Decimals));
			liScaleInterval.TailAdditionalText = range.UnitText;

			// The options are "0", "1" and "2", so the selected index equals the contact count.
			liContactCount.SelectedIndex = contactCount;

			// A count outside 0–2 changes no row visibility and leaves liBottom at 0.
			if (contactCount == 0)
			{
				liFirstContact.Visible = liFirstContactLower.Visible = liFirstContactUpper.Visible =
					liSecondContact.Visible = liSecondContactLower.Visible = liSecondContactUpper.Visible =
						false;

				liBottom = liContactCount.Bottom;
			}
			else if (contactCount == 1)
			{
				liFirstContact.Visible = liFirstContactLower.Visible = liFirstContactUpper.Visible = true;
				liSecondContact.Visible = liSecondContactLower.Visible = liSecondContactUpper.Visible = false;

				liFirstContact.TailText = firstContact.Format(range.Decimals);
				liFirstContact.TailAdditionalText = range.UnitText;

				liFirstContactLower.TailText = firstContactLower.Format(range.Decimals);
				liFirstContactLower.TailAdditionalText = range.UnitText;

				liFirstContactUpper.TailText = firstContactUpper.Format(range.Decimals);
				liFirstContactUpper.TailAdditionalText = range.UnitText;


				liBottom = liFirstContactUpper.Bottom;
			}
			else if (contactCount == 2)
			{
				liFirstContact.Visible = liFirstContactLower.Visible = liFirstContactUpper.Visible = true;
				liSecondContact.Visible = liSecondContactLower.Visible = liSecondContactUpper.Visible = true;

				liFirstContact.TailText = firstContact.Format(range.Decimals);
				liFirstContact.TailAdditionalText = range.UnitText;

				liFirstContactLower.TailText = firstContactLower.Format(range.Decimals);
				liFirstContactLower.TailAdditionalText = range.UnitText;

				liFirstContactUpper.TailText = firstContactUpper.Format(range.Decimals);
				liFirstContactUpper.TailAdditionalText = range.UnitText;

				liSecondContact.TailText = secondContact.Format(range.Decimals);
				liSecondContact.TailAdditionalText = range.UnitText;

				liSecondContactLower.TailText = secondContactLower.Format(range.Decimals);
				liSecondContactLower.TailAdditionalText = range.UnitText;

				liSecondContactUpper.TailText = secondContactUpper.Format(range.Decimals);
				liSecondContactUpper.TailAdditionalText = range.UnitText;

				liBottom = liSecondContactUpper.Bottom;
			}

			// The scroll maximum is the last visible row's Bottom plus the saved position, and the
			// page is the panel height.
			pnlInfo.SetScrollInfo(new SelreFen.OS.SCROLLINFO(scrollPos, this.pnlInfo.Height, 0,
				liBottom + scrollPos));

			pnlInfo.ResumeLayout(!initial);
			ResumeLayout(!initial);
		}

		/// <summary>
		/// Only the main setpoints in use are checked against the range, not their lower or upper
		/// values. For example, with one contact and a range of 0–150, a first contact of 160 shows
		/// the out-of-range message and the dialog stays open.
		/// </summary>
		private void BottomButton_Click(object sender, EventArgs e)
		{
			if ( ((contactCount == 1) && ((firstContact < range.Lrv) || (firstContact > range.Urv)))
				|| ( (contactCount == 2)
				&& ((firstContact < range.Lrv) || (firstContact > range.Urv)
                || (secondContact < range.Lrv) || (secondContact > range.Urv))
				))
			{
				IMessageBox.Show(DRADETO.Resources.StringsManager.GetString("DRADETO_Task_SetpointOutRange"),
					DRADETO.Resources.StringsManager.GetString("DRADETO_Task_Title"),
					MessageBoxButtons.OK, MessageBoxIcon.Information);

				return;
			}

			if (IsNameEmpty()) return;

			InstrumentCategory category = InstrumentCategory.ThermometersForTransformerWindings;
			ErrorMode errorMode = ErrorMode.Absolute;
			ErrorSegmentMethod errorSegMethod = ErrorSegmentMethod.Simple;
			// Both strings are the same. An accuracy of "1.5" gives "± 1.5%*FS " followed by the
			// range's unit text.
			string[] formulaFSs = { string.Format("± {0}%*FS {1}", accuracy, range.UnitText) };
			string[] outputFSs = { string.Format("± {0}%*FS {1}", accuracy, range.UnitText) };

			TErrorDataInfo errData = new TErrorDataInfo(category, errorSegMethod, errorMode,
					null, formulaFSs, outputFSs, ErrorType.Offset, null);
			
			ThermometersForTransformerWindingsInstrument newInstrument =
					new ThermometersForTransformerWindingsInstrument(category, TaskName, liSN.TailText,
					liLocation.TailText, liOwner.TailText, liNotes.TailText,
					CreationFlag.None, range, accuracy, errData,
					DateTime.Now, DateTime.Now,
					contactCount, firstContact, firstContactLower, firstContactUpper,
					secondContact, secondContactLower, secondContactUpper,
					scaleInterval, resolution);

			// In the edit modes the referenced instrument is changed in place and stored through
			// InstrumentManager.Update.
			if (CreationMode == CreationMode.Edit || CreationMode == CreationMode.TaskEdit)
			{
				if (RefInstrument != null) RefInstrument.Edit(newInstrument);
				InstrumentManager.Update(RefInstrument);
			}
			else
			{
				// A copy leaves the saved profile alone; a plain creation stores its values so the
				// next new instrument starts from them.
				if (CreationMode != CreationMode.Copy)
				{
					Profile.Name = TaskName;

					Profile.InputLRV = range.Lrv;
					Profile.InputURV = range.Urv;
					Profile.InputDigits = range.Digits;
					Profile.InputUnitId = range.Unit.Id;

					Profile.Accuracy = accuracy;
					Profile.ContactCount = contactCount;
					Profile.FirstContact = firstContact;
					Profile.SecondContact = secondContact;
					Profile.FirstContactLower = firstContactLower;
					Profile.FirstContactUpper = firstContactUpper;
					Profile.SecondContactLower = secondContactLower;
					Profile.SecondContactUpper = secondContactUpper;
					Profile.ScaleInterval = scaleInterval;

					// The false argument overwrites the profile file rather than appending.
					using (StreamWriter sw = new StreamWriter(ThermometersForTransformerWindingsProfile.FILEPATH, false))
					{
						//构建Json.net的序列化对象  
						Newtonsoft.Json.JsonSerializer js = new Newtonsoft.Json.JsonSerializer();
						js.Serialize(sw, Profile);
					}
				}

				InstrumentManager.Add(newInstrument);
			}

			// Setting OK closes the dialog only after validation and storing have succeeded.
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Lets the user edit the range, then rebuilds it with the current resolution. When the
		/// unit changes, all six contact values are converted with Unit.Convert. Any value then
		/// outside [Lrv, Urv] is reset to Lrv, upper values included. For example, on a new range
		/// of 0–120 a first contact of 130 becomes 0.
		/// </summary>
		private void liRange_Click(object sender, EventArgs e)
		{
			Unit oldUnit = range.Unit;

			range = EditRange(range, liRange.HeadText);
			range = new TRange(IOType.Temperature, resolution, range.Lrv, range.Urv, range.Unit);

			if (range.Unit.Id != oldUnit.Id)
			{
				firstContact = Unit.Convert(
					firstContact, oldUnit, range.Unit);
				secondContact = Unit.Convert(
					secondContact, oldUnit, range.Unit);
				firstContactLower = Unit.Convert(
					firstContactLower, oldUnit, range.Unit);
				firstContactUpper = Unit.Convert(
					firstContactUpper, oldUnit, range.Unit);
				secondContactUpper = Unit.Convert(
					secondContactUpper, oldUnit, range.Unit);
				secondContactLower = Unit.Convert(
					secondContactLower, oldUnit, range.Unit);
			}

			if (firstContact < range.Lrv || firstContact > range.Urv)
				firstContact = range.Lrv;


			if (secondContact < range.Lrv || secondContact > range.Urv)
				secondContact = range.Lrv;


			if (firstContactLower < range.Lrv || firstContactLower > range.Urv)
				firstContactLower = range.Lrv;
			if (firstContactUpper < range.Lrv || firstContactUpper > range.Urv)
				firstContactUpper = range.Lrv;

			if (secondContactUpper < range.Lrv || secondContactUpper > range.Urv)
				secondContactUpper = range.Lrv;
			if (secondContactLower < range.Lrv || secondContactLower > range.Urv)
				secondContactLower = range.Lrv;

			ReLayout(false);
		}

		/// <summary>
		/// Offers the accuracy values from AccuracyArray plus a custom entry; cancelling keeps the
		/// old accuracy.
		/// </summary>
		private void liAccuracy_Click(object sender, EventArgs e)
		{
			string[] accuracyArray = new string[ThermometersForTransformerWindingsInstrument.AccuracyArray.Length];
			for (int i = 0; i < ThermometersForTransformerWindingsInstrument.AccuracyArray.Length; i++)
			{
				accuracyArray[i] = string.Format("{0}%",
					ThermometersForTransformerWindingsInstrument.AccuracyArray[i].Format(3));
			}
			double acc = 0d;

			using (RadioListForm rlf = new RadioListForm(
				liAccuracy.HeadText, accuracyArray, true))
			{
				if (rlf.ShowDialog() == DialogResult.OK)
				{
					if (rlf.IsCustomOption)
					{
						// Custom input is rounded to two decimals, so 0.456 becomes 0.46.
						acc = Math.Round(rlf.CustomValue, 2);
					}
					else
					{
						acc = ThermometersForTransformerWindingsInstrument.AccuracyArray[rlf.SelectedIndex];
					}

					accuracy = string.Format("{0}", acc.Format(3));
					// Only this row is refreshed; ReLayout is not needed because no other row
					// depends on accuracy.
					liAccuracy.TailText = string.Format("{0}%", acc.Format(3));
				}
			}
		}

		private void liContactCount_OnOptionsSelectedChanged(object sender, EventArgs e)
		{
			// The new count takes effect at once, and ReLayout shows or hides the contact rows.
			contactCount = liContactCount.SelectedIndex;
			ReLayout(false);
		}

		private void liScaleInterval_Tapped(object sender, EventArgs e)
		{
			using (NumericBox nb = new NumericBox())
			{
				// The scale interval is limited to 0.01–1000, independent of the range.
				nb.LowLimit = 0.01;
				nb.HighLimit = 1000;
				nb.Title = liScaleInterval.HeadText;
				nb.Value = (float)Math.Round(scaleInterval, 2);
				nb.Decimals = range.Decimals;
				nb.Message = string.Format("({0}~{1}){2}", nb.LowLimit.Format(4),
					nb.HighLimit.Format(4), range.UnitText);

				if (nb.ShowDialog() == DialogResult.OK)
				{
					scaleInterval = nb.Value;
					// The resolution and the range are recomputed, but only the range and scale
					// interval rows are refreshed here. The contact rows keep their old decimals
					// until the next ReLayout.
					resolution = GetResolution(scaleInterval);
					range = new TRange(IOType.Temperature, resolution, range.Lrv, range.Urv, range.Unit);

					liRange.TailText = range.ToLowerUpperString();
					liScaleInterval.TailText = string.Format("{0}", scaleInterval.Format(range.Decimals));
				}
			}
		}

		/// <summary>
		/// The first contact may lie anywhere in the range. After the change, a lower value not
		/// below it resets to Lrv, and an upper value not above it resets to Urv. For example, on
		/// 0–150 with lower 60 and upper 90, choosing 50 sets lower to 0 and leaves upper at 90.
		/// </summary>
		private void liFirstContact_Tapped(object sender, EventArgs e)
		{
			using (NumericBox nb = new NumericBox())
			{
				nb.LowLimit = range.Lrv;
				nb.HighLimit = range.Urv;
				nb.Value = (float)Math.Round(firstContact, 3);
				nb.Decimals = range.Decimals;
				nb.TextSelected = true;
				nb.Title = liFirstContact.HeadText;
				nb.Message = string.Format("({0}~{1}){2}", nb.LowLimit.Format(range.Decimals),
					nb.HighLimit.Format(range.Decimals), range.UnitText);

				if (nb.ShowDialog() == DialogResult.OK)
				{
					firstContact = nb.Value;

					if (firstContact <= firstContactLower || firstContactLower < range.Lrv)
						firstContactLower = range.Lrv;

					if (firstContact >= firstContactUpper || firstContactUpper > range.Urv)
						firstContactUpper = range.Urv;

					ReLayout(false);
				}
			}
		}

		/// <summary>
		/// The lower value is bounded by Lrv and the current first contact, so it cannot exceed the
		/// contact.
		/// </summary>
		private void liFirstContactLower_Tapped(object sender, EventArgs e)
		{
			using (NumericBox nb = new NumericBox())
			{
				nb.LowLimit = range.Lrv;
				nb.HighLimit = firstContact;
				nb.Title = liFirstContactLower.HeadText;
				nb.Value = (float)Math.Round(firstContactLower, 3);
				nb.Decimals = range.Decimals;
				nb.TextSelected = true;
				nb.Message = string.Format("({0}~{1}){2}", nb.LowLimit.Format(range.Decimals),
					nb.HighLimit.Format(range.Decimals), range.UnitText);

				if (nb.ShowDialog() == DialogResult.OK)
				{
					firstContactLower = nb.Value;
					liFirstContactLower.TailText = firstContactLower.Format(range.Decimals);
					ReLayout(false);
				}
			}
		}

		/// <summary>
		/// The upper value is bounded by the current first contact and Urv, so it cannot fall below
		/// the contact.
		/// </summary>
		private void liFirstContactUpper_Tapped(object sender, EventArgs e)
		{
			using (NumericBox nb = new NumericBox())
			{
				nb.LowLimit = firstContact;
				nb.HighLimit = range.Urv;
				nb.Title = liFirstContactUpper.HeadText;
				nb.Value = (float)Math.Round(firstContactUpper, 3);
				nb.Decimals = range.Decimals;
				nb.TextSelected = true;
				nb.Message = string.Format("({0}~{1}){2}", nb.LowLimit.Format(range.Decimals),
					nb.HighLimit.Format(range.Decimals), range.UnitText);

				if (nb.ShowDialog() == DialogResult.OK)
				{
					firstContactUpper = nb.Value;
					liFirstContactUpper.TailText = firstContactUpper.Format(range.Decimals);
					ReLayout(false);
				}
			}
		}

		/// <summary>
		/// Mirrors the first-contact handler, resetting the second contact's lower and upper values
		/// under the same rules.
		/// </summary>
		private void liSecondContact_Tapped(object sender, EventArgs e)
		{
			using (NumericBox nb = new NumericBox())
			{
				nb.LowLimit = range.Lrv;
				nb.HighLimit = range.Urv;
				nb.Title = liSecondContact.HeadText;
				nb.Value = (float)Math.Round(secondContact, 3);
				nb.Decimals = range.Decimals;
				nb.TextSelected = true;
				nb.Message = string.Format("({0}~{1}){2}", nb.LowLimit.Format(range.Decimals),
					nb.HighLimit.Format(range.Decimals), range.UnitText);

				if (nb.ShowDialog() == DialogResult.OK)
				{
					secondContact = nb.Value;

					if (secondContact <= secondContactLower || secondContactLower < range.Lrv)
						secondContactLower = range.Lrv;

					if (secondContact >= secondContactUpper || secondContactUpper > range.Urv)
						secondContactUpper = range.Urv;

					ReLayout(false);
				}
			}
		}

		/// <summary>
		/// The second lower value is bounded by Lrv and the current second contact.
		/// </summary>
		private void liSecondContactLower_Tapped(object sender, EventArgs e)
		{
			using (NumericBox nb = new NumericBox())
			{
				nb.LowLimit = range.Lrv;
				nb.HighLimit = secondContact;
				nb.Title = liSecondContactLower.HeadText;
				nb.Value = (float)Math.Round(secondContactLower, 3);
				nb.Decimals = range.Decimals;
				nb.TextSelected = true;
				nb.Message = string.Format("({0}~{1}){2}", nb.LowLimit.Format(range.Decimals),
					nb.HighLimit.Format(range.Decimals), range.UnitText);

				if (nb.ShowDialog() == DialogResult.OK)
				{
					secondContactLower = nb.Value;
					liSecondContactLower.TailText = secondContactLower.Format(range.Decimals);
					ReLayout(false);
				}
			}
		}

		/// <summary>
		/// The second upper value is bounded by the current second contact and Urv.
		/// </summary>
		private void liSecondContactUpper_Tapped(object sender, EventArgs e)
		{
			using (NumericBox nb = new NumericBox())
			{
				nb.LowLimit = secondContact;
				nb.HighLimit = range.Urv;
				nb.Title = liSecondContactUpper.HeadText;
				nb.Value = (float)Math.Round(secondContactUpper, 3);
				nb.Decimals = range.Decimals;
				nb.TextSelected = true;
				nb.Message = string.Format("({0}~{1}){2}", nb.LowLimit.Format(range.Decimals),
					nb.HighLimit.Format(range.Decimals), range.UnitText);

				if (nb.ShowDialog() == DialogResult.OK)
				{
					secondContactUpper = nb.Value;
					liSecondContactUpper.TailText = secondContactUpper.Format(range.Decimals);
					ReLayout(false);
				}
			}
		}

		#region 组件设计器生成的代码

		/// <summary>
		/// Holds designer components so Dispose can release them with the form.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 清理所有正在使用的资源。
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
		/// Creates the parameter rows, adds them to pnlInfo and wires each row's tap to its
		/// handler. SetChildIndex with index 0 sets their z-order against the inherited rows. Rows
		/// are placed 55 pixels apart in a fixed order. The contact count row has three options,
		/// matching the counts 0–2 that ReLayout handles.
		/// </summary>
		private void InitializeComponent()
		{
			this.liContactCount = new DRADETO.Windows.Forms.ucListOptionsItem();
			this.liAccuracy = new DRADETO.Windows.Forms.ucListItem();
			this.liRange = new DRADETO.Windows.Forms.ucListItem();
			this.liScaleInterval = new DRADETO.Windows.Forms.ucListItem();
			this.liSecondContactLower = new DRADETO.Windows.Forms.ucListItem();
			this.liSecondContact = new DRADETO.Windows.Forms.ucListItem();
			this.liFirstContactUpper = new DRADETO.Windows.Forms.ucListItem();
			this.liSecondContactUpper = new DRADETO.Windows.Forms.ucListItem();
			this.liFirstContactLower = new DRADETO.Windows.Forms.ucListItem();
			this.liFirstContact = new DRADETO.Windows.Forms.ucListItem();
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
			this.pnlInfo.Controls.Add(this.liScaleInterval);
			this.pnlInfo.Controls.Add(this.liContactCount);
			this.pnlInfo.Controls.Add(this.liAccuracy);
			this.pnlInfo.Controls.Add(this.liRange);
			this.pnlInfo.Controls.SetChildIndex(this.liName, 0);
			this.pnlInfo.Controls.SetChildIndex(this.liSN, 0);
			this.pnlInfo.Controls.SetChildIndex(this.liLocation, 0);
			this.pnlInfo.Controls.SetChildIndex(this.liNotes, 0);
			this.pnlInfo.Controls.SetChildIndex(this.liOwner, 0);
			this.pnlInfo.Controls.SetChildIndex(this.liRange, 0);
			this.pnlInfo.Controls.SetChildIndex(this.liAccuracy, 0);
			this.pnlInfo.Controls.SetChildIndex(this.liContactCount, 0);
			this.pnlInfo.Controls.SetChildIndex(this.liScaleInterval, 0);
			this.pnlInfo.Controls.SetChildIndex(this.liFirstContact, 0);
			this.pnlInfo.Controls.SetChildIndex(this.liFirstContactLower, 0);
			this.pnlInfo.Controls.SetChildIndex(this.liSecondContactUpper, 0);
			this.pnlInfo.Controls.SetChildIndex(this.liFirstContactUpper, 0);
			this.pnlInfo.Controls.SetChildIndex(this.liSecondContact, 0);
			this.pnlInfo.Controls.SetChildIndex(this.liSecondContactLower, 0);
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
			this.liContactCount.OptionsTexts = new string[] {
        "0",
        "1",
        "2"};
			this.liContactCount.Size = new System.Drawing.Size(530, 55);
			this.liContactCount.TabIndex = 12;
			this.liContactCount.Text = "ucListOptionsItem1";
			this.liContactCount.OnOptionsSelectedChanged += new DRADETO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liContactCount_OnOptionsSelectedChanged);
			// 
			// liAccuracy
			// 
			this.liAccuracy.HeadText = "Accuracy";
			this.liAccuracy.LocalizableHeadTextKeyword = "DRADETO_Task_Accuracy";
			this.liAccuracy.Location = new System.Drawing.Point(4, 330);
			this.liAccuracy.Name = "liAccuracy";
			this.liAccuracy.Size = new System.Drawing.Size(530, 55);
			this.liAccuracy.TabIndex = 11;
			this.liAccuracy.Tapped += new System.EventHandler(this.liAccuracy_Click);
			// 
			// liRange
			// 
			this.liRange.HeadText = "Range";
			this.liRange.LocalizableHeadTextKeyword = "DRADETO_Task_Range";
			this.liRange.Location = new System.Drawing.Point(4, 275);
			this.liRange.Name = "liRange";
			this.liRange.Size = new System.Drawing.Size(530, 55);
			this.liRange.TabIndex = 10;
			this.liRange.Tapped += new System.EventHandler(this.liRange_Click);
			// 
			// liScaleInterval
			// 
			this.liScaleInterval.HeadText = "Scale Interval";
			this.liScaleInterval.LocalizableHeadTextKeyword = "DRADETO_Task_ScaleInterval";
			this.liScaleInterval.Location = new System.Drawing.Point(4, 385);
			this.liScaleInterval.Name = "liScaleInterval";
			this.liScaleInterval.Size = new System.Drawing.Size(530, 55);
			this.liScaleInterval.TabIndex = 15;
			this.liScaleInterval.Tapped += new System.EventHandler(this.liScaleInterval_Tapped);
			// 
			// liSecondContactLower
			// 
			this.liSecondContactLower.HeadText = "Second Electrictal Contact Lower";
			this.liSecondContactLower.LocalizableHeadTextKeyword = "DRADETO_Task_SecondContact_Lower";
			this.liSecondContactLower.Location = new System.Drawing.Point(4, 715);
			this.liSecondContactLower.Name = "liSecondContactLower";
			this.liSecondContactLower.Size = new System.Drawing.Size(530, 55);
			this.liSecondContactLower.TabIndex = 22;
			this.liSecondContactLower.Tapped += new System.EventHandler(this.liSecondContactLower_Tapped);
			// 
			// liSecondContact
			// 
			this.liSecondContact.HeadText = "Second Electrictal Contact";
			this.liSecondContact.LocalizableHeadTextKeyword = "DRADETO_Task_SecondContact";
			this.liSecondContact.Location = new System.Drawing.Point(4, 660);
			this.liSecondContact.Name = "liSecondContact";
			this.liSecondContact.Size = new System.Drawing.Size(530, 55);
			this.liSecondContact.TabIndex = 21;
			this.liSecondContact.Tapped += new System.EventHandler(this.liSecondContact_Tapped);
			// 
			// liFirstContactUpper
			// 
			this.liFirstContactUpper.HeadText = "First Electrictal Contact Upper";
			this.liFirstContactUpper.LocalizableHeadTextKeyword = "DRADETO_Task_FirstContact_Upper";
			this.liFirstContactUpper.Location = new System.Drawing.Point(4, 605);
			this.liFirstContactUpper.Name = "liFirstContactUpper";
			this.liFirstContactUpper.Size = new System.Drawing.Size(530, 55);
			this.liFirstContactUpper.TabIndex = 20;
			this.liFirstContactUpper.Tapped += new System.EventHandler(this.liFirstContactUpper_Tapped);
			// 
			// liSecondContactUpper
			// 
			this.liSecondContactUpper.HeadText = "Second Electrictal Contact Upper";
			this.liSecondContactUpper.LocalizableHeadTextKeyword = "DRADETO_Task_SecondContact_Upper";
			this.liSecondContactUpper.Location = new System.Drawing.Point(4, 770);
			this.liSecondContactUpper.Name = "liSecondContactUpper";
			this.liSecondContactUpper.Size = new System.Drawing.Size(530, 55);
			this.liSecondContactUpper.TabIndex = 19;
			this.liSecondContactUpper.Tapped += new System.EventHandler(this.liSecondContactUpper_Tapped);
			// 
			// liFirstContactLower
			// 
			this.liFirstContactLower.HeadText = "First Electrictal Contact Lower";
			this.liFirstContactLower.LocalizableHeadTextKeyword = "DRADETO_Task_FirstContact_Lower";
			this.liFirstContactLower.Location = new System.Drawing.Point(4, 550);
			this.liFirstContactLower.Name = "liFirstContactLower";
			this.liFirstContactLower.Size = new System.Drawing.Size(530, 55);
			this.liFirstContactLower.TabIndex = 18;
			this.liFirstContactLower.Tapped += new System.EventHandler(this.liFirstContactLower_Tapped);
			// 
			// liFirstContact
			// 
			this.liFirstContact.HeadText = "First Electrictal Contact";
			this.liFirstContact.LocalizableHeadTextKeyword = "DRADETO_Task_FirstContact";
			this.liFirstContact.Location = new System.Drawing.Point(4, 495);
			this.liFirstContact.Name = "liFirstContact";
			this.liFirstContact.Size = new System.Drawing.Size(530, 55);
			this.liFirstContact.TabIndex = 17;
			this.liFirstContact.Tapped += new System.EventHandler(this.liFirstContact_Tapped);
			// 
			// ThermometersForTransformerWindingsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Name = "ThermometersForTransformerWindingsForm";
			this.Text = "RTDForm";
			this.pnlInfo.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
