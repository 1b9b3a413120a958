/*
 * Handles the thermistor and thermocouple tasks for the task detail form. For thermistor tasks,
 * the tap handlers first save the profile and read the task parameters. They then add or update
 * the task record and call LoadThermisterCH to set up the controller and the RTD channels. Next,
 * GetThermisterRunpointList builds the setpoint schedule, a modal test form runs it, and the
 * controller is put back into measure mode with its control parameters restored. For thermocouple
 * tasks, the form fields are filled either from a JSON profile or from the existing task,
 * depending on the creation mode; the list items are stacked into the scrolling panel, and the
 * fields are written back to the same JSON file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Newtonsoft.Json;

using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Core.Settings;

using DRADETO.Resources;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;

using DRADETO.Documenting;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Runtime;
using DRADETO.Documenting.Tasks;
using DRADETO.Documenting.Types;
using DRADETO.Documenting.Tools;

using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Documenting.Test;
using DRADETO.UI.Documenting.Tasks.Profile;

using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;

using SelreFen.Application.Core;
using SelreFen.OS;

namespace DRADETO.UI.Documenting.Tasks.TaskDetail
{
    public partial class TaskDetailForm : ucForm
    {
        #region Thermister Task

        /// <summary>
        /// Sets up the controller and the electrical channels for a thermistor run. It returns
        /// false, after showing a warning, if either the reference switch or the channel load
        /// fails. Callers return before building or showing the test, so a false result stops the
        /// run.
        /// </summary>
        bool LoadThermisterCH()
        {
            // Maps _controlRefType to a reference: 1 is External, 2 is Diff, and 0 or any other
            // value stays Internal.
            TemperatureReference tempRef = TemperatureReference.Internal;
            if (this._controlRefType == 1) tempRef = TemperatureReference.External;
            else if (this._controlRefType == 2) tempRef = TemperatureReference.Diff;
            bool load = Controller.Entity.SetControlTemperatureReference(tempRef);
            if (!load)
            {
                // Only a _controlRefType of 0 picks the inner-reference failure text; every other
                // value, including 2, shows the external-reference text.
                IMessageBox.Show(StringsManager.GetString(this._controlRefType == 0 ? "DRADETO_Task_LoadInnerFailed" : "DRADETO_Task_LoadExtFailed"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            int controlResolution;
            // The controller resolution is one more decimal than the instrument shows, capped at 2
            // for the internal reference and at 3 otherwise. For example, an _instrumentDecimal of
            // 1 gives 2 in both branches, while 3 gives 4, which is capped to 2 internally or 3
            // externally.
            if (tempRef == TemperatureReference.Internal)
            {
                controlResolution = this._instrumentDecimal + 1 > 2 ? 2 : this._instrumentDecimal + 1;
                ControlConfigSettings.ControlResolution = controlResolution;
                // Internal and external resolutions are stored in separate settings, and only the
                // external call passes the reference, so the two branches must stay paired.
                Controller.Entity.SetControllerDecimals(controlResolution);
            }
            else
            {
                controlResolution = this._instrumentDecimal + 1 > 3 ? 3 : this._instrumentDecimal + 1;
                ControlConfigSettings.ExternalResolution = controlResolution;
                Controller.Entity.SetControllerDecimals(controlResolution, tempRef);
            }

            // When the controller's unit id differs from the instrument's input unit, the system
            // temperature unit is switched to the instrument's unit.
            if (Controller.Entity.Unit.Id != this._instrumentUnit.Id) SystemSettings.SystemTemperatureUnit = this._instrumentUnit;

            // With one instrument, only one RTD channel is loaded: CHA when _isFirstCH1 is true,
            // otherwise CHB.
            if (this._secondInstrument == null)
            {
                var thermoTemp = this._firstInstrument as ThermistorInstrument;
                this.outputCHs = new BaseChannel[] { this._isFirstCH1 ? ElectricalChannel.CHA_RTD : ElectricalChannel.CHB_RTD };

                // Builds the NTC model from the thermistor's three parameters, with LRV and URV
                // converted from the instrument unit to Celsius. The serial number fills three of
                // the string arguments.
                var sensor = new SelreFen.Formulae.Temperature.NTCS.NTC(string.Empty, thermoTemp.SN, thermoTemp.SN, thermoTemp.SN, thermoTemp.InputInfo.Unit.Id,
                                                (double)Unit.Convert((float)thermoTemp.InputInfo.Lrv, thermoTemp.InputInfo.Unit, TemperatureUnit.C),
                                                (double)Unit.Convert((float)thermoTemp.InputInfo.Urv, thermoTemp.InputInfo.Unit, TemperatureUnit.C),
                                                thermoTemp.Param1, thermoTemp.Param2, thermoTemp.Param3);
                var channelParams = new RTDParams(this._isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, thermoTemp.WiredType, sensor, thermoTemp.SN);

                // The nulls leave the second channel slot empty; the trailing true is passed the
                // same way as in the two-instrument call.
                if (!Electricity.Entity.LoadChannels(this.outputCHs[0] as ElectricalChannel, channelParams, null, null, true))
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Task_LoadCHFailed"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // The channel temperature resolution uses the same rule, instrument decimals plus
                // one, capped at 2, whatever reference was chosen above.
                controlResolution = this._instrumentDecimal + 1 > 2 ? 2 : this._instrumentDecimal + 1;
                ElectricitySettings.CHTemperatureResolution = controlResolution;
                Electricity.Entity.SetCH1TempDecimals(controlResolution);
            }
            else
            {
                // The first instrument takes the group chosen by _isFirstCH1 and the second takes
                // the other one, so the two thermistors never share a group. outputCHs keeps this
                // order, and the running info relies on it.
                this.outputCHs = new BaseChannel[2]
                {
                    this._isFirstCH1 ? ElectricalChannel.CHA_RTD : ElectricalChannel.CHB_RTD,
                    this._isFirstCH1 ? ElectricalChannel.CHB_RTD : ElectricalChannel.CHA_RTD
                };

                var firstThermoTemp = this._firstInstrument as ThermistorInstrument;
                var secondThermoTemp = this._secondInstrument as ThermistorInstrument;

                var firstSensor = new SelreFen.Formulae.Temperature.NTCS.NTC(string.Empty, firstThermoTemp.SN, firstThermoTemp.SN, firstThermoTemp.SN, firstThermoTemp.InputInfo.Unit.Id,
                                                        (double)Unit.Convert((float)firstThermoTemp.InputInfo.Lrv, firstThermoTemp.InputInfo.Unit, TemperatureUnit.C),
                                                        (double)Unit.Convert((float)firstThermoTemp.InputInfo.Urv, firstThermoTemp.InputInfo.Unit, TemperatureUnit.C),
                                                        firstThermoTemp.Param1, firstThermoTemp.Param2, firstThermoTemp.Param3);
                var secondSensor = new SelreFen.Formulae.Temperature.NTCS.NTC(string.Empty, secondThermoTemp.SN, secondThermoTemp.SN, secondThermoTemp.SN, secondThermoTemp.InputInfo.Unit.Id,
                                                        (double)Unit.Convert((float)secondThermoTemp.InputInfo.Lrv, secondThermoTemp.InputInfo.Unit, TemperatureUnit.C),
                                                        (double)Unit.Convert((float)secondThermoTemp.InputInfo.Urv, secondThermoTemp.InputInfo.Unit, TemperatureUnit.C),
                                                        secondThermoTemp.Param1, secondThermoTemp.Param2, secondThermoTemp.Param3);

                // The channel group for each RTDParams must match the channel placed at the same
                // index of outputCHs just above.
                var firstChannelParams = new RTDParams(this._isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, firstThermoTemp.WiredType, firstSensor, firstThermoTemp.SN);
                var secondChannelParams = new RTDParams(this._isFirstCH1 ? ChannelGroup.CHB : ChannelGroup.CHA, secondThermoTemp.WiredType, secondSensor, secondThermoTemp.SN);

                // Both channels are loaded in one call, so a failure leaves neither reported as
                // loaded and the run stops.
                if (!Electricity.Entity.LoadChannels(this.outputCHs[0] as ElectricalChannel, firstChannelParams, this.outputCHs[1] as ElectricalChannel, secondChannelParams, true))
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Task_LoadCHFailed"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // Both channels get the same capped resolution.
                controlResolution = this._instrumentDecimal + 1 > 2 ? 2 : this._instrumentDecimal + 1;
                ElectricitySettings.CHTemperatureResolution = controlResolution;
                Electricity.Entity.SetCH1TempDecimals(controlResolution);
                Electricity.Entity.SetCH2TempDecimals(controlResolution);
            }

            // Device stability options apply only when stability is judged on the DUT rather than
            // the reference. The stable time is cast to ushort and then divided by 60 with integer
            // division, so 300 seconds gives 5 and 90 seconds gives 1. ReUpdateSamples applies the
            // new options.
            if (this.stabilityProfile.StableType != StabilityCriteria.Reference)
            {
                var stability = new ElectricityStabilityOptions(this._deviceStability, (ushort)this._deviceStableTime / 60);
                ElectricitySettings.ChannelStabilityOptions = stability;
                Electricity.Entity.ReUpdateSamples();
            }

            return true;
        }

        /// <summary>
        /// Picks the diagram image and builds the run point list from the shared fields, with the
        /// controller's setpoint limits as bounds. The timing values are narrowed to ushort. It
        /// must run after the task parameters are read, because it consumes them.
        /// </summary>
        void GetThermisterRunpointList()
        {
            if (this._secondInstrument == null)
            {
                // The single-instrument image follows the chosen channel group, so it matches the
                // channel loaded by LoadThermisterCH.
                this.gragh = this._isFirstCH1 ? ImagesManager.Thermistor_CH1 : ImagesManager.Thermistor_CH2;

                this.pointList = new TRunningPointList(this._firstSetpoints, this._stroke, (ushort)this._repeat, (ushort)this._dwellTime, (ushort)this._readingTimes, (ushort)this._readingInterval,
                                            Controller.Entity.SetpointLowerNoLimit,
                                            Controller.Entity.SetpointUpperNoLimit);
            }
            else
            {
                this.gragh = ImagesManager.Thermistor_Both;
                // With two instruments, the list takes both setpoint lists, first instrument
                // first.
                this.pointList = new TRunningPointList(this._firstSetpoints, this._secondSetpoints, this._stroke, (ushort)this._repeat, (ushort)this._dwellTime,
                            (ushort)this._readingTimes, (ushort)this._readingInterval,
                            Controller.Entity.SetpointLowerNoLimit,
                            Controller.Entity.SetpointUpperNoLimit);
            }
        }

        /// <summary>
        /// Creates a new task from the form and closes with OK without running it. The new TTask
        /// reuses the instrument list of the _task the form was opened with.
        /// </summary>
        private void NewThermisterTask_Tapped(object sender, EventArgs e)
        {
            this.SaveThermisterProfile();
            this.GetThermisterTaskParam();
            // A null testInfo after reading the parameters aborts without writing anything. The
            // profile, however, has already been saved.
            if (this.testInfo == null) return;

            this._task = new TTask(this._taskName, this._taskNote, this.testInfo, this._task.Instruments);

            DRADETO.Documenting.DataAccess.TableTasks.Add(this._task);

            base.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Creates and stores a new task and runs it at once. The task row is added before the
        /// channels are loaded, so a load failure leaves the task stored and the form open.
        /// </summary>
        private void btnNewExecuteThermisterTask_Tapped(object sender, EventArgs e)
        {
            this.SaveThermisterProfile();
            this.GetThermisterTaskParam();
            if (this.testInfo == null) return;

            this._task = new TTask(this._taskName, this._taskNote, this.testInfo, this._task.Instruments);

            DRADETO.Documenting.DataAccess.TableTasks.Add(this._task);

            if (!this.LoadThermisterCH()) return;

            this.GetThermisterRunpointList();

            TRunningInfo info = new TRunningInfo(this.gragh, this.stabilityProfile.StableType, this._task, this.pointList, Controller.Entity, this.outputCHs);
            // ShowDialog blocks until the test form closes. Only then are the controller set back
            // to measurement and its control parameters restored, and only after that does the
            // form close with OK.
            using (TestForm form = new TypicalTestForm(this._task.Name, info))
            {
                form.ShowDialog();
            }
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            base.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Edits the existing task in place and runs it. The record is updated rather than added,
        /// and DialogResult is not set, so the form stays open after the run.
        /// </summary>
        private void RunThermisterTask_Tapped(object sender, EventArgs e)
        {
            this.SaveThermisterProfile();
            this.GetThermisterTaskParam();
            if (this.testInfo == null) return;
            // Name, notes and test info are copied onto the existing object so that its identity
            // and instruments are kept for Update.
            this._task.Name = this._taskName;
            this._task.Notes = this._taskNote;
            this._task.TestInfo = this.testInfo;

            DRADETO.Documenting.DataAccess.TableTasks.Update(this._task);

            if (!this.LoadThermisterCH()) return;

            this.GetThermisterRunpointList();

            TRunningInfo info = new TRunningInfo(this.gragh, this.stabilityProfile.StableType, this._task, this.pointList, Controller.Entity, this.outputCHs);
            using (TestForm form = new TypicalTestForm(this._task.Name, info))
            {
                form.ShowDialog();
            }
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();

            // HighTemTip runs only after the controller has been restored.
            this.HighTemTip();
        }

        /// <summary>
        /// Same flow as creating and running a new task, wired in Execute mode. A new task row is
        /// added even though the form was opened from an existing task.
        /// </summary>
        private void ExecuteThermisterTask_Tapped(object sender, EventArgs e)
        {
            this.SaveThermisterProfile();
            this.GetThermisterTaskParam();
            if (this.testInfo == null) return;
            this._task = new TTask(this._taskName, this._taskNote, this.testInfo, this._task.Instruments);
            DRADETO.Documenting.DataAccess.TableTasks.Add(this._task);

            if (!this.LoadThermisterCH()) return;

            this.GetThermisterRunpointList();

            TRunningInfo info = new TRunningInfo(this.gragh, this.stabilityProfile.StableType, this._task, this.pointList, Controller.Entity, this.outputCHs);
            using (TestForm form = new TypicalTestForm(this._task.Name, info))
            {
                form.ShowDialog();
            }
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();

            base.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Resumes a task from earlier results. It does not save the profile or write the task
        /// table; it loads the channels, rebuilds the point list and passes the stored result point
        /// lists to the running info.
        /// </summary>
        private void ContinueThermisterTask_Tapped(object sender, EventArgs e)
        {
            this.GetThermisterTaskParam();
            if (this.testInfo == null) return;

            if (!this.LoadThermisterCH()) return;

            this.GetThermisterRunpointList();

            TRunningInfo info = null;

            // With two instruments, the result lists are passed in instrument order. If _result
            // belongs to the first instrument it goes first, otherwise _otherResult does. This
            // keeps each list matched to its channel in outputCHs.
            if (this._task.InstrumentsCount >= 2)
            {
                if (this._result.DUTId == this._task.Instruments[0].Id)
                    info = new TRunningInfo(this.gragh, this.stabilityProfile.StableType, this._task, this.pointList, Controller.Entity, this.outputCHs, this._result.ResultData.ProcessResultPointLists, this._otherResult.ResultData.ProcessResultPointLists);
                else
                    info = new TRunningInfo(this.gragh, this.stabilityProfile.StableType, this._task, this.pointList, Controller.Entity, this.outputCHs, this._otherResult.ResultData.ProcessResultPointLists, this._result.ResultData.ProcessResultPointLists);
            }
            else
            {
                // A single-instrument task resumes from _result alone; _otherResult is not
                // touched.
                info = new TRunningInfo(this.gragh, this.stabilityProfile.StableType, this._task, this.pointList, Controller.Entity, this.outputCHs, this._result.ResultData.ProcessResultPointLists);
            }
            
            using (TestForm form = new TypicalTestForm(this._task.Name, info))
            {
                form.ShowDialog();
            }
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();

            this.HighTemTip();
        }

        #endregion

        #region Thermo-Couple Task

        /// <summary>
        /// Builds the thermocouple task page. Field values come from the saved profile in New and
        /// Execute modes, and from the task's test info in Edit and Continue modes. It then creates
        /// the device list items and lays them out. It must run before TCRelayout, which positions
        /// the items created here.
        /// </summary>
        void InitializeTCComponent()
        {
            // A default profile is kept when no profile file exists, so the New-mode fields always
            // have a source.
            this._tcProfile = new TCTaskProfile();
            if (File.Exists(TCTaskProfile.FILEPATH))
            {
                using (StreamReader file = new StreamReader(TCTaskProfile.FILEPATH))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    this._tcProfile = serializer.Deserialize(file, typeof(TCTaskProfile)) as TCTaskProfile;
                }
            }

            // The handlers wired here decide what the bottom button does. New mode also shows the
            // extra start button, which creates the task and runs it.
            if (this._creationMode == CreationMode.New || this._creationMode == CreationMode.Execute)
            {
                if (this._creationMode == CreationMode.New)
                {
                    this.btnNewExecute.Visible = true;
                    this.btnNewExecute.Image = ImagesManager.Start;
                    this.btnNewExecute.Tapped += new EventHandler(btnNewExecuteTCTask_Tapped);

                    this.toolBar.BottomButton.Tapped += new EventHandler(NewTCTask_Tapped);
                }
                else
                {
                    this.toolBar.BottomButton.Tapped += new EventHandler(this.ExecuteTCTask_Tapped);
                }

                // The profile's last name is used as a base for a new, number-incremented task
                // name, and notes start empty.
                this._taskName = TaskHelper.GenerateNameIncreasedByNumber(this._tcProfile.Name);
                this._taskNote = "";
                this._stroke = this._tcProfile.Stroke;
                this._repeat = this._tcProfile.Repeat;
                this._dwellTime = this._tcProfile.DwellTime;
                this._readingTimes = this._tcProfile.ReadingTimes;
                this._readingInterval = this._tcProfile.ReadingInterval;
                this._controlRefType = this._tcProfile.ControllerRefType;
                // Stability, stability offsets and tolerances are stored as Celsius differences;
                // ConvertDiffToInsUnit turns them into the instrument's unit for display and
                // editing.
                this._stability = this.ConvertDiffToInsUnit(this._tcProfile.Stability);
                this._stableTime = this._tcProfile.StableTime;
                this._controlOffset = this.ConvertDiffToInsUnit(this._tcProfile.ControlOffset);
                this._deviceStability = this.ConvertDiffToInsUnit(this._tcProfile.DeviceStability);
                this._deviceStableTime = this._tcProfile.DeviceStableTime;
                this._isFirstCH1 = this._tcProfile.IsFirstCH1Group;
                // Profile setpoints go through GetCalPoints with the instrument's decimals.
                // AddRange appends, so the lists are expected to be empty at this point.
                this._firstSetpoints.AddRange(TaskHelper.GetCalPoints(this._tcProfile.FirstSetpoints, _instrumentDecimal));
                // Second setpoints are taken from the profile even without a second instrument;
                // the Edit branch below adds them only when one exists.
                this._secondSetpoints.AddRange(TaskHelper.GetCalPoints(this._tcProfile.SecondSetpoints, _instrumentDecimal));
            }
            else if (_creationMode == CreationMode.Edit || _creationMode == CreationMode.Continue)
            {
                if (this._creationMode == CreationMode.Edit)
                    this.toolBar.BottomButton.Tapped += new EventHandler(RunTCTask_Tapped);
                else this.toolBar.BottomButton.Tapped += new EventHandler(ContinueTCTask_Tapped);

                this._taskName = this._task.Name;
                this._taskNote = this._task.Notes;
                this._stroke = this._task.TestInfo.ProcessSetting.ProcessMode;
                this._repeat = this._task.TestInfo.ProcessSetting.Repeats;
                this._dwellTime = this._task.TestInfo.ProcessSetting.DwellTimeSeconds;
                this._readingTimes = this._task.TestInfo.ProcessSetting.ReadingTimes;
                this._readingInterval = this._task.TestInfo.ProcessSetting.ReadingIntervalSeconds;
                this._controlRefType = this._task.TestInfo.StandardSettings.ControllerRefType;
                this._stability = this.ConvertDiffToInsUnit(this._task.TestInfo.StandardSettings.ControllerStabilityTolerance);
                this._stableTime = this._task.TestInfo.StandardSettings.ControllerStabilityTimeSeconds;
                this._controlOffset = this.ConvertDiffToInsUnit(this._task.TestInfo.StandardSettings.ControllerTargetDeviation);
                this._deviceStability = this.ConvertDiffToInsUnit(this._task.TestInfo.StandardSettings.DUTStatbilityTolerance);
                this._deviceStableTime = this._task.TestInfo.StandardSettings.DUTStabilityTimeSeconds;
                this._isFirstCH1 = this._task.TestInfo.StandardSettings.IsDUTCh1;
                // Task setpoints are added unchanged, without the GetCalPoints step used for
                // profile setpoints.
                this._firstSetpoints.AddRange(this._task.TestInfo.ProcessSetting.FirstTestPoints);
                if (this._secondInstrument != null) this._secondSetpoints.AddRange(this._task.TestInfo.ProcessSetting.SecondTestPoints);
            }

            // Basic info component.
            this.InitialBasicInfoComponent();

            // Control setting component.
            this.InitialControlSettingComponent();


            // Header for the device section. The 530-pixel widths match the panel column, and
            // TCRelayout places every item at x 5.
            this.lblDeviceSetting = new ucListItem();
            this.lblDeviceSetting.Size = new Size(530, 55);
            this.lblDeviceSetting.HeadText = StringsManager.GetString("DRADETO_Task_DeviceSetting");
            this.lblDeviceSetting.Tapped += new EventHandler(this.lblDeviceSetting_Tapped);
            this.lblDeviceSetting.BackColor = ThemesManager.Theme.LabelBackClr;
            this.lblDeviceSetting.Parent = this.pnl;

            this.liDevice1 = new ucListItem()
            {
                Size = new Size(530, 60),
                BindingObject = this._firstInstrument
            };
            this.liDevice1.OnDrawItem += new ucListItem.OnDrawItemHandler(liDevice_OnDraw);
            this.liDevice1.Tapped += new EventHandler(liDevice_Tapped);
            this.liDevice1.Parent = this.pnl;

            // Channel selector for the first instrument: index 0 is CH1, chosen when _isFirstCH1
            // is true.
            this.liDevice1CH = new ucListOptionsItem()
            {
                Size = new Size(530, 55),
                HeadText = this._firstInstrument.Name,
                OptionCount = 2,
                OptionsTexts = new string[] { "CH1", "CH2" },
                SelectedIndex = this._isFirstCH1 ? 0 : 1,
                Border = true,
            };
            this.liDevice1CH.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(liDevice1CH_OnOptionsSelectedChanged);
            this.liDevice1CH.Parent = this.pnl;

            // The second instrument's items are created only when it exists. TCRelayout uses the
            // same null check before touching them, so they are never used unset.
            if (this._secondInstrument != null)
            {
                this.liDevice2 = new ucListItem()
                {
                    Size = new Size(530, 60),
                    BindingObject = this._secondInstrument
                };
                this.liDevice2.OnDrawItem += new ucListItem.OnDrawItemHandler(liDevice_OnDraw);
                this.liDevice2.Tapped += new EventHandler(liDevice_Tapped);
                this.liDevice2.Parent = this.pnl;

                // The second selector starts on the opposite channel from the first, so the two
                // instruments begin on different groups.
                this.liDevice2CH = new ucListOptionsItem()
                {
                    Size = new Size(530, 55),
                    HeadText = this._secondInstrument.Name,
                    OptionCount = 2,
                    OptionsTexts = new string[] { "CH1", "CH2" },
                    SelectedIndex = this._isFirstCH1 ? 1 : 0,
                    Border = true,
                };
                this.liDevice2CH.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(liDevice2CH_OnOptionsSelectedChanged);
                this.liDevice2CH.Parent = this.pnl;
            }

            // The device stability item is always created, but TCRelayout shows it only when
            // stability is not judged on the reference.
            this.liDeviceSetting = new ucListItem();
            this.liDeviceSetting.Size = new Size(530, 40);
            this.liDeviceSetting.OnDrawItem += new ucListItem.OnDrawItemHandler(liDeviceSetting_OnDraw);
            this.liDeviceSetting.Tapped += new EventHandler(liDeviceSetting_Tapped);
            this.liDeviceSetting.Parent = this.pnl;


            // Setpoints component.
            this.InitialSetpointsComponent();


            // Initial the layout.
            this.TCRelayout();
        }

        /// <summary>
        /// Stacks the page items top to bottom in a fixed order, starting at the negated scroll
        /// position so the current scroll offset is kept. It then resets the scroll range to the
        /// total content height. Layout is suspended throughout so the moves do not trigger
        /// repeated layout passes.
        /// </summary>
        void TCRelayout()
        {
            this.pnl.SuspendLayout();
            int scrollPos = pnl.GetScrollInfo().nPos;
            // Items are placed in panel coordinates already shifted by the scroll. For example, at
            // a scroll position of 100 the first header sits at y = -100.
            int currTop = -scrollPos;

            this.lblBasicInfo.Visible = true;
            this.lblBasicInfo.Location = new Point(5, currTop);
            currTop += this.lblBasicInfo.Height;

            this.liBasicInfo.Visible = true;
            this.liBasicInfo.Location = new Point(5, currTop);
            currTop += this.liBasicInfo.Height;

            this.lblControlSetting.Visible = true;
            this.lblControlSetting.Location = new Point(5, currTop);
            currTop += this.lblControlSetting.Height;

            this.liControlSetting.Visible = true;
            this.liControlSetting.Location = new Point(5, currTop);
            currTop += this.liControlSetting.Height;

            this.lblDeviceSetting.Visible = true;
            this.lblDeviceSetting.Location = new Point(5, currTop);
            currTop += this.lblDeviceSetting.Height;

            this.liDevice1.Visible = true;
            this.liDevice1.Location = new Point(5, currTop);
            currTop += this.liDevice1.Height;

            if (this._secondInstrument != null)
            {
                this.liDevice2.Visible = true;
                this.liDevice2.Location = new System.Drawing.Point(5, currTop);
                currTop += this.liDevice2.Height;
            }

            // The device stability row is hidden and skipped in the stacking when StableType is
            // Reference, so the rows below it move up.
            if (this.stabilityProfile.StableType != StabilityCriteria.Reference)
            {
                this.liDeviceSetting.Visible = true;
                this.liDeviceSetting.Location = new Point(5, currTop);
                currTop += this.liDeviceSetting.Height;
            }
            else
                this.liDeviceSetting.Visible = false;

            // The channel selectors come after the device and stability rows, not directly under
            // their instruments.
            this.liDevice1CH.Visible = true;
            this.liDevice1CH.Location = new Point(5, currTop);
            currTop += this.liDevice1CH.Height;

            if (this._secondInstrument != null)
            {
                this.liDevice2CH.Visible = true;
                this.liDevice2CH.Location = new System.Drawing.Point(5, currTop);
                currTop += this.liDevice2CH.Height;
            }

            this.lblSetpoints.Visible = true;
            this.lblSetpoints.Location = new Point(5, currTop);
            currTop += this.lblSetpoints.Height;

            this.liSetpoints.Visible = true;
            this.liSetpoints.Location = new Point(5, currTop);
            currTop += this.liSetpoints.Height;

            // Adding scrollPos back turns the last bottom edge into the full content height. For
            // example, with a scroll position of 100 and items summing to 800, currTop ends at 700
            // and the range maximum is 800, while the page size is the panel height.
            pnl.SetScrollInfo(new SCROLLINFO(scrollPos, pnl.Height, 0, currTop + scrollPos));

            this.pnl.ResumeLayout();
        }

        /// <summary>
        /// Copies the current field values into the thermocouple profile and overwrites the profile
        /// file, so the next New or Execute page starts from these values.
        /// </summary>
        void SaveTCProfile()
        {
            this._tcProfile.Name = this._taskName;
            this._tcProfile.Stroke = this._stroke;
            this._tcProfile.Repeat = this._repeat;
            this._tcProfile.DwellTime = this._dwellTime;
            this._tcProfile.ReadingTimes = this._readingTimes;
            this._tcProfile.ReadingInterval = this._readingInterval;
            this._tcProfile.ControllerRefType = this._controlRefType;
            // Differences go back to Celsius, the inverse of the conversion made on load, so the
            // saved file does not depend on the instrument unit.
            this._tcProfile.Stability = this.ConvertDiffToCelsius(this._stability);
            this._tcProfile.StableTime = this._stableTime;
            this._tcProfile.ControlOffset = this.ConvertDiffToCelsius(this._controlOffset);
            this._tcProfile.DeviceStability = this.ConvertDiffToCelsius(this._deviceStability);
            this._tcProfile.DeviceStableTime = this._deviceStableTime;
            this._tcProfile.IsFirstCH1Group = this._isFirstCH1;
            this._tcProfile.FirstSetpoints = TaskHelper.GetSetpointsArray(this._firstSetpoints);
            // Without a second instrument, SecondSetpoints keeps whatever the profile held before.
            if (this._secondInstrument != null) this._tcProfile.SecondSetpoints = TaskHelper.GetSetpointsArray(this._secondSetpoints);

            // Passing false to StreamWriter replaces the file instead of appending, so the file
            // holds a single serialized profile.
            using (StreamWriter file = new StreamWriter(TCTaskProfile.FILEPATH, false))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Serialize(file, this._tcProfile);
            }
        }

        #endregion
    }
}
