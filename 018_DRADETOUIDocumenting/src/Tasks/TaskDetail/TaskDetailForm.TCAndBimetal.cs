/*
 * Builds and runs the thermocouple (TC) and bimetallic thermometer tasks of the task detail form.
 * For TC, each button handler saves the profile, turns the form fields into testInfo with
 * GetTCTaskParam, then adds or updates the task in TableTasks. Running handlers go on to set up
 * the controller and electrical channels with LoadTCCH, build the graphic and run-point list with
 * GetTCRunpointList, show a TypicalTestForm modally, and restore the controller afterwards. For
 * bimetal, InitializeBimetalComponent fills the shared fields from a JSON profile file or from the
 * existing task, and BimetalRelayout stacks the visible rows; SaveBimetalProfile writes the fields
 * back, and GetBimetalTaskParam builds testInfo with optional contact settings. The steps pass
 * results through form fields (testInfo, processSetting, standardSetting, outputCHs, gragh,
 * pointList), so each builder must run before the step that reads its field.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Core.Settings;
using DRADETO.Documenting;
using DRADETO.Documenting.DataAccess;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Runtime;
using DRADETO.Documenting.Tasks;
using DRADETO.Documenting.Tools;
using DRADETO.Documenting.Types;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Resources;
using DRADETO.UI.Base;
using DRADETO.UI.Components;
using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Documenting.Test;
using DRADETO.Windows.Forms;
using Newtonsoft.Json;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;
using TCS = SelreFen.Formulae.Temperature.TCS;
using SelreFen.OS;

using DRADETO.UI.Documenting.Tasks.Profile;

#endregion

namespace DRADETO.UI.Documenting.Tasks.TaskDetail
{
    public partial class TaskDetailForm
    {
        #region Methods

        #region TC

        /// <summary>
        /// Turns the form fields into processSetting, standardSetting and testInfo. Tolerance and
        /// offset fields are held in the instrument unit and pass through ConvertDiffToCelsius as
        /// differences. Each cast to ushort keeps only the low 16 bits in an unchecked context, so
        /// a value such as 65536 becomes 0.
        /// </summary>
        private void GetTCTaskParam()
        {
            // Both devices must report in the same unit. On a mismatch testInfo is cleared and the
            // method returns, so callers stop.
            if(_firstInstrument != null && _secondInstrument != null && _firstInstrument.InputInfo.Unit.Id != _secondInstrument.InputInfo.Unit.Id)
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Task_TwoDeviceUnitDiff"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                testInfo = null;
                return; 
            }
                        
            // Two devices give a two-list process setting, with _secondSetpoints for the other
            // channel; a single device passes only _firstSetpoints.
            if(_secondInstrument != null)
                processSetting = new TProcessTestSettings(_stroke, (ushort) _repeat, (ushort) _dwellTime, (ushort) _readingTimes, (ushort) _readingInterval, _firstSetpoints, _secondSetpoints);
            else 
                processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, _firstSetpoints);

            // Arguments in order: reference type, controller stability, stable time, control
            // offset, a fixed 100f, channel choice, device stability, device stable time.
            standardSetting = new TStandardSettings(_controlRefType, (float) ConvertDiffToCelsius(_stability), (ushort) _stableTime, (float) ConvertDiffToCelsius(_controlOffset),
                                                    100f, _isFirstCH1, (float) ConvertDiffToCelsius(_deviceStability), (ushort) _deviceStableTime);
            // A non-null testInfo is the success signal that every TC handler checks before it
            // goes on.
            testInfo = new TTestInfo(processSetting, standardSetting);
        }

        /// <summary>
        /// Prepares the hardware for a TC run: reference source, controller decimals, system unit,
        /// output channels, channel decimals, then channel stability. On a failed step it shows a
        /// warning and returns false, and the steps already done stay applied.
        /// </summary>
        private bool LoadTCCH()
        {
            // 1 maps to External and 2 to Diff; 0 or any other value stays Internal.
            TemperatureReference controllerRefType = TemperatureReference.Internal;
            if(_controlRefType == 1)
                controllerRefType = TemperatureReference.External;
            else if(_controlRefType == 2)
                controllerRefType = TemperatureReference.Diff;

            if(!Controller.Entity.SetControlTemperatureReference(controllerRefType))
            {
                // The message depends only on whether the raw value is 0. Diff therefore gets the
                // external-failure text.
                IMessageBox.Show(StringsManager.GetString(_controlRefType == 0 ? "DRADETO_Task_LoadInnerFailed" : "DRADETO_Task_LoadExtFailed"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            
            var decimals = 0;
            if(controllerRefType == TemperatureReference.Internal)
            {
                // Controller decimals are one more than the instrument's, capped at 2 for the
                // internal reference; for example 0 gives 1, and 1 or 3 gives 2.
                decimals = (_instrumentDecimal + 1) > 2 ? 2 : _instrumentDecimal + 1;
                ControlConfigSettings.ControlResolution = decimals;
                Controller.Entity.SetControllerDecimals(decimals);
            }
            else
            {
                // External and Diff references allow one more digit, so the cap is 3; for example
                // 2 gives 3 and 4 gives 3.
                decimals = (_instrumentDecimal + 1) > 3 ? 3 : _instrumentDecimal + 1;
                ControlConfigSettings.ExternalResolution = decimals;
                Controller.Entity.SetControllerDecimals(decimals, controllerRefType);
            }

            // The system temperature unit changes only when the controller's unit differs from the
            // instrument's.
            if(Controller.Entity.Unit.Id != _instrumentUnit.Id)
                SystemSettings.SystemTemperatureUnit = _instrumentUnit;

            if(_secondInstrument == null)
            {
                // _isFirstCH1 picks CHA_TC for the single device, otherwise CHB_TC.
                outputCHs = new BaseChannel[1] {_isFirstCH1? ElectricalChannel.CHA_TC : ElectricalChannel.CHB_TC};
                // The `as` cast gives null for a non-TC instrument, and the next line would then
                // throw NullReferenceException, so a TCInstrument is a precondition here.
                var instr = _firstInstrument as TCInstrument;
                // The fixed cold-junction value is converted from the instrument's unit to
                // Celsius, and the sensor type is looked up by the text name of the instrument's
                // TC type.
                var outputCH1Params = new TCParams(_isFirstCH1? ChannelGroup.CHA : ChannelGroup.CHB, instr.CJCType, 
                        (float)Unit.Convert(instr.FixedCJC, instr.InputInfo.Unit, TemperatureUnit.C), 
                        (TemperatureSensor)TCS.TC.GetTCByName(instr.TCType.ToString())
                    );
                if(!Electricity.Entity.LoadChannels(outputCHs[0] as ElectricalChannel, outputCH1Params))
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Task_LoadCHFailed"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                decimals = (_instrumentDecimal + 1) > 2 ? 2 : _instrumentDecimal + 1;
                ElectricitySettings.CHTemperatureResolution = decimals;
                Electricity.Entity.SetCH1TempDecimals(decimals);
            }
            else
            {
                var instr = _firstInstrument as TCInstrument;
                var otherInstr = _secondInstrument as TCInstrument;
                // The second device always takes the opposite channel group from the first, so the
                // two never share a channel.
                outputCHs = new BaseChannel[2] { _isFirstCH1 ? ElectricalChannel.CHA_TC : ElectricalChannel.CHB_TC, 
                                                  _isFirstCH1 ? ElectricalChannel.CHB_TC : ElectricalChannel.CHA_TC };
                var outputCH1Params = new TCParams(_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, instr.CJCType,
                    (float)Unit.Convert(instr.FixedCJC, instr.InputInfo.Unit, TemperatureUnit.C),
                    (TemperatureSensor)TCS.TC.GetTCByName(instr.TCType.ToString()));
                var outputCH2Params = new TCParams(_isFirstCH1 ? ChannelGroup.CHB : ChannelGroup.CHA, otherInstr.CJCType,
                    (float)Unit.Convert(otherInstr.FixedCJC, otherInstr.InputInfo.Unit, TemperatureUnit.C),
                    (TemperatureSensor)TCS.TC.GetTCByName(otherInstr.TCType.ToString()));
                if(!Electricity.Entity.LoadChannels(outputCHs[0] as ElectricalChannel, outputCH1Params, outputCHs[1] as ElectricalChannel, outputCH2Params, true))
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Task_LoadCHFailed"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // Both channels get the same capped resolution, one more than the instrument
                // decimals with a cap of 2.
                decimals = (_instrumentDecimal + 1) > 2 ? 2 : _instrumentDecimal + 1;
                ElectricitySettings.CHTemperatureResolution = decimals;
                Electricity.Entity.SetCH1TempDecimals(decimals);
                Electricity.Entity.SetCH2TempDecimals(decimals);
            }

            // Channel stability options are pushed only when the stability criterion is not
            // Reference, after which the samples are refreshed.
            if(stabilityProfile.StableType != StabilityCriteria.Reference)
            {
                // The division by 60 is integer division before the float cast, so 90 seconds
                // gives 1 and 59 seconds gives 0. _deviceStability is also rounded to float
                // precision on its way to double.
                var electricityStability = new ElectricityStabilityOptions((double)(float)_deviceStability, (float)((ushort)_deviceStableTime / 60));
                ElectricitySettings.ChannelStabilityOptions = electricityStability;
                Electricity.Entity.ReUpdateSamples();
            }

            return true;
        }

        /// <summary>
        /// Chooses the diagram image and builds pointList for the run, clamping setpoints to the
        /// controller's setpoint limits.
        /// </summary>
        private void GetTCRunpointList()
        {
            if(_secondInstrument == null)
            {
                // The single-device image follows the channel chosen in LoadTCCH, using the same
                // _isFirstCH1 flag.
                gragh = _isFirstCH1 ? ImagesManager.TC_CH1 : ImagesManager.TC_CH2;
                pointList = new TRunningPointList(_firstSetpoints, _stroke, (ushort) _repeat, (ushort) _dwellTime, (ushort) _readingTimes, (ushort) _readingInterval,
                                                  Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
            else
            {
                gragh = ImagesManager.TC_Both;
                pointList = new TRunningPointList(_firstSetpoints, _secondSetpoints, _stroke, (ushort) _repeat, (ushort) _dwellTime, (ushort) _readingTimes, (ushort) _readingInterval,
                                                  Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
        }

        /// <summary>
        /// New-mode save button: stores a new task built from the fields and closes with OK,
        /// without touching the hardware.
        /// </summary>
        private void NewTCTask_Tapped(object sender, EventArgs e)
        {
            SaveTCProfile();
            GetTCTaskParam();
            // A unit mismatch returns here; the profile has already been saved by then.
            if (testInfo == null) return;
            // The new task reuses the instrument list of the current _task, so _task must not be
            // null.
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            TableTasks.Add(_task);
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// New mode, save and start: adds the task, then runs it at once.
        /// </summary>
        private void btnNewExecuteTCTask_Tapped(object sender, EventArgs e)
        {
            SaveTCProfile();
            GetTCTaskParam();
            if (testInfo == null) return;
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            TableTasks.Add(_task);
            // If the hardware setup fails, the task stays in the table and the dialog stays open.
            if(!LoadTCCH()) return;

            GetTCRunpointList();
            // The running info bundles the image, stability criterion, task, point list,
            // controller and the channels that LoadTCCH set up.
            var info = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs);
            TestForm testForm = new TypicalTestForm(_task.Name, info);
            // ShowDialog blocks until the test window closes; the form is then disposed.
            testForm.ShowDialog();
            testForm.Dispose();
            testForm = null;

            // After the test the controller is returned to measure mode and its control parameters
            // are restored, before the dialog closes.
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Edit mode: updates the existing task in place instead of adding one, then runs it.
        /// DialogResult is not set, so this form stays open after the test.
        /// </summary>
        private void RunTCTask_Tapped(object sender, EventArgs e)
        {
            SaveTCProfile();
            GetTCTaskParam();
            if (testInfo == null) return;
            _task.Name = _taskName;
            _task.Notes = _taskNote;
            _task.TestInfo = testInfo;
            TableTasks.Update(_task);
            if(!LoadTCCH()) return;

            GetTCRunpointList();
            var info = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs);
            TestForm testForm = new TypicalTestForm(_task.Name, info);
            testForm.ShowDialog();
            testForm.Dispose();
            testForm = null;

            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            HighTemTip();
        }

        /// <summary>
        /// Execute mode: creates and stores a new task from the fields, runs it, and closes with
        /// OK.
        /// </summary>
        private void ExecuteTCTask_Tapped(object sender, EventArgs e)
        {
            SaveTCProfile();
            GetTCTaskParam();
            if (testInfo == null) return;
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            TableTasks.Add(_task);
            if(!LoadTCCH()) return;

            GetTCRunpointList();
            var info = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs);
            TestForm testForm = new TypicalTestForm(_task.Name, info);
            testForm.ShowDialog();
            testForm.Dispose();
            testForm = null;

            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Continue mode resumes a task with earlier results. It neither saves the profile nor
        /// writes the task table.
        /// </summary>
        private void ContinueTCTask_Tapped(object sender, EventArgs e)
        {
            GetTCTaskParam();
            if (testInfo == null) return;
            if(!LoadTCCH()) return;

            GetTCRunpointList();
            TRunningInfo info = null;
            // With two instruments, the result list whose DUTId matches Instruments[0] is passed
            // first. For example, if _result belongs to the second instrument, _otherResult's
            // lists come first.
            if(_task.InstrumentsCount >= 2)
            {
                if(_result.DUTId == _task.Instruments[0].Id)
                    info = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs, _result.ResultData.ProcessResultPointLists, _otherResult.ResultData.ProcessResultPointLists);
                else
                    info = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs, _otherResult.ResultData.ProcessResultPointLists, _result.ResultData.ProcessResultPointLists);
            }
            else
            {
                // One instrument resumes from _result alone; _otherResult is not read.
                info = new TRunningInfo(gragh, stabilityProfile.StableType, _task, pointList, Controller.Entity, outputCHs, _result.ResultData.ProcessResultPointLists);
            }
            TestForm testForm = new TypicalTestForm(_task.Name, info);
            testForm.ShowDialog();
            testForm.Dispose();
            testForm = null;

            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            HighTemTip();
        }

        #endregion

        #region Bimetal

        /// <summary>
        /// Fills the bimetal fields and wires the toolbar for the current creation mode, then
        /// builds and lays out the sections.
        /// </summary>
        private void InitializeBimetalComponent()
        {
            #region Get Last Profile

            // A default profile is used when the profile file does not exist; otherwise the file's
            // JSON replaces it.
            _bimetalProfile = new BimetallicTaskProfile();
            if (System.IO.File.Exists(BimetallicTaskProfile.FILEPATH))
            {
                using (System.IO.StreamReader rw = new System.IO.StreamReader(BimetallicTaskProfile.FILEPATH))
                {
                    var serializer = new JsonSerializer();
                    _bimetalProfile = serializer.Deserialize(rw, typeof(BimetallicTaskProfile)) as BimetallicTaskProfile;
                }
            }

            #endregion

            #region Get Profile

            // New and Execute modes take their values from the last saved profile; Edit and
            // Continue take them from the existing task.
            if (_creationMode == CreationMode.New || _creationMode == CreationMode.Execute)
            {
                if (_creationMode == CreationMode.New)
                {
                    btnNewExecute.Visible = true;
                    btnNewExecute.Image = ImagesManager.Start;
                    // Only New mode shows the extra start button; its handler and the bottom
                    // button's handler are attached with +=.
                    btnNewExecute.Tapped += btnNewExecuteBimetalTask_Tapped;
                    toolBar.BottomButton.Tapped += NewBimetalTask_Tapped;
                }
                else
                {
                    toolBar.BottomButton.Tapped += ExecuteBimetalTask_Tapped;
                }

                // The name is derived by TaskHelper from the last profile name.
                _taskName = TaskHelper.GenerateNameIncreasedByNumber(_bimetalProfile.Name);
                _taskNote = "";
                _stroke = _bimetalProfile.Stroke;
                _repeat = _bimetalProfile.Repeat;
                _dwellTime = _bimetalProfile.DwellTime;
                _readingTimes = _bimetalProfile.ReadingTimes;
                _readingInterval = _bimetalProfile.ReadingInterval;
                _controlRefType = _bimetalProfile.ControllerRefType;
                // Stored values are Celsius differences; they are converted to the instrument unit
                // for editing, and SaveBimetalProfile converts them back.
                _stability = ConvertDiffToInsUnit(_bimetalProfile.Stability);
                _stableTime = _bimetalProfile.StableTime;
                _controlOffset = ConvertDiffToInsUnit(_bimetalProfile.ControlOffset);
                _controlSlewRate = ConvertDiffToInsUnit(_bimetalProfile.ControlSpeed);
                _deviceStability = ConvertDiffToInsUnit(_bimetalProfile.DeviceStability);
                _deviceStableTime = _bimetalProfile.DeviceStableTime;
                _isFirstCH1 = _bimetalProfile.IsFirstContactCH1Group;
                // Fresh tasks start with indication testing on and contact testing off.
                _indicationEnable = true;
                _contactEnable = false;
                // AddRange appends, so _firstSetpoints must be empty on entry, or old and new
                // points would mix.
                _firstSetpoints.AddRange(TaskHelper.GetCalPoints(_bimetalProfile.FirstSetpoints, _instrumentDecimal));
            }
            else if (_creationMode == CreationMode.Edit || _creationMode == CreationMode.Continue)
            {
                if (_creationMode == CreationMode.Edit)
                    toolBar.BottomButton.Tapped += RunBimetalTask_Tapped;
                else
                    toolBar.BottomButton.Tapped += ContinueBimetalTask_Tapped;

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
                // A task with no contact settings falls back to the profile's control speed;
                // otherwise the first contact setting's slew rate is used.
                _controlSlewRate = ConvertDiffToInsUnit(_task.TestInfo.ContactTestSettingList == null || _task.TestInfo.ContactTestSettingList.Count <= 0 ? _bimetalProfile.ControlSpeed :
                    _task.TestInfo.ContactTestSettingList[0].SlewRate);
                _deviceStability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.DUTStatbilityTolerance);
                _deviceStableTime = _task.TestInfo.StandardSettings.DUTStabilityTimeSeconds;
                _isFirstCH1 = _task.TestInfo.StandardSettings.IsDUTCh1;
                _firstSetpoints.AddRange(_task.TestInfo.ProcessSetting.FirstTestPoints);
                _indicationEnable = _task.TestInfo.IndicationEnable;
                _contactEnable = _task.TestInfo.ContactEnable;
            }

            #endregion

            // The component builders run before BimetalRelayout, which reads _contactEnable and
            // _indicationEnable set above.
            InitialBasicInfoComponent();
            InitialControlSettingComponent();
            InitialContactDeviceComponent();
            InitialSetpointsComponent();
            BimetalRelayout();
        }

        /// <summary>
        /// Stacks the visible rows top-down at x = 5 inside the scrolling panel. Positions are
        /// offset by the current scroll position, so the view keeps its place. For example, at
        /// scroll position 40 the first row sits at -40.
        /// </summary>
        private void BimetalRelayout()
        {
            pnl.SuspendLayout();
            int tempPos = pnl.GetScrollInfo().nPos;
            int nextTop = -tempPos;

            //Basic Info
            lblBasicInfo.Visible = true;
            lblBasicInfo.Location = new Point(5, nextTop);
            nextTop += lblBasicInfo.Height;

            liBasicInfo.Visible = true;
            liBasicInfo.Location = new Point(5, nextTop);
            nextTop += liBasicInfo.Height;

            //Control Setting
            lblControlSetting.Visible = true;
            lblControlSetting.Location = new Point(5, nextTop);
            nextTop += lblControlSetting.Height;

            liControlSetting.Visible = true;
            liControlSetting.Location = new Point(5, nextTop);
            nextTop += liControlSetting.Height;

            //Device Setting
            lblDeviceSetting.Visible = true;
            lblDeviceSetting.Location = new Point(5, nextTop);
            nextTop += lblDeviceSetting.Height;

            liDevice1.Visible = true;
            liDevice1.Location = new Point(5, nextTop);
            nextTop += liDevice1.Height;

            // The generic device-setting row is always hidden in bimetal mode.
            liDeviceSetting.Visible = false;

            //Instrument
            _contactCount = (_firstInstrument as BimetallicThermometerInstrument).ContactCount;
            // The contact switch appears only for instruments with contacts. The slew rate and
            // contact rows appear only while contact testing is on.
            if (_contactCount > 0)
            {
                liContactEnable.Visible = true;
                liContactEnable.Location = new Point(5, nextTop);
                nextTop += liContactEnable.Height;

                if (_contactEnable)
                {
                    liControlSlewRate.Visible = true;
                    liControlSlewRate.Location = new Point(5, nextTop);
                    nextTop += liControlSlewRate.Height;

                    // Each contact row is headed with that contact's value as text.
                    liDevice1CH.HeadText = (_firstInstrument as BimetallicThermometerInstrument).FirstContact.ToString();
                    liDevice1CH.Visible = true;
                    liDevice1CH.Location = new Point(5, nextTop);
                    nextTop += liDevice1CH.Height;

                    // The second contact row is used only when there are exactly two contacts.
                    if (_contactCount == 2)
                    {
                        liDevice2CH.HeadText = (_firstInstrument as BimetallicThermometerInstrument).SecondContact.ToString();
                        liDevice2CH.Visible = true;
                        liDevice2CH.Location = new Point(5, nextTop);
                        nextTop += liDevice2CH.Height;
                    }
                }
                else
                {
                    liControlSlewRate.Visible = false;
                    liDevice1CH.Visible = false;
                    if (_contactCount == 2)
                        liDevice2CH.Visible = false;
                }
            }
            else
            {
                // With no contacts, all contact rows are hidden and indication is forced on, so
                // some test kind stays selected.
                liControlSlewRate.Visible = false;
                liContactEnable.Visible = liDevice1CH.Visible = liDevice2CH.Visible = false;
                _indicationEnable = true;
            }

            liIndicationEnable.Visible = true;
            liIndicationEnable.Location = new Point(5, nextTop);
            nextTop += liIndicationEnable.Height;

            // The setpoints header is never shown; the setpoints row follows the indication
            // switch.
            lblSetpoints.Visible = false;
            if (_indicationEnable)
            {
                liSetpoints.Visible = true;
                liSetpoints.Location = new Point(5, nextTop);
                nextTop += liSetpoints.Height;
            }
            else
                liSetpoints.Visible = false;

            // The scroll maximum is the full content height; adding tempPos back undoes the
            // starting offset of -tempPos.
            pnl.SetScrollInfo(new SCROLLINFO(tempPos, pnl.Height, 0, nextTop + tempPos));
            pnl.ResumeLayout();
        }

        /// <summary>
        /// Copies the fields into the profile, converting differences back to Celsius, and
        /// overwrites the profile file, because append is false.
        /// </summary>
        private void SaveBimetalProfile()
        {
            _bimetalProfile.Name = _taskName;
            _bimetalProfile.Stroke = _stroke;
            _bimetalProfile.Repeat = _repeat;
            _bimetalProfile.DwellTime = _dwellTime;
            _bimetalProfile.ReadingTimes = _readingTimes;
            _bimetalProfile.ReadingInterval = _readingInterval;
            _bimetalProfile.ControllerRefType = _controlRefType;
            _bimetalProfile.Stability = ConvertDiffToCelsius(_stability);
            _bimetalProfile.StableTime = _stableTime;
            _bimetalProfile.ControlOffset = ConvertDiffToCelsius(_controlOffset);
            _bimetalProfile.ControlSpeed = ConvertDiffToCelsius(_controlSlewRate);
            _bimetalProfile.DeviceStability = ConvertDiffToCelsius(_deviceStability);
            _bimetalProfile.DeviceStableTime = _deviceStableTime;
            _bimetalProfile.IsFirstContactCH1Group = _isFirstCH1;
            // The setpoint list is turned into an array by TaskHelper before it is serialized.
            _bimetalProfile.FirstSetpoints = TaskHelper.GetSetpointsArray(_firstSetpoints);
            using (System.IO.StreamWriter rw = new System.IO.StreamWriter(BimetallicTaskProfile.FILEPATH, false))
            {
                var serializer = new JsonSerializer();
                serializer.Serialize(rw, _bimetalProfile);
            }
        }

        /// <summary>
        /// Builds testInfo for a bimetal task. Unlike the TC path, it never leaves testInfo null.
        /// </summary>
        private void GetBimetalTaskParam()
        {
            standardSetting = new TStandardSettings(_controlRefType, (float)ConvertDiffToCelsius(_stability), (ushort)_stableTime, (float)ConvertDiffToCelsius(_controlOffset), 100f,
                _isFirstCH1, (float)ConvertDiffToCelsius(_deviceStability), (ushort)_deviceStableTime);
            // This condition holds exactly when _contactEnable is true, whatever _indicationEnable
            // is.
            if (_indicationEnable && _contactEnable || !_indicationEnable && _contactEnable)
            {
                processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, _firstSetpoints);
                // Clearing first keeps repeated calls from piling up contact settings.
                contactSetting.Clear();
                // A contact count other than 1 or 2 leaves the contact list empty while contact
                // testing is still on.
                if (_contactCount == 1)
                {
                    firstContact = ConverToCelsius((_firstInstrument as BimetallicThermometerInstrument).FirstContact);
                    firstContactLower = ConverToCelsius((_firstInstrument as BimetallicThermometerInstrument).FirstContactLower);
                    firstContactUpper = ConverToCelsius((_firstInstrument as BimetallicThermometerInstrument).FirstContactUpper);
                    // Each contact setting pairs the slew rate, as a Celsius difference, with that
                    // contact's lower and upper limits converted to Celsius.
                    contactSetting.Add(new TContactTestSettings((float)ConvertDiffToCelsius(_controlSlewRate), (float)firstContactLower, (float)firstContactUpper));
                }
                else if (_contactCount == 2)
                {
                    firstContact = ConverToCelsius((_firstInstrument as BimetallicThermometerInstrument).FirstContact);
                    firstContactLower = ConverToCelsius((_firstInstrument as BimetallicThermometerInstrument).FirstContactLower);
                    firstContactUpper = ConverToCelsius((_firstInstrument as BimetallicThermometerInstrument).FirstContactUpper);

                    // The second contact's value and limits are converted the same way and added
                    // after the first, so list order follows contact order.
                    secondContact = ConverToCelsius((_firstInstrument as BimetallicThermometerInstrument).SecondContact);
                    secondContactLower = ConverToCelsius((_firstInstrument as BimetallicThermometerInstrument).SecondContactLower);
                    secondContactUpper = ConverToCelsius((_firstInstrument as BimetallicThermometerInstrument).SecondContactUpper);

                    contactSetting.Add(new TContactTestSettings((float)ConvertDiffToCelsius(_controlSlewRate), (float)firstContactLower, (float)firstContactUpper));
                    contactSetting.Add(new TContactTestSettings((float)ConvertDiffToCelsius(_controlSlewRate), (float)secondContactLower, (float)secondContactUpper));
                }
                testInfo = new TTestInfo(processSetting, standardSetting, contactSetting);
            }
            else
            {
                processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, _firstSetpoints);
                testInfo = new TTestInfo(processSetting, standardSetting);
            }

            // Sets the test-kind flags from the two switches, with analog always off. If both
            // switches are off, no branch runs and the flags stay as the TTestInfo constructor
            // left them.
            if (_indicationEnable && !_contactEnable)
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = false;
                testInfo.AnalogEnable = false;
            }
            else if (!_indicationEnable && _contactEnable)
            {
                testInfo.IndicationEnable = false;
                testInfo.ContactEnable = true;
                testInfo.AnalogEnable = false;
            }
            else if (_indicationEnable && _contactEnable)
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = true;
                testInfo.AnalogEnable = false;
            }
        }

        #endregion

        #endregion			
    }
}
