/*
 * Sets up and runs the surface and switch variants of the task detail form, sharing one set of
 * form fields (_taskName, _stroke, _repeat, tolerances, setpoint lists) between the init, save and
 * run steps. Each Initialize method first fills those fields, either from a JSON profile on disk
 * (New/Execute) or from the loaded _task (Edit/Continue). It then wires the bottom-button handler
 * that matches the mode and builds the list items. Every surface run handler follows the same
 * order: SaveSurfaceProfile (not in Continue), GetSurfaceTaskParam, store the task, LoadSurfaceCH,
 * GetSurfaceRunpointList, then a modal TypicalTestForm, after which the controller is reset with
 * SetMeasure and RestoreControlParams. A null testInfo or a false LoadSurfaceCH ends a handler
 * early and leaves the form open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DRADETO.Core.Module;
using DRADETO.Documenting.DataAccess;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Results;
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
using SelreFen.OS;
using SelreFen.IO.Log;
using DRADETO.Core.Settings;
using SelreFen.Application.Core;

namespace DRADETO.UI.Documenting.Tasks.TaskDetail
{
    partial class TaskDetailForm
    {
        #region Private Method

        #region Surface Method

        /// <summary>
        /// Fills the shared fields first, then builds the panel items and lays them out. Which
        /// handler the bottom button gets depends on _creationMode. If the mode is none of New,
        /// Execute, Edit or Continue, no handler is attached and the fields keep whatever they held
        /// before.
        /// </summary>
        private void InitializeSurfaceComponent()
        {
            // A default profile is created before the file check, so a missing profile file still
            // leaves an object to read defaults from; an existing file replaces it.
            this._surfaceProfile = new SurfaceTaskProfile();
            if (File.Exists(SurfaceTaskProfile.FILEPATH))
            {
                using (StreamReader sr = new StreamReader(SurfaceTaskProfile.FILEPATH))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    this._surfaceProfile = serializer.Deserialize(sr, typeof(SurfaceTaskProfile)) as SurfaceTaskProfile;
                }
            }

            if (this._creationMode == CreationMode.New || this._creationMode == CreationMode.Execute)
            {
                // New mode has two exits: btnNewExecute saves and immediately runs the task, while
                // the bottom button only saves it and closes. Execute mode gets the save-and-run
                // behaviour on the bottom button instead.
                if (this._creationMode == CreationMode.New)
                {
                    this.btnNewExecute.Visible = true;
                    this.btnNewExecute.Image = ImagesManager.Start;
                    this.btnNewExecute.Tapped += this.btnNewExecuteSurfaceTask_Tapped;
                    this.toolBar.BottomButton.Tapped += this.NewSurfaceTask_Tapped;
                }
                else this.toolBar.BottomButton.Tapped += this.ExecuteSurfaceTask_Tapped;

                // The suggested name comes from the last saved profile's name through
                // TaskHelper.GenerateNameIncreasedByNumber rather than being copied as is; the
                // note always starts empty for a new task.
                this._taskName = TaskHelper.GenerateNameIncreasedByNumber(this._surfaceProfile.Name);
                this._taskNote = "";
                this._stroke = this._surfaceProfile.Stroke;
                this._repeat = this._surfaceProfile.Repeat;
                this._dwellTime = this._surfaceProfile.DwellTime;
                this._readingTimes = this._surfaceProfile.ReadingTimes;
                this._readingInterval = this._surfaceProfile.ReadingInterval;
                this._controlRefType = this._surfaceProfile.ControllerRefType;
                // Tolerance-type values (stability, control offset, device stability) are stored
                // in the profile in the form SaveSurfaceProfile writes with ConvertDiffToCelsius,
                // so they are converted back here with ConvertDiffToInsUnit for display and
                // editing. Durations and counts are copied unchanged.
                this._stability = ConvertDiffToInsUnit(this._surfaceProfile.Stability);
                this._stableTime = this._surfaceProfile.StableTime;
                this._controlOffset = ConvertDiffToInsUnit(this._surfaceProfile.ControlOffset);
                this._deviceStability = ConvertDiffToInsUnit(this._surfaceProfile.DeviceStability);
                this._deviceStableTime = this._surfaceProfile.DeviceStableTime;
                // AddRange appends, so the setpoint lists are expected to be empty when this runs;
                // profile setpoints pass through TaskHelper.GetCalPoints with the instrument's
                // decimal count, while stored task points below are added as they are.
                this._firstSetpoints.AddRange(TaskHelper.GetCalPoints(this._surfaceProfile.FirstSetpoints, this._instrumentDecimal));
                this._secondSetpoints.AddRange(TaskHelper.GetCalPoints(this._surfaceProfile.SecondSetpoints, this._instrumentDecimal));
            }
            else if (this._creationMode == CreationMode.Edit || this._creationMode == CreationMode.Continue)
            {
                if (this._creationMode == CreationMode.Edit) this.toolBar.BottomButton.Tapped += this.RunSurfaceTask_Tapped;
                else this.toolBar.BottomButton.Tapped += this.ContinueSurfaceTask_Tapped;

                this._taskName = this._task.Name;
                this._taskNote = this._task.Notes;
                // In Edit/Continue the values come from the task's saved TestInfo, whose
                // tolerances were written through ConvertDiffToCelsius in GetSurfaceTaskParam,
                // hence the same ConvertDiffToInsUnit step.
                this._stroke = this._task.TestInfo.ProcessSetting.ProcessMode;
                this._repeat = this._task.TestInfo.ProcessSetting.Repeats;
                this._dwellTime = this._task.TestInfo.ProcessSetting.DwellTimeSeconds;
                this._readingTimes = this._task.TestInfo.ProcessSetting.ReadingTimes;
                this._readingInterval = this._task.TestInfo.ProcessSetting.ReadingIntervalSeconds;
                this._controlRefType = this._task.TestInfo.StandardSettings.ControllerRefType;
                this._stability = ConvertDiffToInsUnit(this._task.TestInfo.StandardSettings.ControllerStabilityTolerance);
                this._stableTime = this._task.TestInfo.StandardSettings.ControllerStabilityTimeSeconds;
                this._controlOffset = ConvertDiffToInsUnit(this._task.TestInfo.StandardSettings.ControllerTargetDeviation);
                this._deviceStability = ConvertDiffToInsUnit(this._task.TestInfo.StandardSettings.DUTStatbilityTolerance);
                this._deviceStableTime = this._task.TestInfo.StandardSettings.DUTStabilityTimeSeconds;
                this._firstSetpoints.AddRange(this._task.TestInfo.ProcessSetting.FirstTestPoints);
                // Second-instrument setpoints are loaded only when a second instrument exists,
                // matching the one- or two-list constructors used later.
                if (this._secondInstrument != null) this._secondSetpoints.AddRange(this._task.TestInfo.ProcessSetting.SecondTestPoints);
            }

            // These two calls come after the fields are filled, and the device and setpoint items
            // are created before SurfaceRelayout positions all of them.
            this.InitialBasicInfoComponent();
            this.InitialControlSettingComponent();

            #region lblDeviceSetting
            // Section header for the device group; it gets the theme's label background like the
            // other section labels.
            this.lblDeviceSetting = new ucListItem();
            this.lblDeviceSetting.Size = new Size(530, 55);
            this.lblDeviceSetting.HeadText = StringsManager.GetString("DRADETO_Task_DeviceSetting");
            this.lblDeviceSetting.Tapped += this.lblDeviceSetting_Tapped;
            this.lblDeviceSetting.BackColor = ThemesManager.Theme.LabelBackClr;
            this.lblDeviceSetting.Parent = this.pnl;
            #endregion

            #region liDevice1
            // Each device row is bound to its instrument object and shares the same draw and tap
            // handlers; liDevice_OnDraw can tell the rows apart through BindingObject.
            this.liDevice1 = new ucListItem();
            this.liDevice1.Size = new System.Drawing.Size(530, 60);
            this.liDevice1.BindingObject = this._firstInstrument;
            this.liDevice1.OnDrawItem += this.liDevice_OnDraw;
            this.liDevice1.Tapped += this.liDevice_Tapped;
            this.liDevice1.Parent = this.pnl;
            #endregion

            #region liDevice2
            // liDevice2 is created only with a second instrument, and SurfaceRelayout tests the
            // same condition before touching it, so the two checks must stay in step.
            if (this._secondInstrument != null)
            {
                this.liDevice2 = new ucListItem();
                this.liDevice2.Size = new System.Drawing.Size(530, 60);
                this.liDevice2.BindingObject = this._secondInstrument;
                this.liDevice2.OnDrawItem += this.liDevice_OnDraw;
                this.liDevice2.Tapped += this.liDevice_Tapped;
                this.liDevice2.Parent = this.pnl;
            }
            #endregion

            #region liDeviceSetting
            // Created so the field exists, but SurfaceRelayout hides it in the surface layout.
            this.liDeviceSetting = new ucListItem();
            this.liDeviceSetting.Size = new System.Drawing.Size(530, 40);
            this.liDeviceSetting.OnDrawItem += this.liDeviceSetting_OnDraw;
            this.liDeviceSetting.Tapped += this.liDeviceSetting_Tapped;
            this.liDeviceSetting.Parent = this.pnl;
            #endregion

            this.InitialSetpointsComponent();

            this.SurfaceRelayout();
        }

        /// <summary>
        /// Stacks the items vertically at x = 5, each placed at the running y and then adding its
        /// height. y starts at -nPos so the current scroll position is kept while items move. For
        /// example, with nPos = 120 the first header sits at y = -120, partly scrolled out of view.
        /// </summary>
        private void SurfaceRelayout()
        {
            // Layout is suspended while many Location and Visible changes are made, so the panel
            // recalculates once at ResumeLayout.
            this.pnl.SuspendLayout();

            int nPos = this.pnl.GetScrollInfo().nPos;
            int y = -nPos;

            {
                this.lblBasicInfo.Visible = true;
                this.lblBasicInfo.Location = new Point(5, y);
                y += this.lblBasicInfo.Height;

                this.liBasicInfo.Visible = true;
                this.liBasicInfo.Location = new Point(5, y);
                y += this.liBasicInfo.Height;

                this.lblControlSetting.Visible = true;
                this.lblControlSetting.Location = new Point(5, y);
                y += this.lblControlSetting.Height;

                this.liControlSetting.Visible = true;
                this.liControlSetting.Location = new Point(5, y);
                y += this.liControlSetting.Height;

                this.lblDeviceSetting.Visible = true;
                this.lblDeviceSetting.Location = new Point(5, y);
                y += this.lblDeviceSetting.Height;

                this.liDevice1.Visible = true;
                this.liDevice1.Location = new Point(5, y);
                y += this.liDevice1.Height;

                // Without a second instrument the setpoint header moves up directly under
                // liDevice1; no gap is left.
                if (this._secondInstrument != null)
                {
                    this.liDevice2.Visible = true;
                    this.liDevice2.Location = new Point(5, y);
                    y += this.liDevice2.Height;
                }

                // The combined device-setting row is not used for surface tasks, so it is hidden
                // and takes no space (y is not advanced).
                this.liDeviceSetting.Visible = false;

                this.lblSetpoints.Visible = true;
                this.lblSetpoints.Location = new Point(5, y);
                y += this.lblSetpoints.Height;

                this.liSetpoints.Visible = true;
                this.liSetpoints.Location = new Point(5, y);
                y += this.liSetpoints.Height;
            }

            // Scroll range is 0 to the full content height: y ended at content height minus nPos,
            // so y + nPos restores it. For example, 700 px of items with nPos = 120 leaves y = 580
            // and sets a maximum of 700, with a page size of the panel height.
            this.pnl.SetScrollInfo(new SCROLLINFO(nPos, pnl.Height, 0, y + nPos));

            this.pnl.ResumeLayout();
        }

        /// <summary>
        /// Copies the current form fields back into the profile and overwrites the profile file
        /// (append = false), so the next New/Execute starts from these values. Tolerances go back
        /// to Celsius, the inverse of the load path.
        /// </summary>
        private void SaveSurfaceProfile()
        {
            this._surfaceProfile.Name = this._taskName;
            this._surfaceProfile.Stroke = this._stroke;
            this._surfaceProfile.Repeat = this._repeat;
            this._surfaceProfile.DwellTime = this._dwellTime;
            this._surfaceProfile.ReadingTimes = this._readingTimes;
            this._surfaceProfile.ReadingInterval = this._readingInterval;
            this._surfaceProfile.ControllerRefType = this._controlRefType;
            this._surfaceProfile.Stability = this.ConvertDiffToCelsius(this._stability);
            this._surfaceProfile.StableTime = this._stableTime;
            this._surfaceProfile.ControlOffset = this.ConvertDiffToCelsius(this._controlOffset);
            this._surfaceProfile.DeviceStability = this.ConvertDiffToCelsius(this._deviceStability);
            this._surfaceProfile.DeviceStableTime = this._deviceStableTime;
            this._surfaceProfile.FirstSetpoints = TaskHelper.GetSetpointsArray(this._firstSetpoints);
            // With one instrument SecondSetpoints is left as it was read from the file, so a later
            // two-instrument task can still reuse it.
            if (this._secondInstrument != null) this._surfaceProfile.SecondSetpoints = TaskHelper.GetSetpointsArray(this._secondSetpoints);

            using (StreamWriter sw = new StreamWriter(SurfaceTaskProfile.FILEPATH, false))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Serialize(sw, this._surfaceProfile);
            }
        }

        /// <summary>
        /// Produces processSetting, standardSetting and testInfo as fields; callers check testInfo
        /// for null to see whether they may continue.
        /// </summary>
        private void GetSurfaceTaskParam()
        {
            // 两个校准器时检查单位是否相同
            if (this._firstInstrument != null && this._secondInstrument != null && this._firstInstrument.InputInfo.Unit.Id != this._secondInstrument.InputInfo.Unit.Id)
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Task_TwoDeviceUnitDiff"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.testInfo = null;
                return;
            }

            // Counts and seconds are cast to ushort, so values outside 0–65535 wrap. The
            // two-instrument constructor also receives the second setpoint list.
            if (this._secondInstrument != null) this.processSetting = new TProcessTestSettings(this._stroke, (ushort)this._repeat, (ushort)this._dwellTime, (ushort)this._readingTimes, (ushort)this._readingInterval, this._firstSetpoints, this._secondSetpoints);
            else this.processSetting = new TProcessTestSettings(this._stroke, (ushort)this._repeat, (ushort)this._dwellTime, (ushort)this._readingTimes, (ushort)this._readingInterval, this._firstSetpoints);
            // Tolerances are converted back to Celsius before being stored, which is why the
            // Edit/Continue init path applies ConvertDiffToInsUnit to them again.
            this.standardSetting = new TStandardSettings(this._controlRefType, (float)this.ConvertDiffToCelsius(this._stability), (ushort)this._stableTime, (float)this.ConvertDiffToCelsius(this._controlOffset), 100.0f, this._isFirstCH1, (float)this.ConvertDiffToCelsius(this._deviceStability), (ushort)this._deviceStableTime);
            this.testInfo = new TTestInfo(this.processSetting, this.standardSetting);
        }

        /// <summary>
        /// Builds the point sequence the test form steps through from the same stroke, repeat,
        /// dwell and reading values as processSetting. The controller's no-limit setpoint bounds
        /// are passed in place of task-specific limits.
        /// </summary>
        private void GetSurfaceRunpointList()
        {
            if (this._secondInstrument == null)
            {
                this.pointList = new TRunningPointList(this._firstSetpoints, this._stroke, (ushort)this._repeat, (ushort)this._dwellTime, (ushort)this._readingTimes, (ushort)this._readingInterval, Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
            else
            {
                this.pointList = new TRunningPointList(this._firstSetpoints, this._secondSetpoints, this._stroke, (ushort)this._repeat, (ushort)this._dwellTime, (ushort)this._readingTimes, (ushort)this._readingInterval, Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
            }
        }

        /// <summary>
        /// Prepares the hardware before a run and returns false, after a warning, if the controller
        /// rejects the reference type. _controlRefType 1 maps to External and 2 to Diff; 0 and any
        /// other value stay Internal.
        /// </summary>
        private bool LoadSurfaceCH()
        {
            #region 1加载Controller
            TemperatureReference temperatureReference = TemperatureReference.Internal;
            if (this._controlRefType == 1) temperatureReference = TemperatureReference.External;
            else if (this._controlRefType == 2) temperatureReference = TemperatureReference.Diff;

            if (!Controller.Entity.SetControlTemperatureReference(temperatureReference))
            {
                // The inner-reference message is shown only when _controlRefType is 0; every other
                // value uses the external message.
                IMessageBox.Show(StringsManager.GetString(this._controlRefType == 0 ? "DRADETO_Task_LoadInnerFailed" : "DRADETO_Task_LoadExtFailed"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            #region 设置控制器控制输出分辨率
            {
                // 温控解析度最大显示2位，外部输入最大3位
                if (temperatureReference == TemperatureReference.Internal)
                {
                    // Resolution is one more decimal than the instrument, capped at 2 for internal
                    // reference and 3 otherwise. For example, _instrumentDecimal = 1 gives 2
                    // either way, while _instrumentDecimal = 3 gives 2 internally and 3
                    // externally. The value is also stored in ControlConfigSettings.
                    int resolution = this._instrumentDecimal + 1 > 2 ? 2 : this._instrumentDecimal + 1;
                    ControlConfigSettings.ControlResolution = resolution;
                    Controller.Entity.SetControllerDecimals(resolution);
                }
                else
                {
                    int resolution = this._instrumentDecimal + 1 > 3 ? 3 : this._instrumentDecimal + 1;
                    ControlConfigSettings.ExternalResolution = resolution;
                    Controller.Entity.SetControllerDecimals(resolution, temperatureReference);
                }
            }
            #endregion
            #endregion

            #region 2加载校准器
            {
                // The system temperature unit is switched to the instrument's unit only when the
                // controller's unit Id differs.
                if (Controller.Entity.Unit.Id != this._instrumentUnit.Id)
                    SystemSettings.SystemTemperatureUnit = this._instrumentUnit;

                // One manual-entry channel per instrument, each taking its unit, range (Lrv to
                // Urv), digits and decimals from that instrument's InputInfo. Array order matches
                // the order of the setpoint lists.
                if (this._secondInstrument == null)
                {
                    this.outputCHs = new BaseChannel[] { new ManualInputChannel(string.Empty, 
                        this._firstInstrument.InputInfo.Unit, 
                        (double)this._firstInstrument.InputInfo.Lrv, 
                        (double)this._firstInstrument.InputInfo.Urv, 
                        this._firstInstrument.InputInfo.Digits, 
                        this._firstInstrument.InputInfo.Decimals) };
                }
                else
                {
                    this.outputCHs = new BaseChannel[] { 
                        new ManualInputChannel(string.Empty, 
                            this._firstInstrument.InputInfo.Unit,
                            (double)this._firstInstrument.InputInfo.Lrv,
                            (double)this._firstInstrument.InputInfo.Urv,
                            this._firstInstrument.InputInfo.Digits, 
                            this._firstInstrument.InputInfo.Decimals),
                        new ManualInputChannel(string.Empty,
                            this._secondInstrument.InputInfo.Unit, 
                            (double)this._secondInstrument.InputInfo.Lrv, 
                            (double)this._secondInstrument.InputInfo.Urv, 
                            this._secondInstrument.InputInfo.Digits, 
                            this._secondInstrument.InputInfo.Decimals )};
                }

                // Both electric channels are switched off before the test starts.
                Electricity.Entity.SetChannelsEnable(false, false);
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Save-only path for New mode: a fresh TTask reuses the instrument list of the existing
        /// _task (so _task must be non-null here), is added to the table, and the dialog closes
        /// with OK.
        /// </summary>
        private void NewSurfaceTask_Tapped(object sender, EventArgs e)
        {
            this.SaveSurfaceProfile();
            this.GetSurfaceTaskParam();
            if (this.testInfo == null) return;

            this._task = new TTask(this._taskName, this._taskNote, this.testInfo, this._task.Instruments);
            TableTasks.Add(this._task);

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Same as NewSurfaceTask_Tapped, then runs immediately. The task is added before
        /// LoadSurfaceCH, so if loading fails the task stays stored while the form remains open.
        /// </summary>
        private void btnNewExecuteSurfaceTask_Tapped(object sender, EventArgs e)
        {
            this.SaveSurfaceProfile();
            this.GetSurfaceTaskParam();
            if (this.testInfo == null) return;

            this._task = new TTask(this._taskName, this._taskNote, this.testInfo, this._task.Instruments);
            TableTasks.Add(this._task);

            if(!this.LoadSurfaceCH()) return;
			
            this.GetSurfaceRunpointList();

            // The first argument is null and StabilityCriteria.Both is used in every surface
            // handler. ShowDialog blocks until the test form closes, and only then is the form
            // disposed and the controller reset.
            TRunningInfo runningInfo = new TRunningInfo(null, StabilityCriteria.Both, this._task, this.pointList,
                Controller.Entity, this.outputCHs);
            TestForm testForm = new TypicalTestForm(this._task.Name, runningInfo);
            testForm.ShowDialog();
            testForm.Dispose();
            testForm = null;

			// Runs after every completed test, whatever its outcome, to return the controller to
			// measuring with its saved control parameters.
			Controller.Entity.SetMeasure();
			Controller.Entity.RestoreControlParams();
		
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Edit mode changes the existing task in place and calls TableTasks.Update instead of Add.
        /// DialogResult is not set, so the form stays open after the test and HighTemTip is shown.
        /// </summary>
        private void RunSurfaceTask_Tapped(object sender, EventArgs e)
        {
            this.SaveSurfaceProfile();
            this.GetSurfaceTaskParam();
            if (this.testInfo == null) return;

            this._task.Name = this._taskName;
            this._task.Notes = this._taskNote;
            this._task.TestInfo = this.testInfo;
            TableTasks.Update(this._task);

            if(!this.LoadSurfaceCH()) return;

            this.GetSurfaceRunpointList();

            TRunningInfo runningInfo = new TRunningInfo(null, StabilityCriteria.Both, this._task, this.pointList,
                Controller.Entity, this.outputCHs);
            TestForm testForm = new TypicalTestForm(this._task.Name, runningInfo);
            testForm.ShowDialog();
            testForm.Dispose();
            testForm = null;

			Controller.Entity.SetMeasure();
			Controller.Entity.RestoreControlParams();
            
			this.HighTemTip();
        }

        /// <summary>
        /// Execute mode: identical to btnNewExecuteSurfaceTask_Tapped, from saving the profile
        /// through closing with OK.
        /// </summary>
        private void ExecuteSurfaceTask_Tapped(object sender, EventArgs e)
        {
            this.SaveSurfaceProfile();
            this.GetSurfaceTaskParam();
            if (this.testInfo == null) return;

            this._task = new TTask(this._taskName, this._taskNote, this.testInfo, this._task.Instruments);
            TableTasks.Add(this._task);

            if(!this.LoadSurfaceCH()) return;

            this.GetSurfaceRunpointList();

            TRunningInfo runningInfo = new TRunningInfo(null, StabilityCriteria.Both, this._task, this.pointList, Controller.Entity, this.outputCHs);
            TestForm testForm = new TypicalTestForm(this._task.Name, runningInfo);
            testForm.ShowDialog();
            testForm.Dispose();
            testForm = null;

			Controller.Entity.SetMeasure();
			Controller.Entity.RestoreControlParams();
		
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Continue mode skips saving the profile and does not store the task again. Earlier
        /// results are passed so the run can carry on from them, and the form stays open afterward.
        /// </summary>
        private void ContinueSurfaceTask_Tapped(object sender, EventArgs e)
        {
            this.GetSurfaceTaskParam();
            if (this.testInfo == null) return;

            if(!this.LoadSurfaceCH()) return;
			
            this.GetSurfaceRunpointList();

            TRunningInfo runningInfo = null;

            // With two or more instruments the result whose DUTId matches Instruments[0] is passed
            // first. For example, if _result belongs to Instruments[1], the order becomes
            // _otherResult then _result.
            if (this._task.InstrumentsCount >= 2)
            {
                if (this._result.DUTId == this._task.Instruments[0].Id) runningInfo = new TRunningInfo(null, StabilityCriteria.Both, this._task, this.pointList, Controller.Entity, this.outputCHs, this._result.ResultData.ProcessResultPointLists, this._otherResult.ResultData.ProcessResultPointLists);
                else runningInfo = new TRunningInfo(null, StabilityCriteria.Both, this._task, this.pointList, Controller.Entity, this.outputCHs, this._otherResult.ResultData.ProcessResultPointLists, this._result.ResultData.ProcessResultPointLists);
            }
            else
            {
                // With a single instrument only _result is passed; _otherResult is not read on
                // this path.
                runningInfo = new TRunningInfo(null, StabilityCriteria.Both, this._task, this.pointList, Controller.Entity, this.outputCHs, this._result.ResultData.ProcessResultPointLists);
            }

            TestForm testForm = new TypicalTestForm(this._task.Name, runningInfo);
            testForm.ShowDialog();
            testForm.Dispose();
            testForm = null;

            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();

            this.HighTemTip();
        }

        #endregion 

        #region Switch Method

        /// <summary>
        /// Switch counterpart of InitializeSurfaceComponent. It fills only repeat, controller
        /// reference, stability, stable time, offset, slew rate and the CH1 choice; no stroke,
        /// dwell or setpoints are set. It ends with SwitchRelayout instead of SurfaceRelayout.
        /// </summary>
        private void InitializeSwitchComponent()
        {
            this._switchProfile = new SwitchTaskProfile();
            if (File.Exists(SwitchTaskProfile.FILEPATH))
            {
                using (StreamReader sr = new StreamReader(SwitchTaskProfile.FILEPATH))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    this._switchProfile = serializer.Deserialize(sr, typeof(SwitchTaskProfile)) as SwitchTaskProfile;
                }
            }

            if (this._creationMode == CreationMode.New || this._creationMode == CreationMode.Execute)
            {
                if (this._creationMode == CreationMode.New)
                {
                    this.btnNewExecute.Visible = true;
                    this.btnNewExecute.Image = ImagesManager.Start;
                    this.btnNewExecute.Tapped += this.btnNewExecuteSwitchTask_Tapped;
                    this.toolBar.BottomButton.Tapped += this.NewSwitchTask_Tapped;
                }
                else this.toolBar.BottomButton.Tapped += this.ExecuteSwitchTask_Tapped;

                this._taskName = TaskHelper.GenerateNameIncreasedByNumber(this._switchProfile.Name);
                this._taskNote = "";
                this._repeat = this._switchProfile.Repeat;
                this._controlRefType = this._switchProfile.ControllerRefType;
                this._stability = ConvertDiffToInsUnit(this._switchProfile.Stability);
                this._stableTime = this._switchProfile.StableTime;
                this._controlOffset = ConvertDiffToInsUnit(this._switchProfile.ControlOffset);
                // Slew rate is a rate of change, so it gets the same ConvertDiffToInsUnit
                // treatment as the other differences rather than an absolute temperature
                // conversion.
                this._controlSlewRate = ConvertDiffToInsUnit(this._switchProfile.ControlSpeed);
                this._isFirstCH1 = this._switchProfile.IsFirstCH1Group;
            }
            else if (this._creationMode == CreationMode.Edit || this._creationMode == CreationMode.Continue)
            {
                if (this._creationMode == CreationMode.Edit) this.toolBar.BottomButton.Tapped += this.RunSwitchTask_Tapped;
                else this.toolBar.BottomButton.Tapped += this.ContinueSwitchTask_Tapped;

                this._taskName = this._task.Name;
                this._taskNote = this._task.Notes;
                this._repeat = this._task.TestInfo.ProcessSetting.Repeats;
                this._controlRefType = this._task.TestInfo.StandardSettings.ControllerRefType;
                this._stability = ConvertDiffToInsUnit(this._task.TestInfo.StandardSettings.ControllerStabilityTolerance);
                this._stableTime = this._task.TestInfo.StandardSettings.ControllerStabilityTimeSeconds;
                this._controlOffset = ConvertDiffToInsUnit(this._task.TestInfo.StandardSettings.ControllerTargetDeviation);
                this._isFirstCH1 = this._task.TestInfo.StandardSettings.IsDUTCh1;
                // Edit/Continue reads the slew rate from the first ContactTestSettingList entry,
                // so a stored switch task must have at least one entry there.
                this._controlSlewRate = this.ConvertDiffToInsUnit(this._task.TestInfo.ContactTestSettingList[0].SlewRate);
            }

            this.InitialBasicInfoComponent();
            this.InitialControlSettingComponent();

            #region lblDeviceSetting
            this.lblDeviceSetting = new ucListItem();
            this.lblDeviceSetting.Size = new Size(530, 55);
            this.lblDeviceSetting.HeadText = StringsManager.GetString("DRADETO_Task_DeviceSetting");
            this.lblDeviceSetting.Tapped += this.lblDeviceSetting_Tapped;
            this.lblDeviceSetting.BackColor = ThemesManager.Theme.LabelBackClr;
            this.lblDeviceSetting.Parent = this.pnl;
            #endregion

            #region liDevice1
            this.liDevice1 = new ucListItem();
            this.liDevice1.Size = new System.Drawing.Size(530, 60);
            this.liDevice1.BindingObject = this._firstInstrument;
            this.liDevice1.OnDrawItem += this.liDevice_OnDraw;
            this.liDevice1.Tapped += this.liDevice_Tapped;
            this.liDevice1.Parent = this.pnl;
            #endregion

            // Two-option selector for the device channel: index 0 is CH1, so the initial choice
            // mirrors _isFirstCH1, and changes are reported through
            // liDevice1CH_OnOptionsSelectedChanged.
            this.liDevice1CH = new ucListOptionsItem();
            this.liDevice1CH.Size = new Size(530, 55);
            this.liDevice1CH.OptionCount = 2;
            this.liDevice1CH.Border = true;
            this.liDevice1CH.OptionsTexts = new string[] { "CH1", "CH2" };
            this.liDevice1CH.SelectedIndex = this._isFirstCH1 ? 0 : 1;
            this.liDevice1CH.OnOptionsSelectedChanged += this.liDevice1CH_OnOptionsSelectedChanged;
            this.liDevice1CH.Parent = this.pnl;

            #region liControlSlewRate
            this.liControlSlewRate = new ucListItem();
            this.liControlSlewRate.Size = new Size(530, 55);
            this.liControlSlewRate.HeadText = StringsManager.GetString("DRADETO_Controller_TRate");
            // The slew rate is shown with the first instrument's unit and a per-minute suffix, so
            // it reads in the same unit the field was converted into.
            this.liControlSlewRate.TailText = string.Format("{0}{1}/min", this._controlSlewRate, this._firstInstrument.InputInfo.Unit);
            this.liControlSlewRate.Tapped += this.liControlSlewRate_Tapped;
            this.liControlSlewRate.Parent = this.pnl;
            #endregion

            this.SwitchRelayout();
        }
        #endregion

        #endregion
        }
}
