/*
 * Sets up and runs bimetal tasks, and sets up the RTD task view, inside the task detail form. Each
 * bimetal button handler first saves the profile and reads the form parameters into fields. It
 * then creates, updates or reuses a TTask in TableTasks and calls LoadBimetalCH to set up the
 * controller and channels. GetBimetalRunpointList then builds the running points, and a
 * TypicalTestForm runs modally with a TRunningInfo, after which the controller is put back into
 * measurement. LoadBimetalCH must run before GetBimetalRunpointList, because the latter reads the
 * contactCHs array the former fills. The RTD part fills form fields from a JSON profile or a
 * stored task, builds list items, lays them out, and writes the fields back to the profile file.
 */
using DRADETO.Core.Module;
using DRADETO.Core.Settings;
using DRADETO.Documenting.DataAccess;
using DRADETO.Documenting.Runtime;
using DRADETO.Documenting.Serialization.DITasks;
using DRADETO.Documenting.Tasks;
using DRADETO.Documenting.Tools;
using DRADETO.Documenting.Types;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Documenting.Tasks.Profile;
using DRADETO.UI.Documenting.Test;
using DRADETO.Windows.Forms;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SelreFen.Application.Core;

namespace DRADETO.UI.Documenting.Tasks.TaskDetail
{
    public partial class TaskDetailForm : ucForm
    {
        #region Bimetal - Task Methods

