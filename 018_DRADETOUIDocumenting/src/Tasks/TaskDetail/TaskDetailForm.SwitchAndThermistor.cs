/*
 * Builds the switch and thermister screens of the task detail form, keeps the user's last entries
 * as JSON profile files, turns the form's fields into test settings and starts a test run. A
 * button handler saves the profile and builds testInfo. It then adds or updates the task in
 * TableTasks, sets up the controller reference and the electrical channel, builds the running
 * point list, shows a modal test form and afterwards restores the controller. Fields such as
 * testInfo, pointList and outputCHs are written by one method and read by the next, so the
 * handlers must call them in this order. The relayout methods stack the list items vertically
 * under the panel's current scroll offset.
 */
using DRADETO.Documenting.DataAccess;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Runtime;
using DRADETO.Documenting.Serialization.DITasks;
using DRADETO.Documenting.Tasks;
using DRADETO.Documenting.Tools;
using DRADETO.Documenting.Types;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Documenting.Tasks.Profile;
using DRADETO.UI.Documenting.Test;
using DRADETO.Windows.Forms;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SelreFen.IO.Profile;
using SelreFen.OS;
using Encoding = System.Text.Encoding;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using ImagesManager = DRADETO.Resources.ImagesManager;
using StringsManager = DRADETO.Resources.StringsManager;

namespace DRADETO.UI.Documenting.Tasks.TaskDetail
{
    public partial class TaskDetailForm : ucForm
    {
        /// <summary>
        /// Places each item at x = 5, one under the other, starting at minus the scroll position so
        /// the whole stack moves with the scroll. The panel's scroll range is then set from the
        /// total height.
        /// </summary>
        private void SwitchRelayout()
        {
            // Layout stays suspended while items move and resumes once at the end, so the panel is
            // not laid out again after every Location change.
            pnl.SuspendLayout();
            // nPos is the current scroll offset. With nPos = 40 the first item is placed at y =
            // -40, which puts it partly above the visible area.
            int nPos = pnl.GetScrollInfo().nPos;
            int nY = -nPos;
            lblBasicInfo.Visible = true;
            lblBasicInfo.Location = new Point(5, nY);
            nY += lblBasicInfo.Height;
            liBasicInfo.Visible = true;
            liBasicInfo.Location = new Point(5, nY);
            nY += liBasicInfo.Height;
            lblControlSetting.Visible = true;
            lblControlSetting.Location = new Point(5, nY);
            nY += lblControlSetting.Height;
            liControlSetting.Visible = true;
            liControlSetting.Location = new Point(5, nY);
            nY += liControlSetting.Height;
            lblDeviceSetting.Visible = true;
            lblDeviceSetting.Location = new Point(5, nY);
            nY += lblDeviceSetting.Height;
            liDevice1.Visible = true;
            liDevice1.Location = new Point(5, nY);
            nY += liDevice1.Height;
            liControlSlewRate.Visible = true;
            liControlSlewRate.Location = new Point(5, nY);
            nY += liControlSlewRate.Height;

            // HeadText is assigned from _firstInstrument on every relayout, so the channel row
            // always shows the name of the instrument currently in that field.
            liDevice1CH.Visible = true;
            liDevice1CH.HeadText = _firstInstrument.Name;
            liDevice1CH.Location = new Point(5, nY);
            nY += liDevice1CH.Height;

            // Adding nPos back cancels the starting offset, so the value passed is the full
            // content height whatever the scroll position. For example, nPos 40 and items
            // totalling 500 px leave nY at 460, and 500 is passed.
            pnl.SetScrollInfo(new SCROLLINFO(nPos, pnl.Height, 0, nY + nPos));
            pnl.ResumeLayout();
        }

        /// <summary>
        /// Stability, offset and slew rate are converted back to Celsius before saving. Repeat,
        /// stable time and the channel flag are stored as they are.
        /// </summary>
        private void SaveSwitchProfile()
        {
            _switchProfile.Name = _taskName;
            _switchProfile.Repeat = _repeat;
            _switchProfile.ControllerRefType = _controlRefType;
            _switchProfile.Stability = ConvertDiffToCelsius(_stability);
            _switchProfile.StableTime = _stableTime;
            _switchProfile.ControlOffset = ConvertDiffToCelsius(_controlOffset);
            _switchProfile.ControlSpeed = ConvertDiffToCelsius(_controlSlewRate);
            _switchProfile.IsFirstCH1Group = _isFirstCH1;

            // The false argument makes the writer overwrite the file, so each save replaces the
            // whole profile. An I/O exception here escapes to the calling handler before any task
            // is added to TableTasks.
            using (StreamWriter writer = new StreamWriter(SwitchTaskProfile.FILEPATH, false))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Serialize(writer, _switchProfile);
            }
        }

