/*
 * Sets up the task-detail form for temperature-controller tasks and arranges its controls.
 * Initialization starts from a JSON profile file if one exists. New and Execute modes then take
 * their values from that profile, while Edit and Continue take them from the existing task's
 * TestInfo. The bottom button is wired to the handler for the current mode. After the components
 * are built, TemControllerRelayout stacks the visible list items top to bottom from the current
 * scroll offset and resizes the scroll range.
 */
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Serialization;
using DRADETO.Documenting.Tasks;
using DRADETO.Documenting.Types;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric.Enums;
using DRADETO.Resources;
using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Documenting.Tasks.Profile;
using DRADETO.UI.Documenting.Test;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using DRADETO.Core.Module;
using DRADETO.Documenting.Runtime;
using DRADETO.Documenting.Tools;
using DRADETO.Module.Electric;
using DRADETO.Module.Electric.Parameters;
using SelreFen.Application.Core;
using DRADETO.Documenting.DataAccess;

namespace DRADETO.UI.Documenting.Tasks.TaskDetail
{
    public partial class TaskDetailForm
    {
        private void InitializeTemControllerComponent()
        {
            // A default profile is used when no file exists. Otherwise it is replaced by the
            // deserialized one.
            _temControlProfile = new TemperatureControllerTaskProfile();
            if (File.Exists(TemperatureControllerTaskProfile.FILEPATH))
            {
                using (StreamReader sr = new StreamReader(TemperatureControllerTaskProfile.FILEPATH))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    _temControlProfile = serializer.Deserialize(sr, typeof(TemperatureControllerTaskProfile)) as TemperatureControllerTaskProfile;
                }
            }

            if (_creationMode == CreationMode.New || _creationMode == CreationMode.Execute)
            {
                if (_creationMode == CreationMode.New)
                {
                    // Only New mode shows the extra start button, which both creates and runs the
                    // task.
                    btnNewExecute.Visible = true;
                    btnNewExecute.Image = ImagesManager.Start;
                    btnNewExecute.Tapped += btnNewExecuteControllerTask_Tapped;
                    toolBar.BottomButton.Tapped += NewTemControllerTask_Tapped;
                }
                else
                {
                    toolBar.BottomButton.Tapped += ExecuteTemControllerTask_Tapped;
                }

                // The name is derived from the profile name through TaskHelper, and the note
                // starts empty.
                _taskName = TaskHelper.GenerateNameIncreasedByNumber(_temControlProfile.Name);
                _taskNote = "";
                _stroke = _temControlProfile.Stroke;
                _repeat = _temControlProfile.Repeat;
                _dwellTime = _temControlProfile.DwellTime;
                _readingTimes = _temControlProfile.ReadingTimes;
                _readingInterval = _temControlProfile.ReadingInterval;

                _controlRefType = _temControlProfile.ControllerRefType;
                // Stored differences pass through ConvertDiffToInsUnit for display. The build code
                // converts them back with ConvertDiffToCelsius.
                _stability = ConvertDiffToInsUnit( _temControlProfile.Stability);
                _stableTime = _temControlProfile.StableTime;
                _controlOffset = ConvertDiffToInsUnit(_temControlProfile.ControlOffset);
                _controlSlewRate = ConvertDiffToInsUnit(_temControlProfile.ControlSpeed);

                 _deviceStability = ConvertDiffToInsUnit(_temControlProfile.DeviceStability);
                  _deviceStableTime =  _temControlProfile.DeviceStableTime;
                  _isFirstCH1 = _temControlProfile.IsFirstContactCH1Group;

                  // New tasks start with indication on and contacts off.
                  _indicationEnable = true;
                  _contactEnable = false;
                // AddRange appends rather than replaces, so any setpoints already in
                // _firstSetpoints are kept.
                _firstSetpoints.AddRange(TaskHelper.GetCalPoints(_temControlProfile.FirstSetpoints, _instrumentDecimal));
            }
            else if (_creationMode == CreationMode.Edit || _creationMode == CreationMode.Continue)
            {
                if (_creationMode == CreationMode.Edit)
                    toolBar.BottomButton.Tapped += RunTemControllerTask_Tapped;
                else
                    toolBar.BottomButton.Tapped += ContinueTemControllerTask_Tapped;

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
                _controlOffset = ConvertDiffToInsUnit( _task.TestInfo.StandardSettings.ControllerTargetDeviation);
                // Slew rate comes from the first contact setting when present, else the profile
                // speed.
                _controlSlewRate = ConvertDiffToInsUnit((_task.TestInfo.ContactTestSettingList != null && _task.TestInfo.ContactTestSettingList.Count > 0) ? _task.TestInfo.ContactTestSettingList[0].SlewRate : _temControlProfile.ControlSpeed);

                // Edit and Continue restore every field from the saved task, including the enable
                // flags, so the form shows what was last stored.
                _deviceStability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.DUTStatbilityTolerance);
                _deviceStableTime = _task.TestInfo.StandardSettings.DUTStabilityTimeSeconds;
                _isFirstCH1 = _task.TestInfo.StandardSettings.IsDUTCh1;

