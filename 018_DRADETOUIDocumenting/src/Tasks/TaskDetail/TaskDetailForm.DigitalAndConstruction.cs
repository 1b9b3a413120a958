/*
 * Covers the digital-thermometer work of the task detail form: reading form values into test
 * settings, loading the controller reference and the electric channels, building the running
 * points, and starting a test run. Each run follows the same order: SaveDigitalProfile,
 * GetDigitalTaskParam, save or update the task, LoadDigitalCH, GetDigitalRunpointList, then a
 * TRunningInfo shown in a modal TypicalTestForm, and finally the controller is put back to
 * measuring with its control parameters restored. These steps pass data through shared form fields
 * rather than return values: testInfo, the contact values, electricCHs, outputCHs,
 * contactRunningPoints, pointList and gragh. The file also holds the constructors, which pick the
 * instrument category, unit and decimals, and two switches that route form building and relayout
 * to the handler for that category.
 */
using DRADETO.Core.Module;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Tasks;
using DRADETO.Documenting.Types;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Documenting.Test;
using DRADETO.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
namespace DRADETO.UI.Documenting.Tasks.TaskDetail
{
    public partial class TaskDetailForm : ucForm
    {
        /// <summary>
        /// 获取数字温控器的任务参数信息
        /// </summary>
        private void GetDigitalTaskParam()
        {
            // Stability, stable times, control offset and device stability all go through
            // ConvertDiffToCelsius, while the contact values below use ConverToCelsius; keep that
            // split if more fields are added.
            standardSetting = new TStandardSettings(_controlRefType, (float)ConvertDiffToCelsius(_stability), (ushort)_stableTime, (float)ConvertDiffToCelsius(_controlOffset), 100f, _isFirstCH1, (float)ConvertDiffToCelsius(_deviceStability), (ushort)_deviceStableTime);

            // Only the contact branch passes contactSetting to TTestInfo; without contacts the
            // two-argument constructor is used and contactSetting is left as it was.
            if (_contactEnable)
            {
                processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, _firstSetpoints);
                // Clearing first keeps repeated calls (one per button tap) from piling up
                // duplicate contact settings.
                contactSetting.Clear();
                // With a contact count other than 1 or 2, contactSetting stays empty and the
                // contact fields keep their earlier values, which GetDigitalRunpointList reads
                // later.
                if (_contactCount == 1)
                {
                    // The first instrument must be a DigitGaugeInstrument here; otherwise the 'as'
                    // cast gives null and reading the property throws.
                    firstContact = ConverToCelsius((_firstInstrument as DigitGaugeInstrument).FirstContact);
                    firstContactLower = ConverToCelsius((_firstInstrument as DigitGaugeInstrument).FirstContactLower);
                    firstContactUpper = ConverToCelsius((_firstInstrument as DigitGaugeInstrument).FirstContactUpper);
                    // These stored firstContact, firstContactLower and firstContactUpper fields
                    // are read again by GetDigitalRunpointList, so this method has to run before
                    // it.
                    contactSetting.Add(new TContactTestSettings((float)ConvertDiffToCelsius(_controlSlewRate), (float)firstContactLower, (float)firstContactUpper));
                }
                else if (_contactCount == 2)
                {
                    firstContact = ConverToCelsius((_firstInstrument as DigitGaugeInstrument).FirstContact);
                    firstContactLower = ConverToCelsius((_firstInstrument as DigitGaugeInstrument).FirstContactLower);
                    firstContactUpper = ConverToCelsius((_firstInstrument as DigitGaugeInstrument).FirstContactUpper);
                    secondContact = ConverToCelsius((_firstInstrument as DigitGaugeInstrument).SecondContact);
                    secondContactLower = ConverToCelsius((_firstInstrument as DigitGaugeInstrument).SecondContactLower);
                    secondContactUpper = ConverToCelsius((_firstInstrument as DigitGaugeInstrument).SecondContactUpper);
                    // Both contacts share the same converted slew rate; only their limits differ.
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

            // The three branches cover every flag combination except analog output and contact
            // both on; in that case none runs and the enable flags stay as the TTestInfo
            // constructor left them.
            if (!_analogOutEnable && !_contactEnable)
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = false;
                testInfo.AnalogEnable = false;
            }
            else if (!_analogOutEnable && _contactEnable)
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = true;
                testInfo.AnalogEnable = false;
            }
            else if (_analogOutEnable && !_contactEnable)
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = false;
                testInfo.AnalogEnable = true;
            }

        }

        /// <summary>
        /// 加载通道
        /// </summary>
        private bool LoadDigitalCH()
        {
            // _controlRefType is mapped as 0 to Internal, 1 to External and 2 to DRADETOUnit. Any
            // other value falls back to Internal.
            TemperatureReference loadReferenceType = TemperatureReference.Internal;
            if (_controlRefType == 1) loadReferenceType = TemperatureReference.External;
            else if (_controlRefType == 2) loadReferenceType = TemperatureReference.Diff;

            // If the controller rejects the reference, the method stops here before any decimals,
            // unit or channel is changed, and the caller aborts the run.
            if (!DRADETO.Module.Controller.Controller.Entity.SetControlTemperatureReference(loadReferenceType))
            {
                // Any non-zero reference type uses the external-failure text, including
                // DRADETOUnit.
                IMessageBox.Show(StringsManager.GetString(_controlRefType == 0 ? "DRADETO_Task_LoadInnerFailed" : "DRADETO_Task_LoadExtFailed"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // 设置显示精度
            int decimals;
            // Display decimals are one more than the instrument's, capped at 2 for the internal
            // reference and at 3 otherwise. For example, 1 instrument decimal gives 2 in both
            // cases, while 2 gives 2 internally but 3 externally. Each case is stored in its own
            // ControlConfigSettings field.
            if (loadReferenceType == TemperatureReference.Internal)
            {
                decimals = _instrumentDecimal + 1 > 2 ? 2 : _instrumentDecimal + 1;
                ControlConfigSettings.ControlResolution = decimals;
                Module.Controller.Controller.Entity.SetControllerDecimals(decimals);
            }
            else
            {
                decimals = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                ControlConfigSettings.ExternalResolution = decimals;
                Module.Controller.Controller.Entity.SetControllerDecimals(decimals, loadReferenceType);
            }
            // The controller channel's unit is compared by Id with the instrument unit; on a
            // mismatch the system-wide temperature unit is switched to the instrument's.
            if (((BaseChannel)Module.Controller.Controller.Entity).Unit.Id != _instrumentUnit.Id)
                DRADETO.Core.Settings.SystemSettings.SystemTemperatureUnit = _instrumentUnit;

            DigitGaugeInstrument dgi = _firstInstrument as DigitGaugeInstrument;
            // outputCHs always starts with a manual-entry channel sized from the instrument's
            // input range, unit, digits and decimals; only the analog path below appends a second,
            // electric channel.
            outputCHs = new DRADETO.Core.Module.BaseChannel[] { new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit, (double)_firstInstrument.InputInfo.Lrv, (double)_firstInstrument.InputInfo.Urv, _firstInstrument.InputInfo.Digits, _firstInstrument.InputInfo.Decimals) };
            // Analog output is used only if the task enables it and the instrument has its output
            // on; if not, control falls to the contact and indication path even when
            // _analogOutEnable is true.
            if (_analogOutEnable && dgi.IsOutEnable)
            {
                // An mA output loads the mA channel with two-wire parameters; any other unit is
                // treated as voltage. _isFirstCH1 selects group CHA or CHB in both cases.
                if (dgi.AnalogOutputInfo.Unit.Id == SelreFen.Application.Core.ElectricUnit.mA.Id)
                {
                    
                    electricCHs = new DRADETO.Core.Module.BaseChannel[] { _isFirstCH1 ? DRADETO.Module.Electric.ElectricalChannel.CHA_mA : DRADETO.Module.Electric.ElectricalChannel.CHB_mA };
                     DRADETO.Module.Electric.Parameters.ElectricChannelParams eParams1 = new DRADETO.Module.Electric.Parameters.mAParams(_isFirstCH1 ? DRADETO.Module.Electric.Enums.ChannelGroup.CHA : DRADETO.Module.Electric.Enums.ChannelGroup.CHB, DRADETO.Module.Electric.Wires.Two);
                    outputCHs = new BaseChannel[] { outputCHs[0], electricCHs[0] };
                    // Only one channel is loaded, so the second channel and its parameters are
                    // passed as null.
                    bool flag = DRADETO.Module.Electric.Electricity.Entity.LoadChannels(electricCHs[0] as DRADETO.Module.Electric.ElectricalChannel, eParams1, null, null, true);
                    if (!flag)
                    {
                        IMessageBox.Show(StringsManager.GetString("DRADETO_Task_LoadCHFailed"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
                else
                {
                    electricCHs = new BaseChannel[] { _isFirstCH1 ? DRADETO.Module.Electric.ElectricalChannel.CHA_V : DRADETO.Module.Electric.ElectricalChannel.CHB_V };
                    // _voltageType is cast directly to VoltageType, so its numeric value must
                    // match that enum.
                    ElectricChannelParams eParams = new VoltageParams(_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB,  (DRADETO.Module.Electric.Parameters.VoltageType)_voltageType);
                    outputCHs = new BaseChannel[] { outputCHs[0], electricCHs[0] };
                    bool flag = DRADETO.Module.Electric.Electricity.Entity.LoadChannels(electricCHs[0] as DRADETO.Module.Electric.ElectricalChannel, eParams, null, null, true);
                    if (!flag)
                    {
                        IMessageBox.Show(StringsManager.GetString("DRADETO_Task_LoadCHFailed"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                   
                }
            }
            else
            {
                // In the contact and indication paths outputCHs keeps only the manual channel;
                // electricCHs is set for GetDigitalRunpointList, which indexes it by contact
                // position.
                if (_contactEnable)
                {
                    // Contacts enabled with a count of 0 are handled like indication only: a
                    // manual channel, and the electric channels switched off.
                    if (_contactCount == 0)
                    {
                        electricCHs = new BaseChannel[] { new ManualInputChannel(string.Empty, dgi.InputInfo.Unit, (double)dgi.InputInfo.Lrv, (double)dgi.InputInfo.Urv, dgi.InputInfo.Digits, dgi.InputInfo.Decimals) };
                        DRADETO.Module.Electric.Electricity.Entity.SetChannelsEnable(false, false);
                    }
                    else if (_contactCount == 1)
                    {
                        // A single contact uses the switch channel of the group picked by
                        // _isFirstCH1.
                        electricCHs = new BaseChannel[] { _isFirstCH1 ? DRADETO.Module.Electric.ElectricalChannel.CHA_Switch : DRADETO.Module.Electric.ElectricalChannel.CHB_Switch };
                        ElectricChannelParams eParams = new SwitchParams(_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, DRADETO.Module.Electric.Wires.Two, DRADETO.Module.Electric.Enums.SwitchCategory.Switch);
                        bool flag = DRADETO.Module.Electric.Electricity.Entity.LoadChannels(electricCHs[0] as DRADETO.Module.Electric.ElectricalChannel, eParams, null, null, true);
                        if (!flag)
                        {
                            IMessageBox.Show(StringsManager.GetString("DRADETO_Task_LoadCHFailed"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                    else if (_contactCount == 2)
                    {
                        // Two contacts always take CHA for the first and CHB for the second,
                        // whatever _isFirstCH1 holds, and both are loaded in one call.
                        electricCHs = new BaseChannel[] { DRADETO.Module.Electric.ElectricalChannel.CHA_Switch, DRADETO.Module.Electric.ElectricalChannel.CHB_Switch };
                        ElectricChannelParams param1 = new SwitchParams(ChannelGroup.CHA, DRADETO.Module.Electric.Wires.Two, DRADETO.Module.Electric.Enums.SwitchCategory.Switch);
                        ElectricChannelParams param2 = new SwitchParams(ChannelGroup.CHB, DRADETO.Module.Electric.Wires.Two, DRADETO.Module.Electric.Enums.SwitchCategory.Switch);
                        // A contact count above 2 matches no branch here, so electricCHs keeps
                        // whatever an earlier call left in it.
                        bool flag = DRADETO.Module.Electric.Electricity.Entity.LoadChannels(electricCHs[0] as DRADETO.Module.Electric.ElectricalChannel, param1, electricCHs[1] as DRADETO.Module.Electric.ElectricalChannel, param2, true);
                        if (!flag)
                        {
                            IMessageBox.Show(StringsManager.GetString("DRADETO_Task_LoadCHFailed"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                }
                else
                {
                    // Indication only: the manual channel stands in as electricCHs, and
                    // SetChannelsEnable(false, false) turns the electric inputs off.
                    electricCHs = new BaseChannel[] { new ManualInputChannel(string.Empty, dgi.InputInfo.Unit, (double)dgi.InputInfo.Lrv, (double)dgi.InputInfo.Urv, dgi.InputInfo.Digits, dgi.InputInfo.Decimals) };
                    DRADETO.Module.Electric.Electricity.Entity.SetChannelsEnable(false, false);
                }
            }

            // True means the reference, decimals and channels are all in place for
            // GetDigitalRunpointList and the test run.
            return true;
        }

        /// <summary>
        /// 开始任务前获取任务运行触点
        /// </summary>
        private void GetDigitalRunpointList()
        {
            // This list gathers the raw contact values first; each entry is then rebuilt below
            // with its direction, index and channel. It depends on the contact fields set by
            // GetDigitalTaskParam and on electricCHs set by LoadDigitalCH, so call this only after
            // both.
            List<DRADETO.Documenting.Runtime.TContactRunningPoint> lists = new List<DRADETO.Documenting.Runtime.TContactRunningPoint>();
            if (_contactCount == 1)
                lists.Add(new DRADETO.Documenting.Runtime.TContactRunningPoint(Guid.NewGuid(), new SelreFen.Application.Core.TValue(firstContact, _instrumentDecimal), firstContactLower, firstContactUpper, _controlSlewRate));
            else if (_contactCount == 2)
            {
                lists.Add(new DRADETO.Documenting.Runtime.TContactRunningPoint(Guid.NewGuid(), new SelreFen.Application.Core.TValue(firstContact, _instrumentDecimal), firstContactLower, firstContactUpper, _controlSlewRate));
                lists.Add(new DRADETO.Documenting.Runtime.TContactRunningPoint(Guid.NewGuid(), new SelreFen.Application.Core.TValue(secondContact, _instrumentDecimal), secondContactLower, secondContactUpper, _controlSlewRate));
            }
            // The list is cleared on every call, so with contacts off it stays empty when passed
            // to TRunningInfo.
            contactRunningPoints.Clear();
            if (_contactEnable)
            {
                for (int i = 0; i < lists.Count; i++)
                {
                    // The first contact runs upward and the second downward. Index i also picks
                    // electricCHs[i], so with two contacts the first point uses CHA and the second
                    // uses CHB.
                    contactRunningPoints.Add(new DRADETO.Documenting.Runtime.TContactRunningPoint(Guid.NewGuid(), lists[i].SetValue, i == 0 ? ProcessDirection.UP : ProcessDirection.DOWN, 0, false, SwitchType.NO, lists[i].LowLimit, lists[i].HighLimit, lists[i].SlewRate, ProcessMode.NUpNDown, i, electricCHs[i], _task.Instruments[0].ErrorInfo));
                }
                // Sorting by set value happens after the direction, index and channel are
                // attached, so each point keeps them. For example, with the first contact at 80
                // and the second at 50, the DOWN point on CHB ends up first.
                contactRunningPoints = contactRunningPoints.OrderBy(x => x.SetValue).ToList();
            }


            // 非模拟与非触点
            if (!_analogOutEnable && !_contactEnable)
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = false;
                testInfo.AnalogEnable = false;
                // No channel image is shown when only the indication is checked.
                gragh = null;
                // Setpoints use the controller's unlimited lower and upper setpoint bounds in each
                // of these lists.
                pointList = new DRADETO.Documenting.Runtime.TRunningPointList(_firstSetpoints,
                                                                          _stroke,
                                                                          (ushort)_repeat,
                                                                          (ushort)_dwellTime,
                                                                          (ushort)_readingTimes,
                                                                          (ushort)_readingInterval,
                                                                          Module.Controller.Controller.Entity.SetpointLowerNoLimit,
                                                                          Module.Controller.Controller.Entity.SetpointUpperNoLimit);
            }
            else if (!_analogOutEnable && _contactEnable)
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = true;
                testInfo.AnalogEnable = false;
                gragh = _isFirstCH1 ? DRADETO.Resources.ImagesManager.Digital_CH1 : DRADETO.Resources.ImagesManager.Digital_CH2;
                // The contact variant adds the sorted contact points, a normally-open switch type
                // and the first instrument's error info to the process settings.
                pointList = new DRADETO.Documenting.Runtime.TRunningPointList(_firstSetpoints,
                                                                          contactRunningPoints,
                                                                          _stroke,
                                                                          (ushort)_repeat,
                                                                          (ushort)_dwellTime,
                                                                          (ushort)_readingTimes,
                                                                          (ushort)_readingInterval,
                                                                          SwitchType.NO, _task.Instruments[0].ErrorInfo,
                                                                          Module.Controller.Controller.Entity.SetpointLowerNoLimit,
                                                                          Module.Controller.Controller.Entity.SetpointUpperNoLimit);
            }
            else if (_analogOutEnable && !_contactEnable)
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = false;
                testInfo.AnalogEnable = true;
                // With analog output the channel image follows _isFirstCH1, the same as in the
                // contact case.
                gragh = _isFirstCH1 ? DRADETO.Resources.ImagesManager.Digital_CH1 : DRADETO.Resources.ImagesManager.Digital_CH2;
                pointList = new DRADETO.Documenting.Runtime.TRunningPointList(_firstSetpoints,
                                                                          _stroke,
                                                                          (ushort)_repeat,
                                                                          (ushort)_dwellTime,
                                                                          (ushort)_readingTimes,
                                                                          (ushort)_readingInterval,
                                                                          Module.Controller.Controller.Entity.SetpointLowerNoLimit,
                                                                          Module.Controller.Controller.Entity.SetpointUpperNoLimit);
            }
        }

        /// <summary>
        /// Saves a new task without touching hardware: a new TTask reuses the current task's
        /// instruments, is added to the task table, and the form closes with OK.
        /// </summary>
        private void NewDigitalTask_Tapped(object sender, EventArgs e)
        {
            SaveDigitalProfile();
            GetDigitalTaskParam();
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            DRADETO.Documenting.DataAccess.TableTasks.Add(_task);
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The new task is added to the table before the channels load, so if LoadDigitalCH fails
        /// the task is already saved and the form stays open.
        /// </summary>
        private void btnNewExecuteDigitalTask_Tapped(object sender, EventArgs e)
        {
            SaveDigitalProfile();
            GetDigitalTaskParam();
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            DRADETO.Documenting.DataAccess.TableTasks.Add(_task);

            if (!LoadDigitalCH())
                return;
            GetDigitalRunpointList();

            DRADETO.Documenting.Runtime.TRunningInfo runInfo = new DRADETO.Documenting.Runtime.TRunningInfo(gragh, StabilityCriteria.Reference, _task, pointList, Module.Controller.Controller.Entity, outputCHs, contactRunningPoints);
            DRADETO.UI.Documenting.Test.TestForm testForm = new DRADETO.UI.Documenting.Test.TypicalTestForm(_task.Name, runInfo);
            // The test form runs modally; only after it closes is the controller set back to
            // measuring and its control parameters restored.
            testForm.ShowDialog();
            testForm.Dispose();
            testForm = null;
            Module.Controller.Controller.Entity.SetMeasure();
            Module.Controller.Controller.Entity.RestoreControlParams();
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Updates the existing task instead of adding one. Name and notes are set on _task before
        /// loading, but TestInfo is assigned and the table updated only after the channels load.
        /// </summary>
        private void RunDigitalTask_Tapped(object sender, EventArgs e)
        {
            SaveDigitalProfile();
            GetDigitalTaskParam();
            _task.Name = _taskName;
            _task.Notes = _taskNote;

            if (!LoadDigitalCH())
                return;
            GetDigitalRunpointList();
            _task.TestInfo = testInfo;
            DRADETO.Documenting.DataAccess.TableTasks.Update(_task);
            
            DRADETO.Documenting.Runtime.TRunningInfo runInfo = new DRADETO.Documenting.Runtime.TRunningInfo(gragh, StabilityCriteria.Reference, _task, pointList, Module.Controller.Controller.Entity, outputCHs, contactRunningPoints);
            DRADETO.UI.Documenting.Test.TestForm testForm = new DRADETO.UI.Documenting.Test.TypicalTestForm(_task.Name, runInfo);
            testForm.ShowDialog();
            testForm.Dispose();
            testForm = null;
            Module.Controller.Controller.Entity.SetMeasure();
            Module.Controller.Controller.Entity.RestoreControlParams();
            // This handler leaves DialogResult alone, so the detail form stays open after the test
            // and shows HighTemTip instead.
            HighTemTip();
        }

        /// <summary>
        /// Runs the same sequence as btnNewExecuteDigitalTask_Tapped: add a new task, load the
        /// channels, build the points, run the test, restore the controller, close with OK.
        /// </summary>
        private void ExecuteDigitalTask_Tapped(object sender, EventArgs e)
        {
            SaveDigitalProfile();
            GetDigitalTaskParam();
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            DRADETO.Documenting.DataAccess.TableTasks.Add(_task);

            if (!LoadDigitalCH())
                return;
            GetDigitalRunpointList();

            DRADETO.Documenting.Runtime.TRunningInfo runInfo = new DRADETO.Documenting.Runtime.TRunningInfo(gragh, StabilityCriteria.Reference, _task, pointList, Module.Controller.Controller.Entity, outputCHs, contactRunningPoints);
            DRADETO.UI.Documenting.Test.TestForm testForm = new DRADETO.UI.Documenting.Test.TypicalTestForm(_task.Name, runInfo);
            testForm.ShowDialog();
            testForm.Dispose();
            testForm = null;
            Module.Controller.Controller.Entity.SetMeasure();
            Module.Controller.Controller.Entity.RestoreControlParams();
            this.DialogResult = DialogResult.OK;
        }

        //结果组合
        public TaskDetailForm(DRADETO.Documenting.Results.TResult result, DRADETO.Documenting.Results.TResult other)
            : this(result)
        {
            // The second result is only stored here; the chained constructors set up Continue mode
            // from the first result's task.
            _otherResult = other;
        }

        /// <summary>
        /// Opens the form in Continue mode for the result's task and keeps the result so
        /// ContinueDigitalTask_Tapped can resume from its stored points.
        /// </summary>
        public TaskDetailForm(DRADETO.Documenting.Results.TResult result)
            : this(result.Task, CreationMode.Continue)
        {
            _result = result;
        }

        /// <summary>
        /// Resuming neither saves the profile nor stores the task; the earlier process and contact
        /// result point lists are passed to TRunningInfo along with the fresh running points.
        /// </summary>
        private void ContinueDigitalTask_Tapped(object sender, EventArgs e)
        {
            GetDigitalTaskParam();

            if (!LoadDigitalCH())
                return;
            GetDigitalRunpointList();

            DRADETO.Documenting.Runtime.TRunningInfo runInfo = new DRADETO.Documenting.Runtime.TRunningInfo(gragh, StabilityCriteria.Reference, _task, pointList, 
                Module.Controller.Controller.Entity, outputCHs, _result.ResultData.ProcessResultPointLists,_result.ResultData.ContactResultPointLists,contactRunningPoints);
            DRADETO.UI.Documenting.Test.TestForm testForm = new DRADETO.UI.Documenting.Test.TypicalTestForm(_task.Name, runInfo);
            testForm.ShowDialog();
            testForm.Dispose();
            testForm = null;
            Module.Controller.Controller.Entity.SetMeasure();
            Module.Controller.Controller.Entity.RestoreControlParams();
            // As with RunDigitalTask_Tapped, the form stays open after the test and shows
            // HighTemTip.
            HighTemTip();
        }

        /// <summary>
        /// Setpoints handed to both TProcessTestSettings and TRunningPointList for the digital
        /// task.
        /// </summary>
        private List<TPoint> _firstSetpoints = new List<TPoint>();
        private List<TPoint> _secondSetpoints = new List<TPoint>();
        /// <summary>
        /// Per-contact test settings, rebuilt by GetDigitalTaskParam on each run.
        /// </summary>
        private List<TContactTestSettings> contactSetting = new List<TContactTestSettings>();
        private BaseChannel[] contactCHs = null;
        /// <summary>
        /// Channels chosen by LoadDigitalCH; GetDigitalRunpointList reads them by contact index.
        /// </summary>
        private BaseChannel[] electricCHs = null;
        /// <summary>
        /// Contact set values in Celsius, written by GetDigitalTaskParam and read by
        /// GetDigitalRunpointList.
        /// </summary>
        private double firstContact = 0d;
        private double secondContact = 0d;
        /// <summary>
        /// Channel image picked by GetDigitalRunpointList and passed to TRunningInfo; null when
        /// only the indication is tested.
        /// </summary>
        private System.Drawing.Image gragh = null;
        /// <summary>
        /// Sorted contact points passed to every TRunningInfo; rebuilt on each run.
        /// </summary>
        private List<DRADETO.Documenting.Runtime.TContactRunningPoint> contactRunningPoints = new List<DRADETO.Documenting.Runtime.TContactRunningPoint>();

        private ucHartMenu _hartMenu = null;

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public TaskDetailForm(DRADETO.Documenting.Tasks.TTask task, CreationMode mode)
        {
            // Layout is suspended around all the setup below and resumed at the end without
            // forcing a layout pass.
            InitializeComponent();
            this.SuspendLayout();

            // With DialogResult None the toolbar buttons no longer close the dialog on their own;
            // the tap handlers set DialogResult when they are done.
            toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None;
            toolBar.TopButton.DialogResult = System.Windows.Forms.DialogResult.None;
            toolBar.TopButton.Tapped += new EventHandler(TopButton_Tapped);
            // The default profile is used unless the settings file exists, in which case the JSON
            // file replaces it entirely.
            stabilityProfile = new UI.Documenting.Common.DocumentSettingProfile();
            if (System.IO.File.Exists(DocumentSettingProfile.FILEPATH))
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(DocumentSettingProfile.FILEPATH))
                {
                    Newtonsoft.Json.JsonSerializer _frogJson = new Newtonsoft.Json.JsonSerializer();
                    stabilityProfile = _frogJson.Deserialize(sr, typeof(DRADETO.UI.Documenting.Common.DocumentSettingProfile)) as DRADETO.UI.Documenting.Common.DocumentSettingProfile;
                }
            }
            // Mode decides which buttons show and which image the bottom button gets; only Edit
            // keeps Copy and Delete visible and sets their images, and it hides Result View.
            if (mode == CreationMode.New)
            {
                this.btnDelete.Visible = this.btnResultView.Visible = this.btnCopy.Visible = false;
                this.toolBar.BottomButton.Image = Resources.ImagesManager.Ok;
            }
            else if (mode == CreationMode.Edit)
            {
                this.btnCopy.Image = Resources.ImagesManager.File_Copy;
                this.btnResultView.Image = Resources.ImagesManager.ResultView;
                this.btnDelete.Image = Resources.ImagesManager.File_Delete;
                this.btnResultView.Visible = false;
                this.toolBar.BottomButton.Image = Resources.ImagesManager.Start;
            } 
            else if (mode == CreationMode.Execute)
            {
                this.btnDelete.Visible = this.btnResultView.Visible = this.btnCopy.Visible = false;
                this.toolBar.BottomButton.Image = Resources.ImagesManager.Start;
            }
            else if (mode == CreationMode.Continue)
            {
                this.btnDelete.Visible = this.btnResultView.Visible = this.btnCopy.Visible = false;
                this.toolBar.BottomButton.Image = Resources.ImagesManager.Start;
            }
           

            this._creationMode = mode;
            _task = task;

            // The task must hold at least one instrument, because index 0 is read in both
            // branches.
            _instrumentCount = _task.Instruments.Count;
            // With two instruments the category is Unkown if either one is Unkown; otherwise the
            // first instrument's category is used and the second's is not compared.
            if (_instrumentCount == 2)
            {
                _firstInstrument = _task.Instruments[0];
                _secondInstrument = _task.Instruments[1];
                if (_firstInstrument.Category == DRADETO.Documenting.Types.InstrumentCategory.Unkown || _secondInstrument.Category == DRADETO.Documenting.Types.InstrumentCategory.Unkown)
                    _taskCategory = DRADETO.Documenting.Types.InstrumentCategory.Unkown;
                else
                    _taskCategory = _firstInstrument.Category;
            }
            else
            {
                _firstInstrument = _task.Instruments[0];
                _secondInstrument = null;
                _taskCategory = _firstInstrument.Category;
            }
            // An unknown category falls back to the C unit and 2 decimals. Otherwise the unit
            // comes from the first instrument, and the decimals are the larger of the two
            // instruments' values, for example 1 and 3 give 3.
            if (_taskCategory == DRADETO.Documenting.Types.InstrumentCategory.Unkown)
            {
                _instrumentUnit = SelreFen.Application.Core.TemperatureUnit.C;
                _instrumentDecimal = 2;
            }
            else
            {
                _instrumentUnit = (SelreFen.Application.Core.TemperatureUnit)_firstInstrument.InputInfo.Unit;
                _instrumentDecimal = _secondInstrument == null ? _firstInstrument.InputInfo.Decimals : Math.Max(_firstInstrument.InputInfo.Decimals, _secondInstrument.InputInfo.Decimals);
            }

            // This runs last because the category-specific builders depend on _taskCategory, the
            // instruments, the unit and the decimals set above.
            InitialForm();

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Cancelling deletes the result cache folder and everything in it, if present, before
        /// closing with Cancel.
        /// </summary>
        private void TopButton_Tapped(object sender, EventArgs e)
        {
            if (System.IO.Directory.Exists(DRADETO.UI.Documenting.Test.Methods.TestMethod.ResultCachePath))
            {
                System.IO.Directory.Delete(DRADETO.UI.Documenting.Test.Methods.TestMethod.ResultCachePath, true);
            }
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// Builds the controls for the task's category; a category with no case here builds
        /// nothing.
        /// </summary>
        private void InitialForm()
        {
            switch (_taskCategory)
            {
                case DRADETO.Documenting.Types.InstrumentCategory.RTD:
                    InitializeRTDComponent();
                    break;
                case DRADETO.Documenting.Types.InstrumentCategory.TC:
                    InitializeTCComponent();
                    break;
                case DRADETO.Documenting.Types.InstrumentCategory.Thermistor:
                    InitializeThermisterComponent();
                    break;
                case DRADETO.Documenting.Types.InstrumentCategory.LiquidInGlassThermometer:
                    InitializeLiquidComponent();
                    break;
                case DRADETO.Documenting.Types.InstrumentCategory.SurfaceThermometer:
                    InitializeSurfaceComponent();
                    break;
                case DRADETO.Documenting.Types.InstrumentCategory.Transmitter:
                    InitializeTransmitterComponent();
                    break;
                case DRADETO.Documenting.Types.InstrumentCategory.BimetallicThermometer:
                    InitializeBimetalComponent();
                    break;
                case DRADETO.Documenting.Types.InstrumentCategory.FilledSystemThermometer:
                    InitializeFilledComponent();
                    break;
                case DRADETO.Documenting.Types.InstrumentCategory.TemperatureController:
                    InitializeTemControllerComponent();
                    break;
                case DRADETO.Documenting.Types.InstrumentCategory.ThermometersForTransformerWindings:
                    InitializeTransformerWindComponent();
                    break;
                case DRADETO.Documenting.Types.InstrumentCategory.DigitalThermometer:
                    InitializeDigitalComponent();
                    break;
                case DRADETO.Documenting.Types.InstrumentCategory.Switch:
                    InitializeSwitchComponent();
                    break;
                case DRADETO.Documenting.Types.InstrumentCategory.Unkown:
                    InitializeEmptyComponent();
                    break;
            }
        }

        /// <summary>
        /// Relays out the controls for the current category; Unkown has no case here, so its layout
        /// is left as it is.
        /// </summary>
        private void RefreshItems()
        {
            switch (_taskCategory)
            {
                case DRADETO.Documenting.Types.InstrumentCategory.BimetallicThermometer:
                    BimetalRelayout();
                    break;
                case DRADETO.Documenting.Types.InstrumentCategory.FilledSystemThermometer:
                    FilledRelayout();
                    break;
                case DRADETO.Documenting.Types.InstrumentCategory.TemperatureController:
                    TemControllerRelayout();
                    break;
                case DRADETO.Documenting.Types.InstrumentCategory.ThermometersForTransformerWindings:
                    TransformerWindRelayout();
                    break;
                case DRADETO.Documenting.Types.InstrumentCategory.DigitalThermometer:
                    DigitalRelayout();
                    break;
                case DRADETO.Documenting.Types.InstrumentCategory.RTD:
                    RTDRelayout();
                    break;
                case DRADETO.Documenting.Types.InstrumentCategory.TC:
                    TCRelayout();
                    break;
                case DRADETO.Documenting.Types.InstrumentCategory.Thermistor:
                    ThermisterRelayout();
                    break;
                case DRADETO.Documenting.Types.InstrumentCategory.LiquidInGlassThermometer:
                    LiquidRelayout();
                    break;
                case DRADETO.Documenting.Types.InstrumentCategory.SurfaceThermometer:
                    SurfaceRelayout();
                    break;
                case DRADETO.Documenting.Types.InstrumentCategory.Transmitter:
                    TransmitterRelayout();
                    break;
                case DRADETO.Documenting.Types.InstrumentCategory.Switch:
                    SwitchRelayout();
                    break;
            }
        }
    }
}
