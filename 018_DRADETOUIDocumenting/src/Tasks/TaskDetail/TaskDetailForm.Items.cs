/*
 * Builds the rows of the task detail screen and keeps them in step with the form's private task
 * fields. Most sections get a title label and a list item on pnl. Each item's draw handler paints
 * the current field values, and its tap handler opens a dialog that copies values back only when
 * the dialog confirms. Set points are cut to each instrument's input range when their row is
 * built. With two instruments and CreationFlag.None they are also passed through MergeSetpoints.
 * The switch rows flip a flag, redraw, then call RefreshItems, and the setpoint and device rows
 * read _firstInstrument, so it must be set before those rows are built.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Tasks;
using DRADETO.Documenting.Tools;
using DRADETO.Documenting.Types;
using DRADETO.Resources;
using DRADETO.UI.HART;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using TInstrument = DRADETO.Documenting.Instruments.TInstrument;

namespace DRADETO.UI.Documenting.Tasks.TaskDetail
{
	public partial class TaskDetailForm : ucForm
	{
		#region Init Controls

		/// <summary>
		/// Gives each row that has been created the Continue style, and the two channel selectors
		/// the Detail style; the null checks let this run whichever Initial methods were called.
		/// Rows not named here, such as the switch rows and the slew rate row, keep their own
		/// style.
		/// </summary>
		private void ContinueControlStyle()
		{
			if (liBasicInfo != null)
				liBasicInfo.ItemStyle = ListItemStyle.Continue;
			if (liControlSetting != null)
				liControlSetting.ItemStyle = ListItemStyle.Continue;
			if (liDevice1 != null)
				liDevice1.ItemStyle = ListItemStyle.Continue;
			if (liDevice2 != null)
				liDevice2.ItemStyle = ListItemStyle.Continue;
			if (liDeviceSetting != null)
				liDeviceSetting.ItemStyle = ListItemStyle.Continue;
			if (liDevice1CH != null)
				liDevice1CH.ItemStyle = ListOptionsItemStyle.Detail;
			if (liDevice2CH != null)
				liDevice2CH.ItemStyle = ListOptionsItemStyle.Detail;
			if (liSetpoints != null)
				liSetpoints.ItemStyle = ListItemStyle.Continue;
		}

		/// <summary>
		/// Each of these four helpers passes the value through a TemperatureUnit conversion for
		/// _instrumentUnit and rounds to three decimals, so a result of 12.34567 comes back as
		/// 12.346; a round trip through a pair can therefore differ from the input past the third
		/// decimal.
		/// </summary>
		private double ConvertDiffToInsUnit(double value)
		{
			return Math.Round(TemperatureUnit.ConvertDiffFromCelsius(value, _instrumentUnit), 3);
		}

		private double ConvertDiffToCelsius(double value)
		{
			return Math.Round(TemperatureUnit.ConvertDiffToCelsius(value, _instrumentUnit), 3);
		}

		private double ConverToInsUnit(double value)
		{
			return Math.Round(TemperatureUnit.ConvertFromCelsius(value, _instrumentUnit), 3);
		}

		private double ConverToCelsius(double value)
		{
			return Math.Round(TemperatureUnit.ConvertToCelsius(value, _instrumentUnit), 3);
		}

		/// <summary>
		/// Creates the basic info title and a 60-pixel row; setting Parent adds both to pnl, and no
		/// Location is set here.
		/// </summary>
		private void InitialBasicInfoComponent()
		{
			lblBasicInfo = new ucLabel();
			lblBasicInfo.Size = new Size(530, 30);
			lblBasicInfo.Text = StringsManager.GetString("DRADETO_Task_BasicInfo");
			lblBasicInfo.Alignment = Alignment.Center;
			lblBasicInfo.Transparent = false;
			lblBasicInfo.BackColor = ThemesManager.Theme.LableTitleBackColor;
			lblBasicInfo.ForeColor = ThemesManager.Theme.LableTitleForeColor;
			lblBasicInfo.Parent = pnl;

			liBasicInfo = new ucListItem();
			liBasicInfo.Size = new Size(530, 60);
			liBasicInfo.OnDrawItem += liBasicInfo_OnDraw;
			liBasicInfo.Tapped += liBasicInfo_Tapped;
			liBasicInfo.Parent = pnl;
		}

		private void InitialControlSettingComponent()
		{
			lblControlSetting = new ucLabel();
			lblControlSetting.Size = new Size(530, 30);
			lblControlSetting.Text = StringsManager.GetString("DRADETO_Task_ControlSetting");
			lblControlSetting.Alignment = Alignment.Center;
			lblControlSetting.Transparent = false;
			lblControlSetting.BackColor = ThemesManager.Theme.LableTitleBackColor;
			lblControlSetting.ForeColor = ThemesManager.Theme.LableTitleForeColor;
			lblControlSetting.Parent = pnl;

			liControlSetting = new ucListItem();
			liControlSetting.Size = new Size(530, 40);
			liControlSetting.OnDrawItem += liControlSettings_OnDraw;
			liControlSetting.Tapped += liControlSetting_Tapped;
			liControlSetting.Parent = pnl;
		}

		/// <summary>
		/// Needs _firstInstrument and the set point lists before it runs, since it filters those
		/// lists and writes the row heading at creation time.
		/// </summary>
		private void InitialSetpointsComponent()
		{
			lblSetpoints = new ucLabel();
			lblSetpoints.Size = new Size(530, 30);
			lblSetpoints.Text = StringsManager.GetString("DRADETO_Task_Setpoints");
			lblSetpoints.Alignment = Alignment.Center;
			lblSetpoints.Transparent = false;
			lblSetpoints.BackColor = ThemesManager.Theme.LableTitleBackColor;
			lblSetpoints.ForeColor = ThemesManager.Theme.LableTitleForeColor;
			lblSetpoints.Parent = pnl;

			liSetpoints = new ucListItem();
			liSetpoints.Size = new Size(530, 80);
			liSetpoints.OnDrawItem += liSetpoints_OnDraw;
			liSetpoints.Tapped += liSetpoints_Tapped;
			// With two instruments, each list is filtered against its own instrument's Lrv and
			// Urv. The results are copied back with Clear and AddRange, so the same List objects
			// stay in the fields and only their contents change.
			if (_secondInstrument != null)
			{
				List<TPoint> setpoint = FilterSetpoints(_firstSetpoints, _firstInstrument.InputInfo.Lrv, _firstInstrument.InputInfo.Urv);
				_firstSetpoints.Clear();
				_firstSetpoints.AddRange(setpoint);

				setpoint = FilterSetpoints(_secondSetpoints, _secondInstrument.InputInfo.Lrv, _secondInstrument.InputInfo.Urv);
				_secondSetpoints.Clear();
				_secondSetpoints.AddRange(setpoint);

				#region C3 Task
				// Only for CreationFlag.None, both filtered lists are handed to MergeSetpoints
				// together. Its two outputs then replace the contents of the two fields.
				if (_task.CreationFlag == CreationFlag.None)
				{
					List<TPoint> firstSetpoints = null;
					List<TPoint> secondSetpoints = null;
					MergeSetpoints(_firstSetpoints, _secondSetpoints, out firstSetpoints, out secondSetpoints);
					_firstSetpoints.Clear();
					_firstSetpoints.AddRange(firstSetpoints);
					_secondSetpoints.Clear();
					_secondSetpoints.AddRange(secondSetpoints);
				}
				#endregion

				// When IsSetpointSame holds, the heading is one line of the first list. Otherwise
				// it is two lines, each led by an instrument's name, matching what
				// GetSetpointsText builds after an edit.
				if (IsSetpointSame())
					liSetpoints.HeadText = TaskHelper.ConvertToText(_firstSetpoints, ", ");
				else
					liSetpoints.HeadText = string.Format("{0}:{1}\n{2}:{3}", _firstInstrument.Name,
						TaskHelper.ConvertToText(_firstSetpoints, ", "), _secondInstrument.Name, TaskHelper.ConvertToText(_secondSetpoints, ", "));
			}
			else
			{
				// A single instrument only has its points range-filtered; no merge step applies.
				List<TPoint> setpoint = FilterSetpoints(_firstSetpoints, _firstInstrument.InputInfo.Lrv, _firstInstrument.InputInfo.Urv);
				_firstSetpoints.Clear();
				_firstSetpoints.AddRange(setpoint);
				liSetpoints.HeadText = TaskHelper.ConvertToText(_firstSetpoints, ", ");
			}
			liSetpoints.Parent = pnl;
		}

		/// <summary>
		/// Builds the device section rows; only the first device gets a bound row here, and the
		/// slew rate text takes its unit from _firstInstrument, so that field must not be null.
		/// </summary>
		private void InitialContactDeviceComponent()
		{
			lblDeviceSetting = new ucListItem();
			lblDeviceSetting.Size = new Size(530, 55);
            lblDeviceSetting.HeadText = StringsManager.GetString("DRADETO_Task_DeviceSetting");
			lblDeviceSetting.Tapped += lblDeviceSetting_Tapped;
			lblDeviceSetting.BackColor = ThemesManager.Theme.LabelBackClr;
			lblDeviceSetting.Parent = pnl;

			liDevice1 = new ucListItem();
			liDevice1.Size = new Size(530, 60);
			liDevice1.BindingObject = _firstInstrument;
			liDevice1.OnDrawItem += liDevice_OnDraw;
			liDevice1.Tapped += liDevice_Tapped;
			liDevice1.Parent = pnl;

			liDeviceSetting = new ucListItem();
			liDeviceSetting.Size = new Size(530, 40);
			liDeviceSetting.OnDrawItem += liDeviceSetting_OnDraw;
			liDeviceSetting.Tapped += liDeviceSetting_Tapped;
			liDeviceSetting.Parent = pnl;

			liContactEnable = new ucListItem();
			liContactEnable.Size = new Size(530, 40);
			liContactEnable.OnDrawItem += liContactEnable_OnDrawItem;
			liContactEnable.HeadText = StringsManager.GetString("DRADETO_Task_ContactTest");
			liContactEnable.Tapped += liContactEnable_Tapped;
			liContactEnable.BackColor = ThemesManager.Theme.ListDarkBackClr;
			liContactEnable.Parent = pnl;

			liDevice1CH = new ucListOptionsItem();
			liDevice1CH.Size = new Size(530, 55);
			liDevice1CH.OptionCount = 2;
			liDevice1CH.Border = true;
			liDevice1CH.OptionsTexts = new string[2] { "CH1", "CH2" };
			// The two selectors start on opposite channels: with _isFirstCH1 true, device 1 shows
			// CH1 (index 0) and device 2 shows CH2 (index 1).
			liDevice1CH.SelectedIndex = _isFirstCH1 ? 0 : 1;
			liDevice1CH.OnOptionsSelectedChanged += liDevice1CH_OnOptionsSelectedChanged;
			liDevice1CH.Parent = pnl;

			liDevice2CH = new ucListOptionsItem();
			liDevice2CH.Size = new Size(530, 55);
			liDevice2CH.OptionCount = 2;
			liDevice2CH.Border = true;
			liDevice2CH.OptionsTexts = new string[2] { "CH1", "CH2" };
			liDevice2CH.SelectedIndex = _isFirstCH1 ? 1 : 0;
			liDevice2CH.OnOptionsSelectedChanged += liDevice2CH_OnOptionsSelectedChanged;
			liDevice2CH.Parent = pnl;

			liControlSlewRate = new ucListItem();
			liControlSlewRate.Size = new Size(530, 55);
			liControlSlewRate.HeadText = StringsManager.GetString("DRADETO_Controller_TRate");
			// With a slew rate of 2 and an input unit text of °C, the tail reads "2°C/min".
			liControlSlewRate.TailText = string.Format("{0}{1}/min", _controlSlewRate, _firstInstrument.InputInfo.Unit);
			liControlSlewRate.Tapped += liControlSlewRate_Tapped;
			liControlSlewRate.Parent = pnl;

			liIndicationEnable = new ucListItem();
			liIndicationEnable.Size = new Size(530, 40);
			liIndicationEnable.OnDrawItem += liIndicationErrorEnable_OnDrawItem;
			liIndicationEnable.HeadText = StringsManager.GetString("DRADETO_Task_IndicationErrorTest");
			liIndicationEnable.Tapped += liIndicationErrorEnable_Tapped;
			liIndicationEnable.BackColor = ThemesManager.Theme.ListDarkBackClr;
			liIndicationEnable.Parent = pnl;
		}

		/// <summary>
		/// The tail image width is read at the top, before the null check further down that guards
		/// drawing it.
		/// </summary>
		private void liBasicInfo_OnDraw(ucListItem item, Graphics g)
		{
			Rectangle rect = new Rectangle(item.ClientRectangle.X, item.ClientRectangle.Y, item.ClientRectangle.Width - 10, item.ClientRectangle.Height);
			Font font = item.TextFont;
			Brush forBrush = new SolidBrush(item.ForeColor);

			// The text area is split into two columns, left-aligned and right-aligned, after
			// leaving room for the tail image (the row arrow unless set), and into two rows.
			int width = (rect.Width - item.TailImage.Width) / 2;
			int height = rect.Height / 2;
			// A Switch task shows only name, note and repeat count. Every other category adds a
			// stroke, repeat and dwell line on the left and a reading count and interval line on
			// the right.
			if (_taskCategory == InstrumentCategory.Switch)
			{
				g.DrawString(_taskName, font, forBrush, new Rectangle(rect.Left + 4, rect.Top, width, height), ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
				g.DrawString(_taskNote, font, forBrush, new Rectangle(rect.Left + width, rect.Top, width, height), ucGenericPageList<TInstrument, TInstrument>.MiddleRightFormat);
				string text = string.Format("{0}", _repeat);
				g.DrawString(text, font, forBrush, new Rectangle(rect.Left + 4, rect.Top + height, width, height), ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
			}
			else
			{
				// The dwell time is divided by 60 before the min suffix, so a dwell time of 600
				// shows as 10min; the stroke text is looked up from the enum's description.
				string text = string.Format("{0} , {1} , {2}min", StringsManager.GetString(_stroke.GetEnumDescription()), _repeat, _dwellTime / 60);
				string text2 = string.Format("{0} , {1}s", _readingTimes, _readingInterval);
				g.DrawString(_taskName, font, forBrush, new Rectangle(rect.Left + 4, rect.Top, width, height), ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
				g.DrawString(text, font, forBrush, new Rectangle(rect.Left + 4, rect.Top + height, width, height), ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
				g.DrawString(_taskNote, font, forBrush, new Rectangle(rect.Left + width, rect.Top, width, height), ucGenericPageList<TInstrument, TInstrument>.MiddleRightFormat);
				g.DrawString(text2, font, forBrush, new Rectangle(rect.Left + width, rect.Top + height, width, height), ucGenericPageList<TInstrument, TInstrument>.MiddleRightFormat);
			}

			if (item.TailImage != null)
			{
				Rectangle itemRect = new Rectangle(item.Width - 1 - item.TailImage.Width, (item.Height - item.TailImage.Height) / 2,
					item.TailImage.Width, item.TailImage.Height);
				GraphicsHelper.DrawImageWithDefaultColorKey(g, item.TailImage, itemRect, new Rectangle(0, 0, item.TailImage.Width, item.TailImage.Height));
			}
		}

		/// <summary>
		/// Copies all seven basic values back only on OK; any other result leaves the fields as
		/// they were. The form is disposed either way.
		/// </summary>
		private void liBasicInfo_Tapped(object sender, EventArgs e)
		{
			ConfigBasicInfosForm form = new ConfigBasicInfosForm(_taskCategory, _taskName, _taskNote, _stroke, _repeat, _dwellTime, _readingTimes, _readingInterval);
			if (form.ShowDialog() == DialogResult.OK)
			{
				_taskName = form.TaskName;
				_taskNote = form.TaskNote;
				_stroke = form.Stroke;
				_repeat = form.Repeat;
				_dwellTime = form.DwellTime;
				_readingTimes = form.ReadingTimes;
				_readingInterval = form.ReadingInterval;
			}
			form.Dispose();
		}

		/// <summary>
		/// Paints the control settings row: stability, stable time and offset on one line, the
		/// reference type image, and the tail arrow.
		/// </summary>
		private void liControlSettings_OnDraw(ucListItem item, Graphics g)
		{
			Rectangle rect = new Rectangle(item.ClientRectangle.X, item.ClientRectangle.Y, item.ClientRectangle.Width - 10, item.ClientRectangle.Height);
			Font font = item.TextFont;
			Brush forBrush = new SolidBrush(item.ForeColor);

			// With stability 0.05, stable time 300 and offset 0.1, this reads "±0.05U , 5min ,
			// 0.1U", where U is the text of _instrumentUnit.
			string text = string.Format("±{0}{1} , {2}min , {3}{1}", _stability, _instrumentUnit, _stableTime / 60, _controlOffset);
			g.DrawString(text, font, forBrush, new Rectangle(rect.Left + 4, rect.Top, rect.Width, rect.Height), ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);

            // A _controlRefType of 0 picks Ch_Int_Item and any other value picks Ch_Ext_Item. The
            // image sits 20 pixels from the right edge, left of the tail arrow.
            Image image = _controlRefType == 0 ? ImagesManager.Ch_Int_Item : ImagesManager.Ch_Ext_Item;
			GraphicsHelper.DrawImageWithDefaultColorKey(g, image, new Rectangle(item.Width - image.Width - 20, (item.Height - image.Height) / 2,
				image.Width, image.Height), new Rectangle(0, 0, image.Width, image.Height));

			if (item.TailImage != null)
			{
				Rectangle itemRect = new Rectangle(item.Width - 1 - item.TailImage.Width, (item.Height - item.TailImage.Height) / 2,
					item.TailImage.Width, item.TailImage.Height);
				GraphicsHelper.DrawImageWithDefaultColorKey(g, item.TailImage, itemRect, new Rectangle(0, 0, item.TailImage.Width, item.TailImage.Height));
			}
		}

		private void liControlSetting_Tapped(object sender, EventArgs e)
		{
			// The unit goes into the dialog but is not read back; only the four control values are
			// copied on OK.
			ConfigControlForm form = new ConfigControlForm(_controlRefType, _stability, _stableTime, _controlOffset, _instrumentUnit);
			if (form.ShowDialog() == DialogResult.OK)
			{
				_controlRefType = form.ControlRef;
				_stability = form.StableTolerance;
				_stableTime = form.StableDwellTime;
				_controlOffset = form.TargetTolerance;
			}
			form.Dispose();
		}


		/// <summary>
		/// Keeps the set points that lie within the instrument's input range (Lrv to Urv).
		/// </summary>
		private List<TPoint> FilterSetpoints(List<TPoint> setpoints, double lrv, double urv)
		{
			List<TPoint> points = new List<TPoint>();
			foreach (TPoint point in setpoints)
			{
				if (point.SetValue.Value >= lrv && point.SetValue.Value <= urv)
					points.Add(point);
			}
			return points;
		}

		/// <summary>
		/// The set point lists as text: one line when both instruments share them, else one line per
		/// instrument with its name.
		/// </summary>
		private string GetSetpointsText()
		{
			if (_secondInstrument == null || IsSetpointSame())
				return TaskHelper.ConvertToText(_firstSetpoints, ", ");
			return string.Format("{0}:{1}\n{2}:{3}", _firstInstrument.Name, TaskHelper.ConvertToText(_firstSetpoints, ", "),
				_secondInstrument.Name, TaskHelper.ConvertToText(_secondSetpoints, ", "));
		}

		/// <summary>
		/// Leaves a 4-pixel left margin and room for the tail image. The text is vertically centred
		/// in the rectangle, so the two-line heading from a "\n" fits the 80-pixel row.
		/// </summary>
		private void liSetpoints_OnDraw(ucListItem item, Graphics g)
		{
			Rectangle rect = new Rectangle(item.ClientRectangle.X + 4, item.ClientRectangle.Y, item.ClientRectangle.Width - 14, item.ClientRectangle.Height);
			if (item.TailImage != null)
				rect.Width -= item.TailImage.Width;
			using (Brush forBrush = new SolidBrush(item.ForeColor))
			using (StringFormat format = new StringFormat { LineAlignment = StringAlignment.Center })
				g.DrawString(item.HeadText, item.TextFont, forBrush, rect, format);
			item.DrawListTail(g);
		}

		/// <summary>
		/// Edits the set points: side by side for two instruments, as a list of values for one.
		/// </summary>
		private void liSetpoints_Tapped(object sender, EventArgs e)
		{
			if (_secondInstrument != null)
			{
				// For two instruments, the dialog receives both instruments and lists. Its First
				// and Second results replace the list contents.
				using (ConfigSetpointsForm form = new ConfigSetpointsForm(_firstInstrument, _firstSetpoints, _secondInstrument, _secondSetpoints))
				{
					if (form.ShowDialog() != DialogResult.OK)
						return;
					_firstSetpoints.Clear();
					_firstSetpoints.AddRange(form.First);
					_secondSetpoints.Clear();
					_secondSetpoints.AddRange(form.Second);
				}
			}
			else
			{
				// For one instrument, the points are edited as plain numbers within the
				// instrument's Lrv to Urv range at _instrumentDecimal places. GetCalPoints then
				// rebuilds them as TPoint values.
				List<double> points = new List<double>(TaskHelper.GetSetpointsArray(_firstSetpoints));
				using (DRADETO.UI.Components.SetpointsEditForm form = new DRADETO.UI.Components.SetpointsEditForm(_firstInstrument.InputInfo.Lrv, _firstInstrument.InputInfo.Urv,
					_instrumentDecimal, _firstInstrument.InputInfo.Unit, points))
				{
					if (form.ShowDialog() != DialogResult.OK)
						return;
					_firstSetpoints.Clear();
					_firstSetpoints.AddRange(TaskHelper.GetCalPoints(form.Points.ToArray(), _instrumentDecimal));
				}
			}
			liSetpoints.HeadText = GetSetpointsText();
		}

		/// <summary>
		/// A device row: name and category on the left, serial number and input range on the right.
		/// </summary>
		private void liDevice_OnDraw(ucListItem item, Graphics g)
		{
			// A row with no bound instrument draws nothing, not even its tail.
			TInstrument instrument = item.BindingObject as TInstrument;
			if (instrument == null)
				return;
			Rectangle rect = new Rectangle(item.ClientRectangle.X, item.ClientRectangle.Y, item.ClientRectangle.Width - 10, item.ClientRectangle.Height);
			// Unlike the basic info row, this width allows for a missing tail image by treating
			// its width as 0.
			int width = (rect.Width - (item.TailImage != null ? item.TailImage.Width : 0)) / 2;
			int height = rect.Height / 2;
			using (Brush forBrush = new SolidBrush(item.ForeColor))
			{
				g.DrawString(instrument.Name, item.TextFont, forBrush, new Rectangle(rect.Left + 4, rect.Top, width, height), ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
				g.DrawString(StringsManager.GetString(instrument.Category.GetEnumDescription()), item.TextFont, forBrush,
					new Rectangle(rect.Left + 4, rect.Top + height, width, height), ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
				g.DrawString(instrument.SN, item.TextFont, forBrush, new Rectangle(rect.Left + width, rect.Top, width, height), ucGenericPageList<TInstrument, TInstrument>.MiddleRightFormat);
				g.DrawString(instrument.InputInfo.ToString(), item.TextFont, forBrush, new Rectangle(rect.Left + width, rect.Top + height, width, height), ucGenericPageList<TInstrument, TInstrument>.MiddleRightFormat);
			}
			item.DrawListTail(g);
		}

		/// <summary>
		/// Opens the device's own screen; a saved change is read back into the task.
		/// </summary>
		private void liDevice_Tapped(object sender, EventArgs e)
		{
			ucListItem item = sender as ucListItem;
			TInstrument instrument = item != null ? item.BindingObject as TInstrument : null;
			if (instrument == null)
				return;
			using (DRADETO.UI.Documenting.Instrument.Creation.InstrumentInfoForm form =
				DRADETO.UI.Documenting.Instrument.Creation.CategoryForm.CreateCreationForm(instrument, DRADETO.UI.Documenting.Common.CreationMode.TaskEdit))
			{
				if (form == null || form.ShowDialog() != DialogResult.Yes)
					return;
			}
			TInstrument saved = DRADETO.Documenting.InstrumentManager.Load(instrument.Id);
			if (saved == null)
				return;
			// The reloaded object replaces the old one in the task's list, in whichever instrument
			// field held the old one, and as the row's binding. Later handlers that read
			// _firstInstrument or _secondInstrument, such as the setpoint editor's range, then see
			// the saved data.
			int index = _task.Instruments.IndexOf(instrument);
			if (index >= 0)
				_task.Instruments[index] = saved;
			if (instrument == _firstInstrument)
				_firstInstrument = saved;
			else if (instrument == _secondInstrument)
				_secondInstrument = saved;
			item.BindingObject = saved;
			item.Invalidate();
		}

		/// <summary>
		/// The stability the devices under test must hold: tolerance and time.
		/// </summary>
		private void liDeviceSetting_OnDraw(ucListItem item, Graphics g)
		{
			Rectangle rect = new Rectangle(item.ClientRectangle.X, item.ClientRectangle.Y, item.ClientRectangle.Width - 10, item.ClientRectangle.Height);
			// With stability 0.1 and stable time 600, this reads "±0.1U , 10min", where U is the
			// text of _instrumentUnit.
			string text = string.Format("±{0}{1} , {2}min", _deviceStability, _instrumentUnit, _deviceStableTime / 60);
			using (Brush forBrush = new SolidBrush(item.ForeColor))
				g.DrawString(text, item.TextFont, forBrush, new Rectangle(rect.Left + 4, rect.Top, rect.Width, rect.Height), ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);
			item.DrawListTail(g);
		}

		private void liDeviceSetting_Tapped(object sender, EventArgs e)
		{
			using (ConfigDeviceForm form = new ConfigDeviceForm(_deviceStability, _deviceStableTime, _instrumentUnit))
			{
				if (form.ShowDialog() == DialogResult.OK)
				{
					_deviceStability = form.StableTolerance;
					_deviceStableTime = form.StableDwellTime;
					// The row is invalidated so it repaints with the new tolerance and time.
					liDeviceSetting.Invalidate();
				}
			}
		}

		/// <summary>
		/// The first device's channel; the second device takes the other one.
		/// </summary>
		private void liDevice1CH_OnOptionsSelectedChanged(object sender, EventArgs e)
		{
			_isFirstCH1 = liDevice1CH.SelectedIndex == 0;
			if (liDevice2CH != null)
				liDevice2CH.SelectedIndex = _isFirstCH1 ? 1 : 0;
		}

		private void liDevice2CH_OnOptionsSelectedChanged(object sender, EventArgs e)
		{
			_isFirstCH1 = liDevice2CH.SelectedIndex == 1;
			if (liDevice1CH != null)
				liDevice1CH.SelectedIndex = _isFirstCH1 ? 0 : 1;
		}

		/// <summary>
		/// Index 0 maps to Voltage12; any other index maps to Voltage30.
		/// </summary>
		private void liVoltageType_OnOptionsSelectedChanged(object sender, EventArgs e)
		{
			_voltageType = liVoltageType.SelectedIndex == 0 ? VoltageType.Voltage12 : VoltageType.Voltage30;
		}

		/// <summary>
		/// An on/off row: its text with a check box on the right.
		/// </summary>
		private static void DrawSwitchItem(ucListItem item, Graphics g, bool isOn)
		{
			item.OnDrawListHead(g);
			Image image = isOn ? ImagesManager.CheckBox_Checked : ImagesManager.CheckBox_UnChecked;
			GraphicsHelper.DrawImageWithDefaultColorKey(g, image, new Rectangle(item.Width - image.Width - 10, (item.Height - image.Height) / 2,
				image.Width, image.Height), new Rectangle(0, 0, image.Width, image.Height));
		}

		private void liContactEnable_OnDrawItem(ucListItem item, Graphics g)
		{
			DrawSwitchItem(item, g, _contactEnable);
		}

		/// <summary>
		/// Switches the contact test on or off; the rows that belong to it follow.
		/// </summary>
		private void liContactEnable_Tapped(object sender, EventArgs e)
		{
			// The flag is flipped before RefreshItems runs, so RefreshItems sees the new state;
			// Invalidate repaints the check box.
			_contactEnable = !_contactEnable;
			liContactEnable.Invalidate();
			RefreshItems();
		}

		private void liIndicationErrorEnable_OnDrawItem(ucListItem item, Graphics g)
		{
			DrawSwitchItem(item, g, _indicationEnable);
		}

		private void liIndicationErrorEnable_Tapped(object sender, EventArgs e)
		{
			// Same order as the contact switch: flip the flag, repaint, then RefreshItems with the
			// new value.
			_indicationEnable = !_indicationEnable;
			liIndicationEnable.Invalidate();
			RefreshItems();
		}

		private void liOutputEnable_OnDrawItem(ucListItem item, Graphics g)
		{
			DrawSwitchItem(item, g, _analogOutEnable);
		}

		private void liOutputEnable_Tapped(object sender, EventArgs e)
		{
			// Same order as the other switch rows, applied to the analog output flag.
			_analogOutEnable = !_analogOutEnable;
			liOutputEnable.Invalidate();
			RefreshItems();
		}

		#endregion
	}
}
