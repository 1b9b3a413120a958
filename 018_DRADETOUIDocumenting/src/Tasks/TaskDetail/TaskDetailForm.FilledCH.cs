/*
 * Builds, loads and runs filled-system thermometer tasks. The event handlers read the form's
 * fields and call three helpers in a fixed order. GetFilledTaskParam fills standardSetting,
 * processSetting, contactSetting, testInfo and the contact values. LoadFilledCH sets the
 * controller reference, its decimals and outputCHs/contactCHs. GetFilledRunpointList then reads
 * those contact values and contactCHs to build contactRunningPoints, pointList and gragh. The
 * handlers that run a test pass all of this to TypicalTestForm as a modal dialog. When it closes,
 * they put the controller back into measure mode and restore its control parameters.
 */
using DRADETO.Core.Module;
using DRADETO.Core.Settings;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Runtime;
using DRADETO.Documenting.Tasks;
using DRADETO.Documenting.Types;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.UI.Documenting.Test;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SelreFen.Application.Core;

namespace DRADETO.UI.Documenting.Tasks.TaskDetail
{
    public partial class TaskDetailForm
    {
        /// <summary>
        /// 获取填充式温度任务的参数配置
        /// </summary>
        private void GetFilledTaskParam()
        {
            
            // Differences such as stability, offset and device stability are held in the
            // instrument unit, so they are converted to Celsius before they go into the standard
            // settings. The same settings object is used whether or not contacts are tested.
            standardSetting = new TStandardSettings(_controlRefType, (float)ConvertDiffToCelsius(_stability), (ushort)_stableTime,
                (float)ConvertDiffToCelsius(_controlOffset), 100, _isFirstCH1, (float)ConvertDiffToCelsius(_deviceStability),
                (ushort)_deviceStableTime);


            //如果设置了接点
            if (_indicationEnable && _contactEnable || _indicationEnable == false && _contactEnable == true)
            {
                processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, _firstSetpoints);
                // Clearing the list stops repeated calls, such as a second tap after a failed
                // channel load, from stacking up duplicate contact settings.
                contactSetting.Clear();
                // Any contact count other than 1 or 2 adds no contact settings, so testInfo is
                // built with an empty contact list.
                if (_contactCount == 1)
                {
                    // The contact value and its lower and upper band are stored in Celsius in form
                    // fields. GetFilledRunpointList later reads them to build the running points,
                    // so this method must run first.
                    firstContact = ConverToCelsius((_firstInstrument as FilledSystemThermometerInstrument).FirstContact);
                    firstContactLower = ConverToCelsius((_firstInstrument as FilledSystemThermometerInstrument).FirstContactLower);
                    firstContactUpper = ConverToCelsius((_firstInstrument as FilledSystemThermometerInstrument).FirstContactUpper);
                    contactSetting.Add(new TContactTestSettings((float)ConvertDiffToCelsius(_controlSlewRate), (float)firstContactLower, (float)firstContactUpper));
                }
                else if (_contactCount == 2)
                {
                    firstContact = ConverToCelsius((_firstInstrument as FilledSystemThermometerInstrument).FirstContact);
                    firstContactLower = ConverToCelsius((_firstInstrument as FilledSystemThermometerInstrument).FirstContactLower);
                    firstContactUpper = ConverToCelsius((_firstInstrument as FilledSystemThermometerInstrument).FirstContactUpper);
                    secondContact = ConverToCelsius((_firstInstrument as FilledSystemThermometerInstrument).SecondContact);
                    secondContactLower = ConverToCelsius((_firstInstrument as FilledSystemThermometerInstrument).SecondContactLower);
                    secondContactUpper = ConverToCelsius((_firstInstrument as FilledSystemThermometerInstrument).SecondContactUpper);
                    // Both contacts share the same slew rate, and each carries its own lower/upper
                    // band.
                    contactSetting.Add(new TContactTestSettings((float)ConvertDiffToCelsius(_controlSlewRate), (float)firstContactLower, (float)firstContactUpper));
                    contactSetting.Add(new TContactTestSettings((float)ConvertDiffToCelsius(_controlSlewRate), (float)secondContactLower, (float)secondContactUpper));
                }
                // This overload includes the contact settings, while the one in the else branch
                // leaves them out.
                testInfo = new TTestInfo(processSetting, standardSetting, contactSetting);
            }
            else// 如果只设置了校准点
            {
                processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, _firstSetpoints);
                testInfo = new TTestInfo(processSetting, standardSetting);
            }