        /// <summary>
        /// The switch task uses a single contact test setting with ProcessMode.NUp. Only the
        /// repeat count comes from the form, and the other process values are fixed at 0, 1 and 1.
        /// </summary>
        private void GetSwitchTaskParam()
        {
            // Every temperature difference is converted to Celsius and cast to float. The two
            // times are cast to ushort, which in the default unchecked context wraps values above
            // 65535. The fifth argument is the control slew rate, whereas the thermister path
            // passes a fixed 100.
            standardSetting = new TStandardSettings(_controlRefType, (float)(ConvertDiffToCelsius(_stability)), (ushort)_stableTime, (float)(ConvertDiffToCelsius(_controlOffset)), (float)(ConvertDiffToCelsius(_controlSlewRate)), _isFirstCH1, (float)(ConvertDiffToCelsius(_deviceStability)), (ushort)_deviceStableTime);
            // The final null leaves the process setting without a setpoint list; the single test
            // point comes from the switch instrument's own setpoints.
            processSetting = new TProcessTestSettings(ProcessMode.NUp, (ushort)_repeat, 0, 1, 1, null);
            // The list is cleared first, so calling this method again, as each button handler
            // does, leaves exactly one contact setting instead of adding more.
            contactSetting.Clear();
            // The lower and upper setpoints and the slew rate are converted to Celsius.
            contactSetting.Add(new TContactTestSettings((float)ConvertDiffToCelsius(_controlSlewRate), (float)(ConverToCelsius(((SwitchInstrument)_firstInstrument).SetpointLower)), (float)(ConverToCelsius(((SwitchInstrument)_firstInstrument).SetpointUpper))));
            // testInfo is the value the handlers store in _task, so it must be rebuilt before a
            // TTask is created or updated.
            testInfo = new TTestInfo(processSetting, standardSetting, contactSetting);
        }