        /// <summary>
        /// Configures the controller and channels for a bimetal run and returns false, after
        /// showing a message, on the first failure; every caller then stops before building points
        /// or opening the test form. Its outputs are the outputCHs and contactCHs fields, which
        /// later feed GetBimetalRunpointList and TRunningInfo.
        /// </summary>
        private bool LoadBimetalCH()
        {
            // _controlRefType maps 1 to External and 2 to Diff; any other value keeps Internal.
            TemperatureReference controlReference = TemperatureReference.Internal;
            if (_controlRefType == 1)
                controlReference = TemperatureReference.External;
            else if (_controlRefType == 2)
                controlReference = TemperatureReference.Diff;
            if (DRADETO.Module.Controller.Controller.Entity.SetControlTemperatureReference(controlReference) == false)
            {
                // The message key depends only on whether _controlRefType is 0, not on the
                // reference chosen above.
                IMessageBox.Show(StringsManager.GetString(_controlRefType == 0 ? "DRADETO_Task_LoadInnerFailed" : "DRADETO_Task_LoadExtFailed"), StringsManager.GetString("DRADETO_Task_Title"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return false;
            }
            int decimals;
            if (controlReference == TemperatureReference.Internal)
            {
                // The controller uses one decimal more than the instrument, capped at 2 for the
                // internal reference: _instrumentDecimal 1 gives 2, and 2 gives 3, which is capped
                // to 2.
                decimals = this._instrumentDecimal + 1 > 2 ? 2 : this._instrumentDecimal + 1;
                ControlConfigSettings.ControlResolution = decimals;
                DRADETO.Module.Controller.Controller.Entity.SetControllerDecimals(decimals);
            }
            else
            {
                // External and Diff references allow one more digit, with a cap of 3:
                // _instrumentDecimal 2 gives 3, and 3 gives 4, which is capped to 3. The value
                // goes to ExternalResolution instead of ControlResolution.
                decimals = this._instrumentDecimal + 1 > 3 ? 3 : this._instrumentDecimal + 1;
                ControlConfigSettings.ExternalResolution = decimals;
                DRADETO.Module.Controller.Controller.Entity.SetControllerDecimals(decimals, controlReference);
            }
            // The system temperature unit is written only when the controller's unit id differs
            // from the instrument's, so matching units leave the setting untouched.
            if (DRADETO.Module.Controller.Controller.Entity.Unit.Id != this._instrumentUnit.Id)
                SystemSettings.SystemTemperatureUnit = this._instrumentUnit;
            // There is always exactly one output channel: a manual-input channel built from the
            // first instrument's unit, range, digits and decimals.
            outputCHs = new BaseChannel[] { new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit, _firstInstrument.InputInfo.Lrv, _firstInstrument.InputInfo.Urv, _firstInstrument.InputInfo.Digits, _firstInstrument.InputInfo.Decimals) };
            if (this._contactEnable)
            {
                // With contacts enabled but a count of 0, the contact slot gets the same
                // manual-input placeholder and both electrical channels are disabled, as when
                // contacts are off.
                if (_contactCount == 0)
                {
                    this.contactCHs = new BaseChannel[] { new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit, _firstInstrument.InputInfo.Lrv, _firstInstrument.InputInfo.Urv, _firstInstrument.InputInfo.Digits, _firstInstrument.InputInfo.Decimals) };
                    DRADETO.Module.Electric.Electricity.Entity.SetChannelsEnable(false, false);
                }
                else if (_contactCount == 1)
                {
                    // A single contact uses the CHA or CHB two-wire switch, chosen by _isFirstCH1.
                    // The second channel and parameter passed to LoadChannels are null.
                    this.contactCHs = new BaseChannel[] { _isFirstCH1 ? ElectricalChannel.CHA_Switch : ElectricalChannel.CHB_Switch };
                    SwitchParams parameter = new SwitchParams(_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, Wires.Two, SwitchCategory.Switch);
                    if ( DRADETO.Module.Electric.Electricity.Entity.LoadChannels(contactCHs[0] as ElectricalChannel, parameter, null, null) == false)
                    {
                        IMessageBox.Show(StringsManager.GetString("DRADETO_Task_LoadCHFailed"), StringsManager.GetString("DRADETO_Task_Title"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        return false;
                    }
                }
                else if (_contactCount == 2)
                {
                    // Two contacts always use CHA first and CHB second, whatever _isFirstCH1 says,
                    // so contactCHs[0] is CHA.
                    this.contactCHs = new BaseChannel[] { ElectricalChannel.CHA_Switch, ElectricalChannel.CHB_Switch };
                    SwitchParams parameter1 = new DRADETO.Module.Electric.Parameters.SwitchParams(ChannelGroup.CHA, Wires.Two, SwitchCategory.Switch);
                    SwitchParams parameter2 = new DRADETO.Module.Electric.Parameters.SwitchParams(ChannelGroup.CHB, Wires.Two, SwitchCategory.Switch);
                    if (DRADETO.Module.Electric.Electricity.Entity.LoadChannels(contactCHs[0] as ElectricalChannel, parameter1, contactCHs[1] as ElectricalChannel, parameter2) == false)
                    {
                        IMessageBox.Show(StringsManager.GetString("DRADETO_Task_LoadCHFailed"), StringsManager.GetString("DRADETO_Task_Title"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        return false;
                    }
                }
            }
            else
            {
                // With contacts disabled, one manual-input placeholder fills contactCHs and the
                // electrical channels are switched off.
                this.contactCHs = new BaseChannel[] { new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit, _firstInstrument.InputInfo.Lrv, _firstInstrument.InputInfo.Urv, _firstInstrument.InputInfo.Digits, _firstInstrument.InputInfo.Decimals) };
                DRADETO.Module.Electric.Electricity.Entity.SetChannelsEnable(false, false);
            }
            return true;
        }

        /// <summary>
        /// Builds contactRunningPoints from the first and second contact values and their limits.
        /// It then chooses one of three TRunningPointList constructors, plus the testInfo flags and
        /// the gragh image, from the indication and contact switches.
        /// </summary>
        private void GetBimetalRunpointList()
        {
            // tempList holds zero, one or two points, one for each configured contact. Each set
            // value is wrapped in a TValue with the instrument's decimal count.
            var tempList = new List<TContactRunningPoint>();
            if (this._contactCount == 1)
                tempList.Add(new TContactRunningPoint(Guid.NewGuid(), new TValue(firstContact, _instrumentDecimal), firstContactLower, firstContactUpper, _controlSlewRate));
            else if (_contactCount == 2)
            {
                tempList.Add(new TContactRunningPoint(Guid.NewGuid(), new TValue(firstContact, _instrumentDecimal), firstContactLower, firstContactUpper, _controlSlewRate));
                tempList.Add(new TContactRunningPoint(Guid.NewGuid(), new TValue(secondContact, _instrumentDecimal), secondContactLower, secondContactUpper, _controlSlewRate));
            }
            // The list is cleared on each call, so repeated runs in the same form do not pile up
            // points. With contacts disabled it stays empty.
            contactRunningPoints.Clear();
            if (this._contactEnable)
            {
                // Point i takes contactCHs[i], so contactCHs needs at least as many entries as
                // tempList; LoadBimetalCH provides one entry for one contact and two for two. The
                // first point is UP and any later point is DOWN.
                for(int i = 0;i < tempList.Count;i++)
                    contactRunningPoints.Add(new TContactRunningPoint(Guid.NewGuid(), tempList[i].SetValue, i == 0 ? ProcessDirection.UP : ProcessDirection.DOWN, 0, false, SwitchType.NO, tempList[i].LowLimit, tempList[i].HighLimit, tempList[i].SlewRate, ProcessMode.NUpNDown, i, contactCHs[i], _task.Instruments[0].ErrorInfo));
                // Sorting by SetValue happens after index, direction and channel are fixed. If
                // secondContact is below firstContact, the DOWN point with index 1 and
                // contactCHs[1] comes first in the list.
                this.contactRunningPoints = contactRunningPoints.OrderBy(x => x.SetValue).ToList();
            }
            // When both indication and contact are off, no branch runs, and pointList, gragh and
            // testInfo keep whatever they held before.
            if (this._indicationEnable && !this._contactEnable)
            {
                // Indication only: there is no image, and the points come from _firstSetpoints
                // with dwell and reading timings cast to ushort.
                gragh = null;
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = false;
                testInfo.AnalogEnable = false;
                pointList = new TRunningPointList(_firstSetpoints, _stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, DRADETO.Module.Controller.Controller.Entity.SetpointLowerNoLimit, DRADETO.Module.Controller.Controller.Entity.SetpointUpperNoLimit);
            }
            else if (!this._indicationEnable && this._contactEnable)
            {
                testInfo.IndicationEnable = false;
                testInfo.ContactEnable = true;
                testInfo.AnalogEnable = false;
                this.gragh = _isFirstCH1 ? ImagesManager.BimetalOrFilledsystem_CH1 : ImagesManager.BimetalOrFilledsystem_CH2;
                // Contact only: the points come from the sorted contact points with repeat and
                // stroke. No dwell or reading timings are passed.
                pointList = new TRunningPointList(contactRunningPoints, (ushort)_repeat, _stroke, SwitchType.NO, _task.Instruments[0].ErrorInfo, DRADETO.Module.Controller.Controller.Entity.SetpointLowerNoLimit, DRADETO.Module.Controller.Controller.Entity.SetpointUpperNoLimit);
            }
            else if (this._indicationEnable && this._contactEnable)
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = true;
                testInfo.AnalogEnable = false;
                this.gragh = _isFirstCH1 ? ImagesManager.BimetalOrFilledsystem_CH1 : ImagesManager.BimetalOrFilledsystem_CH2;
                // Both enabled: the setpoints and contact points are combined in one list, with
                // the full timing parameters.
                pointList = new TRunningPointList(_firstSetpoints, contactRunningPoints, _stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, SwitchType.NO, _task.Instruments[0].ErrorInfo, DRADETO.Module.Controller.Controller.Entity.SetpointLowerNoLimit, DRADETO.Module.Controller.Controller.Entity.SetpointUpperNoLimit);
            }
        }

        /// <summary>
        /// Saves a new task without running it: it stores the profile, builds a TTask that reuses
        /// the current instruments, adds it to TableTasks and closes the dialog with OK.
        /// </summary>
        private void NewBimetalTask_Tapped(object sender, EventArgs e)
        {
            this.SaveBimetalProfile();
            this.GetBimetalTaskParam();
            this._task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            TableTasks.Add(this._task);
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Creates and runs a task. The TTask is added to TableTasks before LoadBimetalCH, so if
        /// channel loading fails, the record already exists and the dialog stays open. On success
        /// the test runs modally, and the controller is reset before the dialog closes with OK.
        /// </summary>
        private void btnNewExecuteBimetalTask_Tapped(object sender, EventArgs e)
        {
            this.SaveBimetalProfile();
            this.GetBimetalTaskParam();
            this._task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            TableTasks.Add(this._task);
            if (!this.LoadBimetalCH())
                return;
            this.GetBimetalRunpointList();
            TRunningInfo triInfo = new TRunningInfo(gragh, StabilityCriteria.Reference, _task, pointList,
                                                    DRADETO.Module.Controller.Controller.Entity, this.outputCHs, this.contactRunningPoints);
            TestForm test = new TypicalTestForm(_task.Name, triInfo);
            // ShowDialog blocks until the test form closes; the form is then disposed and the
            // reference cleared.
            test.ShowDialog();
            test.Dispose();
            test = null;
            // SetMeasure and then RestoreControlParams run once the test form has closed, putting
            // the controller back after the run.
            DRADETO.Module.Controller.Controller.Entity.SetMeasure();
            DRADETO.Module.Controller.Controller.Entity.RestoreControlParams();
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Runs an edited task. Name and notes change on the existing TTask, but TestInfo is
        /// assigned and TableTasks.Update is called only after LoadBimetalCH succeeds and the
        /// points are built. A channel failure therefore leaves the stored record as it was. The
        /// dialog is not closed; HighTemTip runs instead.
        /// </summary>
        private void RunBimetalTask_Tapped(object sender, EventArgs e)
        {
            this.SaveBimetalProfile();
            this.GetBimetalTaskParam();
            this._task.Name = _taskName;
            this._task.Notes = _taskNote;
            if (!this.LoadBimetalCH())
                return;
            this.GetBimetalRunpointList();
            this._task.TestInfo = testInfo;
            TableTasks.Update(this._task);
            TRunningInfo triInfo = new TRunningInfo(gragh, StabilityCriteria.Reference, _task, pointList,
                                                    DRADETO.Module.Controller.Controller.Entity, this.outputCHs, this.contactRunningPoints);
            TestForm test = new TypicalTestForm(_task.Name, triInfo);
            test.ShowDialog();
            test.Dispose();
            test = null;
            DRADETO.Module.Controller.Controller.Entity.SetMeasure();
            DRADETO.Module.Controller.Controller.Entity.RestoreControlParams();
            this.HighTemTip();
        }

        /// <summary>
        /// Same sequence as btnNewExecuteBimetalTask_Tapped: it adds a new TTask built from the
        /// current instruments before loading channels, then runs the test and closes with OK.
        /// </summary>
        private void ExecuteBimetalTask_Tapped(object sender, EventArgs e)
        {
            this.SaveBimetalProfile();
            this.GetBimetalTaskParam();
            this._task = new TTask(this._taskName, this._taskNote, testInfo, this._task.Instruments);
            TableTasks.Add(this._task);
            if (!this.LoadBimetalCH())
                return;
            this.GetBimetalRunpointList();
            TRunningInfo triInfo = new TRunningInfo(gragh, StabilityCriteria.Reference, _task, pointList,
                                                    DRADETO.Module.Controller.Controller.Entity, this.outputCHs, this.contactRunningPoints);
            TestForm test = new TypicalTestForm(_task.Name, triInfo);
            test.ShowDialog();
            test.Dispose();
            test = null;
            DRADETO.Module.Controller.Controller.Entity.SetMeasure();
            DRADETO.Module.Controller.Controller.Entity.RestoreControlParams();
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Resumes an earlier run. The profile is not saved and TableTasks is not touched. The
        /// process and contact result lists from _result are handed to TRunningInfo, so the test
        /// form starts with those results.
        /// </summary>
        private void ContinueBimetalTask_Tapped(object sender, EventArgs e)
        {
            this.GetBimetalTaskParam();
            if (!this.LoadBimetalCH())
                return;
            this.GetBimetalRunpointList();
            TRunningInfo triInfo = new TRunningInfo(gragh, StabilityCriteria.Reference, _task, pointList,
                                                    DRADETO.Module.Controller.Controller.Entity, this.outputCHs,
                                                    this._result.ResultData.ProcessResultPointLists,
                                                    this._result.ResultData.ContactResultPointLists,
                                                    this.contactRunningPoints);
            TestForm test = new TypicalTestForm(_task.Name, triInfo);
            test.ShowDialog();
            test.Dispose();
            test = null;
            DRADETO.Module.Controller.Controller.Entity.SetMeasure();
            DRADETO.Module.Controller.Controller.Entity.RestoreControlParams();
            this.HighTemTip();
        }

        /// <summary>
        /// Loads the RTD task profile from its JSON file when the file exists, otherwise keeps a
        /// default instance. New and Execute modes take their field values from that profile; Edit
        /// and Continue take them from the stored task. It then builds the device list items and
        /// lays out the panel.
        /// </summary>
        private void InitializeRTDComponent()
        {
            _rtdProfile = new RTDTaskProfile();
            if (File.Exists(RTDTaskProfile.FILEPATH))
                using (StreamReader streamReader = new StreamReader(RTDTaskProfile.FILEPATH))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    // The deserialized object replaces the default instance; the as-cast gives
                    // null if the result is not an RTDTaskProfile.
                    _rtdProfile = serializer.Deserialize(streamReader, typeof(RTDTaskProfile)) as RTDTaskProfile;
                }

            // New mode shows the extra start button and wires it to the RTD create-and-execute
            // handler, while the bottom button saves. Execute mode wires only the bottom button.
            if ((this._creationMode == CreationMode.New) || (this._creationMode == CreationMode.Execute))
            {
                if (this._creationMode == CreationMode.New)
                {
                    this.btnNewExecute.Visible = true;
                    this.btnNewExecute.Image = ImagesManager.Start;
                    this.btnNewExecute.Tapped += new EventHandler(btnNewExecuteRTDTask_Tapped);
                    this.toolBar.BottomButton.Tapped += new EventHandler(NewRTDTask_Tapped);
                }
                else
                    this.toolBar.BottomButton.Tapped += new EventHandler(ExecuteRTDTask_Tapped);
                // The task name comes from the profile name through
                // TaskHelper.GenerateNameIncreasedByNumber, and the note starts empty.
                this._taskName = TaskHelper.GenerateNameIncreasedByNumber(_rtdProfile.Name);
                this._taskNote = "";
                this._stroke = _rtdProfile.Stroke;
                this._repeat = _rtdProfile.Repeat;
                this._dwellTime = _rtdProfile.DwellTime;
                this._readingTimes = _rtdProfile.ReadingTimes;
                this._readingInterval = _rtdProfile.ReadingInterval;
                this._controlRefType = _rtdProfile.ControllerRefType;
                // Stability, offset and device stability go through ConvertDiffToInsUnit here.
                // SaveRTDProfile reverses them with ConvertDiffToCelsius, so the profile file and
                // the form fields hold these differences in different units.
                this._stability = ConvertDiffToInsUnit( _rtdProfile.Stability);
                this._stableTime = _rtdProfile.StableTime;
                this._controlOffset = ConvertDiffToInsUnit(_rtdProfile.ControlOffset);
                this._deviceStability = ConvertDiffToInsUnit(_rtdProfile.DeviceStability);
                this._deviceStableTime = _rtdProfile.DeviceStableTime;
                this._isFirstCH1 = _rtdProfile.IsFirstCH1Group;
                // AddRange appends to whatever the setpoint lists already hold. The second list is
                // filled from the profile even when there is no second instrument.
                this._firstSetpoints.AddRange(TaskHelper.GetCalPoints(_rtdProfile.FirstSetpoints, _instrumentDecimal));
                this._secondSetpoints.AddRange(TaskHelper.GetCalPoints(_rtdProfile.SecondSetpoints, _instrumentDecimal));
            }
            else if ((this._creationMode == CreationMode.Edit) || (this._creationMode == CreationMode.Continue))
            {
                if (this._creationMode == CreationMode.Edit)
                    this.toolBar.BottomButton.Tapped += new EventHandler(RunRTDTask_Tapped);
                else
                    this.toolBar.BottomButton.Tapped += new EventHandler(ContinueRTDTask_Tapped);
                // Edit and Continue read every setting back from the task's TestInfo, using the
                // same unit conversion for the three tolerance values.
                this._taskName = this._task.Name;
                this._taskNote = this._task.Notes;
                this._stroke = _task.TestInfo.ProcessSetting.ProcessMode;
                this._repeat = _task.TestInfo.ProcessSetting.Repeats;
                this._dwellTime = _task.TestInfo.ProcessSetting.DwellTimeSeconds;
                this._readingTimes = _task.TestInfo.ProcessSetting.ReadingTimes;
                this._readingInterval = _task.TestInfo.ProcessSetting.ReadingIntervalSeconds;
                this._controlRefType = _task.TestInfo.StandardSettings.ControllerRefType;
                this._stability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerStabilityTolerance);
                this._stableTime = _task.TestInfo.StandardSettings.ControllerStabilityTimeSeconds;
                this._controlOffset = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerTargetDeviation);
                this._deviceStability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.DUTStatbilityTolerance);
                this._deviceStableTime = _task.TestInfo.StandardSettings.DUTStabilityTimeSeconds;
                this._isFirstCH1 = _task.TestInfo.StandardSettings.IsDUTCh1;
                this._firstSetpoints.AddRange(_task.TestInfo.ProcessSetting.FirstTestPoints);
                // Stored second-test points are loaded only when a second instrument is present.
                if (this._secondInstrument != null)
                    this._secondSetpoints.AddRange(_task.TestInfo.ProcessSetting.SecondTestPoints);
            }

            this.InitialBasicInfoComponent();
            this.InitialControlSettingComponent();
            // Builds the device section: a header row, one row bound to each instrument, and a
            // CH1/CH2 selector for each instrument.
            this.lblDeviceSetting = new ucListItem();
            this.lblDeviceSetting.Size = new System.Drawing.Size(530, 55);
            this.lblDeviceSetting.HeadText = DRADETO.Resources.StringsManager.GetString("DRADETO_Task_DeviceSetting");
            this.lblDeviceSetting.Tapped += new EventHandler(lblDeviceSetting_Tapped);
            this.lblDeviceSetting.BackColor = ThemesManager.Theme.LabelBackClr;
            this.lblDeviceSetting.Parent = this.pnl;
            this.liDevice1 = new ucListItem();
            this.liDevice1.Size = new System.Drawing.Size(530, 60);
            this.liDevice1.BindingObject = this._firstInstrument;
            this.liDevice1.OnDrawItem += new ucListItem.OnDrawItemHandler(liDevice_OnDraw);
            this.liDevice1.Tapped += new EventHandler(liDevice_Tapped);
            this.liDevice1.Parent = this.pnl;
            this.liDevice1CH = new ucListOptionsItem();
            this.liDevice1CH.Size = new System.Drawing.Size(530, 55);
            this.liDevice1CH.HeadText = this._firstInstrument.Name;
            this.liDevice1CH.OptionCount = 2;
            this.liDevice1CH.Border = true;
            this.liDevice1CH.OptionsTexts = new string[] { "CH1", "CH2" };
            // Index 0 means CH1. The first device starts on CH1 when _isFirstCH1 is true, and the
            // second device's selector is set to the opposite index, so the two start on different
            // channels.
            this.liDevice1CH.SelectedIndex = this._isFirstCH1 ? 0 : 1;
            this.liDevice1CH.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(liDevice1CH_OnOptionsSelectedChanged);
            this.liDevice1CH.Parent = this.pnl;
            // The second instrument's rows exist only when that instrument is set. RTDRelayout
            // checks the same condition before touching them.
            if (this._secondInstrument != null)
            {
                this.liDevice2 = new ucListItem();
                this.liDevice2.Size = new System.Drawing.Size(530, 60);
                this.liDevice2.BindingObject = this._secondInstrument;
                this.liDevice2.OnDrawItem += new ucListItem.OnDrawItemHandler(liDevice_OnDraw);
                this.liDevice2.Tapped += new EventHandler(liDevice_Tapped);
                this.liDevice2.Parent = this.pnl;
                this.liDevice2CH = new ucListOptionsItem();
                this.liDevice2CH.Size = new System.Drawing.Size(530, 55);
                this.liDevice2CH.HeadText = this._secondInstrument.Name;
                this.liDevice2CH.OptionCount = 2;
                this.liDevice2CH.Border = true;
                this.liDevice2CH.OptionsTexts = new string[] { "CH1", "CH2" };
                this.liDevice2CH.SelectedIndex = this._isFirstCH1 ? 1 : 0;
                this.liDevice2CH.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(liDevice2CH_OnOptionsSelectedChanged);
                this.liDevice2CH.Parent = this.pnl;
            }
            // The device-setting row is always created; RTDRelayout decides whether it is visible.
            this.liDeviceSetting = new ucListItem();
            this.liDeviceSetting.Size = new System.Drawing.Size(530, 40);
            this.liDeviceSetting.OnDrawItem += new ucListItem.OnDrawItemHandler(liDeviceSetting_OnDraw);
            this.liDeviceSetting.Tapped += new EventHandler(liDeviceSetting_Tapped);
            this.liDeviceSetting.Parent = this.pnl;
            this.InitialSetpointsComponent();

            // Layout runs last, once every control it positions exists.
            this.RTDRelayout();
        }

        /// <summary>
        /// Stacks the panel's controls top to bottom at x = 5. Each control's height moves the next
        /// one down, and the scroll range is then set to the total height.
        /// </summary>
        private void RTDRelayout()
        {
            this.pnl.SuspendLayout();
            // Starting at minus the current scroll position keeps the view where it was: with nPos
            // 100, the first header is placed at y = -100.
            int off = this.pnl.GetScrollInfo().nPos;
            int yPos = -off;
            this.lblBasicInfo.Visible = true;
            this.lblBasicInfo.Location = new System.Drawing.Point(5, yPos);
            yPos += this.lblBasicInfo.Height;
            this.liBasicInfo.Visible = true;
            this.liBasicInfo.Location = new System.Drawing.Point(5, yPos);
            yPos += this.liBasicInfo.Height;
            this.lblControlSetting.Visible = true;
            this.lblControlSetting.Location = new System.Drawing.Point(5, yPos);
            yPos += this.lblControlSetting.Height;
            this.liControlSetting.Visible = true;
            this.liControlSetting.Location = new System.Drawing.Point(5, yPos);
            yPos += this.liControlSetting.Height;
            this.lblDeviceSetting.Visible = true;
            this.lblDeviceSetting.Location = new System.Drawing.Point(5, yPos);
            yPos += this.lblDeviceSetting.Height;
            this.liDevice1.Visible = true;
            this.liDevice1.Location = new System.Drawing.Point(5, yPos);
            yPos += this.liDevice1.Height;
            if (this._secondInstrument != null)
            {
                this.liDevice2.Visible = true;
                this.liDevice2.Location = new System.Drawing.Point(5, yPos);
                yPos += this.liDevice2.Height;
            }
            // The device-setting row appears only when the stability criterion is not Reference;
            // otherwise it is hidden and takes no space.
            if (this.stabilityProfile.StableType != StabilityCriteria.Reference)
            {
                this.liDeviceSetting.Visible = true;
                this.liDeviceSetting.Location = new System.Drawing.Point(5, yPos);
                yPos += this.liDeviceSetting.Height;
            }
            else
                this.liDeviceSetting.Visible = false;
            // The channel selectors come after the device rows and the optional setting row, so
            // their position moves when that row is hidden.
            this.liDevice1CH.Visible = true;
            this.liDevice1CH.Location = new System.Drawing.Point(5, yPos);
            yPos += this.liDevice1CH.Height;
            if (this._secondInstrument != null)
            {
                this.liDevice2CH.Visible = true;
                this.liDevice2CH.Location = new System.Drawing.Point(5, yPos);
                yPos += this.liDevice2CH.Height;
            }
            this.lblSetpoints.Visible = true;
            this.lblSetpoints.Location = new System.Drawing.Point(5, yPos);
            yPos += this.lblSetpoints.Height;
            this.liSetpoints.Visible = true;
            this.liSetpoints.Location = new System.Drawing.Point(5, yPos);
            yPos += this.liSetpoints.Height;
            // Adding off back to yPos gives the full content height as the scroll maximum: with
            // off 100 and a final yPos of 500, the range is 600, and the page size is the panel
            // height.
            this.pnl.SetScrollInfo(new SelreFen.OS.SCROLLINFO(off, this.pnl.Height, 0, yPos + off));
            this.pnl.ResumeLayout();
        }

        /// <summary>
        /// Copies the form fields into _rtdProfile and overwrites the profile file, since the
        /// writer is opened with append false. The next InitializeRTDComponent in New or Execute
        /// mode reads these values back.
        /// </summary>
        private void SaveRTDProfile()
        {
            this._rtdProfile.Name = this._taskName;
            this._rtdProfile.Stroke = this._stroke;
            this._rtdProfile.Repeat = this._repeat;
            this._rtdProfile.DwellTime = this._dwellTime;
            this._rtdProfile.ReadingTimes = this._readingTimes;
            this._rtdProfile.ReadingInterval = this._readingInterval;
            this._rtdProfile.ControllerRefType = this._controlRefType;
            this._rtdProfile.Stability = ConvertDiffToCelsius(this._stability);
            this._rtdProfile.StableTime = this._stableTime;
            this._rtdProfile.ControlOffset = ConvertDiffToCelsius(this._controlOffset);
            this._rtdProfile.DeviceStability = ConvertDiffToCelsius(this._deviceStability);
            this._rtdProfile.DeviceStableTime = this._deviceStableTime;
            this._rtdProfile.IsFirstCH1Group = this._isFirstCH1;
            this._rtdProfile.FirstSetpoints = TaskHelper.GetSetpointsArray(this._firstSetpoints);
            // Without a second instrument, SecondSetpoints keeps whatever the profile already held
            // and is written back unchanged.
            if (this._secondInstrument != null)
            {
                this._rtdProfile.SecondSetpoints = TaskHelper.GetSetpointsArray(this._secondSetpoints);
            }
            using (StreamWriter streamWriter = new StreamWriter(RTDTaskProfile.FILEPATH, false))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Serialize(streamWriter, this._rtdProfile);
            }
        }
        #endregion
    }
}
