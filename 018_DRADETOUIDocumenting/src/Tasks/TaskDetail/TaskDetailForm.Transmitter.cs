/*
 * Sets up the transmitter variant of the task detail form. For HART transmitters outside new-task
 * mode, it shows a HART menu and loads a HART electrical channel. It then reads the transmitter
 * profile from its JSON file and fills the editor fields. New and execute modes take those values
 * from the profile; edit and continue modes take them from the stored task. The toolbar button is
 * wired to the matching handler, and the device rows are built and laid out. The device-setting
 * row shows and edits the DUT stability tolerance and time in a unit chosen by the transmitter
 * type and HART process type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using Newtonsoft.Json;
using System.IO;

using DRADETO.Core.Settings;
using DRADETO.Core.Module;
using DRADETO.Module.Controller;
using DRADETO.Windows.Forms;
using DRADETO.UI.Components;
using DRADETO.Resources.Themes;
using DRADETO.Documenting;
using DRADETO.Documenting.Types;
using DRADETO.Documenting.Instruments;
using DRADETO.Documenting.Tasks;
using DRADETO.Documenting.Runtime;
using DRADETO.UI.Documenting.Common;
using DRADETO.UI.Documenting.Test;
using DRADETO.UI.Documenting.Tasks.Profile;
using DRADETO.Documenting.DataAccess;
using DRADETO.Documenting.Tools;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.FieldBus.HART.Common;
using DRADETO.Module.Electric.Parameters;
using SelreFen.IO.Log;

namespace DRADETO.UI.Documenting.Tasks.TaskDetail
{
    partial class TaskDetailForm
    {
        /// <summary>
        /// Fills the form fields and creates the rows that the transmitter handlers and
        /// TransmitterRelayout read, so it must run before them.
        /// </summary>
        private void InitializeTransmitterComponent()
        {
            // The HART button and menu appear only for HART transmitters when the form is not
            // creating a new task. Each menu item is given its click handler and icon.
            if ((_firstInstrument as TransmitterInstrument).TransmitterType == TransmitterType.HART &&
                _creationMode != CreationMode.New)
            {
                btnHart.Visible = true;
                btnHart.Image = ImagesManager.Ch_Hart;
                btnHart.Tapped += new EventHandler(HartMenuTapped);

                _hartMenu = new ucHartMenu();
                _hartMenu.menuSearch.ClickedHandler = OnMenuSearchClick;
                _hartMenu.menuSearch.Image = ImagesManager.Menu_Search;
                _hartMenu.menuDeviceSetup.ClickedHandler = OnMenuSettingsClick;
                _hartMenu.menuDeviceSetup.Image = ImagesManager.Menu_Settings;
                _hartMenu.menuService.ClickedHandler = OnMenuServiceClick;
                _hartMenu.menuService.Image = ImagesManager.Menu_Service;
                _hartMenu.menuProcess.ClickedHandler = OnMenuProcessClick;
                _hartMenu.menuProcess.Image = ImagesManager.Menu_Process;

                //Hart第1通道
                Electricity.Entity.LoadChannels(ElectricalChannel.CHA_HART, new HartParams(Module.Electric.Enums.ChannelGroup.CHA, Wires.Four), null, null, true);
            }

            // Starts from a fresh profile. When the file exists, its deserialized content replaces
            // that profile.
            _transmitterProfile = new TransmitterTaskProfile();
            if (File.Exists(TransmitterTaskProfile.FILEPATH))
            {
                using (StreamReader sr = new StreamReader(TransmitterTaskProfile.FILEPATH))
                {
                    JsonSerializer js = new JsonSerializer();

                    _transmitterProfile = js.Deserialize(sr, typeof(TransmitterTaskProfile)) as TransmitterTaskProfile;
                }
            }

            // New and Execute modes seed the fields from the saved profile. Edit and Continue
            // modes use the task's stored settings. Each mode hooks a different handler to the
            // bottom button.
            if (_creationMode == CreationMode.New ||
                _creationMode == CreationMode.Execute)
            {
                if (_creationMode == CreationMode.New)
                {
                    // Only New mode gets the extra button that creates and runs the task in one
                    // step.
                    btnNewExecute.Visible = true;
                    btnNewExecute.Image = ImagesManager.Start;
                    btnNewExecute.Tapped += new EventHandler(btnNewExecuteTransmitterTask_Tapped);

                    toolBar.BottomButton.Tapped += NewTransmitterTask_Tapped;
                }
                else
                    toolBar.BottomButton.Tapped += ExecuteTransmitterTask_Tapped;

                // The task name is derived from the profile's saved name by TaskHelper. The note
                // starts empty.
                _taskName = TaskHelper.GenerateNameIncreasedByNumber(_transmitterProfile.Name);
                _taskNote = "";

                _stroke = _transmitterProfile.Stroke;
                _repeat = _transmitterProfile.Repeat;
                _dwellTime = _transmitterProfile.DwellTime;
                _readingTimes = _transmitterProfile.ReadingTimes;
                _readingInterval = _transmitterProfile.ReadingInterval;

                _controlRefType = _transmitterProfile.ControllerRefType;
                // Stored tolerances and offsets are converted into instrument units for editing.
                _stability = ConvertDiffToInsUnit(_transmitterProfile.Stability);
                _stableTime = _transmitterProfile.StableTime;
                _controlOffset = ConvertDiffToInsUnit(_transmitterProfile.ControlOffset);

                _deviceStability = ConvertDiffToInsUnit(_transmitterProfile.DeviceStability);
                _deviceStableTime = _transmitterProfile.DeviceStableTime;

                _isFirstCH1 = _transmitterProfile.IsFirstCH1Group;
                _voltageType = _transmitterProfile.VoltageType;

                // Profile setpoints are turned into calibration points using the instrument's
                // decimal count, then appended to _firstSetpoints.
                _firstSetpoints.AddRange(TaskHelper.GetCalPoints(_transmitterProfile.FirstSetpoints, _instrumentDecimal));
            }
            else if (_creationMode == CreationMode.Edit || _creationMode == CreationMode.Continue)
            {
                if (_creationMode == CreationMode.Edit)
                    toolBar.BottomButton.Tapped += RunTransmitterTask_Tapped;
                else
                    toolBar.BottomButton.Tapped += ContinueTransmitterTask_Tapped;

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

                _deviceStability = ConvertDiffToInsUnit(_task.TestInfo.StandardSettings.DUTStatbilityTolerance);
                _deviceStableTime = _task.TestInfo.StandardSettings.DUTStabilityTimeSeconds;

                _isFirstCH1 = _task.TestInfo.StandardSettings.IsDUTCh1;

                _firstSetpoints.AddRange(_task.TestInfo.ProcessSetting.FirstTestPoints);

                // Voltage type comes from the profile in these modes too, not from the task.
                _voltageType = _transmitterProfile.VoltageType;
            }

            InitialBasicInfoComponent();
            InitialControlSettingComponent();

            // Every row is 530 pixels wide and parented to pnl. Only their sizes are set here;
            // TransmitterRelayout gives them positions.
            lblDeviceSetting = new ucListItem();
            lblDeviceSetting.Size = new Size(530, 55);
            lblDeviceSetting.HeadText = StringsManager.GetString("DRADETO_Task_DeviceSetting");
            lblDeviceSetting.Tapped += new EventHandler(lblDeviceSetting_Tapped);
            lblDeviceSetting.BackColor = ThemesManager.Theme.LabelBackClr;
            lblDeviceSetting.Parent = this.pnl;

            liDevice1 = new ucListItem();
            liDevice1.Size = new Size(530, 60);
            liDevice1.BindingObject = _firstInstrument;
            liDevice1.OnDrawItem += new ucListItem.OnDrawItemHandler(liDevice_OnDraw);
            liDevice1.Tapped += new EventHandler(liDevice_Tapped);
            liDevice1.Parent = this.pnl;

            // This row shows the DUT stability tolerance and time. It is drawn by
            // liTransmitterSetting_OnDraw and edited through liTransmitterSetting_Tapped.
            liDeviceSetting = new ucListItem();
            liDeviceSetting.Size = new Size(530, 40);
            liDeviceSetting.OnDrawItem += new ucListItem.OnDrawItemHandler(this.liTransmitterSetting_OnDraw);
            liDeviceSetting.Tapped += new EventHandler(this.liTransmitterSetting_Tapped);
            liDeviceSetting.Parent = this.pnl;

            liDevice1CH = new ucListOptionsItem();
            liDevice1CH.Size = new Size(530, 55);
            liDevice1CH.HeadText = _firstInstrument.Name;
            liDevice1CH.OptionCount = 2;
            liDevice1CH.Border = true;
            liDevice1CH.OptionsTexts = new string[] { "CH1", "CH2" };
            // Index 0 means the first instrument is on CH1, and index 1 means it is on CH2.
            liDevice1CH.SelectedIndex = _isFirstCH1 ? 0 : 1;
            liDevice1CH.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(liDevice1CH_OnOptionsSelectedChanged);
            liDevice1CH.Parent = this.pnl;

            liVoltageType = new ucListOptionsItem();
            liVoltageType.Size = new Size(530, 55);
            liVoltageType.HeadText = StringsManager.GetString("DRADETO_Task_VoltageType");
            liVoltageType.OptionCount = 2;
            liVoltageType.Border = true;
            liVoltageType.OptionsTexts = new string[] { "12V", "30V" };
            // Option 0 (12V) maps to VoltageType.Voltage12, and any other value selects 30V.
            liVoltageType.SelectedIndex = _voltageType == DRADETO.Documenting.Types.VoltageType.Voltage12 ? 0 : 1;
            liVoltageType.OnOptionsSelectedChanged += new OnOptionsSelectedChangedHandler(liVoltageType_OnOptionsSelectedChanged);
            liVoltageType.Parent = this.pnl;

            InitialSetpointsComponent();

            TransmitterRelayout();
        }

        /// <summary>
        /// Draws the tolerance and stable time as left-aligned text 4 pixels in, reserving 10
        /// pixels on the right, with an optional tail image.
        /// </summary>
        private void liTransmitterSetting_OnDraw(ucListItem item, Graphics g)
        {
            Rectangle rect = new Rectangle(item.ClientRectangle.X, item.ClientRectangle.Y,
            item.ClientRectangle.Width - 10, item.ClientRectangle.Height);
            Font font = item.TextFont;
            Brush solidBrush = new SolidBrush(item.ForeColor);

            /////文本///////////////////////////////////////////////////////////////////////////
            string unitText = "";
            // Analog transmitters use the output unit. For HART, the process type decides: input
            // unit for PV, output unit for AO, mA for CA and % for PERCENT. Any other type leaves
            // the text empty.
            if ((_firstInstrument as TransmitterInstrument).TransmitterType == TransmitterType.Analog)
                unitText = _firstInstrument.OutputInfo.UnitText;
            else
            {
                switch ((_firstInstrument as TransmitterInstrument).HartProcessType)
                {
                    case HartProcessType.PV:
                        unitText = _firstInstrument.InputInfo.UnitText;
                        break;
                    case HartProcessType.AO:
                        unitText = _firstInstrument.OutputInfo.UnitText;
                        break;
                    case HartProcessType.CA:
                        unitText = "mA";
                        break;
                    case HartProcessType.PERCENT:
                        unitText = "%";
                        break;
                }
            }

            // The stable time is in seconds and is shown divided by 60. Example: tolerance 0.05,
            // unit mA and 120 seconds give "±0.05mA , 2min".
            string backText = string.Format("±{0}{1} , {2}min",
                _deviceStability, unitText, _deviceStableTime / 60);
            g.DrawString(backText, font, solidBrush, new Rectangle(rect.Left + 4, rect.Top,
                rect.Width, rect.Height), DRADETO.Windows.Forms.ucGenericPageList<TInstrument, TInstrument>.MiddleLeftFormat);

            #region 尾部图片
            if (item.TailImage != null)
            {
                // The tail image sits one pixel from the right edge and is vertically centred.
                // Example: a 60-pixel item with a 20-pixel image puts the image top at 20.
                Rectangle rectImage = new Rectangle(item.Width - 1 - item.TailImage.Width,
                        (item.Height - item.TailImage.Height) / 2, item.TailImage.Width, item.TailImage.Height);
                DRADETO.Windows.Forms.GraphicsHelper.DrawImageWithDefaultColorKey(g, item.TailImage,
                    rectImage, new Rectangle(0, 0, item.TailImage.Width,
                        item.TailImage.Height));
            }
            #endregion
        }

        /// <summary>
        /// Picks the unit by the same rules as the draw handler, but starts from the output unit,
        /// so unlisted HART process types fall back to it. CA looks up the mA unit by name, and
        /// PERCENT makes a textual % unit.
        /// </summary>
        private void liTransmitterSetting_Tapped(object sender, EventArgs e)
        {
            /////单位转换///////////////////////////////////////////////////////////////////////////
            SelreFen.Application.Core.Unit unit = _firstInstrument.OutputInfo.Unit;
            if ((_firstInstrument as TransmitterInstrument).TransmitterType ==
                TransmitterType.Analog)
                unit = _firstInstrument.OutputInfo.Unit;
            else
            {
                switch ((_firstInstrument as TransmitterInstrument).HartProcessType)
                {
                    case HartProcessType.PV:
                        unit = _firstInstrument.InputInfo.Unit;
                        break;
                    case HartProcessType.AO:
                        unit = _firstInstrument.OutputInfo.Unit;
                        break;
                    case HartProcessType.CA:
                        unit = SelreFen.Application.Core.Units.GetUnitByName("mA");
                        break;
                    case HartProcessType.PERCENT:
                        unit = new SelreFen.Application.Core.TextualUnit("%");
                        break;
                }
            }

            ConfigDeviceForm configTransmitterForm = new ConfigDeviceForm(_deviceStability,
                _deviceStableTime, unit);
            // The tolerance and time change only when the dialog returns OK. The dialog is
            // disposed either way.
            if (configTransmitterForm.ShowDialog() == DialogResult.OK)
            {
                _deviceStability = configTransmitterForm.StableTolerance;
                _deviceStableTime = configTransmitterForm.StableDwellTime;
            }

            configTransmitterForm.Dispose();
        }
    }
}
