/*
 * Sets up and runs two kinds of calibration task from this form: transformer winding thermometer
 * tasks and filled system thermometer tasks. For winding tasks, each button handler saves the
 * profile and reads the form's parameters. It then stores or updates the task and configures the
 * controller and channels through LoadTransformerWindCH. Next it builds the running points through
 * GetTransformerWindRunpointList, runs TypicalTestForm modally, and finally returns the controller
 * to measuring and restores its control parameters. Shared fields such as contactCHs,
 * contactRunningPoints, pointList, gragh and testInfo carry results between these steps, so
 * LoadTransformerWindCH must succeed before the point list is built. For filled tasks,
 * InitializeFilledComponent reads a JSON profile and fills the fields, FilledRelayout stacks the
 * visible items, and SaveFilledProfile writes the fields back to the same file.
 */
using DRADETO.Core.Module;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Results;
using DRADETO.Documenting.Runtime;
using DRADETO.Documenting.Serialization.DITasks;
using DRADETO.Documenting.Tasks;
using DRADETO.Documenting.Tools;
using DRADETO.Documenting.Types;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using DRADETO.Resources;
using DRADETO.UI.Components;
using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Documenting.Test;
using DRADETO.UI.Documenting.Tasks.Profile;
using DRADETO.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using DRADETO.Documenting.DataAccess;
using DRADETO.Module.Controller;
using SelreFen.Application.Core;
using DRADETO.Core.Settings;
using SelreFen.OS;

namespace DRADETO.UI.Documenting.Tasks.TaskDetail
{
    public partial class TaskDetailForm : ucForm
    {
        #region methods

        #region 绕组变送器收尾工作