        /// <summary>
        /// Returns false after showing a warning if either the controller reference or the channel
        /// load fails. Callers stop the run when it does. Settings already applied before a failure
        /// are left in place.
        /// </summary>
        private bool LoadSwitchCH()
        {
            SwitchInstrument switchInstrument = _firstInstrument as SwitchInstrument;
            // Internal is the default, so a _controlRefType of 0, or any value other than 1 and 2,
            // selects the internal reference.
            DRADETO.Core.Module.TemperatureReference controlRefType = DRADETO.Core.Module.TemperatureReference.Internal;
            if (_controlRefType == 1)
                //IRT
                controlRefType = DRADETO.Core.Module.TemperatureReference.External;
            else if (_controlRefType == 2)
                //Probe
                controlRefType = DRADETO.Core.Module.TemperatureReference.Diff;

            if (!Controller.Entity.SetControlTemperatureReference(controlRefType))
            {
                // The "inner failed" text is shown only when _controlRefType is 0; every other
                // value shows the external failure text.
                IMessageBox.Show(StringsManager.GetString(_controlRefType == 0 ? "DRADETO_Task_LoadInnerFailed" : "DRADETO_Task_LoadExtFailed"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            else
            {
                int showDecimal;
                //内部
                if (controlRefType == DRADETO.Core.Module.TemperatureReference.Internal)
                {
                    // Uses one decimal more than the instrument, capped at 2 for the internal
                    // reference. For example, _instrumentDecimal 1 gives 2, and 3 gives 4, which
                    // is capped to 2.
                    showDecimal = ((_instrumentDecimal + 1) > 2) ? 2 : (_instrumentDecimal + 1);
                    ControlConfigSettings.ControlResolution = showDecimal;
                    Controller.Entity.SetControllerDecimals(showDecimal);
                }
                //外部
                else
                {
                    // External and Diff references both come here, with a cap of 3. For example,
                    // _instrumentDecimal 1 gives 2, and 4 gives 5, which is capped to 3.
                    showDecimal = ((_instrumentDecimal + 1) > 3) ? 3 : (_instrumentDecimal + 1);
                    ControlConfigSettings.ExternalResolution = showDecimal;
                    Controller.Entity.SetControllerDecimals(showDecimal, controlRefType);
                }

                // The system temperature unit is changed to the instrument's unit only when the
                // controller's unit differs from it.
                if (Controller.Entity.Unit.Id != _instrumentUnit.Id)
                    DRADETO.Core.Settings.SystemSettings.SystemTemperatureUnit = _instrumentUnit;

                // CH1 group selects CHA_Switch, otherwise CHB_Switch. GetSwitchRunpointList and
                // the run image use the same _isFirstCH1 choice, so all three always agree.
                outputCHs = new DRADETO.Core.Module.BaseChannel[] { _isFirstCH1 ? ElectricalChannel.CHA_Switch : ElectricalChannel.CHB_Switch };
                // The channel is loaded as four-wire, using the switch category read from the
                // instrument.
                var par = new SwitchParams(_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, Wires.Four, switchInstrument.SwitchCatgory);
                // Electricity.Entity.LoadChannels is called with a null third and fourth argument
                // and true as the fifth; a false return means the channel could not be loaded.
                if (!Electricity.Entity.LoadChannels((outputCHs[0] as ElectricalChannel), par, null, null, true))
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Task_LoadCHFailed"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Builds a single contact running point with a new Guid. Its setpoint, limits and slew
        /// rate are passed as the form holds them, without the Celsius conversion that
        /// GetSwitchTaskParam applies.
        /// </summary>
        private bool GetSwitchRunpointList()
        {
            SwitchInstrument switchInstrument = _firstInstrument as SwitchInstrument;
            TContactRunningPoint point = new TContactRunningPoint(Guid.NewGuid(), switchInstrument.SetPoint, switchInstrument.SetpointLower, switchInstrument.SetpointUpper, _controlSlewRate);
            // The list also takes the switch type, the chosen channel, the first instrument's
            // error info and the controller's no-limit setpoint bounds.
            pointList = new TRunningPointList(point, switchInstrument.SwitchType, (_isFirstCH1 ? ElectricalChannel.CHA_Switch : ElectricalChannel.CHB_Switch), _task.Instruments[0].ErrorInfo, Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            // There is only one point, so if it is auto-skipped there is nothing to run; the user
            // is warned and the run is abandoned.
            if (pointList[0].IsAutoSkipped)
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Task_NoSuitableModules"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only creates the task: saves the profile, builds settings, adds a new record and closes
        /// the form with OK. No hardware is touched.
        /// </summary>
        private void NewSwitchTask_Tapped(object sender, EventArgs e)
        {
            SaveSwitchProfile();
            GetSwitchTaskParam();
            // The new TTask reuses _task.Instruments, so _task must already hold the chosen
            // instruments when this runs.
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            TableTasks.Add(_task);
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Creates the task and then runs it. The record is added before the hardware steps, so a
        /// failed channel load or an empty point list leaves the task saved and this form open.
        /// </summary>
        private void btnNewExecuteSwitchTask_Tapped(object sender, EventArgs e)
        {
            SaveSwitchProfile();
            GetSwitchTaskParam();
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            TableTasks.Add(_task);

            if (!LoadSwitchCH())
                return;

            if (!GetSwitchRunpointList())
                return;

            // TRunningInfo bundles the channel image, stability type, task, running points,
            // controller and output channels for the test form.
            TRunningInfo ri = new TRunningInfo(_isFirstCH1 ? ImagesManager.Switch_CH1 : ImagesManager.Switch_CH2, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs);
            TestForm testForm = new SwitchTestForm(_task.Name, ri);
            // ShowDialog blocks until the test form closes. A form shown with ShowDialog is not
            // disposed on close, so it is disposed explicitly here.
            testForm.ShowDialog();
            testForm.Dispose();
            testForm = null;

            // The controller is returned to measuring and its control parameters are restored once
            // the test form closes. This only runs when both load steps succeeded.
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            // Setting DialogResult closes this modal form with OK.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Edit mode: updates the existing record in place with TableTasks.Update, so the task
        /// keeps its instruments. DialogResult is not set, so this form stays open, and HighTemTip
        /// runs after the test.
        /// </summary>
        private void RunSwitchTask_Tapped(object sender, EventArgs e)
        {
            SaveSwitchProfile();
            GetSwitchTaskParam();

            _task.Name = _taskName;
            _task.Notes = _taskNote;
            _task.TestInfo = testInfo;
            TableTasks.Update(_task);

            if (!LoadSwitchCH())
                return;

            if (!GetSwitchRunpointList())
                return;

            TRunningInfo ri = new TRunningInfo(_isFirstCH1 ? ImagesManager.Switch_CH1 : ImagesManager.Switch_CH2, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs);
            TestForm testForm = new SwitchTestForm(_task.Name, ri);
            testForm.ShowDialog();
            testForm.Dispose();
            testForm = null;

            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();

            HighTemTip();
        }

        /// <summary>
        /// Execute mode: same sequence as the new-and-run handler, adding a new record and closing
        /// with OK after the test.
        /// </summary>
        private void ExecuteSwitchTask_Tapped(object sender, EventArgs e)
        {
            SaveSwitchProfile();
            GetSwitchTaskParam();
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            TableTasks.Add(_task);

            if (!LoadSwitchCH())
                return;

            if (!GetSwitchRunpointList())
                return;

            TRunningInfo ri = new TRunningInfo(_isFirstCH1 ? ImagesManager.Switch_CH1 : ImagesManager.Switch_CH2, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs);
            TestForm testForm = new SwitchTestForm(_task.Name, ri);
            testForm.ShowDialog();
            testForm.Dispose();
            testForm = null;

            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Continue mode: nothing is saved to the profile or the table. testInfo is rebuilt but not
        /// assigned to _task, so the run uses the task as stored.
        /// </summary>
        private void ContinueSwitchTask_Tapped(object sender, EventArgs e)
        {
            GetSwitchTaskParam();

            if (!LoadSwitchCH())
                return;

            if (!GetSwitchRunpointList())
                return;

            TRunningInfo ri = new TRunningInfo(_isFirstCH1 ? ImagesManager.Switch_CH1 : ImagesManager.Switch_CH2, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs);
            TestForm testForm = new SwitchTestForm(_task.Name, ri);
            testForm.ShowDialog();
            testForm.Dispose();
            testForm = null;

            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();

            HighTemTip();
        }

        #region 热电阻
        /// <summary>
        /// Loads the last thermister profile if its file exists, or else starts from a new default
        /// profile. It then fills the form fields from either that profile or the stored task,
        /// depending on _creationMode. Finally it creates the device list items and lays them out.
        /// </summary>
        private void InitializeThermisterComponent()
        {
            _thermisterProfile = new ThermisterTaskProfile();
            if (File.Exists(ThermisterTaskProfile.FILEPATH))
            {
                using (StreamReader reader = new StreamReader(ThermisterTaskProfile.FILEPATH))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    // The result of Deserialize is cast with as, so _thermisterProfile holds
                    // whatever object the file yields, typed as ThermisterTaskProfile.
                    _thermisterProfile = serializer.Deserialize(reader, typeof(ThermisterTaskProfile)) as ThermisterTaskProfile;
                }
            }

            // In New mode the extra start button creates and runs the task, while the bottom
            // button only creates it. In Execute mode the bottom button creates and runs.
            if (_creationMode == CreationMode.New || _creationMode == CreationMode.Execute)
            {
                if (_creationMode == CreationMode.New)
                {
                    btnNewExecute.Visible = true;
                    btnNewExecute.Image = ImagesManager.Start;
                    btnNewExecute.Tapped += new EventHandler(btnNewExecuteThermisterTask_Tapped);
                    toolBar.BottomButton.Tapped += new EventHandler(NewThermisterTask_Tapped);
                }
                else
                    toolBar.BottomButton.Tapped += new EventHandler(ExecuteThermisterTask_Tapped);

                // The name is derived from the profile's last saved name with an increased number,
                // so repeated new tasks get distinct names.
                _taskName = TaskHelper.GenerateNameIncreasedByNumber(_thermisterProfile.Name);
                _taskNote = "";

                _stroke = _thermisterProfile.Stroke;
                _repeat = _thermisterProfile.Repeat;
                _dwellTime = _thermisterProfile.DwellTime;
                _readingTimes = _thermisterProfile.ReadingTimes;
                _readingInterval = _thermisterProfile.ReadingInterval;
                _controlRefType = _thermisterProfile.ControllerRefType;
                // Profiles store temperature differences in Celsius; ConvertDiffToInsUnit turns
                // them into the instrument's unit for editing, and SaveThermisterProfile converts
                // them back.
                _stability = ConvertDiffToInsUnit(_thermisterProfile.Stability);
                _stableTime = _thermisterProfile.StableTime;
                _controlOffset = ConvertDiffToInsUnit(_thermisterProfile.ControlOffset);
                _deviceStability = ConvertDiffToInsUnit(_thermisterProfile.DeviceStability);
                _deviceStableTime = _thermisterProfile.DeviceStableTime;
                _isFirstCH1 = _thermisterProfile.IsFirstCH1Group;
                // AddRange appends to the setpoint lists. Points from the profile pass through
                // GetCalPoints with the instrument's decimal count.
                _firstSetpoints.AddRange(TaskHelper.GetCalPoints(_thermisterProfile.FirstSetpoints, _instrumentDecimal));
                // In New and Execute modes the second list is filled from the profile whether or
                // not a second instrument exists. Edit and Continue fill it only when
                // _secondInstrument is set.
                _secondSetpoints.AddRange(TaskHelper.GetCalPoints(_thermisterProfile.SecondSetpoints, _instrumentDecimal));
            }
            else if (_creationMode == CreationMode.Edit || _creationMode == CreationMode.Continue)
            {
                if (_creationMode == CreationMode.Edit)
                    toolBar.BottomButton.Tapped += new EventHandler(RunThermisterTask_Tapped);
                else
                    toolBar.BottomButton.Tapped += new EventHandler(ContinueThermisterTask_Tapped);

                _taskName = _task.Name;
                _taskNote = _task.Notes;

                // Edit and Continue take every value from the task's stored TestInfo instead of
                // the profile, so the form shows the task as it was saved.
                _stroke = _task.TestInfo.ProcessSetting.ProcessMode;
                _repeat = _task.TestInfo.ProcessSetting.Repeats;
                _dwellTime = _task.TestInfo.ProcessSetting.DwellTimeSeconds;
                _readingTimes = _task.TestInfo.ProcessSetting.ReadingTimes;
                _readingInterval = _task.TestInfo.ProcessSetting.ReadingIntervalSeconds;
                _controlRefType = _task.TestInfo.StandardSettings.ControllerRefType;
                _stability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerStabilityTolerance);
                _stableTime =  _task.TestInfo.StandardSettings.ControllerStabilityTimeSeconds;
                _controlOffset = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerTargetDeviation);
                _deviceStability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.DUTStatbilityTolerance);
                _deviceStableTime = _task.TestInfo.StandardSettings.DUTStabilityTimeSeconds;
                _isFirstCH1 = _task.TestInfo.StandardSettings.IsDUTCh1;
                _firstSetpoints.AddRange(_task.TestInfo.ProcessSetting.FirstTestPoints);
                if (_secondInstrument != null)
                    _secondSetpoints.AddRange(_task.TestInfo.ProcessSetting.SecondTestPoints);
            }

            // Creation order does not set position; ThermisterRelayout places every item,
            // including those built by these shared methods.
            InitialBasicInfoComponent();
            InitialControlSettingComponent();

            lblDeviceSetting = new ucListItem();
            lblDeviceSetting.Size = new System.Drawing.Size(530, 55);
            lblDeviceSetting.HeadText = StringsManager.GetString("DRADETO_Task_DeviceSetting");
            lblDeviceSetting.Tapped += new EventHandler(lblDeviceSetting_Tapped);
            lblDeviceSetting.BackColor = ThemesManager.Theme.LabelBackClr;
            lblDeviceSetting.Parent = pnl;

            liDevice1 = new ucListItem();
            liDevice1.Size = new System.Drawing.Size(530, 60);
            liDevice1.BindingObject = _firstInstrument;
            liDevice1.OnDrawItem += new ucListItem.OnDrawItemHandler(liDevice_OnDraw);
            liDevice1.Tapped += new EventHandler(liDevice_Tapped);
            liDevice1.Parent = pnl;

            liDevice1CH = new ucListOptionsItem();
            liDevice1CH.Size = new System.Drawing.Size(530, 55);
            liDevice1CH.HeadText = _firstInstrument.Name;
            // Both channel rows offer CH1 and CH2. The first instrument gets index 0 when
            // _isFirstCH1 is true.
            liDevice1CH.OptionCount = 2;
            liDevice1CH.Border = true;
            liDevice1CH.OptionsTexts = new string[] { "CH1", "CH2" };
            liDevice1CH.SelectedIndex = _isFirstCH1 ? 0 : 1;
            liDevice1CH.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(liDevice1CH_OnOptionsSelectedChanged);
            liDevice1CH.Parent = pnl;

            if (_secondInstrument != null)
            {
                liDevice2 = new ucListItem();
                liDevice2.Size = new System.Drawing.Size(530, 60);
                liDevice2.BindingObject = _secondInstrument;
                liDevice2.OnDrawItem += new ucListItem.OnDrawItemHandler(liDevice_OnDraw);
                liDevice2.Tapped += new EventHandler(liDevice_Tapped);
                liDevice2.Parent = pnl;

                liDevice2CH = new ucListOptionsItem();
                liDevice2CH.Size = new System.Drawing.Size(530, 55);
                liDevice2CH.HeadText = _secondInstrument.Name;
                liDevice2CH.OptionCount = 2;
                liDevice2CH.Border = true;
                liDevice2CH.OptionsTexts = new string[] { "CH1", "CH2" };
                // The second instrument takes the opposite channel. For example, _isFirstCH1 true
                // puts device 1 on CH1 (index 0) and device 2 on CH2 (index 1).
                liDevice2CH.SelectedIndex = _isFirstCH1 ? 1 : 0;
                liDevice2CH.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(liDevice2CH_OnOptionsSelectedChanged);
                liDevice2CH.Parent = pnl;
            }

            // This item is always created, but ThermisterRelayout shows it only when a stability
            // type is set.
            liDeviceSetting = new ucListItem();
            liDeviceSetting.Size = new System.Drawing.Size(530, 40);
            liDeviceSetting.OnDrawItem += new ucListItem.OnDrawItemHandler(liDeviceSetting_OnDraw);
            liDeviceSetting.Tapped += new EventHandler(liDeviceSetting_Tapped);
            liDeviceSetting.Parent = pnl;

            // The setpoint components are built last, and the first layout pass runs once every
            // item exists.
            InitialSetpointsComponent();
            ThermisterRelayout();
        }

        /// <summary>
        /// Same stacking as SwitchRelayout, with rows for an optional second device and a
        /// conditional device-setting row, followed by the setpoint header and list.
        /// </summary>
        private void ThermisterRelayout()
        {
            pnl.SuspendLayout();

            int nPos = pnl.GetScrollInfo().nPos;
            int nY = -nPos;
            lblBasicInfo.Visible = true;
            lblBasicInfo.Location = new Point(5, nY);
            nY += lblBasicInfo.Height;
            liBasicInfo.Visible = true;
            liBasicInfo.Location = new Point(5, nY);
            nY += liBasicInfo.Height;
            lblControlSetting.Visible = true;
            lblControlSetting.Location = new Point(5, nY);
            nY += lblControlSetting.Height;
            liControlSetting.Visible = true;
            liControlSetting.Location = new Point(5, nY);
            nY += liControlSetting.Height;

            lblDeviceSetting.Visible = true;
            lblDeviceSetting.Location = new Point(5, nY);
            nY += lblDeviceSetting.Height;
            liDevice1.Visible = true;
            liDevice1.Location = new Point(5, nY);
            nY += liDevice1.Height;
            // Rows for the second device are positioned only when _secondInstrument is set,
            // because liDevice2 and liDevice2CH are only created in that case.
            if (_secondInstrument != null)
            {
                liDevice2.Visible = true;
                liDevice2.Location = new Point(5, nY);
                nY += liDevice2.Height;
            }
            // The device-setting row shows only when StableType differs from
            // default(StabilityCriteria). When hidden it adds no height, so the rows below move
            // up.
            if (stabilityProfile.StableType != default(StabilityCriteria))
            {
                liDeviceSetting.Visible = true;
                liDeviceSetting.Location = new Point(5, nY);
                nY += liDeviceSetting.Height;
            }
            else
                liDeviceSetting.Visible = false;

            liDevice1CH.Visible = true;
            liDevice1CH.Location = new Point(5, nY);
            nY += liDevice1CH.Height;

            if (_secondInstrument != null)
            {
                liDevice2CH.Visible = true;
                liDevice2CH.Location = new Point(5, nY);
                nY += liDevice2CH.Height;
            }

            lblSetpoints.Visible = true;
            lblSetpoints.Location = new Point(5, nY);
            nY += lblSetpoints.Height;
            liSetpoints.Visible = true;
            liSetpoints.Location = new Point(5, nY);
            nY += liSetpoints.Height;

            // As in SwitchRelayout, nY + nPos gives the full content height for the scroll range.
            pnl.SetScrollInfo(new SCROLLINFO(nPos, pnl.Height, 0, nY + nPos));
            pnl.ResumeLayout();
        }

        /// <summary>
        /// Mirrors the loading in InitializeThermisterComponent: temperature differences go back to
        /// Celsius and setpoint lists become arrays, and the file is overwritten.
        /// </summary>
        private void SaveThermisterProfile()
        {
            _thermisterProfile.Name = _taskName;
            _thermisterProfile.Stroke = _stroke;
            _thermisterProfile.Repeat = _repeat;
            _thermisterProfile.DwellTime = _dwellTime;
            _thermisterProfile.ReadingTimes = _readingTimes;
            _thermisterProfile.ReadingInterval = _readingInterval;
            _thermisterProfile.ControllerRefType = _controlRefType;
            _thermisterProfile.Stability = ConvertDiffToCelsius(_stability);
            _thermisterProfile.StableTime = _stableTime;
            _thermisterProfile.ControlOffset = ConvertDiffToCelsius(_controlOffset);
            _thermisterProfile.DeviceStability = ConvertDiffToCelsius(_deviceStability);
            _thermisterProfile.DeviceStableTime = _deviceStableTime;
            _thermisterProfile.IsFirstCH1Group = _isFirstCH1;
            _thermisterProfile.FirstSetpoints = TaskHelper.GetSetpointsArray(_firstSetpoints);
            // Without a second instrument, SecondSetpoints keeps the value it was loaded with, so
            // earlier second-device points survive in the file.
            if (_secondInstrument != null)
                _thermisterProfile.SecondSetpoints = TaskHelper.GetSetpointsArray(_secondSetpoints);

            using (StreamWriter writer = new StreamWriter(ThermisterTaskProfile.FILEPATH, false))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Serialize(writer, _thermisterProfile);
            }
        }

        /// <summary>
        /// If the two instruments use different units, the user is informed and testInfo is
        /// cleared, so callers stop.
        /// </summary>
        private void GetThermisterTaskParam()
        {
            // Units are compared only when both instruments exist; a single instrument always
            // proceeds to build settings.
            if (_firstInstrument != null && _secondInstrument != null && _firstInstrument.InputInfo.Unit.Id != _secondInstrument.InputInfo.Unit.Id)
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Task_TwoDeviceUnitDiff"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                testInfo = null;
            }
            else
            {
                // With a second instrument both setpoint lists go into the process setting;
                // otherwise only the first list does.
                if (_secondInstrument != null)
                    processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, _firstSetpoints, _secondSetpoints);
                else
                    processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, _firstSetpoints);

                // Unlike the switch path, the fifth argument is a fixed 100 rather than the
                // control slew rate. Times are cast to ushort in the same way.
                standardSetting = new TStandardSettings(_controlRefType, (float)(ConvertDiffToCelsius(_stability)), (ushort)_stableTime, (float)(ConvertDiffToCelsius(_controlOffset)), 100, _isFirstCH1, (float)(ConvertDiffToCelsius(_deviceStability)), (ushort)_deviceStableTime);
                // This TTestInfo is built without contact settings, which only the switch path
                // supplies.
                testInfo = new TTestInfo(processSetting, standardSetting);
            }
        }
        #endregion
    }
}
