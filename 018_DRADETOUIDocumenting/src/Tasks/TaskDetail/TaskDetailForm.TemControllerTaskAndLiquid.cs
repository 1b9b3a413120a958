/*
 * Builds, saves and runs temperature-controller tasks, and sets up the liquid-task section of the
 * same task form. Each controller button handler runs the same chain in a fixed order.
 * SaveTemControllerProfile writes the form fields to a JSON profile, and GetTemControllerTaskParam
 * turns the fields into testInfo and the contact limit fields. LoadTemControllerCH configures the
 * controller and picks the contact channels. GetTemControllerRunpointList uses those limits and
 * channels to build pointList and contactRunningPoints for a TypicalTestForm.
 * InitializeLiquidComponent fills the same shared form fields from a saved profile or an existing
 * task, wires the bottom-button handler by creation mode, and adds the device list items.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DRADETO.Core.Module;
using DRADETO.Core.Settings;
using DRADETO.Documenting.DataAccess;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Results;
using DRADETO.Documenting.Runtime;
using DRADETO.Documenting.Tasks;
using DRADETO.Documenting.Tools;
using DRADETO.Documenting.Types;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.UI.Documenting.Test;
using DRADETO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Formulae;
using SelreFen.IO.Profile;
using SelreFen.OS;
using SelreFen.SensorLib;
using SelreFen.Conversion;
using Newtonsoft.Json;
using Wires = DRADETO.Module.Electric.Wires;
using ChannelGroup = DRADETO.Module.Electric.Enums.ChannelGroup;
using DRADETO.UI.Documenting.Tasks.Profile;
using DRADETO.UI.Documenting.Common;
using DRADETO;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Module.Electric;

#endregion

namespace DRADETO.UI.Documenting.Tasks.TaskDetail
{
    #region TaskDetailForm

    /// <summary>
    /// Task details forms.
    /// </summary>
    public partial class TaskDetailForm : ucForm
    {
        #region TemperatureControllerTask

        /// <summary>
        /// Save profile.
        /// </summary>
        private void SaveTemControllerProfile()
        {
            // Copies the form's current values into the profile before it is written. Stability,
            // offset, slew rate and device stability pass through ConvertDiffToCelsius before
            // storage, while the liquid loader below reads such fields back through
            // ConvertDiffToInsUnit.
            _temControlProfile.Name = _taskName;
            _temControlProfile.Stroke = _stroke;
            _temControlProfile.Repeat = _repeat;
            _temControlProfile.DwellTime = _dwellTime;
            _temControlProfile.ReadingTimes = _readingTimes;
            _temControlProfile.ReadingInterval = _readingInterval;
            _temControlProfile.ControllerRefType = _controlRefType;
            _temControlProfile.Stability = ConvertDiffToCelsius(_stability);
            _temControlProfile.StableTime = _stableTime;
            _temControlProfile.ControlOffset = ConvertDiffToCelsius(_controlOffset);
            _temControlProfile.ControlSpeed = ConvertDiffToCelsius(_controlSlewRate);
            _temControlProfile.DeviceStability = ConvertDiffToCelsius(_deviceStability);
            _temControlProfile.DeviceStableTime = _deviceStableTime;
            _temControlProfile.IsFirstContactCH1Group = _isFirstCH1;

            // Setpoints are stored in the array form returned by TaskHelper.GetSetpointsArray, not
            // as the form's list.
            _temControlProfile.FirstSetpoints = TaskHelper.GetSetpointsArray(_firstSetpoints);
            
            // Passing false for append makes each save replace the whole file. The using block
            // disposes the writer, and that flushes the JSON. If the write throws, the calling
            // button handler stops before any task is built.
            using (var writer=new StreamWriter(TemperatureControllerTaskProfile.FILEPATH,false))
            {
                var serializer = new JsonSerializer();
                serializer.Serialize(writer, _temControlProfile);
            }
        }

        /// <summary>
        /// Get test settings.
        /// </summary>
        private void GetTemControllerTaskParam()
        {
            // The standard settings are built in every case. The unsigned 16-bit casts mean stable
            // times must lie in 0..65535 to pass through unchanged. The literal 100f is passed
            // positionally as given.
            standardSetting = new TStandardSettings(_controlRefType, (float)ConvertDiffToCelsius(_stability), (ushort)_stableTime,
                (float)ConvertDiffToCelsius(_controlOffset), 100f, _isFirstCH1, (float)ConvertDiffToCelsius(_deviceStability), (ushort)_deviceStableTime);
            // This condition is true exactly when _contactEnable is set, whatever
            // _indicationEnable is, so contact settings are built only for contact tests.
            if ((_indicationEnable && _contactEnable) || (!_indicationEnable && _contactEnable))
            {
                processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, _firstSetpoints);
                // Clearing first keeps a repeated tap on a button from stacking duplicate contact
                // settings in the shared list.
                contactSetting.Clear();
                // Only counts of 1 and 2 add settings. With 0, or any other count, testInfo gets
                // an empty contact list.
                if (_contactCount == 1)
                {
                    // The contact values are read by casting _firstInstrument, so the instrument
                    // must be a TemperatureControllerInstrument or the cast throws. They are kept
                    // in fields because GetTemControllerRunpointList reads them later.
                    firstContact = ConverToCelsius(((TemperatureControllerInstrument)_firstInstrument).FirstContact);
                    firstContactLower = ConverToCelsius(((TemperatureControllerInstrument)_firstInstrument).FirstContactLower);
                    firstContactUpper = ConverToCelsius(((TemperatureControllerInstrument)_firstInstrument).FirstContactUpper);
                    // Each contact uses the control slew rate and its limits in Celsius.
                    contactSetting.Add(new TContactTestSettings((float)ConvertDiffToCelsius(_controlSlewRate), (float)firstContactLower, (float)firstContactUpper));
                }
                else if (_contactCount == 2)
                {
                    // With two contacts, both limit pairs come from the first instrument. The
                    // settings are added in contact order, first then second.
                    firstContact = ConverToCelsius(((TemperatureControllerInstrument)_firstInstrument).FirstContact);
                    firstContactLower = ConverToCelsius(((TemperatureControllerInstrument)_firstInstrument).FirstContactLower);
                    firstContactUpper = ConverToCelsius(((TemperatureControllerInstrument)_firstInstrument).FirstContactUpper);
                    secondContact = ConverToCelsius(((TemperatureControllerInstrument)_firstInstrument).SecondContact);
                    secondContactLower = ConverToCelsius(((TemperatureControllerInstrument)_firstInstrument).SecondContactLower);
                    secondContactUpper = ConverToCelsius(((TemperatureControllerInstrument)_firstInstrument).SecondContactUpper);
                    contactSetting.Add(new TContactTestSettings((float)ConvertDiffToCelsius(_controlSlewRate), (float)firstContactLower, (float)firstContactUpper));
                    contactSetting.Add(new TContactTestSettings((float)ConvertDiffToCelsius(_controlSlewRate), (float)secondContactLower, (float)secondContactUpper));
                }
                // testInfo is rebuilt on every call, so the enable flags set below apply to this
                // new object.
                testInfo = new TTestInfo(processSetting, standardSetting, contactSetting);
            }
            else
            {
                // This is the indication-only case, or the case where neither test is enabled:
                // testInfo carries only process and standard settings.
                processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval,
                    _firstSetpoints);
                testInfo = new TTestInfo(processSetting, standardSetting);
            }

            // If neither indication nor contact is enabled, none of these branches runs, and the
            // flags keep whatever TTestInfo sets by default.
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

        /// <summary>
        /// Load temperature controller.
        /// </summary>
        /// <returns></returns>
        private bool LoadTemControllerCH()
        {
            // digits is assigned in both branches below before it is used.
            int digits;

            // _controlRefType maps 0 to Internal, 1 to External and 2 to Diff. Any other value
            // falls back to Internal.
            TemperatureReference reference = TemperatureReference.Internal;
            if (_controlRefType == 1) reference = TemperatureReference.External;
            else if (_controlRefType == 2) reference = TemperatureReference.Diff;

            // If the controller rejects the reference, a warning is shown and false is returned,
            // so callers skip the run. The inner-failed message is chosen only for type 0.
            if (!Controller.Entity.SetControlTemperatureReference(reference))
            {
                IMessageBox.Show(StringsManager.GetString(_controlRefType == 0 ? "DRADETO_Task_LoadInnerFailed" : "DRADETO_Task_LoadExtFailed"), StringsManager.GetString("DRADETO_Task_Title"),
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }

            if (reference == TemperatureReference.Internal)
            {
                // The internal resolution is one more than the instrument's decimals, capped at 2.
                // For example, 0 decimals gives 1, 1 gives 2, and 3 gives 2. The value is stored
                // in ControlConfigSettings and sent to the controller.
                digits = _instrumentDecimal + 1 > 2 ? 2 : _instrumentDecimal + 1;
                ControlConfigSettings.ControlResolution = digits;
                Controller.Entity.SetControllerDecimals(digits);
            }
            else
            {
                // For External or Diff the cap is 3. For example, 1 decimal gives 2, and 4 gives
                // 3. The reference is passed along with the decimals.
                digits = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                ControlConfigSettings.ExternalResolution = digits;
                Controller.Entity.SetControllerDecimals(digits, reference);
            }
            //Set Instrument type.
            if (Controller.Entity.Unit.Id != _instrumentUnit.Id) SystemSettings.SystemTemperatureUnit = _instrumentUnit;

            // The output is read through a single manual input channel that spans the instrument's
            // LRV to URV range with its digits and decimals.
            outputCHs = new BaseChannel[] { new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit, (double)_firstInstrument.InputInfo.Lrv, (double)_firstInstrument.InputInfo.Urv, _firstInstrument.InputInfo.Digits, _firstInstrument.InputInfo.Decimals) };

            // When contacts are enabled, the contact count picks the channels. With 0, a manual
            // input channel is used and the electrical channels are disabled. With 1, one switch
            // channel on CHA or CHB is used. With 2, both are used.
            if (_contactEnable)
            {
                if (_contactCount == 0)
                {
                    contactCHs = new BaseChannel[] { new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit, (double)_firstInstrument.InputInfo.Lrv, (double)_firstInstrument.InputInfo.Urv, _firstInstrument.InputInfo.Digits, _firstInstrument.InputInfo.Decimals) };
                    Electricity.Entity.SetChannelsEnable(false, false);
                }
                else if (_contactCount == 1)
                {
                    // _isFirstCH1 selects CHA, otherwise CHB. The same flag picks the matching
                    // channel group and wiring diagram later on.
                    contactCHs = new BaseChannel[] { _isFirstCH1 ? ElectricalChannel.CHA_Switch : ElectricalChannel.CHB_Switch };
                    var firstSwitchChannelParams = new SwitchParams(_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, Wires.Four, SwitchCategory.Switch);

                    // The second channel and its parameters are null because only one switch is
                    // loaded. A failure warns and returns false.
                    if (!Electricity.Entity.LoadChannels(contactCHs[0] as ElectricalChannel, firstSwitchChannelParams, null, null, true))
                    {
                        IMessageBox.Show(StringsManager.GetString("DRADETO_Task_LoadCHFailed"), StringsManager.GetString("DRADETO_Task_Title"),
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        return false;
                    }
                }
                else if (_contactCount == 2)
                {
                    // With two contacts the order is always CHA then CHB, whatever _isFirstCH1 is.
                    // Index i in GetTemControllerRunpointList relies on this order.
                    contactCHs = new BaseChannel[] { ElectricalChannel.CHA_Switch, ElectricalChannel.CHB_Switch };

                    var firstSwitchChannelParams = new SwitchParams(ChannelGroup.CHA, Wires.Four, SwitchCategory.Switch);
                    var secondSwitchChannelParams = new SwitchParams(ChannelGroup.CHB, Wires.Four, SwitchCategory.Switch);

                    if (!Electricity.Entity.LoadChannels(contactCHs[0] as ElectricalChannel, firstSwitchChannelParams, contactCHs[1] as ElectricalChannel, secondSwitchChannelParams, true))
                    {
                        IMessageBox.Show(StringsManager.GetString("DRADETO_Task_LoadCHFailed"), StringsManager.GetString("DRADETO_Task_Title"),
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        return false;
                    }
                }
            }
            else
            {
                // With contacts disabled, a manual channel stands in and both electrical channels
                // are switched off.
                contactCHs = new BaseChannel[] { new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit, (double)_firstInstrument.InputInfo.Lrv, (double)_firstInstrument.InputInfo.Urv, _firstInstrument.InputInfo.Digits, _firstInstrument.InputInfo.Decimals) };
                Electricity.Entity.SetChannelsEnable(false, false);
            }
            return true;
        }

        /// <summary>
        /// Get run point list.
        /// </summary>
        private void GetTemControllerRunpointList()
        {
            
            // The contact values come from the fields set in GetTemControllerTaskParam, so that
            // method must run before this one. Each point gets a new Guid and a TValue built with
            // the instrument's decimals.
            var contactPointsLocal = new List<TContactRunningPoint>();
            if (_contactCount == 1)
                contactPointsLocal.Add(new TContactRunningPoint(Guid.NewGuid(), new TValue(firstContact, _instrumentDecimal), firstContactLower, firstContactUpper, _controlSlewRate));
            else if (_contactCount == 2)
            {
                contactPointsLocal.Add(new TContactRunningPoint(Guid.NewGuid(), new TValue(firstContact, _instrumentDecimal), firstContactLower, firstContactUpper, _controlSlewRate));
                contactPointsLocal.Add(new TContactRunningPoint(Guid.NewGuid(), new TValue(secondContact, _instrumentDecimal), secondContactLower, secondContactUpper, _controlSlewRate)); 
            }

           
                // The shared list is cleared so that a rerun or continue does not append to points
                // from an earlier build.
                contactRunningPoints.Clear();
                if (_contactEnable)
                {
                    for (int i = 0; i < contactPointsLocal.Count; i++)
                    {
                        // The first contact runs in the UP direction and any later one in DOWN.
                        // Index i also picks contactCHs[i], so the number of points must not
                        // exceed the channels loaded in LoadTemControllerCH.
                        contactRunningPoints.Add(new TContactRunningPoint(Guid.NewGuid(), contactPointsLocal[i].SetValue, i == 0 ? ProcessDirection.UP : ProcessDirection.DOWN, 0, false,
                            SwitchType.NO, contactPointsLocal[i].LowLimit, contactPointsLocal[i].HighLimit, contactPointsLocal[i].SlewRate, ProcessMode.NUpNDown, i, contactCHs[i], _task.Instruments[0].ErrorInfo));
                    }
                    // Sorting by SetValue happens after the direction and index are assigned, so
                    // each point keeps them. For example, contacts at 80 and 50 become [50 (DOWN,
                    // index 1), 80 (UP, index 0)].
                    contactRunningPoints = contactRunningPoints.OrderBy(n => n.SetValue).ToList();
                }
                // The enable flags are set again on testInfo and pick both the wiring image and
                // the TRunningPointList constructor. Every branch passes the controller's
                // SetpointLowerNoLimit and SetpointUpperNoLimit.
                if (_indicationEnable && !_contactEnable)
                {
                    testInfo.IndicationEnable = true;
                    testInfo.ContactEnable = false;
                    testInfo.AnalogEnable = false;
                    // Indication-only runs show no wiring image, so gragh is null.
                    gragh = null;
                    pointList = new TRunningPointList(_firstSetpoints, _stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
                }
                else if (!_indicationEnable && _contactEnable)
                {
                    testInfo.IndicationEnable = false;
                    testInfo.ContactEnable = true;
                    testInfo.AnalogEnable = false;
                    gragh = _isFirstCH1 ? ImagesManager.TemperatureController_CH1 : ImagesManager.TemperatureController_CH2;
                    // A contact-only list is built from the sorted contact points and the repeat
                    // count. Process setpoints, dwell and readings are not used.
                    pointList = new TRunningPointList(contactRunningPoints, (ushort)_repeat, _stroke, SwitchType.NO, _task.Instruments[0].ErrorInfo, Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
                }
                else if (_indicationEnable && _contactEnable)
                {
                    testInfo.IndicationEnable = true;
                    testInfo.ContactEnable = true;
                    testInfo.AnalogEnable = false;
                    gragh = _isFirstCH1 ? ImagesManager.TemperatureController_CH1 : ImagesManager.TemperatureController_CH2;
                    // The combined list takes both the process setpoints and the contact points.
                    pointList = new TRunningPointList(_firstSetpoints, contactRunningPoints, _stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, SwitchType.NO,
                        _task.Instruments[0].ErrorInfo, Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
                }

        }

        #region Button Events

        /// <summary>
        /// New temperature controller task.
        /// </summary>
        private void NewTemControllerTask_Tapped(object sender, EventArgs e)
        {
            // Saves, builds the parameters and adds a new task that reuses the current
            // instruments. The dialog then closes with OK without running anything.
            SaveTemControllerProfile();
            GetTemControllerTaskParam();
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            TableTasks.Add(_task);
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// New and execute temperature controller task.
        /// </summary>
        private void btnNewExecuteControllerTask_Tapped(object sender, EventArgs e)
        {
            // The task is added to TableTasks before the channels load. If loading fails, the
            // handler returns with the task already stored and the dialog still open.
            SaveTemControllerProfile();
            GetTemControllerTaskParam();
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            TableTasks.Add(_task);

            if (!LoadTemControllerCH()) return;
            GetTemControllerRunpointList();

            // The running info bundles the wiring image, the point list, the controller, the
            // output channels and the contact points. Stability is judged against the reference.
            TRunningInfo info = new TRunningInfo(gragh, StabilityCriteria.Reference, _task, pointList, Controller.Entity, outputCHs, contactRunningPoints);
            TestForm form = new TypicalTestForm(_task.Name, info);
            // ShowDialog blocks until the test form closes, and the form is disposed straight
            // after.
            form.ShowDialog();
            form.Dispose();
            form = null;

            // Once the test form closes, the controller goes back to measuring and its control
            // parameters are restored, however the test ended.
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();

            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Run temperature controller task.
        /// </summary>
        private void RunTemControllerTask_Tapped(object sender, EventArgs e)
        {
            // Edit mode updates the existing task rather than adding one. The name and notes
            // change in memory first, but testInfo is assigned and the table updated only after
            // the channels load.
            SaveTemControllerProfile();
            GetTemControllerTaskParam();
            _task.Name = _taskName;
            _task.Notes = _taskNote;
            if (!LoadTemControllerCH()) return;
            GetTemControllerRunpointList();
            _task.TestInfo = testInfo;
            TableTasks.Update(_task);

            TRunningInfo info = new TRunningInfo(gragh, StabilityCriteria.Reference, _task, pointList, Controller.Entity, outputCHs, contactRunningPoints);
            TestForm form = new TypicalTestForm(_task.Name, info);
            form.ShowDialog();
            form.Dispose();
            form = null;

            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();

            // This handler sets no DialogResult, so the task form stays open after the run.
            // HighTemTip is called last.
            HighTemTip();
        }

        /// <summary>
        /// Execute temperature controller task.
        /// </summary>
        private void ExecuteTemControllerTask_Tapped(object sender, EventArgs e)
        {
            // This follows the same steps as new-and-execute: the task is added before channel
            // loading, and the dialog closes with OK after the run.
            SaveTemControllerProfile();
            GetTemControllerTaskParam();
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            TableTasks.Add(_task);

            if (!LoadTemControllerCH()) return;
            GetTemControllerRunpointList();

            TRunningInfo info = new TRunningInfo(gragh, StabilityCriteria.Reference, _task, pointList, Controller.Entity, outputCHs, contactRunningPoints);
            TestForm form = new TypicalTestForm(_task.Name, info);
            form.ShowDialog();
            form.Dispose();
            form = null;

            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Continue temperature controller task.
        /// </summary>
        private void ContinueTemControllerTask_Tapped(object sender, EventArgs e)
        {
            // Continue neither saves the profile nor changes the stored task. The earlier result's
            // process and contact point lists are passed on so the test resumes from them.
            GetTemControllerTaskParam();
            if (!LoadTemControllerCH()) return;
            GetTemControllerRunpointList();

            TRunningInfo info = new TRunningInfo(gragh, StabilityCriteria.Reference, _task, pointList, Controller.Entity, outputCHs, _result.ResultData.ProcessResultPointLists,
                _result.ResultData.ContactResultPointLists, contactRunningPoints);
            TestForm form = new TypicalTestForm(_task.Name, info);
            form.ShowDialog();
            form.Dispose();
            form = null;

            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();

            HighTemTip();
        }
        #endregion
        #endregion


        #region Component for Liquid Task

        /// <summary>
        /// Initializing electric bath component.
        /// </summary>
        private void InitializeLiquidComponent()
        {
            #region Initialize profile

            // If the file is absent, the default-constructed profile supplies the starting values.
            // Otherwise the saved JSON replaces them.
            _liquidProfile = new LiquidTaskProfile();
            if (File.Exists(LiquidTaskProfile.FILEPATH))
            {
                using (var reader = new StreamReader(LiquidTaskProfile.FILEPATH))
                {
                    var serializer = new JsonSerializer();
                    // Deserialize the saved profile.
                    _liquidProfile = serializer.Deserialize(reader, typeof(LiquidTaskProfile)) as LiquidTaskProfile;
                }
            }
            #endregion

            #region Set button events and data backup

            // New and Execute take their values from the saved profile. Edit and Continue take
            // them from the existing task.
            if (_creationMode == CreationMode.New || _creationMode == CreationMode.Execute)
            {
                // Only New mode shows the extra start button, which creates the task and runs it
                // at once.
                if (_creationMode == CreationMode.New)
                {
                    btnNewExecute.Visible = true;
                    btnNewExecute.Image = ImagesManager.Start;
                    btnNewExecute.Tapped += btnNewExecuteLiquidTask_Tapped;
                    toolBar.BottomButton.Tapped += NewLiquidTask_Tapped;
                }
                else
                {
                    toolBar.BottomButton.Tapped += ExecuteLiquidTask_Tapped;
                }
                //Set data
                //Base
                _taskName = TaskHelper.GenerateNameIncreasedByNumber(_liquidProfile.Name);
                _taskNote = "";
                _stroke = _liquidProfile.Stroke;
                _repeat = _liquidProfile.Repeat;
                _dwellTime = _liquidProfile.DwellTime;
                _readingTimes = _liquidProfile.ReadingTimes;
                _readingInterval = _liquidProfile.ReadingInterval;
                //Control
                _controlRefType = _liquidProfile.ControllerRefType;
                // The stored differential values pass through ConvertDiffToInsUnit before they
                // fill the form fields.
                _stability = ConvertDiffToInsUnit(_liquidProfile.Stability);
                _stableTime = _liquidProfile.StableTime;
                _controlOffset = ConvertDiffToInsUnit(_liquidProfile.ControlOffset);
                _deviceStability = ConvertDiffToInsUnit(_liquidProfile.DeviceStability);
                _deviceStableTime = _liquidProfile.DeviceStableTime;

                //Setpoints
                _firstSetpoints.AddRange(TaskHelper.GetCalPoints(_liquidProfile.FirstSetpoints, _instrumentDecimal));
                // AddRange appends, and the setpoint lists are not cleared here, so they must be
                // empty on entry. In this branch the second setpoints load whether or not a second
                // instrument exists.
                _secondSetpoints.AddRange(TaskHelper.GetCalPoints(_liquidProfile.SecondSetpoints, _instrumentDecimal));
            }
            else if (_creationMode == CreationMode.Edit || _creationMode == CreationMode.Continue)
            {
                // Edit wires the run handler and Continue wires the continue handler. Neither gets
                // the extra start button.
                if (_creationMode == CreationMode.Edit)
                    toolBar.BottomButton.Tapped += RunLiquidTask_Tapped;
                else
                    toolBar.BottomButton.Tapped += ContinueLiquidTask_Tapped;
                //Set data
                //Base
                _taskName = _task.Name;
                _taskNote = _task.Notes;
                _stroke = _task.TestInfo.ProcessSetting.ProcessMode;
                _repeat = _task.TestInfo.ProcessSetting.Repeats;
                _dwellTime = _task.TestInfo.ProcessSetting.DwellTimeSeconds;
                _readingTimes = _task.TestInfo.ProcessSetting.ReadingTimes;
                _readingInterval = _task.TestInfo.ProcessSetting.ReadingIntervalSeconds;
                //Control
                _controlRefType = _task.TestInfo.StandardSettings.ControllerRefType;
                // The task's standard settings are converted with the same ConvertDiffToInsUnit
                // call used for profile values.
                _stability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerStabilityTolerance);
                _stableTime = _task.TestInfo.StandardSettings.ControllerStabilityTimeSeconds;
                _controlOffset = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.ControllerTargetDeviation);
                _deviceStability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.DUTStatbilityTolerance);
                _deviceStableTime = _task.TestInfo.StandardSettings.DUTStabilityTimeSeconds;

                //Setpoints
                _firstSetpoints.AddRange(_task.TestInfo.ProcessSetting.FirstTestPoints);
                // Second setpoints are copied only when a second instrument exists.
                if (_secondInstrument != null)
                    _secondSetpoints.AddRange(_task.TestInfo.ProcessSetting.SecondTestPoints);
            }
            #endregion

            //Basic Info.
            InitialBasicInfoComponent();
            //Control setting
            InitialControlSettingComponent();

            #region Device Setting

            // Each list item is parented to pnl as it is created. Positions are set afterwards by
            // LiquidRelayout.
            lblDeviceSetting = new ucListItem
            {
                Size = new Size(530, 55),
                HeadText = StringsManager.GetString("DRADETO_Task_DeviceSetting")
            };
            lblDeviceSetting.Tapped += lblDeviceSetting_Tapped;
            lblDeviceSetting.BackColor = ThemesManager.Theme.LabelBackClr;
            lblDeviceSetting.Parent = pnl;

            // The device item is bound to the first instrument. Its drawing and tap handlers are
            // shared with the second item.
            liDevice1 = new ucListItem
            {
                Size = new Size(530, 60),
                BindingObject = _firstInstrument
            };
            liDevice1.OnDrawItem += liDevice_OnDraw;
            liDevice1.Tapped += liDevice_Tapped;
            liDevice1.Parent = pnl;

            // The second device item exists only with a second instrument, so liDevice2 stays
            // unassigned otherwise.
            if (_secondInstrument != null)
            {
                liDevice2 = new ucListItem
                {
                    Size = new Size(530, 60),
                    BindingObject = _secondInstrument
                };
                liDevice2.OnDrawItem += liDevice_OnDraw;
                liDevice2.Tapped += liDevice_Tapped;
                liDevice2.Parent = pnl;
            }

            // This item carries the device settings entry and has its own draw and tap handlers.
            liDeviceSetting = new ucListItem
            {
                Size = new Size(530, 40)
            };
            liDeviceSetting.OnDrawItem += liDeviceSetting_OnDraw;
            liDeviceSetting.Tapped += liDeviceSetting_Tapped;
            liDeviceSetting.Parent = pnl;
            #endregion

            //Setpoints
            InitialSetpointsComponent();
            // The layout runs last, after the setpoint components and every list item have been
            // created and parented.
            LiquidRelayout();
        }
        #endregion
    }
    #endregion
}