        /// <summary>
        /// 主通道，设温度基准范围，设控制温度通道，设置仪表小数位数，输入通道通道
        /// </summary>
        private bool LoadTransformerWindCH()
        {
            // Maps _controlRefType onto the controller reference: 1 gives External, 2 gives Diff,
            // and any other value, including 0, keeps Internal.
            TemperatureReference tmpRef = TemperatureReference.Internal;
            if (_controlRefType == 1)
                tmpRef = TemperatureReference.External;
            else if (_controlRefType == 2)
                tmpRef = TemperatureReference.Diff;
            if (!Controller.Entity.SetControlTemperatureReference(tmpRef))
            {
                // The message key depends only on whether _controlRefType is 0, so both External
                // and Diff failures show the external message.
                IMessageBox.Show(
                    StringsManager.GetString(_controlRefType == 0 ? "DRADETO_Task_LoadInnerFailed" : "DRADETO_Task_LoadExtFailed"),
                    StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Returning false makes every calling handler stop before the point list is built
                // and the test form is shown.
                return false;
            }
            else
            {
                int decimals;
                if (tmpRef == TemperatureReference.Internal)
                {
                    // The internal resolution is one more than the instrument's decimals, capped
                    // at 2; for example, 1 decimal gives 2, and 3 decimals also gives 2.
                    decimals = _instrumentDecimal + 1 > 2 ? 2 : _instrumentDecimal + 1;
                    ControlConfigSettings.ControlResolution = decimals;
                    Controller.Entity.SetControllerDecimals(decimals);
                }
                else
                {
                    // External and differential references allow one more digit, capped at 3; for
                    // example, 1 gives 2, 2 gives 3, and 4 gives 3. The reference is passed along
                    // so the controller applies the value to that reference.
                    decimals = _instrumentDecimal + 1 > 3 ? 3 : _instrumentDecimal + 1;
                    ControlConfigSettings.ExternalResolution = decimals;
                    Controller.Entity.SetControllerDecimals(decimals, tmpRef);
                }
                // Compares by unit Id, and switches the system temperature unit to the
                // instrument's unit only when they differ.
                if (Controller.Entity.Unit.Id != _instrumentUnit.Id)
                    SystemSettings.SystemTemperatureUnit = _instrumentUnit;
                // The single output channel is a manual input with an empty name, using the first
                // instrument's unit, Lrv to Urv range, digits and decimals, so readings are
                // entered by hand.
                outputCHs =
                    new BaseChannel[]
                    {
                        new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit,
                                                (double)_firstInstrument.InputInfo.Lrv,
                                                (double)_firstInstrument.InputInfo.Urv, _firstInstrument.InputInfo.Digits,
                                                _firstInstrument.InputInfo.Decimals)
                    };
                if (_contactEnable)
                {
                    // Contacts are enabled but the instrument has none, so a manual placeholder
                    // fills contactCHs and both electrical channels are switched off.
                    if (_contactCount == 0)
                    {
                        contactCHs =
                            new BaseChannel[]
                            {
                                new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit,
                                                        (double)_firstInstrument.InputInfo.Lrv,
                                                        (double)_firstInstrument.InputInfo.Urv,
                                                        _firstInstrument.InputInfo.Digits,
                                                        _firstInstrument.InputInfo.Decimals)
                            };
                        Electricity.Entity.SetChannelsEnable(false, false);
                    }
                    else if (_contactCount == 1)
                    {
                        // With one contact, _isFirstCH1 picks the CHA or CHB switch channel, and
                        // it is loaded as a two-wire switch; the second channel slot is passed as
                        // null.
                        contactCHs = new BaseChannel[] { _isFirstCH1 ? ElectricalChannel.CHA_Switch : ElectricalChannel.CHB_Switch };
                        SwitchParams sp = new SwitchParams(_isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, Wires.Two, SwitchCategory.Switch);
                        if (!Electricity.Entity.LoadChannels(contactCHs[0] as ElectricalChannel, sp, (ElectricalChannel)null, (ElectricChannelParams)null, true))
                        {
                            IMessageBox.Show(StringsManager.GetString("DRADETO_Task_LoadCHFailed"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                    else if (_contactCount == 2)
                    {
                        // CHA comes first and CHB second, and this order matters because
                        // GetTransformerWindRunpointList pairs contactCHs[i] with the i-th contact
                        // point.
                        contactCHs = new BaseChannel[] { ElectricalChannel.CHA_Switch, ElectricalChannel.CHB_Switch };
                        SwitchParams spA = new SwitchParams(ChannelGroup.CHA, Wires.Two, SwitchCategory.Switch);
                        SwitchParams spB = new SwitchParams(ChannelGroup.CHB, Wires.Two, SwitchCategory.Switch);
                        if (!Electricity.Entity.LoadChannels(contactCHs[0] as ElectricalChannel, spA, contactCHs[1] as ElectricalChannel, spB, true))
                        {
                            IMessageBox.Show(StringsManager.GetString("DRADETO_Task_LoadCHFailed"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                }
                else
                {
                    // With contacts disabled, the same manual placeholder is used and the
                    // electrical channels are switched off, so contactCHs is never left from an
                    // earlier run in this branch.
                    contactCHs =
                        new BaseChannel[]
                        {
                            new ManualInputChannel(string.Empty, _firstInstrument.InputInfo.Unit,
                                                    (double)_firstInstrument.InputInfo.Lrv,
                                                    (double)_firstInstrument.InputInfo.Urv,
                                                    _firstInstrument.InputInfo.Digits,
                                                    _firstInstrument.InputInfo.Decimals)
                        };
                    Electricity.Entity.SetChannelsEnable(false, false);
                }
                return true;
            }
        }

        /// <summary>
        /// 获取测量过程信息
        /// </summary>
        private void GetTransformerWindRunpointList()
        {
            // Builds the raw contact points from the form's contact values, rounded to the
            // instrument decimals, with their limits and the shared slew rate; a _contactCount of
            // 0 leaves the list empty.
            List<TContactRunningPoint> contactPoints = new List<TContactRunningPoint>();
            if (_contactCount == 1)
                contactPoints.Add(new TContactRunningPoint(Guid.NewGuid(), new TValue(firstContact, _instrumentDecimal), firstContactLower, firstContactUpper, _controlSlewRate));
            else if (_contactCount == 2)
            {
                contactPoints.Add(new TContactRunningPoint(Guid.NewGuid(), new TValue(firstContact, _instrumentDecimal), firstContactLower, firstContactUpper, _controlSlewRate));
                contactPoints.Add(new TContactRunningPoint(Guid.NewGuid(), new TValue(secondContact, _instrumentDecimal), secondContactLower, secondContactUpper, _controlSlewRate));
            }
            // The list is cleared every time, so with contacts disabled an empty list reaches
            // TRunningInfo.
            contactRunningPoints.Clear();
            if (_contactEnable)
            {
                for (int i = 0; i < contactPoints.Count; i++)
                {
                    // The first point is tested rising and any later one falling. Index i selects
                    // contactCHs[i], which LoadTransformerWindCH sized to _contactCount, so it
                    // must have run first.
                    contactRunningPoints.Add(new TContactRunningPoint(
                            Guid.NewGuid(),
                            contactPoints[i].SetValue,
                            i == 0 ? ProcessDirection.UP : ProcessDirection.DOWN,
                            0,
                            false,
                            SwitchType.NO,
                            contactPoints[i].LowLimit,
                            contactPoints[i].HighLimit,
                            contactPoints[i].SlewRate,
                            ProcessMode.NUpNDown,
                            i,
                            contactCHs[i],
                            _task.Instruments[0].ErrorInfo));
                }
                // Sorting happens after direction and index are assigned, so they move with their
                // point. For example, with a first contact at 90 (UP, index 0) and a second at 80
                // (DOWN, index 1), the 80 point comes first but keeps DOWN and index 1.
                contactRunningPoints = contactRunningPoints.OrderBy(c => c.SetValue).ToList();
            }
            // Only three flag combinations are handled; if both indication and contact are off,
            // testInfo flags, gragh and pointList keep whatever values they had before.
            if (_indicationEnable && !_contactEnable)
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = false;
                testInfo.AnalogEnable = false;
                // Indication-only runs show no wiring image, and the point list holds only the
                // setpoints with their dwell and reading settings.
                gragh = null;
                pointList = new TRunningPointList(_firstSetpoints, _stroke, (UInt16)_repeat,
                    (UInt16)_dwellTime, (UInt16)_readingTimes, (UInt16)_readingInterval,
                    Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
            else if (!_indicationEnable && _contactEnable)
            {
                testInfo.IndicationEnable = false;
                testInfo.ContactEnable = true;
                testInfo.AnalogEnable = false;
                // The wiring image follows which channel group carries the first contact.
                gragh = _isFirstCH1 ? ImagesManager.ThermometerForTransformerWindings_CH1 : ImagesManager.ThermometerForTransformerWindings_CH2;
                pointList = new TRunningPointList(contactRunningPoints,
                    (UInt16)_repeat, _stroke, SwitchType.NO, _task.Instruments[0].ErrorInfo,
                    Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
            else if (_indicationEnable && _contactEnable)
            {
                testInfo.IndicationEnable = true;
                testInfo.ContactEnable = true;
                testInfo.AnalogEnable = false;
                gragh = _isFirstCH1 ? ImagesManager.ThermometerForTransformerWindings_CH1 : ImagesManager.ThermometerForTransformerWindings_CH2;
                // The combined list holds both the setpoints and the sorted contact points, with
                // normally open switches and the first instrument's error limits.
                pointList = new TRunningPointList(_firstSetpoints, contactRunningPoints,
                    _stroke, (UInt16)_repeat, (UInt16)_dwellTime, (UInt16)_readingTimes, (UInt16)_readingInterval,
                    SwitchType.NO, _task.Instruments[0].ErrorInfo,
                    Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);

            }
        }

        /// <summary>
        /// Saves the task as a new record and closes the dialog with OK without loading channels or
        /// running anything.
        /// </summary>
        private void NewTransformerWindTask_Tapped(object sender, EventArgs e)
        {
            SaveTransformerWindProfile();

            GetTransformerWindTaskParam();
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            TableTasks.Add((DITask)_task);
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The new task is stored before the channels are loaded, so if loading fails the record
        /// stays in the table and the dialog remains open.
        /// </summary>
        private void btnNewExecuteTransformerWindTask_Tapped(object sender, EventArgs e)
        {
            SaveTransformerWindProfile();

            GetTransformerWindTaskParam();
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            TableTasks.Add((DITask)_task);
            if (!LoadTransformerWindCH())
                return;
            GetTransformerWindRunpointList();

            TRunningInfo pInfo = new TRunningInfo(gragh, StabilityCriteria.Reference,
                _task, pointList, Controller.Entity, outputCHs, contactRunningPoints);
            // The test form blocks until it closes. Afterwards the controller is returned to
            // measuring and its saved control parameters are restored, whatever the test outcome.
            TestForm form = new TypicalTestForm(_task.Name, pInfo);
            form.ShowDialog();
            form.Dispose();
            form = null;
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Edit mode changes the existing task in place. TestInfo is assigned after the point list
        /// is built because that step sets its enable flags, and the table is updated only after
        /// the channels load successfully.
        /// </summary>
        private void RunTransformerWindTask_Tapped(object sender, EventArgs e)
        {
            SaveTransformerWindProfile();

            GetTransformerWindTaskParam();
            _task.Name = _taskName;
            _task.Notes = _taskNote;
            if (!LoadTransformerWindCH())
                return;
            GetTransformerWindRunpointList();
            _task.TestInfo = testInfo;
            TableTasks.Update((DITask)_task);

            TRunningInfo pInfo = new TRunningInfo(gragh, StabilityCriteria.Reference,
                _task, pointList, Controller.Entity, outputCHs, contactRunningPoints);
            TestForm form = new TypicalTestForm(_task.Name, pInfo);
            form.ShowDialog();
            form.Dispose();
            form = null;
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            // Unlike the new and execute handlers, this one leaves the dialog open and finishes
            // with HighTemTip.
            HighTemTip();
        }

        /// <summary>
        /// Follows the same sequence as the new-and-execute button: it adds a fresh task record,
        /// runs it, and closes with OK.
        /// </summary>
        private void ExecuteTransformerWindTask_Tapped(object sender, EventArgs e)
        {
            SaveTransformerWindProfile();

            GetTransformerWindTaskParam();
            _task = new TTask(_taskName, _taskNote, testInfo, _task.Instruments);
            TableTasks.Add((DITask)_task);
            if (!LoadTransformerWindCH())
                return;
            GetTransformerWindRunpointList();

            TRunningInfo pInfo = new TRunningInfo(gragh, StabilityCriteria.Reference,
                _task, pointList, Controller.Entity, outputCHs, contactRunningPoints);
            TestForm form = new TypicalTestForm(_task.Name, pInfo);
            form.ShowDialog();
            form.Dispose();
            form = null;
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Continuing writes neither the profile nor the table. It passes the earlier result's
        /// process and contact point lists so the test form resumes with the data already gathered.
        /// </summary>
        private void ContinueTransformerWindTask_Tapped(object sender, EventArgs e)
        {
            GetTransformerWindTaskParam();
            if (!LoadTransformerWindCH())
                return;
            GetTransformerWindRunpointList();

            TRunningInfo pInfo = new TRunningInfo(gragh, StabilityCriteria.Reference, _task, pointList, Controller.Entity,
                outputCHs, _result.ResultData.ProcessResultPointLists, _result.ResultData.ContactResultPointLists, contactRunningPoints);
            TestForm form = new TypicalTestForm(_task.Name, pInfo);
            form.ShowDialog();
            form.Dispose();
            form = null;
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            HighTemTip();
        }
        #endregion

        #region 填充体收尾工作

        /// <summary>
        /// 初始化填充体组件
        /// </summary>
        private void InitializeFilledComponent()
        {
            // A default profile is used unless the JSON file exists, in which case the
            // deserialized profile replaces it.
            _filledProfile = new FilledTaskProfile();
            if (File.Exists(FilledTaskProfile.FILEPATH))
            {
                using (StreamReader sr = new StreamReader(FilledTaskProfile.FILEPATH))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    _filledProfile = serializer.Deserialize(sr, typeof(FilledTaskProfile)) as FilledTaskProfile;
                }
            }
            // New and Execute start from the saved profile; only New shows the extra start button,
            // which runs the task right after creating it.
            if (_creationMode == CreationMode.New || _creationMode == CreationMode.Execute)
            {
                if (_creationMode == CreationMode.New)
                {
                    btnNewExecute.Visible = true;
                    btnNewExecute.Image = ImagesManager.Start;
                    btnNewExecute.Tapped += btnNewExecuteFilledTask_Tapped;
                    toolBar.BottomButton.Tapped += NewFilledTask_Tapped;
                }
                else
                    toolBar.BottomButton.Tapped += ExecuteFilledTask_Tapped;
                // The name is built from the last saved profile name, increased by a number, so
                // repeated creations do not reuse the same name.
                _taskName = TaskHelper.GenerateNameIncreasedByNumber(_filledProfile.Name);
                _taskNote = "";
                _stroke = _filledProfile.Stroke;
                _repeat = _filledProfile.Repeat;
                _dwellTime = _filledProfile.DwellTime;
                _readingTimes = _filledProfile.ReadingTimes;
                _readingInterval = _filledProfile.ReadingInterval;
                _controlRefType = _filledProfile.ControllerRefType;
                // The profile stores differential values in Celsius, and they are converted to the
                // instrument unit here; SaveFilledProfile converts them back.
                _stability = ConvertDiffToInsUnit(_filledProfile.Stability);
                _stableTime = _filledProfile.StableTime;
                _controlOffset = ConvertDiffToInsUnit(_filledProfile.ControlOffset);
                _controlSlewRate = ConvertDiffToInsUnit(_filledProfile.ControlSpeed);
                _deviceStability = ConvertDiffToInsUnit(_filledProfile.DeviceStability);
                _deviceStableTime = _filledProfile.DeviceStableTime;
                _isFirstCH1 = _filledProfile.IsFirstContactCH1Group;
                // New filled tasks always start with indication on and contacts off.
                _indicationEnable = true;
                _contactEnable = false;
                // AddRange appends, so any points already in _firstSetpoints stay ahead of these.
                _firstSetpoints.AddRange(TaskHelper.GetCalPoints(_filledProfile.FirstSetpoints, _instrumentDecimal));
            }
            else if (_creationMode == CreationMode.Edit || _creationMode == CreationMode.Continue)
            {
                if (_creationMode == CreationMode.Edit)
                    toolBar.BottomButton.Tapped += RunFilledTask_Tapped;
                else
                    toolBar.BottomButton.Tapped += ContinueFilledTask_Tapped;
                // Edit and Continue take every value from the stored task rather than the profile.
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
                // The slew rate comes from the first contact setting when the task has one, and
                // otherwise falls back to the profile's control speed.
                _controlSlewRate = ConvertDiffToInsUnit(_task.TestInfo.ContactTestSettingList != null && _task.TestInfo.ContactTestSettingList.Count > 0 ? _task.TestInfo.ContactTestSettingList[0].SlewRate : _filledProfile.ControlSpeed);
                _deviceStability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.DUTStatbilityTolerance);
                _deviceStableTime = _task.TestInfo.StandardSettings.DUTStabilityTimeSeconds;
                _isFirstCH1 = _task.TestInfo.StandardSettings.IsDUTCh1;
                _firstSetpoints.AddRange(_task.TestInfo.ProcessSetting.FirstTestPoints);
                _indicationEnable = _task.TestInfo.IndicationEnable;
                _contactEnable = _task.TestInfo.ContactEnable;
            }
            // The components are filled before FilledRelayout, because the layout reads their
            // heights and the contact and indication flags.
            InitialBasicInfoComponent();
            InitialControlSettingComponent();
            InitialContactDeviceComponent();
            InitialSetpointsComponent();
            FilledRelayout();
        }

        /// <summary>
        /// 填充体界面的重新布局
        /// </summary>
        private void FilledRelayout()
        {
            // Items are stacked top to bottom at x = 5, starting at minus the current scroll
            // position, so the view keeps its scroll offset after a relayout.
            pnl.SuspendLayout();
            int scrollOffsetY = pnl.GetScrollInfo().nPos;
            int posY = -scrollOffsetY;
            lblBasicInfo.Visible = true;
            lblBasicInfo.Location = new System.Drawing.Point(5, posY);
            posY += lblBasicInfo.Height;
            liBasicInfo.Visible = true;
            liBasicInfo.Location = new System.Drawing.Point(5, posY);
            posY += liBasicInfo.Height;
            lblControlSetting.Visible = true;
            lblControlSetting.Location = new System.Drawing.Point(5, posY);
            posY += lblControlSetting.Height;
            liControlSetting.Visible = true;
            liControlSetting.Location = new System.Drawing.Point(5, posY);
            posY += liControlSetting.Height;
            lblDeviceSetting.Visible = true;
            lblDeviceSetting.Location = new System.Drawing.Point(5, posY);
            posY += lblDeviceSetting.Height;
            liDevice1.Visible = true;
            liDevice1.Location = new System.Drawing.Point(5, posY);
            posY += liDevice1.Height;

            // The general device setting item is always hidden for filled tasks.
            liDeviceSetting.Visible = false;
            // Assumes the first instrument is a FilledSystemThermometerInstrument, and stores its
            // contact count in _contactCount, which LoadTransformerWindCH-style channel setup and
            // point building also read.
            _contactCount = (_firstInstrument as FilledSystemThermometerInstrument).ContactCount;
            if (_contactCount > 0)
            {
                liContactEnable.Visible = true;
                liContactEnable.Location = new System.Drawing.Point(5, posY);
                posY += liContactEnable.Height;
                if (_contactEnable)
                {
                    liControlSlewRate.Visible = true;
                    liControlSlewRate.Location = new System.Drawing.Point(5, posY);
                    posY += liControlSlewRate.Height;
                    // The channel item headings show the instrument's contact values.
                    liDevice1CH.HeadText = (_firstInstrument as FilledSystemThermometerInstrument).FirstContact.ToString();
                    liDevice1CH.Visible = true;
                    liDevice1CH.Location = new System.Drawing.Point(5, posY);
                    posY += liDevice1CH.Height;
                    if (_contactCount == 2)
                    {
                        liDevice2CH.HeadText = (_firstInstrument as FilledSystemThermometerInstrument).SecondContact.ToString();
                        liDevice2CH.Visible = true;
                        liDevice2CH.Location = new System.Drawing.Point(5, posY);
                        posY += liDevice2CH.Height;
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
                // With no contacts, indication is forced on, so the setpoint item below is always
                // shown.
                liControlSlewRate.Visible = liContactEnable.Visible = liDevice1CH.Visible = liDevice2CH.Visible = false;
                _indicationEnable = true;
            }

            liIndicationEnable.Visible = true;
            liIndicationEnable.Location = new System.Drawing.Point(5, posY);
            posY += liIndicationEnable.Height;
            lblSetpoints.Visible = false;
            if (_indicationEnable)
            {
                liSetpoints.Visible = true;
                liSetpoints.Location = new System.Drawing.Point(5, posY);
                posY += liSetpoints.Height;
            }
            else
                liSetpoints.Visible = false;
            // The scroll range ends at posY plus the scroll offset, which is the full content
            // height measured from the top. For example, scrolled 40 with the last item ending at
            // posY 560 gives 600.
            pnl.SetScrollInfo(new SCROLLINFO(scrollOffsetY, pnl.Height, 0, posY + scrollOffsetY));
            pnl.ResumeLayout();
        }

        /// <summary>
        /// 保存配置文件
        /// </summary>
        private void SaveFilledProfile()
        {
            // Copies the current field values into the profile, which InitializeFilledComponent
            // reads back for the next new or executed task.
            _filledProfile.Name = _taskName;
            _filledProfile.Stroke = _stroke;
            _filledProfile.Repeat = _repeat;
            _filledProfile.DwellTime = _dwellTime;
            _filledProfile.ReadingTimes = _readingTimes;
            _filledProfile.ReadingInterval = _readingInterval;
            _filledProfile.ControllerRefType = _controlRefType;
            // Differential values are converted to Celsius so the file keeps one unit whatever the
            // instrument unit is.
            _filledProfile.Stability = ConvertDiffToCelsius(_stability);
            _filledProfile.StableTime = _stableTime;
            _filledProfile.ControlOffset = ConvertDiffToCelsius(_controlOffset);
            _filledProfile.ControlSpeed = ConvertDiffToCelsius(_controlSlewRate);
            _filledProfile.DeviceStability = ConvertDiffToCelsius(_deviceStability);
            _filledProfile.DeviceStableTime = _deviceStableTime;
            _filledProfile.IsFirstContactCH1Group = _isFirstCH1;
            _filledProfile.FirstSetpoints = TaskHelper.GetSetpointsArray(_firstSetpoints);
            // The append flag is false, so the whole file is overwritten with the current profile
            // on each save.
            using (StreamWriter sw = new StreamWriter(FilledTaskProfile.FILEPATH, false))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Serialize(sw, _filledProfile);
            }
        }
        #endregion
        #endregion
    }
}