                _firstSetpoints.AddRange( _task.TestInfo.ProcessSetting.FirstTestPoints);

                _indicationEnable = _task.TestInfo.IndicationEnable;
                _contactEnable = _task.TestInfo.ContactEnable;

            }

            // The components are built before the relayout, which reads _contactCount and the
            // enable flags to decide what to show.
            InitialBasicInfoComponent();
            InitialControlSettingComponent();
            InitialContactDeviceComponent();
            InitialSetpointsComponent();
            TemControllerRelayout();
        }

        private void TemControllerRelayout()
        {
            pnl.SuspendLayout();
            // Controls are placed relative to the scrolled view, so y starts at minus the scroll
            // position. For example, with nPos 120 the first label is placed at -120.
            int nPos = pnl.GetScrollInfo().nPos;
            int y = 0 - nPos;
            lblBasicInfo.Visible = true;
            lblBasicInfo.Location = new Point(5, y);
            y += lblBasicInfo.Height;

            liBasicInfo.Visible = true;
            liBasicInfo.Location = new Point(5, y);
            y += liBasicInfo.Height;
            lblControlSetting.Visible = true;
            lblControlSetting.Location = new Point(5, y);
            y += lblControlSetting.Height;

            liControlSetting.Visible = true;
            liControlSetting.Location = new Point(5, y);
            y += liControlSetting.Height;

            lblDeviceSetting.Visible = true;
            lblDeviceSetting.Location = new Point(5, y);
            y += lblDeviceSetting.Height;

            liDevice1.Visible = true;
            liDevice1.Location = new Point(5, y);
            y += liDevice1.Height;

                liDeviceSetting.Visible = false;

                // _contactCount is assigned here from the instrument, so this layout must run
                // before any code that reads the contact count.
                _contactCount = (_firstInstrument as TemperatureControllerInstrument).ContactCount;
                if (_contactCount > (int)ContactCount.None)
                {
                    liContactEnable.Visible = true;
                    liContactEnable.Location = new Point(5, y);
                    y += liContactEnable.Height;
                    // The slew-rate and per-contact items appear only while contacts are enabled.
                    // Each contact item is headed with its contact value, and the second one
                    // appears only for two contacts.
                    if (_contactEnable)
                    {
                        liControlSlewRate.Visible = true;
                        liControlSlewRate.Location = new Point(5, y);
                        y += liControlSlewRate.Height;
                        liDevice1CH.HeadText = (_firstInstrument as TemperatureControllerInstrument).FirstContact.ToString();
                        liDevice1CH.Visible = true;
                        liDevice1CH.Location = new Point(5, y);
                        y += liDevice1CH.Height;
                        if (_contactCount == (int)ContactCount.Two)
                        {
                            liDevice2CH.HeadText = (_firstInstrument as TemperatureControllerInstrument).SecondContact.ToString();
                            liDevice2CH.Visible = true;
                            liDevice2CH.Location = new Point(5, y);
                            y += liDevice2CH.Height;
                        }
                    }
                    else
                    {
                        liControlSlewRate.Visible = false;
                        liDevice1CH.Visible = false;
                        if (_contactCount == (int)ContactCount.Two)
                            liDevice2CH.Visible = false;
                    }
                }
                else
                {
                    // With no contacts on the instrument, all contact items are hidden and
                    // indication is forced on.
                    liControlSlewRate.Visible = false;
                    liContactEnable.Visible = liDevice1CH.Visible = liDevice2CH.Visible = false;
                    _indicationEnable = true;
                }

                liIndicationEnable.Visible = true;
                liIndicationEnable.Location = new Point(5, y);
                y += liIndicationEnable.Height;

                // The setpoint list appears only while indication is enabled.
                lblSetpoints.Visible = false;
                if (_indicationEnable)
                {
                    liSetpoints.Visible = true;
                    liSetpoints.Location = new Point(5, y);
                    y += liSetpoints.Height;
                }
                else
                    liSetpoints.Visible = false;
           

            // Because y began at -nPos, y + nPos is the total content height. It goes into the
            // scroll info with the kept position and the panel height.
            pnl.SetScrollInfo(new SelreFen.OS.SCROLLINFO(nPos, pnl.Height, 0, y + nPos));
            pnl.ResumeLayout();
        }
    }
}