            //设置使用校准点开关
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
        /// 加载填充式温度模块参数：控制参考温度源和CH端子
        /// </summary>
        private bool LoadFilledCH()
        {
            // Maps _controlRefType to a reference: 1 gives External, 2 gives Diff, and any other
            // value falls back to Internal.
            var controlRef = TemperatureReference.Internal;
            if(_controlRefType == 1)
                controlRef = TemperatureReference.External;
            else if(_controlRefType == 2)
                controlRef = TemperatureReference.Diff;
            if (Controller.Entity.SetControlTemperatureReference(controlRef) == false)
            {
                // The message is chosen by comparing the raw _controlRefType with Internal's
                // integer value. Returning false makes every caller stop before it builds points
                // or opens the test form.
                IMessageBox.Show(StringsManager.GetString(_controlRefType == (int)TemperatureReference.Internal ? "DRADETO_Task_LoadInnerFailed" : "DRADETO_Task_LoadExtFailed"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            int resolution;
            if (controlRef == TemperatureReference.Internal)
            {
                // The controller resolution is the instrument decimals plus one, capped at 2 for
                // the internal reference. For example, decimals 0 gives 1, decimals 1 gives 2 and
                // decimals 3 gives 2.
                resolution = _instrumentDecimal + 1 > 2 ? 2 : _instrumentDecimal + 1;
                ControlConfigSettings.ControlResolution = resolution;
                Controller.Entity.SetControllerDecimals(resolution);
            }
            else
            {
                // External and Diff references allow up to 3 decimals. For example, decimals 2
                // gives 3 and decimals 4 gives 3, and the result is stored under
                // ExternalResolution instead.
                resolution = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                ControlConfigSettings.ExternalResolution = resolution;
                Controller.Entity.SetControllerDecimals(resolution, controlRef);
            }

            //保证测试过程使用的单位与仪表单位一致
            if (Controller.Entity.Unit.Id != _instrumentUnit.Id)
                SystemSettings.SystemTemperatureUnit = _instrumentUnit;

            // The device reading is always typed in by hand, so the output channel is a manual
            // channel spanning the instrument's range with its digits and decimals.
            outputCHs = new BaseChannel[] { new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit, (double)_firstInstrument.InputInfo.Lrv, (double)_firstInstrument.InputInfo.Urv, _firstInstrument.InputInfo.Digits, _firstInstrument.InputInfo.Decimals) };

            if (_contactEnable)
            {
                // When contacts are enabled but the instrument has none, a manual placeholder
                // channel is used and both electrical channels are switched off.
                if (_contactCount == (int)ContactCount.None)
                {
                    contactCHs = new BaseChannel[] { new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit, (double)_firstInstrument.InputInfo.Lrv, (double)_firstInstrument.InputInfo.Urv, _firstInstrument.InputInfo.Digits, _firstInstrument.InputInfo.Decimals) };
                    Electricity.Entity.SetChannelsEnable(false, false);
                }
                else if (_contactCount == (int)ContactCount.One)
                {
                    // A single contact is wired to CHA or CHB according to _isFirstCH1, as a
                    // two-wire switch. Its index 0 in contactCHs matches the first running point.
                    contactCHs = new BaseChannel[] { _isFirstCH1 ? ElectricalChannel.CHA_Switch : ElectricalChannel.CHB_Switch };
                    var channel = new SwitchParams(_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, Wires.Two, SwitchCategory.Switch);
                    if (Electricity.Entity.LoadChannels(contactCHs[0] as ElectricalChannel, channel) == false)
                    {
                        IMessageBox.Show(StringsManager.GetString("DRADETO_Task_LoadCHFailed"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }
                }
                else if (_contactCount == (int)ContactCount.Two)
                {
                    // With two contacts, CHA always takes index 0 and CHB index 1, whatever
                    // _isFirstCH1 says.
                    contactCHs = new BaseChannel[] { ElectricalChannel.CHA_Switch, ElectricalChannel.CHB_Switch };
                    var channelA = new SwitchParams(ChannelGroup.CHA, Wires.Two, SwitchCategory.Switch);
                    var channelB = new SwitchParams(ChannelGroup.CHB, Wires.Two, SwitchCategory.Switch);
                    if (Electricity.Entity.LoadChannels(contactCHs[0] as ElectricalChannel, channelA, contactCHs[1] as ElectricalChannel, channelB) == false)
                    {
                        IMessageBox.Show(StringsManager.GetString("DRADETO_Task_LoadCHFailed"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }
                }
            }
            else
            {
                // When contacts are disabled, the same manual placeholder is used and the
                // electrical channels are switched off.
                contactCHs = new BaseChannel[] { new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit, (double)_firstInstrument.InputInfo.Lrv, (double)_firstInstrument.InputInfo.Urv, _firstInstrument.InputInfo.Digits, _firstInstrument.InputInfo.Decimals) };
                Electricity.Entity.SetChannelsEnable(false, false);
            }
            return true;
        }

        /// <summary>
        /// 获取填充式温度的点列表
        /// </summary>
        private void GetFilledRunpointList()
        {
            // This temporary list holds the raw contact values, rounded to the instrument
            // decimals. They are re-wrapped below with direction and channel information.
            List<TContactRunningPoint> pl = new List<TContactRunningPoint>();
            if (_contactCount == (int)ContactCount.One)
                pl.Add(new TContactRunningPoint(System.Guid.NewGuid(), new TValue(firstContact, _instrumentDecimal), firstContactLower, firstContactUpper, _controlSlewRate));
            else if (_contactCount == (int)ContactCount.Two)
            {
                pl.Add(new TContactRunningPoint(System.Guid.NewGuid(), new TValue(firstContact, _instrumentDecimal), firstContactLower, firstContactUpper, _controlSlewRate));
                pl.Add(new TContactRunningPoint(System.Guid.NewGuid(), new TValue(secondContact, _instrumentDecimal), secondContactLower, secondContactUpper, _controlSlewRate));
            }
            // The list is cleared even when contacts are disabled, so a stale list from an earlier
            // run is never handed to the test.
            contactRunningPoints.Clear();
            if (_contactEnable)
            {
                // The first contact is approached going UP and each later one going DOWN. Point i
                // uses contactCHs[i], so the number of contacts must match the channels that
                // LoadFilledCH set up. With no contacts, pl is empty and nothing is added.
                for (int i = 0; i < pl.Count; i++)
                    contactRunningPoints.Add(new TContactRunningPoint(System.Guid.NewGuid(), pl[i].SetValue, (i == 0) ? ProcessDirection.UP : ProcessDirection.DOWN, 0, false,
                       SwitchType.NO, pl[i].LowLimit, pl[i].HighLimit, pl[i].SlewRate, ProcessMode.NUpNDown, i, contactCHs[i], _task.Instruments[0].ErrorInfo));
                // Sorting happens after channels and indices are assigned, so list order can
                // differ from index order. For example, contacts 80 and 60 put the second point
                // (DOWN, CHB) first.
                contactRunningPoints = contactRunningPoints.OrderBy(p => p.SetValue).ToList();
            }

            // This repeats the flags from GetFilledTaskParam and picks the point-list constructor
            // to match. Indication-only uses the setpoints and shows no wiring image, contact-only
            // uses the contact points, and both uses both. All three are bounded by the
            // controller's setpoint limits.
            if (_indicationEnable && !_contactEnable)
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = false;
                testInfo.AnalogEnable = false;
                gragh = null;
                pointList = new TRunningPointList(_firstSetpoints, _stroke, (ushort)_repeat,
               (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
            else if (!_indicationEnable && _contactEnable)
            {
                testInfo.IndicationEnable = false;
                testInfo.ContactEnable = true;
                testInfo.AnalogEnable = false;
                gragh = _isFirstCH1 ? ImagesManager.BimetalOrFilledsystem_CH1 : ImagesManager.BimetalOrFilledsystem_CH2;
                pointList = new TRunningPointList(contactRunningPoints, (ushort)_repeat, _stroke, SwitchType.NO, _task.Instruments[0].ErrorInfo, Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
            else if (_indicationEnable && _contactEnable)
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = true;
                testInfo.AnalogEnable = false;
                gragh = _isFirstCH1 ? ImagesManager.BimetalOrFilledsystem_CH1 : ImagesManager.BimetalOrFilledsystem_CH2;
                pointList = new TRunningPointList(_firstSetpoints, contactRunningPoints, _stroke, (ushort)_repeat,
                (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval, SwitchType.NO, _task.Instruments[0].ErrorInfo, Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
        }

        /// <summary>
        /// Saves the task without running it: it creates a new TTask that reuses the current
        /// instruments, stores it and closes the dialog with OK.
        /// </summary>
        private void NewFilledTask_Tapped(object sender, System.EventArgs e)
        {
            SaveFilledProfile();
            GetFilledTaskParam();
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            DRADETO.Documenting.DataAccess.TableTasks.Add(_task);
            DialogResult = DialogResult.OK;
        }

        private void btnNewExecuteFilledTask_Tapped(object sender, System.EventArgs e)
        {
            SaveFilledProfile();
            GetFilledTaskParam();
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            // The task is stored before the channels load, so if LoadFilledCH fails the new task
            // stays in the table while the dialog remains open.
            DRADETO.Documenting.DataAccess.TableTasks.Add(_task);

            if (LoadFilledCH() == false)
                return;

            GetFilledRunpointList();
            var runningInfo = new TRunningInfo(gragh, StabilityCriteria.Reference, _task, pointList, Controller.Entity, outputCHs, contactRunningPoints);
            // ShowDialog blocks until the test ends. Only then is the controller returned to
            // measure mode and its control parameters restored.
            using (var testForm = new TypicalTestForm(_task.Name, runningInfo))
            {
                testForm.ShowDialog();
            }
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            DialogResult = DialogResult.OK;
        }

        private void RunFilledTask_Tapped(object sender, System.EventArgs e)
        {
            SaveFilledProfile();
            GetFilledTaskParam();
            // The existing task is updated instead of replaced. Its TestInfo is assigned and
            // written only after the channels load, so a load failure leaves the stored settings
            // as they were.
            _task.Name = _taskName;
            _task.Notes = _taskNote;

            if (LoadFilledCH() == false)
                return;

            GetFilledRunpointList();
            _task.TestInfo = testInfo;
            DRADETO.Documenting.DataAccess.TableTasks.Update(_task);

            var runningInfo = new TRunningInfo(gragh, StabilityCriteria.Reference, _task, pointList, Controller.Entity, outputCHs, contactRunningPoints);
            using (var testForm = new TypicalTestForm(_task.Name, runningInfo))
            {
                testForm.ShowDialog();
            }
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            // Unlike the create handlers, this one leaves DialogResult unset, so the form stays
            // open after the test.
            HighTemTip();
        }

        private void ExecuteFilledTask_Tapped(object sender, System.EventArgs e)
        {
            SaveFilledProfile();
            GetFilledTaskParam();
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            DRADETO.Documenting.DataAccess.TableTasks.Add(_task);

            if (LoadFilledCH() == false)
                return;

            GetFilledRunpointList();
            var runningInfo = new TRunningInfo(gragh, StabilityCriteria.Reference, _task, pointList, Controller.Entity, outputCHs, contactRunningPoints);
            using (var testForm = new TypicalTestForm(_task.Name, runningInfo))
            {
                testForm.ShowDialog();
            }
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            DialogResult = DialogResult.OK;
        }

        private void ContinueFilledTask_Tapped(object sender, System.EventArgs e)
        {
            // Continuing skips saving the profile and writing the task. It hands the earlier
            // results' process and contact point lists to TRunningInfo so the test can pick up
            // from them.
            GetFilledTaskParam();

            if (LoadFilledCH() == false)
                return;

            GetFilledRunpointList();
            var runningInfo = new TRunningInfo(gragh, StabilityCriteria.Reference, _task, pointList, Controller.Entity, outputCHs,
                _result.ResultData.ProcessResultPointLists, _result.ResultData.ContactResultPointLists, contactRunningPoints);
            using (var testForm = new TypicalTestForm(_task.Name, runningInfo))
            {
                testForm.ShowDialog();
            }
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            HighTemTip();
        }

    }
}
