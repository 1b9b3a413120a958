/*
 * Drives the liquid-bath variant of the task detail form. It lays out the editor rows on the
 * scrolling panel, writes the edited values to a JSON profile file, and turns them into test
 * settings, a running point list and output channels. Most toolbar handlers follow one chain: save
 * the profile, build testInfo, stop if the instruments' units differ, store the task, configure
 * the controller and channels, build pointList, then show a modal TypicalTestForm. The form fields
 * processSetting, standardSetting, testInfo, pointList and outputCHs carry results between these
 * steps, so the call order matters.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Newtonsoft.Json;
using System.IO;

using SelreFen.OS;
using SelreFen.IO.Log;
using DRADETO.Core.Settings;
using DRADETO.Core.Module;
using DRADETO.Module.Controller;
using DRADETO.UI.Components;
using DRADETO.Documenting;
using DRADETO.Documenting.Tasks;
using DRADETO.Documenting.Runtime;
using DRADETO.Documenting.Types;
using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Documenting.Test;
using DRADETO.UI.Documenting.Tasks.Profile;
using DRADETO.Documenting.DataAccess;
using DRADETO.Documenting.Tools;
using DRADETO.Resources;

namespace DRADETO.UI.Documenting.Tasks.TaskDetail
{
    public partial class TaskDetailForm : DRADETO.Windows.Forms.ucForm
    {

        /// <summary>
        /// Stacks the section headers and list items top to bottom at x=5. Each row's height
        /// advances pos, so a row's position depends on every row above it.
        /// </summary>
        private void LiquidRelayout()
        {
            // Layout is suspended while many Location changes are made and resumed at the end, so
            // the panel lays out once instead of per row.
            pnl.SuspendLayout();

            // nPos is the current vertical scroll offset. Starting pos at its negative shifts
            // every row up by the scrolled amount, which keeps the visible part in place.
            int tmpScrollPos = pnl.GetScrollInfo().nPos;
            int pos = -tmpScrollPos;

            lblBasicInfo.Visible = true;
            lblBasicInfo.Location = new Point(5, pos);
            pos += lblBasicInfo.Height;

            liBasicInfo.Visible=true;
            liBasicInfo.Location = new Point(5, pos);
            pos += liBasicInfo.Height;

            lblControlSetting.Visible = true;
            lblControlSetting.Location = new Point(5, pos);
            pos += lblControlSetting.Height;

            liControlSetting.Visible=true;
            liControlSetting.Location = new Point(5, pos);
            pos += liControlSetting.Height;

            lblDeviceSetting.Visible = true;
            lblDeviceSetting.Location = new Point(5, pos);
            pos += lblDeviceSetting.Height;

            liDevice1.Visible = true;
            liDevice1.Location = new Point(5, pos);
            pos += liDevice1.Height;

            // The second device row takes space in the stack only when a second instrument exists.
            if (_secondInstrument != null)
            {
                liDevice2.Visible = true;
                liDevice2.Location = new Point(5, pos);
                pos += liDevice2.Height;
            }

            // The combined device-setting row is not used in the liquid layout, so it is hidden.
            liDeviceSetting.Visible = false;

            lblSetpoints.Visible = true;
            lblSetpoints.Location = new Point(5, pos);
            pos += lblSetpoints.Height;

            liSetpoints.Visible = true;
            liSetpoints.Location = new Point(5, pos);
            pos += liSetpoints.Height;

            // The scroll range is rebuilt from the stacked height: the position is kept, the page
            // equals the panel height, and the maximum is pos plus the offset. Example: offset 100
            // and rows ending at pos 500 give a maximum of 600, the full content height.
            pnl.SetScrollInfo(new SCROLLINFO(tmpScrollPos, pnl.Height, 0, pos + tmpScrollPos));
            pnl.ResumeLayout();
        }

        /// <summary>
        /// Copies the editor fields into _liquidProfile and overwrites the profile file, so the
        /// next new task starts from these values. Tolerances and offsets are converted to Celsius
        /// differences before storing. SecondSetpoints is written only when a second instrument
        /// exists; otherwise the profile keeps its previous value.
        /// </summary>
        private void SaveLiquidProfile()
        {
            _liquidProfile.Name = _taskName;

            _liquidProfile.Stroke = _stroke;
            _liquidProfile.Repeat = _repeat;
            _liquidProfile.DwellTime = _dwellTime;
            _liquidProfile.ReadingTimes = _readingTimes;
            _liquidProfile.ReadingInterval = _readingInterval;
            _liquidProfile.ControllerRefType = _controlRefType;
            _liquidProfile.Stability = ConvertDiffToCelsius(_stability);
            _liquidProfile.StableTime = _stableTime;
            _liquidProfile.ControlOffset = ConvertDiffToCelsius(_controlOffset);
            _liquidProfile.DeviceStability = ConvertDiffToCelsius(_deviceStability);
            _liquidProfile.DeviceStableTime = _deviceStableTime;

            _liquidProfile.FirstSetpoints = TaskHelper.GetSetpointsArray(_firstSetpoints);
            if (_secondInstrument != null) _liquidProfile.SecondSetpoints = TaskHelper.GetSetpointsArray(_secondSetpoints);

            // With append set to false, the file is truncated. The using block closes the writer
            // even if serialization throws.
            using (StreamWriter sw = new StreamWriter(LiquidTaskProfile.FILEPATH, false))
            {
                JsonSerializer js = new JsonSerializer();

                js.Serialize(sw, _liquidProfile);
            }
        }

        /// <summary>
        /// Builds testInfo from the editor fields. If both instruments exist and their input units
        /// differ, it shows a message and returns early. In that case processSetting,
        /// standardSetting and testInfo keep their previous values, and callers stop.
        /// </summary>
        private void GetLiquidTaskParam()
        {
            if (LiquidUnitsDiffer())
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Task_TwoDeviceUnitDiff"),
                    StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }

            // With a second instrument, the overload that also takes _secondSetpoints is used.
            // Counts and times are narrowed to ushort by casts.
            if (_secondInstrument != null)
                processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime,
                    (ushort)_readingTimes, (ushort)_readingInterval, _firstSetpoints, _secondSetpoints);
            else
                processSetting = new TProcessTestSettings(_stroke, (ushort)_repeat, (ushort)_dwellTime,
                    (ushort)_readingTimes, (ushort)_readingInterval, _firstSetpoints);

            // Stability, offset and device stability are converted to Celsius and to float before
            // they go into the standard settings.
            standardSetting = new TStandardSettings(_controlRefType, (float)ConvertDiffToCelsius(_stability),
                (ushort)_stableTime, (float)ConvertDiffToCelsius(_controlOffset), 100f, _isFirstCH1,
                (float)ConvertDiffToCelsius(_deviceStability), (ushort)_deviceStableTime);

            // testInfo wraps the two settings objects just built. The handlers pass it on to
            // TTask.
            testInfo = new TTestInfo(processSetting, standardSetting);
        }

        /// <summary>
        /// Returns true only when both instruments exist and their input unit ids differ; with one
        /// instrument it is false. Handlers call it again after GetLiquidTaskParam because that
        /// method returns without signalling the rejection.
        /// </summary>
        private bool LiquidUnitsDiffer()
        {
            return _firstInstrument != null && _secondInstrument != null && _firstInstrument.InputInfo.Unit.Id != _secondInstrument.InputInfo.Unit.Id;
        }

        /// <summary>
        /// Builds pointList from the setpoint lists and the process values. The controller's
        /// no-limit bounds are passed as setpoint limits. The two-list overload is used only when a
        /// second instrument exists.
        /// </summary>
        private void GetLiquidRunpointList()
        {
            if (_secondInstrument == null)
            {
                pointList = new TRunningPointList(_firstSetpoints, _stroke, (ushort)_repeat,
                    (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval,
                    Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
            else
            {
                pointList = new TRunningPointList(_firstSetpoints, _secondSetpoints, _stroke, (ushort)_repeat,
                    (ushort)_dwellTime, (ushort)_readingTimes, (ushort)_readingInterval,
                    Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
        }

        /// <summary>
        /// Prepares the controller and output channels before a run. If the controller rejects the
        /// reference, it shows a warning and returns false without building channels. Reference
        /// type 1 maps to External, 2 maps to Diff, and any other value maps to Internal.
        /// </summary>
        private bool LoadLiquidCH()
        {
            TemperatureReference controlReference = TemperatureReference.Internal;
            if (_controlRefType == 1)
                controlReference = TemperatureReference.External;
            else if (_controlRefType == 2)
                controlReference = TemperatureReference.Diff;

            if (!Controller.Entity.SetControlTemperatureReference(controlReference))
            {
                // Any non-zero reference type shows the external failure text, including Diff.
                IMessageBox.Show(StringsManager.GetString(_controlRefType == 0? "DRADETO_Task_LoadInnerFailed": "DRADETO_Task_LoadExtFailed"),
                StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
                return false;
            }

            //如果是内控，控制器分辨率不得小于默认值，否则会影响精度
            int controllerResolution;
            if (controlReference == TemperatureReference.Internal)
            {
                // Resolution is the instrument's decimals plus one, capped at 2 for internal
                // control. Example: 0 decimals gives 1, and 3 decimals gives 2.
                controllerResolution = _instrumentDecimal + 1 > 2 ? 2 : _instrumentDecimal + 1;
                ControlConfigSettings.ControlResolution = controllerResolution;
                Controller.Entity.SetControllerDecimals(controllerResolution);
            }
            else
            {
                // External and differential control cap at 3 and store the result in a separate
                // setting. Example: 1 decimal gives 2, and 4 decimals gives 3.
                controllerResolution = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                ControlConfigSettings.ExternalResolution = controllerResolution;
                Controller.Entity.SetControllerDecimals(controllerResolution, controlReference);
            }

            // The system temperature unit is switched to the instrument's unit only when the
            // controller's unit id differs.
            if (Controller.Entity.Unit.Id != _instrumentUnit.Id)
                SystemSettings.SystemTemperatureUnit = _instrumentUnit;

            // Builds one manual input channel per instrument, with an empty name and the
            // instrument's input unit, range, digits and decimals. _firstInstrument must be
            // non-null here.
            if (_secondInstrument == null)
            {
                outputCHs = new BaseChannel[1];
                outputCHs[0] = new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit,(double)_firstInstrument.InputInfo.Lrv,
                    (double)_firstInstrument.InputInfo.Urv, _firstInstrument.InputInfo.Digits,_firstInstrument.InputInfo.Decimals);
            }
            else
            {
                outputCHs = new BaseChannel[2];
                outputCHs[0] = new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit,
                    (double)_firstInstrument.InputInfo.Lrv, (double)_firstInstrument.InputInfo.Urv, _firstInstrument.InputInfo.Digits,
                    _firstInstrument.InputInfo.Decimals);
                outputCHs[1] = new ManualInputChannel(string.Empty, _secondInstrument.InputInfo.Unit,
                    (double)_secondInstrument.InputInfo.Lrv, (double)_secondInstrument.InputInfo.Urv, _secondInstrument.InputInfo.Digits,
                    _secondInstrument.InputInfo.Decimals);
            }

            // The module channels are disabled only on the success path, after outputCHs is built.
            Module.Electric.Electricity.Entity.SetChannelsEnable(false, false);//关闭模块通道
            
            return true;
        }

        /// <summary>
        /// Saves a new task without running it. If GetLiquidTaskParam rejects mismatched
        /// units, no task is added.
        /// </summary>
        private void NewLiquidTask_Tapped(object sender, EventArgs e)
        {
            // The profile is written before the unit check, so a rejected click still updates the
            // saved profile.
            SaveLiquidProfile();

            GetLiquidTaskParam();
            if (LiquidUnitsDiffer())
                return;

            // A new TTask replaces _task and keeps the instruments of the task the form was opened
            // with.
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);

            TableTasks.Add(_task);

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Adds the task like the New handler, then runs it at once. If LoadLiquidCH fails, the
        /// task stays stored but is not run, and the dialog stays open.
        /// </summary>
        private void btnNewExecuteLiquidTask_Tapped(object sender, EventArgs e)
        {
            SaveLiquidProfile();

            GetLiquidTaskParam();
            if (LiquidUnitsDiffer())
                return;
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            TableTasks.Add(_task);

            // Must run before GetLiquidRunpointList and TRunningInfo because it fills outputCHs.
            if (!LoadLiquidCH())
                return;

            GetLiquidRunpointList();

            // Passes a null image and default stability criteria. pointList and outputCHs come
            // from the two preceding calls.
            TRunningInfo runningInfo = new TRunningInfo((Image)null, default(StabilityCriteria), _task,
                pointList, Controller.Entity, outputCHs);

            TestForm testForm = new TypicalTestForm(_task.Name, runningInfo);
            // ShowDialog blocks until the test form closes. Modal forms are not disposed on close,
            // hence the explicit Dispose.
            testForm.ShowDialog();

            testForm.Dispose();
            testForm = null;

            // The controller is returned to measure mode and its control parameters are restored
            // after every run, whatever the test result.
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Edit mode: updates the existing task in place instead of adding a new one, then runs it.
        /// DialogResult is not set, so the form stays open, and HighTemTip is called after the run.
        /// </summary>
        void RunLiquidTask_Tapped(object sender, EventArgs e)
        {
            SaveLiquidProfile();

            GetLiquidTaskParam();
            if (LiquidUnitsDiffer())
                return;

            _task.Name = _taskName;
            _task.Notes = _taskNote;
            _task.TestInfo = testInfo;

            TableTasks.Update(_task);

            if (!LoadLiquidCH())
                return;

            GetLiquidRunpointList();

            TRunningInfo runningInfo = new TRunningInfo((Image)null, default(StabilityCriteria), _task,
                pointList, Controller.Entity, outputCHs);

            TestForm testForm = new TypicalTestForm(_task.Name, runningInfo);
            testForm.ShowDialog();

            testForm.Dispose();
            testForm = null;

            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();

            HighTemTip();
        }

        /// <summary>
        /// Execute mode: stores the edited values as a new task, runs it, and then closes the form
        /// with OK.
        /// </summary>
        private void ExecuteLiquidTask_Tapped(object sender, EventArgs e)
        {
            SaveLiquidProfile();

            GetLiquidTaskParam();
            if (LiquidUnitsDiffer())
                return;
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            TableTasks.Add(_task);

            if (!LoadLiquidCH())
                return;

            GetLiquidRunpointList();

            TRunningInfo runningInfo = new TRunningInfo((Image)null, default(StabilityCriteria), _task,
                pointList, Controller.Entity, outputCHs);

            TestForm testForm = new TypicalTestForm(_task.Name, runningInfo);
            testForm.ShowDialog();

            testForm.Dispose();
            testForm = null;

            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Resumes a stored task without saving the profile or the task. Earlier result point lists
        /// are passed into TRunningInfo so the run carries on from them.
        /// </summary>
        private void ContinueLiquidTask_Tapped(object sender, EventArgs e)
        {
            GetLiquidTaskParam();
            if (LiquidUnitsDiffer())
                return;

            if (!LoadLiquidCH())
                return;

            GetLiquidRunpointList();

            TRunningInfo runningInfo = null;
            // With two or more instruments, the result lists are ordered by instrument, and the
            // one whose DUTId matches Instruments[0] goes first. Example: if _result belongs to
            // Instruments[1], _otherResult's lists come first.
            if (_task.InstrumentsCount >= 2)
            {
                if (_result.DUTId == _task.Instruments[0].Id)
                    runningInfo = new TRunningInfo((Image)null, default(StabilityCriteria), _task,
                        pointList, Controller.Entity, outputCHs, _result.ResultData.ProcessResultPointLists,
                        _otherResult.ResultData.ProcessResultPointLists);
                else
                    runningInfo = new TRunningInfo((Image)null, default(StabilityCriteria), _task,
                        pointList, Controller.Entity, outputCHs, _otherResult.ResultData.ProcessResultPointLists,
                        _result.ResultData.ProcessResultPointLists);
            }
            else
            {
                // With a single instrument, only _result's point lists are passed.
                runningInfo = new TRunningInfo((Image)null, default(StabilityCriteria), _task,
                        pointList, Controller.Entity, outputCHs, _result.ResultData.ProcessResultPointLists);
            }

            TestForm testForm = new TypicalTestForm(_task.Name, runningInfo);
            testForm.ShowDialog();

            testForm.Dispose();
            testForm = null;

            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();

            HighTemTip();
        }
    }
}
