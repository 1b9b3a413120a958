/*
 * Builds and runs transmitter calibration tasks from the settings entered on this form. The form's
 * fields feed three steps in order: SaveTransmitterProfile writes them to a JSON profile,
 * GetTransmitterTaskParam packs them into standardSetting, processSetting and testInfo, and
 * LoadTransmitterCH prepares the 24 V supply, the controller and the output channel.
 * GetTransmitterRunpointList then fills gragh and pointList, which join outputCHs and the task in
 * the TRunningInfo given to the modal test form. The button handlers combine these steps
 * differently: one only saves a new task, others save and run a new or existing task, and one
 * resumes a run from stored results. TransmitterRelayout arranges the settings panel to match the
 * current instrument.
 */
namespace DRADETO.UI.Documenting.Tasks.TaskDetail
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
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
    using DRADETO.UI.Documenting.Common;
    using DRADETO.UI.Documenting.Test;
    using DRADETO.UI.Documenting.Tasks.Profile;
    using DRADETO.Windows.Forms;
    using SelreFen.Application.Core;
    using SelreFen.OS;
    using Newtonsoft.Json;

    public partial class TaskDetailForm : ucForm
    {
        /// <summary>
        /// Places each settings row under the previous one at x = 5, starting at minus the current
        /// scroll position, so content scrolled out of view stays above the panel's top edge. Rows
        /// that do not apply are hidden and take no space.
        /// </summary>
        private void TransmitterRelayout()
        {
            this.pnl.SuspendLayout();
            // num2 is the running top edge for the next row. With nPos = 40, the first label sits
            // at y = -40.
            int nPos = this.pnl.GetScrollInfo().nPos;
            int num2 = -nPos;
            this.lblBasicInfo.Visible = true;
            this.lblBasicInfo.Location = new System.Drawing.Point(5, num2);
            num2 += this.lblBasicInfo.Height;
            this.liBasicInfo.Visible = true;
            this.liBasicInfo.Location = new System.Drawing.Point(5, num2);
            num2 += this.liBasicInfo.Height;
            this.lblControlSetting.Visible = true;
            this.lblControlSetting.Location = new System.Drawing.Point(5, num2);
            num2 += this.lblControlSetting.Height;
            this.liControlSetting.Visible = true;
            this.liControlSetting.Location = new System.Drawing.Point(5, num2);
            num2 += this.liControlSetting.Height;
            this.lblDeviceSetting.Visible = true;
            this.lblDeviceSetting.Location = new System.Drawing.Point(5, num2);
            num2 += this.lblDeviceSetting.Height;
            this.liDevice1.Visible = true;
            this.liDevice1.Location = new System.Drawing.Point(5, num2);
            num2 += this.liDevice1.Height;
            // The device stability row is hidden when stability is judged by the reference alone.
            if (this.stabilityProfile.StableType != StabilityCriteria.Reference)
            {
                this.liDeviceSetting.Visible = true;
                this.liDeviceSetting.Location = new System.Drawing.Point(5, num2);
                num2 += this.liDeviceSetting.Height;
            }
            else
            {
                this.liDeviceSetting.Visible = false;
            }
            // The voltage type row is only shown when the instrument's output unit is volts.
            if (this._firstInstrument.OutputInfo.Unit.Id == ElectricUnit.V.Id)
            {
                this.liVoltageType.Visible = true;
                this.liVoltageType.Location = new System.Drawing.Point(5, num2);
                num2 += this.liVoltageType.Height;
            }
            else
            {
                this.liVoltageType.Visible = false;
            }
            // Only analog transmitters let the user choose the channel group. Any other type is
            // fixed to the first group, and _isFirstCH1 is set to true so later channel and image
            // choices agree.
            if ((this._firstInstrument as TransmitterInstrument).TransmitterType == TransmitterType.Analog)
            {
                this.liDevice1CH.Visible = true;
                this.liDevice1CH.Location = new System.Drawing.Point(5, num2);
                num2 += this.liDevice1CH.Height;
            }
            else
            {
                this._isFirstCH1 = true;
                this.liDevice1CH.Visible = false;
            }
            this.lblSetpoints.Visible = true;
            this.lblSetpoints.Location = new System.Drawing.Point(5, num2);
            num2 += this.lblSetpoints.Height;
            this.liSetpoints.Visible = true;
            this.liSetpoints.Location = new System.Drawing.Point(5, num2);
            num2 += this.liSetpoints.Height;
            // The scroll range is the total content height, num2 + nPos, which is the bottom of
            // the last row measured from the top of the content. The page size is the panel
            // height.
            this.pnl.SetScrollInfo(new SCROLLINFO(nPos, this.pnl.Height, 0, num2 + nPos));
            this.pnl.ResumeLayout();
        }

        /// <summary>
        /// Copies the form fields into _transmitterProfile and writes it to
        /// TransmitterTaskProfile.FILEPATH, replacing any existing file. Stability, control offset
        /// and device stability go through ConvertDiffToCelsius, so the profile stores these
        /// differences in Celsius.
        /// </summary>
        private void SaveTransmitterProfile()
        {
            this._transmitterProfile.Name = this._taskName;
            this._transmitterProfile.Stroke = this._stroke;
            this._transmitterProfile.Repeat = this._repeat;
            this._transmitterProfile.DwellTime = this._dwellTime;
            this._transmitterProfile.ReadingTimes = this._readingTimes;
            this._transmitterProfile.ReadingInterval = this._readingInterval;
            this._transmitterProfile.ControllerRefType = this._controlRefType;
            this._transmitterProfile.Stability = this.ConvertDiffToCelsius(this._stability);
            this._transmitterProfile.StableTime = this._stableTime;
            this._transmitterProfile.ControlOffset = this.ConvertDiffToCelsius(this._controlOffset);
            this._transmitterProfile.DeviceStability = this.ConvertDiffToCelsius(this._deviceStability);
            this._transmitterProfile.DeviceStableTime = this._deviceStableTime;
            this._transmitterProfile.IsFirstCH1Group = this._isFirstCH1;
            this._transmitterProfile.VoltageType = this._voltageType;
            this._transmitterProfile.FirstSetpoints = TaskHelper.GetSetpointsArray(this._firstSetpoints);
            // Opening the StreamWriter with append false truncates the file. The using block
            // flushes and closes it even if serialization throws.
            using (StreamWriter writer = new StreamWriter(TransmitterTaskProfile.FILEPATH, false))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Serialize(writer, this._transmitterProfile);
            }
        }

        /// <summary>
        /// Rebuilds standardSetting, processSetting and testInfo from the current fields. Call it
        /// before any code that creates or updates a task, because each handler reads testInfo
        /// right afterwards. Counts and times are cast to ushort.
        /// </summary>
        private void GetTransmitterTaskParam()
        {
            // Stability and control offset are converted to Celsius here. Device stability is
            // passed as entered.
            this.standardSetting = new TStandardSettings(this._controlRefType, (float)this.ConvertDiffToCelsius(this._stability), (ushort)this._stableTime, (float)this.ConvertDiffToCelsius(this._controlOffset), (float)100f, this._isFirstCH1, (float)this._deviceStability, (ushort)this._deviceStableTime);
            this.processSetting = new TProcessTestSettings(this._stroke, (ushort)this._repeat, (ushort)this._dwellTime, (ushort)this._readingTimes, (ushort)this._readingInterval, this._firstSetpoints);
            this.testInfo = new TTestInfo(this.processSetting, this.standardSetting);
        }

        /// <summary>
        /// Gets the hardware ready for a run and returns false at the first step that fails, so the
        /// caller can abort before opening the test form. The order is 24 V supply, controller
        /// reference and decimals, temperature unit, output channel, and for HART, the device range
        /// and process item.
        /// </summary>
        private bool LoadTransmitterCH()
        {
            bool flag;
            // The 24 V supply is switched on only when it is off. SystemSettings stores the
            // resulting state so the setting matches the hardware.
            if (!Electricity.Entity.Supply24VEnabled)
            {
                flag = Electricity.Entity.SetSupply24VState(true);
                if (!flag)
                {
                    return false;
                }
                SystemSettings.Enabled24V = Electricity.Entity.Supply24VEnabled;
            }
            TransmitterInstrument instrument = this._firstInstrument as TransmitterInstrument;
            // _controlRefType 1 selects External and 2 selects Diff. Any other value, including 0,
            // keeps Internal.
            TemperatureReference type = TemperatureReference.Internal;
            if (this._controlRefType == 1)
            {
                type = TemperatureReference.External;
            }
            else if (this._controlRefType == 2)
            {
                type = TemperatureReference.Diff;
            }
            if (!Controller.Entity.SetControlTemperatureReference(type))
            {
                // Any non-zero reference type gets the external-failure text, including Diff.
                IMessageBox.Show(StringsManager.GetString((this._controlRefType != 0) ? "DRADETO_Task_LoadExtFailed" : "DRADETO_Task_LoadInnerFailed"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            // The controller shows one more decimal than the instrument, capped at 2 for the
            // internal reference and at 3 otherwise. Example: _instrumentDecimal = 2 gives 3,
            // which becomes 2 for Internal and stays 3 for External or Diff.
            int resolution = 0;
            if (type == TemperatureReference.Internal)
            {
                resolution = ((this._instrumentDecimal + 1) > 2) ? 2 : this._instrumentDecimal + 1;
                ControlConfigSettings.ControlResolution = resolution;
                Controller.Entity.SetControllerDecimals(resolution);
            }
            else
            {
                resolution = ((this._instrumentDecimal + 1) > 3) ? 3 : this._instrumentDecimal + 1;
                ControlConfigSettings.ExternalResolution = resolution;
                Controller.Entity.SetControllerDecimals(resolution, type);
            }
            // When the controller's unit differs from the instrument's, the system temperature
            // unit is changed to the instrument's unit.
            if (Controller.Entity.Unit.Id != this._instrumentUnit.Id)
            {
                SystemSettings.SystemTemperatureUnit = this._instrumentUnit;
            }
            ElectricChannelParams parameters = null;
            // Analog transmitters measure mA or V on the chosen group and set both electrical
            // readings to 4 decimals. Every other type is loaded as a HART channel on the chosen
            // group. In each case outputCHs holds exactly one channel.
            if (instrument.TransmitterType == TransmitterType.Analog)
            {
                if (instrument.OutputInfo.Unit.Id == ElectricUnit.mA.Id)
                {
                    this.outputCHs = new BaseChannel[] { this._isFirstCH1 ? ElectricalChannel.CHA_mA : ElectricalChannel.CHB_mA };
                    parameters = new mAParams(this._isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, Wires.Two);
                }
                else
                {
                    this.outputCHs = new BaseChannel[] { this._isFirstCH1 ? ElectricalChannel.CHA_V : ElectricalChannel.CHB_V };
                    parameters = new VoltageParams(this._isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, (DRADETO.Module.Electric.Parameters.VoltageType)this._voltageType);
                }
                ElectricitySettings.CurrentVoltageResolution = 4;
                Electricity.Entity.SetMilliAmpereDecimals(4);
                Electricity.Entity.SetVoltageDecimals(4);
            }
            else
            {
                this.outputCHs = new BaseChannel[] { this._isFirstCH1 ? ElectricalChannel.CHA_HART : ElectricalChannel.CHB_HART };
                parameters = new HartParams(this._isFirstCH1 ? ChannelGroup.CHA : ChannelGroup.CHB, Wires.Two);
            }
            // Only outputCHs[0] is loaded. A failure shows a warning and stops the run.
            flag = Electricity.Entity.LoadChannels(this.outputCHs[0] as ElectricalChannel, parameters, null, null, true);
            if (!flag)
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Task_LoadCHFailed"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (instrument.TransmitterType == TransmitterType.HART)
            {
                // The HART channel is read from Electricity.Entity.CHA. If it is not an
                // ElectricalHartChannel the run stops, and it also stops when no HART device is
                // connected.
                ElectricalHartChannel hartCh = Electricity.Entity.CHA as ElectricalHartChannel;
                string cheCK_HART = StringsManager.GetString("DRADETO_Task_Title");
                if (hartCh == null)
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Task_LoadCHFailed"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                if (!hartCh.IsHartConnected)
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_HARTNotConnected"), cheCK_HART, MessageBoxButtons.OK, MessageBoxIcon.Question);
                    return false;
                }

                double lowerRange;
                double upperRange;
                Unit hartUnit;
                // Reads the device's current range and unit so they can be checked against the
                // instrument definition.
                hartCh.GetHartRange(out lowerRange, out upperRange, out hartUnit);
                // The device counts as matching only if the unit is the same, both range ends are
                // equal after rounding to the instrument's input decimals and comparing as float,
                // and, when the process item is not PV, the transfer function is also the same.
                // Example: Lrv 0 with 3 decimals matches a device lower range of -0.0004, because
                // that rounds to 0.
                if (((instrument.InputInfo.Unit != hartUnit) || (((float)instrument.InputInfo.Lrv) != ((float)Math.Round(lowerRange, instrument.InputInfo.Decimals)))) || ((((float)instrument.InputInfo.Urv) != ((float)Math.Round(upperRange, instrument.InputInfo.Decimals))) || ((instrument.ProcesItem != HartProcessItem.PV) && ((int)instrument.XferFunction.FunType != (int)hartCh.TransferFunction))))
                {
                    // The device is rewritten only with the user's consent. Cancel aborts the run
                    // and leaves the device unchanged.
                    DialogResult dr = IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_AskToChangeHARTRange"), cheCK_HART, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    if (dr != DialogResult.OK)
                    {
                        return false;
                    }
                    else
                    {
                        ISplashingBox.ShowBox(this, StringsManager.GetString("DRADETO_Task_Msg_HARTInfoChanging"), cheCK_HART);
                        // Unit, range and transfer function are written in that order. The unit
                        // goes first, and the range is then written with the instrument's unit.
                        // Every failure closes the splash box before showing its message, so the
                        // box never stays open after an abort.
                        bool flag3 = false;
                        if (instrument.InputInfo.Unit != hartUnit)
                        {
                            if (!hartCh.SetPVUnit(instrument.InputInfo.Unit))
                            {
                                ISplashingBox.CloseBox();
                                IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_ChangeHARTUnitFailed"), cheCK_HART, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return false;
                            }
                            flag3 = true;
                            if (!hartCh.RefreshParam(instrument.InputInfo.Unit))
                            {
                                ISplashingBox.CloseBox();
                                IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_ChangeHARTUnitFailed"), cheCK_HART, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return false;
                            }
                        }
                        // The 200 ms pause runs only after a successful unit change, before the
                        // range is written.
                        if (flag3)
                            System.Threading.Thread.Sleep(200);
                        if (((float)instrument.InputInfo.Lrv != ((float)Math.Round(lowerRange, instrument.InputInfo.Decimals))) || ((float)instrument.InputInfo.Urv != ((float)Math.Round(upperRange, instrument.InputInfo.Decimals))))
                        {
                            if (!hartCh.SetHartRange(instrument.InputInfo.Lrv, instrument.InputInfo.Urv, instrument.InputInfo.Unit))
                            {
                                ISplashingBox.CloseBox();
                                IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_ChangeHARTRangeFailed"), cheCK_HART, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return false;
                            }
                        }
                        // The transfer function is only checked and written when the process item
                        // is not PV, the same condition as in the mismatch test above.
                        if ((instrument.ProcesItem != HartProcessItem.PV) && ((int)instrument.XferFunction.FunType != (int)hartCh.TransferFunction))
                        {
                            if (!hartCh.SetTransferFunction(instrument.XferFunction.FunType))
                            {
                                ISplashingBox.CloseBox();
                                IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_ChangeHARTTFuncFailed"), cheCK_HART, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return false;
                            }
                        }
                        ISplashingBox.CloseBox();
                    }
                }
                // The process item is set every time, whether or not the range needed changing.
                hartCh.SetProccessItem(instrument.ProcesItem);
                if (this.stabilityProfile.StableType != StabilityCriteria.Reference)
                {
                    // (ushort)_deviceStableTime / 60 is integer division, so 90 becomes 1 and
                    // anything under 60 becomes 0.
                    ElectricityStabilityOptions channelElecStabilityOptions = new ElectricityStabilityOptions((float)this._deviceStability, (ushort)this._deviceStableTime / 60);
                    // PV and non-PV process items store these options in different settings.
                    // ReUpdateSamples is then called so the channel samples are recalculated.
                    if (instrument.ProcesItem == HartProcessItem.PV)
                        ElectricitySettings.ChannelStabilityOptions = channelElecStabilityOptions;
                    else
                        ElectricitySettings.ChannelElecStabilityOptions = channelElecStabilityOptions;
                    Electricity.Entity.ReUpdateSamples();
                }
            }
            return true;
        }

        /// <summary>
        /// Picks the wiring image for the run and builds pointList from the setpoints and timing
        /// fields, limited by the controller's setpoint bounds. Call it after LoadTransmitterCH,
        /// because _isFirstCH1 may have been fixed during relayout.
        /// </summary>
        private void GetTransmitterRunpointList()
        {
            TransmitterInstrument instrument = this._firstInstrument as TransmitterInstrument;
            if (instrument.TransmitterType == TransmitterType.Analog)
            {
                if (instrument.OutputInfo.Unit.Id == ElectricUnit.mA.Id)
                {
                    this.gragh = this._isFirstCH1 ? ImagesManager.Transmitter_CH1_mA : ImagesManager.Transmitter_CH2_mA;
                }
                else
                {
                    this.gragh = this._isFirstCH1 ? ImagesManager.Transmitter_CH1_V : ImagesManager.Transmitter_CH2_V;
                }
            }
            else
            {
                // Non-analog transmitters use the mA image for their channel group.
                this.gragh = this._isFirstCH1 ? ImagesManager.Transmitter_CH1_mA : ImagesManager.Transmitter_CH2_mA;
            }
            this.pointList = new TRunningPointList(this._firstSetpoints, this._stroke, (ushort)this._repeat, (ushort)this._dwellTime, (ushort)this._readingTimes, (ushort)this._readingInterval, Controller.Entity.SetpointLowerNoLimit, Controller.Entity.SetpointUpperNoLimit);
        }

        /// <summary>
        /// Saves a new task without touching the hardware and closes the form with OK. The new
        /// TTask reuses the instruments of the task the form was opened with.
        /// </summary>
        private void NewTransmitterTask_Tapped(object sender, EventArgs e)
        {
            this.SaveTransmitterProfile();
            this.GetTransmitterTaskParam();
            this._task = new TTask(this._taskName, this._taskNote, this.testInfo, this._task.Instruments);
            TableTasks.Add(this._task);
            base.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Adds a new task and runs it straight away. The task is stored before the hardware check,
        /// so if LoadTransmitterCH fails the task stays saved and the form stays open.
        /// </summary>
        private void btnNewExecuteTransmitterTask_Tapped(object sender, EventArgs e)
        {
            this.SaveTransmitterProfile();
            this.GetTransmitterTaskParam();
            this._task = new TTask(this._taskName, this._taskNote, this.testInfo, this._task.Instruments);
            TableTasks.Add(this._task);
            if (!this.LoadTransmitterCH())
            {
                return;
            }
            this.GetTransmitterRunpointList();
            // The test form gets the image, stability mode, task, run points, controller and
            // output channels gathered above. ShowDialog blocks until the run ends.
            TRunningInfo info = new TRunningInfo(this.gragh, this.stabilityProfile.StableType, this._task, this.pointList, Controller.Entity, this.outputCHs);
            using (TestForm form = new TypicalTestForm(_task.Name, info))
            {
                form.ShowDialog();
            }
            // After the test form closes, the controller goes back to measuring and its control
            // parameters are restored before this form closes.
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            base.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Runs an existing task. Its name, notes and test settings are overwritten in place with
        /// TableTasks.Update instead of adding a new row.
        /// </summary>
        private void RunTransmitterTask_Tapped(object sender, EventArgs e)
        {
            this.SaveTransmitterProfile();
            this.GetTransmitterTaskParam();
            this._task.Name = this._taskName;
            this._task.Notes = this._taskNote;
            this._task.TestInfo = this.testInfo;
            TableTasks.Update(this._task);
            if (!this.LoadTransmitterCH())
            {
                return;
            }
            this.GetTransmitterRunpointList();
            TRunningInfo info = new TRunningInfo(this.gragh, this.stabilityProfile.StableType, this._task, this.pointList, Controller.Entity, this.outputCHs);
            using (TestForm form = new TypicalTestForm(_task.Name, info))
            {
                form.ShowDialog();
            }
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            // Unlike the new-task handlers, this form stays open and HighTemTip is shown after the
            // run.
            this.HighTemTip();
        }

        /// <summary>
        /// Same sequence as btnNewExecuteTransmitterTask_Tapped: save the profile, add a new task,
        /// load the hardware, run, restore the controller and close with OK.
        /// </summary>
        private void ExecuteTransmitterTask_Tapped(object sender, EventArgs e)
        {
            this.SaveTransmitterProfile();
            this.GetTransmitterTaskParam();
            this._task = new TTask(this._taskName, this._taskNote, this.testInfo, this._task.Instruments);
            TableTasks.Add(this._task);
            if (!this.LoadTransmitterCH())
            {
                return;
            }
            this.GetTransmitterRunpointList();
            TRunningInfo info = new TRunningInfo(this.gragh, this.stabilityProfile.StableType, this._task, this.pointList, Controller.Entity, this.outputCHs);
            using (TestForm form = new TypicalTestForm(_task.Name, info))
            {
                form.ShowDialog();
            }
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            base.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Resumes a run. The profile is not saved and the task is neither added nor updated, but
        /// testInfo is still rebuilt from the current fields before the hardware is loaded.
        /// </summary>
        private void ContinueTransmitterTask_Tapped(object sender, EventArgs e)
        {
            this.GetTransmitterTaskParam();
            if (!this.LoadTransmitterCH())
            {
                return;
            }
            this.GetTransmitterRunpointList();
            // The previous result's ProcessResultPointLists are passed to TRunningInfo, so the
            // test form gets the points already recorded. Here _result must be set.
            TRunningInfo info = new TRunningInfo(this.gragh, this.stabilityProfile.StableType, this._task, this.pointList, Controller.Entity, this.outputCHs, this._result.ResultData.ProcessResultPointLists);
            using (TestForm form = new TypicalTestForm(_task.Name, info))
            {
                form.ShowDialog();
            }
            // The controller is restored as in the other run handlers, and the form stays open
            // with HighTemTip shown.
            Controller.Entity.SetMeasure();
            Controller.Entity.RestoreControlParams();
            this.HighTemTip();
        }
    }
}
