/*
 * Handles the task-detail form's HART menus, slew-rate entry, copying, deletion and device
 * editing, and the setup of transformer-winding-thermometer tasks.
 * InitializeTransformerWindComponent loads defaults from the JSON profile file or from the
 * existing task, depending on the creation mode. It then fills the shared setting fields and calls
 * TransformerWindRelayout to stack the visible rows. GetTransformerWindTaskParam later turns those
 * same fields into TStandardSettings, TProcessTestSettings and contact settings inside a
 * TTestInfo. SaveTransformerWindProfile writes them back to the profile file. Temperature
 * differences are held in the instrument unit while editing, and stored and sent in Celsius.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Documenting;
using DRADETO.Documenting.DataAccess;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Serialization.DITasks;
using DRADETO.Documenting.Tasks;
using DRADETO.Documenting.Tools;
using DRADETO.Documenting.Types;
using DRADETO.FieldBus.HARTDD.Parser.Common;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.Resources.Themes;
using DRADETO.UI.Components;
using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Documenting.Results;
using DRADETO.UI.Documenting.Tasks.Profile;
using DRADETO.UI.Documenting.Test;
using DRADETO.UI.HART;
using DRADETO.Windows.Forms;
using Newtonsoft.Json;
using SelreFen.Application.Core;
using SelreFen.OS;
using Math = System.Math;

#endregion

namespace DRADETO.UI.Documenting.Tasks.TaskDetail {
    public partial class TaskDetailForm : ucForm {
        #region Method Region

        #region Extended Events

        /// <summary>
        /// Edits the contact-test slew rate in the first instrument's input unit. The allowed range
        /// is the controller's Min/MaxControlSpeed, converted from Celsius differences and rounded
        /// to three decimals.
        /// </summary>
        private void liControlSlewRate_Tapped(object sender, EventArgs e) {
            // The box opens on the current value rounded to three decimals, so 0.12345 shows as
            // 0.123. The message shows the same converted range followed by the unit name, as
            // "(low~high)unit".
            using (NumericBox numBox = new NumericBox() {
                Value = (float) Math.Round(_controlSlewRate, 3),
                Decimals = 3,
                Title = liControlSlewRate.HeadText,
                HighLimit = Math.Round(
                    TemperatureUnit.ConvertDiffFromCelsius(Controller.Entity.MaxControlSpeed,
                        (TemperatureUnit) _firstInstrument.InputInfo.Unit), 3),
                LowLimit = Math.Round(
                    TemperatureUnit.ConvertDiffFromCelsius(Controller.Entity.MinControlSpeed,
                        (TemperatureUnit) _firstInstrument.InputInfo.Unit), 3),
                Message =
                    string.Format("({0}~{1}){2}", Math.Round(
                        TemperatureUnit.ConvertDiffFromCelsius(Controller.Entity.MinControlSpeed,
                            (TemperatureUnit) _firstInstrument.InputInfo.Unit), 3), Math.Round(
                                TemperatureUnit.ConvertDiffFromCelsius(Controller.Entity.MaxControlSpeed,
                                    (TemperatureUnit) _firstInstrument.InputInfo.Unit), 3), _instrumentUnit.Name)
            }) {
                // On cancel the previous rate and tail text stay as they were. On OK the value is
                // kept in the instrument unit; GetTransformerWindTaskParam converts it back to
                // Celsius.
                if (numBox.ShowDialog() == DialogResult.OK) {
                    _controlSlewRate = numBox.Value;
                    liControlSlewRate.TailText = string.Format("{0}{1}/min", _controlSlewRate,
                        _firstInstrument.InputInfo.Unit);
                }
            }
        }

        /// <summary>
        /// Warns only when the live controller temperature is at or above 50; below that nothing is
        /// shown.
        /// </summary>
        private void HighTemTip() {
            if (Controller.Entity.Livedata.Temperature >= 50f) {
                IMessageBox.Show(
                    string.Format(StringsManager.GetString("DRADETO_Task_HighTemTip"), Controller.Entity.PVText,
                        Controller.Entity.UnitName), StringsManager.GetString("DRADETO_Task_Title"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error, 3000);
            }
        }

        /// <summary>
        /// Two setpoint lists count as the same only when they have equal length and each pair at
        /// the same index shares Id and IsValid. SetValue is not compared, and two empty lists
        /// count as the same.
        /// </summary>
        private bool IsSetpointSame() {
            if (_firstSetpoints.Count != _secondSetpoints.Count)
                return false;
            else {
                for (int i = 0; i < _firstSetpoints.Count; i++) {
                    if (_firstSetpoints[i].Id != _secondSetpoints[i].Id ||
                        _firstSetpoints[i].IsValid != _secondSetpoints[i].IsValid)
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Merges two setpoint lists by SetValue.Value into two output lists of equal length that
        /// line up index by index. It walks both inputs in step, so the result is an ascending
        /// union only when both inputs are already ascending.
        /// </summary>
        private void MergeSetpoints(List<TPoint> first, List<TPoint> second, out List<TPoint> firstList,
            out List<TPoint> secondList) {
            // The outputs are always new lists, so the caller's inputs are never changed, and two
            // empty inputs give two empty outputs.
            firstList = new List<TPoint>();
            secondList = new List<TPoint>();
            var firstIndex = 0;
            var secondIndex = 0;
            // Each pass adds exactly one entry to both outputs, which keeps them aligned. The loop
            // runs until both indexes have passed the end of their lists.
            while (firstIndex < first.Count || secondIndex < second.Count) {
                if (firstIndex < first.Count && secondIndex < second.Count) {
                    // A value found only in the first list is marked valid in firstList and
                    // invalid in secondList, and both entries carry the first list's Id and value.
                    if (first[firstIndex].SetValue.Value < second[secondIndex].SetValue.Value) {
                        firstList.Add(new TPoint(first[firstIndex].Id, true, first[firstIndex].SetValue));
                        secondList.Add(new TPoint(first[firstIndex].Id, false, first[firstIndex].SetValue));
                        firstIndex++;
                    } else if (first[firstIndex].SetValue.Value > second[secondIndex].SetValue.Value) {
                        firstList.Add(new TPoint(second[secondIndex].Id, false, second[secondIndex].SetValue));
                        secondList.Add(new TPoint(second[secondIndex].Id, true, second[secondIndex].SetValue));
                        secondIndex++;
                    } else {
                        var id = first[firstIndex].Id;
                        firstList.Add(new TPoint(id, first[firstIndex].IsValid, first[firstIndex].SetValue));
                        secondList.Add(new TPoint(id, second[secondIndex].IsValid, second[secondIndex].SetValue));
                        secondIndex++;
                        firstIndex++;
                    }
                } else if (firstIndex < first.Count && secondIndex >= second.Count) {
                    firstList.Add(new TPoint(first[firstIndex].Id, true, first[firstIndex].SetValue));
                    secondList.Add(new TPoint(first[firstIndex].Id, false, first[firstIndex].SetValue));
                    firstIndex++;
                } else if (firstIndex >= first.Count && secondIndex < second.Count) {
                    firstList.Add(new TPoint(second[secondIndex].Id, false, second[secondIndex].SetValue));
                    secondList.Add(new TPoint(second[secondIndex].Id, true, second[secondIndex].SetValue));
                    secondIndex++;
                }
            }
        }

        /// <summary>
        /// Lets the user edit the task's instruments. On OK it stores them through TaskManager and
        /// then rebuilds the whole panel from the new instruments.
        /// </summary>
        private void lblDeviceSetting_Tapped(object sender, EventArgs e) {
            // The second instrument is passed only when the task has at least two; otherwise null
            // is passed.
            using (var form = new AddDUTForm(_task.Instruments[0], _task.Instruments.Count >= 2 ? _task.Instruments[1] : null,
                CreationMode.Edit)) {
                if (form.ShowDialog() == DialogResult.OK) {
                    this._task.UpdateUUTs(form.Task.Instruments);
                    TaskManager.Update(_task);
                    pnl.Controls.Clear();
                    // With two instruments, the task category becomes Unkown if either one is
                    // Unkown, and otherwise takes the first instrument's category. With any other
                    // count, only the first instrument is used.
                    _instrumentCount = _task.Instruments.Count;
                    if (_instrumentCount == 2) {
                        _firstInstrument = _task.Instruments[0];
                        _secondInstrument = _task.Instruments[1];
                        if (_firstInstrument.Category == InstrumentCategory.Unkown ||
                            _secondInstrument.Category == InstrumentCategory.Unkown) {
                            _taskCategory = InstrumentCategory.Unkown;
                        } else {
                            _taskCategory = _firstInstrument.Category;
                        }
                    } else {
                        _firstInstrument = _task.Instruments[0];
                        _secondInstrument = null;
                        _taskCategory = _firstInstrument.Category;
                    }

                    // Both setpoint lists are emptied before the rebuild. The setup shown below
                    // adds setpoints with AddRange, so leftover points would otherwise remain.
                    _firstSetpoints.Clear();
                    _secondSetpoints.Clear();
                    this.InitialForm();
                    this.RefreshItems();
                }
            }
        }

        /// <summary>
        /// Copies the task under a new name of up to 16 characters, then lets the user pick
        /// instruments for the copy. Cancelling either dialog leaves everything unchanged.
        /// </summary>
        private void btnCopy_Tapped(object sender, EventArgs e) {
            using (KeypadBox keypadBox = new KeypadBox() {
                PadText = _task.Name,
                MaxLength = 16,
                Title = StringsManager.GetString("DRADETO_RecordCommonName")
            }) {
                if (keypadBox.ShowDialog() == DialogResult.OK) //确认保存
                {
                    using (AddDUTForm addDutForm = new AddDUTForm((_task.Instruments[0]),
                        _task.Instruments.Count >= 2 ? _task.Instruments[1] : null, CreationMode.Edit)) {
                        if (addDutForm.ShowDialog() == DialogResult.OK) {
                            // The copy is built from the new name, the note currently held in the
                            // form, the current task's TestInfo object and the instruments chosen
                            // in the dialog. _task now refers to the copy.
                            _task = new TTask(keypadBox.PadText, _taskNote, _task.TestInfo, addDutForm.Task.Instruments);
                            TableTasks.Add(_task);
                            // Abort tells the caller that a copy was added; it is distinct from
                            // the Yes result used after a delete.
                            this.DialogResult = DialogResult.Abort;
                        }
                    }
                }
            }
        }

        private void btnResultView_Tapped(object sender, EventArgs e) {
            using (ResultMgrForm resultForm = new ResultMgrForm(ResultMgrFormType.Task, _task.Id)) {
                resultForm.ShowDialog();
            }
        }

        /// <summary>
        /// Deletes only after OK is chosen in the confirmation box, then reports Yes so the caller
        /// can tell a deletion from other results.
        /// </summary>
        private void btnDelete_Tapped(object sender, EventArgs e) {
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_AskToDeleteSelectedTasks"),
                StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OKCancel,
                MessageBoxIcon.Question) == DialogResult.OK) {
                TaskManager.Delete(_task.Id);
                this.DialogResult = DialogResult.Yes;
            }
        }


        /// <summary>
        /// Places the HART popup menu to the left of btnHart and keeps it above the 480-pixel
        /// bottom bound.
        /// </summary>
        private void HartMenuTapped(object sender, EventArgs e)
        {
            var direction = MenuPopupDirection.Bottom;
            // Starts from the screen point 2 pixels below the centre of the button's bottom edge.
            var point = btnHart.PointToScreen(new Point(btnHart.Width/2, btnHart.Height + 2));
            // Shifts left by half the image width, half the button width and the full menu width,
            // so the menu's right edge sits left of the button.
            point.X = point.X - (btnHart.Image != null ? btnHart.Image.Width/2 : 0) - btnHart.Width/2 - _hartMenu.Width;

            // Subtracting the button height moves the point back up to 2 pixels below the button's
            // top edge.
            point.Y = point.Y - btnHart.Height;
            // When the menu plus a 10-pixel margin would reach 480, it is pulled up. Example:
            // button height 40, menu height 300 and Y 200 give 510, which is at least 480, so Y
            // becomes 480 - 40 - 4 - 300 = 136.
            if (point.Y + 10 + _hartMenu.Height >= 480)
            {
                point.Y = 480 - btnHart.Height - 2 - 2 - _hartMenu.Height;
            }

            // Location is assigned only when it changes.
            if (!_hartMenu.Location.Equals(point))
                _hartMenu.Location = point;
            _hartMenu.Show(btnHart, direction);
        }

        /// <summary>
        /// Uses channel A as a HART channel. OK in the polling box starts a full HART read; any
        /// other result only refreshes the process information.
        /// </summary>
        private void OnMenuSearchClick(object sender, EventArgs e)
        {
            var channel = Electricity.Entity.CHA as ElectricalHartChannel;
            if (PollingForm.ShowBoxA(channel) == DialogResult.OK)
            {
                channel.StartToReadHart();
            }
            else
            {
                channel.StartToReadHartProcessInfo();
            }
        }

        /// <summary>
        /// Opens the device's "SetupMenu" in an ItemList. If the channel is not connected it
        /// returns without any sound.
        /// </summary>
        private void OnMenuSettingsClick(object sender, EventArgs e)
        {
            var channel = Electricity.Entity.CHA as ElectricalHartChannel;

            try
            {
                if (!channel.IsHartConnected) return;

                // The menu opens only when process info is initialised and the online device and
                // its menu both exist. In every other case, and on any exception in the try block,
                // control reaches Sound.Error.
                if (channel.IsHartProcessInfoInitialled &&
                    channel.HART.OnlineHartDDDevice != null &&
                    channel.HART.OnlineHartDDDevice.Menu != null)
                {
                    var menu = HartMenu.FindChildMenu("SetupMenu", channel.HART.OnlineHartDDDevice.Menu);
                    using (var form = new ItemList(menu, channel))
                    {
                        form.ShowDialog();

                        // Process info is re-read after the dialog only if the online device is
                        // still present at that point.
                        if (channel.HART.OnlineHartDDDevice != null)
                            channel.StartToReadHartProcessInfo();
                    }
                    // The return skips the error sound after a successful dialog.
                    return;
                }
            }
            catch
            {
            }
            Sound.Error();
        }


        /// <summary>
        /// Follows the same checks as the settings handler, but opens "ServiceMenu" in a
        /// ServiceForm and always re-reads process info afterwards.
        /// </summary>
        private void OnMenuServiceClick(object sender, EventArgs e)
        {
            var channel = Electricity.Entity.CHA as ElectricalHartChannel;

            try
            {
                if (!channel.IsHartConnected) return;

                if (channel.IsHartProcessInfoInitialled &&
                    channel.HART.OnlineHartDDDevice != null &&
                    channel.HART.OnlineHartDDDevice.Menu != null)
                {
                    var menu = HartMenu.FindChildMenu("ServiceMenu", channel.HART.OnlineHartDDDevice.Menu);
                    using (var form = new ServiceForm(menu, channel))
                    {
                        form.ShowDialog();
                        channel.StartToReadHartProcessInfo();
                    }
                    return;
                }
            }
            catch
            {
            }
            Sound.Error();
        }


        /// <summary>
        /// Opens "ProcessMenu" so the user can choose which process item the channel reports. It
        /// uses the same connection and menu checks as the other HART handlers.
        /// </summary>
        private void OnMenuProcessClick(object sender, EventArgs e)
        {
            var channel = Electricity.Entity.CHA as ElectricalHartChannel;

            try
            {
                if (!channel.IsHartConnected) return;

                if (channel.IsHartProcessInfoInitialled &&
                    channel.HART.OnlineHartDDDevice != null &&
                    channel.HART.OnlineHartDDDevice.Menu != null)
                {
                    var menu = HartMenu.FindChildMenu("ProcessMenu", channel.HART.OnlineHartDDDevice.Menu);
                    using (var form = new ProcessForm(menu, true, channel))
                    {
                        // The form opens with the channel's current process item selected. OK
                        // applies the chosen item; any other result only re-reads process info.
                        form.SelectItem = channel.ProccessItem.ToString();
                        if (form.ShowDialog() == DialogResult.OK)
                            channel.SetProccessItem(form.SelectItem);
                        else
                            channel.StartToReadHartProcessInfo();
                    }
                    return;
                }
            }
            catch
            {
            }
            Sound.Error();
        }

        #endregion

        /// <summary>
        /// Sets up the form for a transformer-winding task. Defaults come from the saved profile
        /// for New/Execute, or from the existing task for Edit/Continue. It then builds and lays
        /// out the rows.
        /// </summary>
        private void InitializeTransformerWindComponent() {

            // The profile file is read as JSON when it exists; otherwise the default-constructed
            // profile is used.
            _transformerProfile = new TransformerWindingTaskProfile();
            if (File.Exists(TransformerWindingTaskProfile.FILEPATH)) {
                using (var reader = new StreamReader(TransformerWindingTaskProfile.FILEPATH)) {
                    var serializer = new JsonSerializer();

                    _transformerProfile =
                        serializer.Deserialize(reader, typeof (TransformerWindingTaskProfile))
                            as TransformerWindingTaskProfile;
                }
            }

            // New shows the start button and wires it and the bottom button to their new-task
            // handlers. Execute wires only the bottom button.
            if (_creationMode == CreationMode.New || _creationMode == CreationMode.Execute) {
                if (_creationMode == CreationMode.New) {
                    btnNewExecute.Visible = true;
                    btnNewExecute.Image = ImagesManager.Start;
                    btnNewExecute.Tapped +=
                        new EventHandler(btnNewExecuteTransformerWindTask_Tapped);
                    toolBar.BottomButton.Tapped +=
                        new EventHandler(NewTransformerWindTask_Tapped);
                } else {
                    toolBar.BottomButton.Tapped +=
                        new EventHandler(ExecuteTransformerWindTask_Tapped);
                }

                // The name is generated from the profile's saved name, and
                // SaveTransformerWindProfile stores the last task name there.
                _taskName = TaskHelper.GenerateNameIncreasedByNumber(_transformerProfile.Name);
                _taskNote = "";
                _stroke = _transformerProfile.Stroke;
                _repeat = _transformerProfile.Repeat;
                _dwellTime = _transformerProfile.DwellTime;
                _readingTimes = _transformerProfile.ReadingTimes;
                _readingInterval = _transformerProfile.ReadingInterval;
                _controlRefType = _transformerProfile.ControllerRefType;
                // The profile stores differences in Celsius. Differences are converted with the
                // Diff methods, so only a scale change is applied and no zero offset.
                _stability = ConvertDiffToInsUnit(_transformerProfile.Stability);
                _stableTime = _transformerProfile.StableTime;
                _controlOffset = ConvertDiffToInsUnit(_transformerProfile.ControlOffset);
                _controlSlewRate = ConvertDiffToInsUnit(_transformerProfile.ControlSpeed);
                _deviceStability = ConvertDiffToInsUnit(_transformerProfile.DeviceStability);
                _deviceStableTime = _transformerProfile.DeviceStableTime;
                _isFirstCH1 = _transformerProfile.IsFirstContactCH1Group;
                // A new task starts with indication testing on and contact testing off.
                _indicationEnable = true;
                _contactEnable = false;
                // Setpoints are appended to _firstSetpoints, so the list must be empty beforehand;
                // lblDeviceSetting_Tapped clears it before rebuilding.
                _firstSetpoints.AddRange(
                    TaskHelper.GetCalPoints(_transformerProfile.FirstSetpoints, _instrumentDecimal));
            } else if (_creationMode == CreationMode.Edit || _creationMode == CreationMode.Continue) {
                if (_creationMode == CreationMode.Edit) {
                    toolBar.BottomButton.Tapped +=
                        new EventHandler(RunTransformerWindTask_Tapped);
                } else {
                    toolBar.BottomButton.Tapped +=
                        new EventHandler(ContinueTransformerWindTask_Tapped);
                }

                _taskName = _task.Name;
                _taskNote = _task.Notes;
                _stroke = _task.TestInfo.ProcessSetting.ProcessMode;
                _repeat = _task.TestInfo.ProcessSetting.Repeats;
                _dwellTime = _task.TestInfo.ProcessSetting.DwellTimeSeconds;
                _readingTimes = _task.TestInfo.ProcessSetting.ReadingTimes;
                _readingInterval = _task.TestInfo.ProcessSetting.ReadingIntervalSeconds;
                _controlRefType = _task.TestInfo.StandardSettings.ControllerRefType;
                _stability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerStabilityTolerance);
                _stableTime = _task.TestInfo.StandardSettings.ControllerStabilityTimeSeconds;
                _controlOffset = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerTargetDeviation);
                // The slew rate comes from the first contact setting when the task has any.
                // Otherwise the profile's ControlSpeed is used.
                _controlSlewRate = ConvertDiffToInsUnit(_task.TestInfo.ContactTestSettingList != null &&
                                                        _task.TestInfo.ContactTestSettingList.Count > 0
                    ? _task.TestInfo.ContactTestSettingList[0]
                        .SlewRate
                    : _transformerProfile.ControlSpeed);
                _deviceStability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.DUTStatbilityTolerance);
                _deviceStableTime = _task.TestInfo.StandardSettings.DUTStabilityTimeSeconds;
                _isFirstCH1 = _task.TestInfo.StandardSettings.IsDUTCh1;
                _firstSetpoints.AddRange(_task.TestInfo.ProcessSetting.FirstTestPoints);

                _indicationEnable = _task.TestInfo.IndicationEnable;
                _contactEnable = _task.TestInfo.ContactEnable;
            }

            // The rows are built first so that the relayout can position and show them.
            InitialBasicInfoComponent();
            InitialControlSettingComponent();
            InitialContactDeviceComponent();
            InitialSetpointsComponent();

            TransformerWindRelayout();
        }

        /// <summary>
        /// Stacks the visible rows at x = 5, one under another, keeping the current scroll
        /// position. Each shown row moves y down by its height; hidden rows take no space.
        /// </summary>
        private void TransformerWindRelayout() {
            pnl.SuspendLayout();

            int scroll = pnl.GetScrollInfo().nPos;
            // Starting at minus the scroll offset keeps the content where the user left it.
            int y = -scroll;

            lblBasicInfo.Visible = true;
            lblBasicInfo.Location = new Point(5, y);
            y += lblBasicInfo.Height;

            liBasicInfo.Visible = true;
            liBasicInfo.Location = new Point(5, y);
            y += liBasicInfo.Height;

            lblControlSetting.Visible = true;
            lblControlSetting.Location = new Point(5, y);
            y += lblControlSetting.Height;

            liControlSetting.Visible = true;
            liControlSetting.Location = new Point(5, y);
            y += liControlSetting.Height;

            lblDeviceSetting.Visible = true;
            lblDeviceSetting.Location = new Point(5, y);
            y += lblDeviceSetting.Height;

            liDevice1.Visible = true;
            liDevice1.Location = new Point(5, y);
            y += liDevice1.Height;

            liDeviceSetting.Visible = false;

            // The contact count comes from the first instrument, which is cast to the
            // transformer-winding type. The contact rows depend on it.
            _contactCount = ((_firstInstrument as ThermometersForTransformerWindingsInstrument).ContactCount);
            if (_contactCount > 0) {
                liContactEnable.Visible = true;
                liContactEnable.Location = new Point(5, y);
                y += liContactEnable.Height;

                // Slew-rate and contact rows appear only while contact testing is on. The second
                // contact row appears only when there are two contacts, and each row's head text
                // is that contact's value.
                if (_contactEnable) {
                    liControlSlewRate.Visible = true;
                    liControlSlewRate.Location = new Point(5, y);
                    y += liControlSlewRate.Height;

                    liDevice1CH.HeadText =
                        (_firstInstrument as ThermometersForTransformerWindingsInstrument)
                            .FirstContact.ToString();

                    liDevice1CH.Visible = true;
                    liDevice1CH.Location = new Point(5, y);
                    y += liDevice1CH.Height;

                    if (_contactCount == 2) {
                        liDevice2CH.HeadText =
                            (_firstInstrument as ThermometersForTransformerWindingsInstrument)
                                .SecondContact.ToString();

                        liDevice2CH.Visible = true;
                        liDevice2CH.Location = new Point(5, y);
                        y += liDevice2CH.Height;
                    }
                } else {
                    liControlSlewRate.Visible = false;
                    liDevice1CH.Visible = false;
                    if (_contactCount == 2)
                        liDevice2CH.Visible = false;
                }
            } else {
                liControlSlewRate.Visible = false;
                liContactEnable.Visible = liDevice1CH.Visible = liDevice2CH.Visible = false;
                _indicationEnable = true;
            }

            liIndicationEnable.Visible = true;
            liIndicationEnable.Location = new Point(5, y);
            y += liIndicationEnable.Height;

            lblSetpoints.Visible = false;
            // The setpoints row is shown only when indication testing is enabled.
            if (_indicationEnable) {
                liSetpoints.Visible = true;
                liSetpoints.Location = new Point(5, y);
                y += liSetpoints.Height;
            } else {
                liSetpoints.Visible = false;
            }

            // After the loop y equals the content height minus the scroll, so y + scroll is the
            // full scroll range. Example: scroll 40 and 600 pixels of rows end with y = 560,
            // giving a range of 600.
            pnl.SetScrollInfo(new SCROLLINFO(scroll, pnl.Height, 0, y + scroll));
            pnl.ResumeLayout();
        }

        /// <summary>
        /// Writes the current settings back to the profile file in Celsius, reversing the
        /// conversions done on load. The next new task starts from these values.
        /// </summary>
        private void SaveTransformerWindProfile() {
            _transformerProfile.Name = _taskName;
            _transformerProfile.Stroke = _stroke;
            _transformerProfile.Repeat = _repeat;
            _transformerProfile.DwellTime = _dwellTime;
            _transformerProfile.ReadingTimes = _readingTimes;
            _transformerProfile.ReadingInterval = _readingInterval;
            _transformerProfile.ControllerRefType = _controlRefType;
            _transformerProfile.Stability = ConvertDiffToCelsius(_stability);
            _transformerProfile.StableTime = _stableTime;
            _transformerProfile.ControlOffset = ConvertDiffToCelsius(_controlOffset);
            _transformerProfile.ControlSpeed = ConvertDiffToCelsius(_controlSlewRate);
            _transformerProfile.DeviceStability = ConvertDiffToCelsius(_deviceStability);
            _transformerProfile.DeviceStableTime = _deviceStableTime;
            _transformerProfile.IsFirstContactCH1Group = _isFirstCH1;
            _transformerProfile.FirstSetpoints = TaskHelper.GetSetpointsArray(_firstSetpoints);

            // The false argument overwrites the file instead of appending to it.
            using (var writer = new StreamWriter(TransformerWindingTaskProfile.FILEPATH, false)) {
                var serializer = new JsonSerializer();

                serializer.Serialize(writer, _transformerProfile);
            }
        }

        /// <summary>
        /// Builds the standard, process and contact settings in Celsius and combines them into
        /// testInfo with the enable flags.
        /// </summary>
        private void GetTransformerWindTaskParam() {
            // The ushort casts expect times to lie between 0 and 65535; larger values wrap around.
            standardSetting = new TStandardSettings(
                _controlRefType, (float)ConvertDiffToCelsius(_stability), (ushort)_stableTime,
                (float)ConvertDiffToCelsius(_controlOffset), 100f, _isFirstCH1,
                (float)ConvertDiffToCelsius(_deviceStability), (ushort)_deviceStableTime);

            // This condition is true exactly when contact testing is on, whatever the indication
            // flag.
            if ((_indicationEnable && _contactEnable) || (!_indicationEnable && _contactEnable)) {
                processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat,
                    (ushort)_dwellTime, (ushort)_readingTimes,
                    (ushort)_readingInterval, _firstSetpoints);

                // The list is cleared first so that repeated calls do not pile up contact
                // settings.
                contactSetting.Clear();
                // Each contact gives one setting made of the slew rate and that contact's lower
                // and upper limits in Celsius. Other contact counts add nothing to the list.
                if (_contactCount == 1) {
                    firstContact =
                        ConverToCelsius((_firstInstrument as ThermometersForTransformerWindingsInstrument)
                            .FirstContact);
                    firstContactLower =
                        ConverToCelsius((_firstInstrument as ThermometersForTransformerWindingsInstrument)
                            .FirstContactLower);
                    firstContactUpper =
                        ConverToCelsius((_firstInstrument as ThermometersForTransformerWindingsInstrument)
                            .FirstContactUpper);
                    contactSetting.Add(new TContactTestSettings(
                        (float)ConvertDiffToCelsius(_controlSlewRate),
                        (float)firstContactLower,
                        (float)firstContactUpper));
                } else if (_contactCount == 2) {
                    firstContact =
                        ConverToCelsius((_firstInstrument as ThermometersForTransformerWindingsInstrument)
                            .FirstContact);
                    firstContactLower =
                        ConverToCelsius((_firstInstrument as ThermometersForTransformerWindingsInstrument)
                            .FirstContactLower);
                    firstContactUpper =
                        ConverToCelsius((_firstInstrument as ThermometersForTransformerWindingsInstrument)
                            .FirstContactUpper);
                    secondContact =
                        ConverToCelsius((_firstInstrument as ThermometersForTransformerWindingsInstrument)
                            .SecondContact);
                    secondContactLower =
                        ConverToCelsius((_firstInstrument as ThermometersForTransformerWindingsInstrument)
                            .SecondContactLower);
                    secondContactUpper =
                        ConverToCelsius((_firstInstrument as ThermometersForTransformerWindingsInstrument)
                            .SecondContactUpper);
                    contactSetting.Add(new TContactTestSettings(
                        (float)ConvertDiffToCelsius(_controlSlewRate),
                        (float)firstContactLower, 
                        (float)firstContactUpper));
                    contactSetting.Add(new TContactTestSettings(
                        (float)ConvertDiffToCelsius(_controlSlewRate),
                        (float)secondContactLower,
                        (float)secondContactUpper));
                }

                testInfo = new TTestInfo(processSetting, standardSetting, contactSetting);
            } else {
                processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime,
                    (ushort)_readingTimes,
                    (ushort)_readingInterval, _firstSetpoints);

                testInfo = new TTestInfo(processSetting, standardSetting);
            }

            // The flags are set for the three combinations where at least one test is enabled.
            // Analog testing is never enabled here, and when both flags are off none of them is
            // assigned.
            if (_indicationEnable && !_contactEnable) {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = false;
                testInfo.AnalogEnable = false;
            } else if (!_indicationEnable && _contactEnable) {
                testInfo.IndicationEnable = false;
                testInfo.ContactEnable = true;
                testInfo.AnalogEnable = false;
            } else if (_indicationEnable && _contactEnable) {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = true;
                testInfo.AnalogEnable = false;
            }
        }
        #endregion
    }
}
