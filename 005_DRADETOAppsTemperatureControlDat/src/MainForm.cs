/*
 * Runs the settings screen for a temperature control data logging run. The constructor reads a
 * saved JSON profile, if one exists, into private working fields (temperatures are converted from
 * Celsius to the system unit) and shows each value as a list item. The tap handlers edit those
 * fields through modal dialogs and refresh the row texts. StartButton_Click writes the fields back
 * into the profile in Celsius and saves it, loads the electrical channels and their scaling when
 * electricity is enabled, checks the storage card and the record count, and then opens the running
 * form and, on success, the results form. RelayOut hides or moves the optional rows whenever the
 * fluctuation option changes.
 */
using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Core.Settings;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Resources;
using DRADETO.UI.Base.Main;
using DRADETO.UI.Components;
using DRADETO.Windows.Forms;
using Newtonsoft.Json;
using System;
using System.IO;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace DRADETO.Apps.TemperatureControlDataLogging
{
    /// <summary>
    /// 主窗体。
    /// </summary>
    public partial class MainForm : ucForm
    {
        /// <summary>
        /// Working copies of the run settings. The constructor fills them from _SettingProfile, the
        /// tap handlers change them, and StartButton_Click copies them back. _startTem and _endTem
        /// are held in the system temperature unit, not in Celsius.
        /// </summary>
        private bool _isStartTemUseCurrent;
        private double _startTem;
        private double _endTem;
        private int _interval;
        private int _dwellTime;
        private bool _isFluctuationEnable;
        private int _fluctuationTime;
        /// <summary>
        /// Channel pairing and scaling for the CH1 and CH2 row. InitialElectricConfig builds it,
        /// liECH_Tapped replaces it, and StartButton_Click saves it and loads it into the hardware.
        /// </summary>
        private ElectricConfig _electricConfigration;
        /// <summary>
        /// A local clone of the global stability options. It is edited from the electric dialog and
        /// written back to ElectricitySettings only after the channels load successfully.
        /// </summary>
        private ElectricityStabilityOptions _temperatureStabilityOptions;

        /// <summary>
        /// The persisted profile. This default instance is used unchanged when no profile file
        /// exists.
        /// </summary>
        TemControlDataLoggingProfile _SettingProfile = new TemControlDataLoggingProfile();

        /// <summary>
        /// 初始化 <see cref="MainForm"/> 类的新实例。
        /// </summary>
        public MainForm()
        {
            // Setup order matters here. The designer controls must exist before the toolbar button
            // and the list items are touched below.
            this.InitializeComponent();

            this.SuspendLayout();

            // Clears the bottom button's dialog result so that a tap only runs StartButton_Click
            // and does not end the form with a result.
            this.toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.toolBar.BottomButton.Image = ImagesManager.Start;
            this.toolBar.BottomButton.Tapped += new EventHandler(this.StartButton_Click);

            this.btnResult.Image = ImagesManager.ResultView;

            // The profile file is optional. Without it, the default values of a new
            // TemControlDataLoggingProfile are shown and later saved.
            if (File.Exists(TemControlDataLoggingProfile.FILEPATH))
            {
                using (StreamReader reader = new StreamReader(TemControlDataLoggingProfile.FILEPATH))
                {
                    JsonSerializer j = new JsonSerializer();
                    _SettingProfile = j.Deserialize(reader, typeof(TemControlDataLoggingProfile)) as TemControlDataLoggingProfile;
                }
            }

            // The profile stores temperatures in Celsius. They are converted to the current system
            // unit here, and StartButton_Click converts them back, so the fields never hold
            // Celsius.
            _isStartTemUseCurrent = _SettingProfile.IsStartTemUseCurrentValue;
            _startTem = TemperatureUnit.ConvertFromCelsius(_SettingProfile.StartTem, SystemSettings.SystemTemperatureUnit);
            _endTem = TemperatureUnit.ConvertFromCelsius(_SettingProfile.EndTem, SystemSettings.SystemTemperatureUnit);
            _interval = _SettingProfile.Interval;
            _dwellTime = _SettingProfile.DwellTime;
            _isFluctuationEnable = _SettingProfile.IsFluctuationEnable;
            _fluctuationTime = _SettingProfile.FuctuationTime;

            // Must run after the profile has been read, because the channel items and scale bounds
            // come from _SettingProfile.
            this.InitialElectricConfig();
            _temperatureStabilityOptions = ElectricitySettings.ChannelStabilityOptions.Clone();

            // With "use current" set, the row shows a localized label and no unit instead of a
            // number.
            if (_isStartTemUseCurrent)
            {
                this.liStartTem.TailText = StringsManager.GetString("DRADETO_Apps_TemperatureControlDataLogging_CurrentTem");
                this.liStartTem.TailAdditionalText = "";
            }
            else
            {
                // The start and end temperatures are formatted with the controller resolution as
                // the decimal count and shown with the unit name beside them.
                this.liStartTem.TailText = TextConverter.Format(_startTem, ControlConfigSettings.ControlResolution, false);
                this.liStartTem.TailAdditionalText = SystemSettings.SystemTemperatureUnit.Name;
            }
            this.liEndTem.TailText = TextConverter.Format(_endTem, ControlConfigSettings.ControlResolution, false);
            this.liEndTem.TailAdditionalText = SystemSettings.SystemTemperatureUnit.Name;
            this.liInterval.TailText = _interval.ToString();
            this.liInterval.TailAdditionalText = "s";
            this.liDwellTime.TailText = _dwellTime.ToString();
            this.liDwellTime.TailAdditionalText = "min";
            // Option index 0 is "Enable" and index 1 is "Disable", matching the order of
            // OptionsTexts in the designer.
            this.liFluctuationEnable.SelectedIndex = _isFluctuationEnable ? 0 : 1;
            this.liFluctuationTime.TailText = _fluctuationTime.ToString();
            this.liFluctuationTime.TailAdditionalText = "min";
            // The CH1 name goes in the additional text and the CH2 name in the main tail text.
            // liECH_Tapped uses the same split.
            this.liECH.TailAdditionalText = _electricConfigration.Ch1.Name;
            this.liECH.TailText = _electricConfigration.Ch2.Name;

            // Passing true means RelayOut forces no layout pass. The layout is then resumed below
            // without a pass either.
            this.RelayOut(true);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Rearranges the rows below the fluctuation switch and updates the panel's scroll range.
        /// It is called from the constructor with initial true and from the fluctuation switch with
        /// initial false, which forces an immediate layout.
        /// </summary>
        private void RelayOut(bool initial)
        {
            this.SuspendLayout();
            this.liPanel.SuspendLayout();

            // The current scroll position is kept so that the new scroll range is set without
            // jumping back to the top.
            int pos = this.liPanel.GetScrollInfo().nPos;
            int top = 0;
            // top tracks the bottom of the last visible row. With the designer sizes and no
            // scrolling, liFluctuationEnable ends at 275 + 55 = 330, and liFluctuationTime, when
            // shown, ends at 385.
            if (!_isFluctuationEnable)
            {
                this.liFluctuationTime.Visible = false;
                top = this.liFluctuationEnable.Bottom;
            }
            else
            {
                this.liFluctuationTime.Visible = true;
                top = this.liFluctuationTime.Bottom;
            }
            // The CH1 and CH2 row is hidden when electricity is off. Otherwise it is moved
            // directly under the last visible row, so it sits at 330 when fluctuation is disabled
            // and at 385 when it is enabled.
            if (!Electricity.Enabled)
                this.liECH.Visible = false;
            else
            {
                this.liECH.Top = top;
                top = this.liECH.Bottom;
            }

            // The last value is top plus pos. For example, with fluctuation enabled, electricity
            // on and pos 0, liECH ends at 440, which is more than the 420-high panel, so the panel
            // can scroll.
            this.liPanel.SetScrollInfo(new SelreFen.OS.SCROLLINFO(pos, this.liPanel.Height, 0, top + pos));

            // Layout is forced only when this is called from an event, so that the rows appear
            // immediately. During construction the caller resumes layout itself.
            this.liPanel.ResumeLayout(!initial);
            this.ResumeLayout(!initial);
        }

        /// <summary>
        /// Builds _electricConfigration from the profile's Ch1Info and Ch2Info. Ch1 uses channel
        /// group A and Ch2 uses group B. A channel gets scaling unless it is a temperature sensor
        /// that can convert to temperature, or it is the None placeholder.
        /// </summary>
        private void InitialElectricConfig()
        {
            _electricConfigration = new ElectricConfig();
            _electricConfigration.IsAttached = _SettingProfile.IsAttached;

            ElectricalChannelItem item = _SettingProfile.Ch1Info.ChItem;
            ElectricalChannelItem item1 = _SettingProfile.Ch2Info.ChItem;
            // A real channel is created only if an item is stored and electricity is enabled. In
            // every other case the group's None placeholder is used, which also turns scaling off
            // below.
            _electricConfigration.Ch1 = (item != ElectricalChannelItem.None && Electricity.Enabled)
                ? ElectricalChannel.GetChannel(item, Module.Electric.Enums.ChannelGroup.A)
                : ElectricalChannel.CHA_None;
            _electricConfigration.Ch2 = (item1 != ElectricalChannelItem.None && Electricity.Enabled)
                ? ElectricalChannel.GetChannel(item1, Module.Electric.Enums.ChannelGroup.B)
                : ElectricalChannel.CHB_None;

            // Example: a stored MA item gives a channel that is not a convertible temperature
            // sensor, so IsCh1Scale becomes true and the MA fields of Ch1Info are used.
            if (_electricConfigration.Ch1 is TemperatureSensorChannel && (_electricConfigration.Ch1 as TemperatureSensorChannel).IsTemperatureConvertible
                || _electricConfigration.Ch1 == ElectricalChannel.CHA_None)
            {
                _electricConfigration.IsCh1Scale = false;
            }
            else
            {
                _electricConfigration.IsCh1Scale = true;
                // Each item type keeps its own set of bounds in the profile. Ch1Lrv and Ch1Urv are
                // copied as stored, while the scale bounds are stored in Celsius and converted to
                // the system unit. An item outside these four leaves the bounds unset.
                if (item == ElectricalChannelItem.MA)
                {
                    _electricConfigration.Ch1Lrv = _SettingProfile.Ch1Info.MALrv;
                    _electricConfigration.Ch1Urv = _SettingProfile.Ch1Info.MAUrv;
                    _electricConfigration.Ch1ScaleLrv = TemperatureUnit.ConvertFromCelsius(_SettingProfile.Ch1Info.MAScaleLrv, SystemSettings.SystemTemperatureUnit);
                    _electricConfigration.Ch1ScaleUrv = TemperatureUnit.ConvertFromCelsius(_SettingProfile.Ch1Info.MAScaleUrv, SystemSettings.SystemTemperatureUnit);
                }
                else if (item == ElectricalChannelItem.V)
                {
                    _electricConfigration.Ch1Lrv = _SettingProfile.Ch1Info.VLrv;
                    _electricConfigration.Ch1Urv = _SettingProfile.Ch1Info.VUrv;
                    _electricConfigration.Ch1ScaleLrv = TemperatureUnit.ConvertFromCelsius(_SettingProfile.Ch1Info.VScaleLrv, SystemSettings.SystemTemperatureUnit);
                    _electricConfigration.Ch1ScaleUrv = TemperatureUnit.ConvertFromCelsius(_SettingProfile.Ch1Info.VScaleUrv, SystemSettings.SystemTemperatureUnit);
                }
                else if (item == ElectricalChannelItem.MV)
                {
                    _electricConfigration.Ch1Lrv = _SettingProfile.Ch1Info.MVLrv;
                    _electricConfigration.Ch1Urv = _SettingProfile.Ch1Info.MVUrv;
                    _electricConfigration.Ch1ScaleLrv = TemperatureUnit.ConvertFromCelsius(_SettingProfile.Ch1Info.MVScaleLrv, SystemSettings.SystemTemperatureUnit);
                    _electricConfigration.Ch1ScaleUrv = TemperatureUnit.ConvertFromCelsius(_SettingProfile.Ch1Info.MVScaleUrv, SystemSettings.SystemTemperatureUnit);
                }
                else if (item == ElectricalChannelItem.RThm)
                {
                    _electricConfigration.Ch1Lrv = _SettingProfile.Ch1Info.OmLrv;
                    _electricConfigration.Ch1Urv = _SettingProfile.Ch1Info.OmUrv;
                    _electricConfigration.Ch1ScaleLrv = TemperatureUnit.ConvertFromCelsius(_SettingProfile.Ch1Info.OmScaleLrv, SystemSettings.SystemTemperatureUnit);
                    _electricConfigration.Ch1ScaleUrv = TemperatureUnit.ConvertFromCelsius(_SettingProfile.Ch1Info.OmScaleUrv, SystemSettings.SystemTemperatureUnit);
                }
            }

            // In attached mode Ch2 is rebuilt from Ch1's item on group B and takes Ch1's scale
            // flag and bounds. Anything stored in Ch2Info is ignored.
            if (_electricConfigration.IsAttached)
            {
                _electricConfigration.IsCh2Scale = _electricConfigration.IsCh1Scale;
                item1 = item;
                _electricConfigration.Ch2 = (item1 != ElectricalChannelItem.None) ? ElectricalChannel.GetChannel(item1, Module.Electric.Enums.ChannelGroup.B) : ElectricalChannel.CHB_None;
                if (_electricConfigration.IsCh2Scale)
                {
                    _electricConfigration.Ch2Lrv = _electricConfigration.Ch1Lrv;
                    _electricConfigration.Ch2Urv = _electricConfigration.Ch1Urv;
                    _electricConfigration.Ch2ScaleLrv = _electricConfigration.Ch1ScaleLrv;
                    _electricConfigration.Ch2ScaleUrv = _electricConfigration.Ch1ScaleUrv;
                }
            }
            else
            {
                // In separate mode Ch2 follows the same rules as Ch1, using item1 and the fields
                // of Ch2Info.
                if (_electricConfigration.Ch2 is TemperatureSensorChannel && (_electricConfigration.Ch2 as TemperatureSensorChannel).IsTemperatureConvertible
                || _electricConfigration.Ch2 == ElectricalChannel.CHB_None)
                {
                    _electricConfigration.IsCh2Scale = false;
                }
                else
                {
                    _electricConfigration.IsCh2Scale = true;
                    if (item1 == ElectricalChannelItem.MA)
                    {
                        _electricConfigration.Ch2Lrv = _SettingProfile.Ch2Info.MALrv;
                        _electricConfigration.Ch2Urv = _SettingProfile.Ch2Info.MAUrv;
                        _electricConfigration.Ch2ScaleLrv = TemperatureUnit.ConvertFromCelsius(_SettingProfile.Ch2Info.MAScaleLrv, SystemSettings.SystemTemperatureUnit);
                        _electricConfigration.Ch2ScaleUrv = TemperatureUnit.ConvertFromCelsius(_SettingProfile.Ch2Info.MAScaleUrv, SystemSettings.SystemTemperatureUnit);
                    }
                    else if (item1 == ElectricalChannelItem.V)
                    {
                        _electricConfigration.Ch2Lrv = _SettingProfile.Ch2Info.VLrv;
                        _electricConfigration.Ch2Urv = _SettingProfile.Ch2Info.VUrv;
                        _electricConfigration.Ch2ScaleLrv = TemperatureUnit.ConvertFromCelsius(_SettingProfile.Ch2Info.VScaleLrv, SystemSettings.SystemTemperatureUnit);
                        _electricConfigration.Ch2ScaleUrv = TemperatureUnit.ConvertFromCelsius(_SettingProfile.Ch2Info.VScaleUrv, SystemSettings.SystemTemperatureUnit);
                    }
                    else if (item1 == ElectricalChannelItem.MV)
                    {
                        _electricConfigration.Ch2Lrv = _SettingProfile.Ch2Info.MVLrv;
                        _electricConfigration.Ch2Urv = _SettingProfile.Ch2Info.MVUrv;
                        _electricConfigration.Ch2ScaleLrv = TemperatureUnit.ConvertFromCelsius(_SettingProfile.Ch2Info.MVScaleLrv, SystemSettings.SystemTemperatureUnit);
                        _electricConfigration.Ch2ScaleUrv = TemperatureUnit.ConvertFromCelsius(_SettingProfile.Ch2Info.MVScaleUrv, SystemSettings.SystemTemperatureUnit);
                    }
                    else if (item1 == ElectricalChannelItem.RThm)
                    {
                        _electricConfigration.Ch2Lrv = _SettingProfile.Ch2Info.OmLrv;
                        _electricConfigration.Ch2Urv = _SettingProfile.Ch2Info.OmUrv;
                        _electricConfigration.Ch2ScaleLrv = TemperatureUnit.ConvertFromCelsius(_SettingProfile.Ch2Info.OmScaleLrv, SystemSettings.SystemTemperatureUnit);
                        _electricConfigration.Ch2ScaleUrv = TemperatureUnit.ConvertFromCelsius(_SettingProfile.Ch2Info.OmScaleUrv, SystemSettings.SystemTemperatureUnit);
                    }
                }
            }
        }

        /// <summary>
        /// Start handler. It saves the settings, loads the channels, checks the preconditions and
        /// runs the logging session. The profile is written to disk before any check, so a failed
        /// load, a missing card or a full store still keeps the edited settings.
        /// </summary>
        private void StartButton_Click(object sender, EventArgs e)
        {
            _SettingProfile.IsStartTemUseCurrentValue = _isStartTemUseCurrent;
            // The temperatures go back to Celsius so that the file always holds Celsius whatever
            // the system unit is.
            _SettingProfile.StartTem = TemperatureUnit.ConvertToCelsius(_startTem, SystemSettings.SystemTemperatureUnit);
            _SettingProfile.EndTem = TemperatureUnit.ConvertToCelsius(_endTem, SystemSettings.SystemTemperatureUnit);
            _SettingProfile.Interval = _interval;
            _SettingProfile.DwellTime = _dwellTime;
            _SettingProfile.IsFluctuationEnable = _isFluctuationEnable;
            _SettingProfile.FuctuationTime = _fluctuationTime;
            _SettingProfile.IsAttached = _electricConfigration.IsAttached;

            // Only the bounds for the channel's current item type are overwritten. Bounds stored
            // for other item types are kept, so they reappear if that type is chosen again.
            _SettingProfile.Ch1Info.ChItem = _electricConfigration.Ch1.Item;
            _SettingProfile.Ch1Info.IsScale = _electricConfigration.IsCh1Scale;
            if (_SettingProfile.Ch1Info.IsScale)
            {
                if (_SettingProfile.Ch1Info.ChItem == ElectricalChannelItem.MA)
                {
                    _SettingProfile.Ch1Info.MALrv = _electricConfigration.Ch1Lrv;
                    _SettingProfile.Ch1Info.MAUrv = _electricConfigration.Ch1Urv;
                    _SettingProfile.Ch1Info.MAScaleLrv = TemperatureUnit.ConvertToCelsius(_electricConfigration.Ch1ScaleLrv, SystemSettings.SystemTemperatureUnit);
                    _SettingProfile.Ch1Info.MAScaleUrv = TemperatureUnit.ConvertToCelsius(_electricConfigration.Ch1ScaleUrv, SystemSettings.SystemTemperatureUnit);
                }
                else if (_SettingProfile.Ch1Info.ChItem == ElectricalChannelItem.V)
                {
                    _SettingProfile.Ch1Info.VLrv = _electricConfigration.Ch1Lrv;
                    _SettingProfile.Ch1Info.VUrv = _electricConfigration.Ch1Urv;
                    _SettingProfile.Ch1Info.VScaleLrv = TemperatureUnit.ConvertToCelsius(_electricConfigration.Ch1ScaleLrv, SystemSettings.SystemTemperatureUnit);
                    _SettingProfile.Ch1Info.VScaleUrv = TemperatureUnit.ConvertToCelsius(_electricConfigration.Ch1ScaleUrv, SystemSettings.SystemTemperatureUnit);
                }
                else if (_SettingProfile.Ch1Info.ChItem == ElectricalChannelItem.MV)
                {
                    _SettingProfile.Ch1Info.MVLrv = _electricConfigration.Ch1Lrv;
                    _SettingProfile.Ch1Info.MVUrv = _electricConfigration.Ch1Urv;
                    _SettingProfile.Ch1Info.MVScaleLrv = TemperatureUnit.ConvertToCelsius(_electricConfigration.Ch1ScaleLrv, SystemSettings.SystemTemperatureUnit);
                    _SettingProfile.Ch1Info.MVScaleUrv = TemperatureUnit.ConvertToCelsius(_electricConfigration.Ch1ScaleUrv, SystemSettings.SystemTemperatureUnit);
                }
                else if (_SettingProfile.Ch1Info.ChItem == ElectricalChannelItem.RThm)
                {
                    _SettingProfile.Ch1Info.OmLrv = _electricConfigration.Ch1Lrv;
                    _SettingProfile.Ch1Info.OmUrv = _electricConfigration.Ch1Urv;
                    _SettingProfile.Ch1Info.OmScaleLrv = TemperatureUnit.ConvertToCelsius(_electricConfigration.Ch1ScaleLrv, SystemSettings.SystemTemperatureUnit);
                    _SettingProfile.Ch1Info.OmScaleUrv = TemperatureUnit.ConvertToCelsius(_electricConfigration.Ch1ScaleUrv, SystemSettings.SystemTemperatureUnit);
                }
            }

            _SettingProfile.Ch2Info.ChItem = _electricConfigration.Ch2.Item;
            _SettingProfile.Ch2Info.IsScale = _electricConfigration.IsCh2Scale;
            if (_SettingProfile.Ch2Info.IsScale)
            {
                if (_SettingProfile.Ch2Info.ChItem == ElectricalChannelItem.MA)
                {
                    _SettingProfile.Ch2Info.MALrv = _electricConfigration.Ch2Lrv;
                    _SettingProfile.Ch2Info.MAUrv = _electricConfigration.Ch2Urv;
                    _SettingProfile.Ch2Info.MAScaleLrv = TemperatureUnit.ConvertToCelsius(_electricConfigration.Ch2ScaleLrv, SystemSettings.SystemTemperatureUnit);
                    _SettingProfile.Ch2Info.MAScaleUrv = TemperatureUnit.ConvertToCelsius(_electricConfigration.Ch2ScaleUrv, SystemSettings.SystemTemperatureUnit);
                }
                else if (_SettingProfile.Ch2Info.ChItem == ElectricalChannelItem.V)
                {
                    _SettingProfile.Ch2Info.VLrv = _electricConfigration.Ch2Lrv;
                    _SettingProfile.Ch2Info.VUrv = _electricConfigration.Ch2Urv;
                    _SettingProfile.Ch2Info.VScaleLrv = TemperatureUnit.ConvertToCelsius(_electricConfigration.Ch2ScaleLrv, SystemSettings.SystemTemperatureUnit);
                    _SettingProfile.Ch2Info.VScaleUrv = TemperatureUnit.ConvertToCelsius(_electricConfigration.Ch2ScaleUrv, SystemSettings.SystemTemperatureUnit);
                }
                else if (_SettingProfile.Ch2Info.ChItem == ElectricalChannelItem.MV)
                {
                    _SettingProfile.Ch2Info.MVLrv = _electricConfigration.Ch2Lrv;
                    _SettingProfile.Ch2Info.MVUrv = _electricConfigration.Ch2Urv;
                    _SettingProfile.Ch2Info.MVScaleLrv = TemperatureUnit.ConvertToCelsius(_electricConfigration.Ch2ScaleLrv, SystemSettings.SystemTemperatureUnit);
                    _SettingProfile.Ch2Info.MVScaleUrv = TemperatureUnit.ConvertToCelsius(_electricConfigration.Ch2ScaleUrv, SystemSettings.SystemTemperatureUnit);
                }
                else if (_SettingProfile.Ch2Info.ChItem == ElectricalChannelItem.RThm)
                {
                    _SettingProfile.Ch2Info.OmLrv = _electricConfigration.Ch2Lrv;
                    _SettingProfile.Ch2Info.OmUrv = _electricConfigration.Ch2Urv;
                    _SettingProfile.Ch2Info.OmScaleLrv = TemperatureUnit.ConvertToCelsius(_electricConfigration.Ch2ScaleLrv, SystemSettings.SystemTemperatureUnit);
                    _SettingProfile.Ch2Info.OmScaleUrv = TemperatureUnit.ConvertToCelsius(_electricConfigration.Ch2ScaleUrv, SystemSettings.SystemTemperatureUnit);
                }
            }

            // Overwrites the profile file (append is false) with the full profile as JSON.
            using (StreamWriter sw = new StreamWriter(TemControlDataLoggingProfile.FILEPATH, false))
            {
                JsonSerializer j = new JsonSerializer();
                j.Serialize(sw, _SettingProfile);
            }

            // isLoaded stays true when electricity is off or when the channels already match the
            // hardware, so those cases continue to the storage checks.
            bool isLoaded = true;
            if (Electricity.Enabled)
            {
                // In attached mode Ch2 becomes Ch1's attached channel, with Ch1's parameters
                // copied for group B. This is done before the comparison below so that the pair is
                // compared as it will be loaded.
                if (_electricConfigration.IsAttached)
                {
                    _electricConfigration.Ch2 = _electricConfigration.Ch1.AttachedChannel;
                    _electricConfigration.Ch2.ChannelParams = _electricConfigration.Ch1.ChannelParams.Copy(Module.Electric.Enums.ChannelGroup.B);
                }
                // The channels are reloaded only when a channel or its parameters compare unequal
                // to the ones currently on the entity. This avoids a reload when nothing has
                // changed.
                if (_electricConfigration.Ch1 != Electricity.Entity.CHA
                    || _electricConfigration.Ch1.ChannelParams != Electricity.Entity.CHA.ChannelParams
                    || _electricConfigration.Ch2 != Electricity.Entity.CHB
                    || _electricConfigration.Ch2.ChannelParams != Electricity.Entity.CHB.ChannelParams)
                    isLoaded = Electricity.Entity.LoadChannels(_electricConfigration.Ch1, _electricConfigration.Ch1.ChannelParams, _electricConfigration.Ch2, _electricConfigration.Ch2.ChannelParams);

                // The attached flag and the stability options are committed globally only after a
                // successful load. On failure an error sound plays and the run does not start.
                if (isLoaded)
                {
                    ElectricitySettings.ElectricChannelsAttached = _electricConfigration.IsAttached;
                    ElectricitySettings.ChannelStabilityOptions = _temperatureStabilityOptions;
                }
                else
                {
                    Sound.Error();
                    return;
                }
                // Scaling is applied to the loaded channel object. The profile name is the channel
                // name with trailing spaces trimmed and the inner spaces replaced by underscores,
                // so "Ch A " becomes "Ch_A". The scale unit and decimals follow the system unit
                // and the controller resolution.
                if (_electricConfigration.IsCh1Scale)
                {
                    ScaleProfile scale = new ScaleProfile(_electricConfigration.Ch1.Id, _electricConfigration.Ch1.Name.TrimEnd(' ').Replace(" ", "_"));
                    scale.ChannelLrv = _electricConfigration.Ch1Lrv;
                    scale.ChannelUrv = _electricConfigration.Ch1Urv;
                    scale.ScaleLrv = _electricConfigration.Ch1ScaleLrv;
                    scale.ScaleUrv = _electricConfigration.Ch1ScaleUrv;
                    scale.ScaleUnit = SystemSettings.SystemTemperatureUnit.Name;
                    scale.ScaleDecimals = ControlConfigSettings.ControlResolution;
                    scale.TransferFunc = 0;
                    _electricConfigration.Ch1.SetScaleConfig(true, scale);
                }
                if (_electricConfigration.IsCh2Scale)
                {
                    ScaleProfile scale = new ScaleProfile(_electricConfigration.Ch2.Id, _electricConfigration.Ch2.Name.TrimEnd(' ').Replace(" ", "_"));
                    scale.ChannelLrv = _electricConfigration.Ch2Lrv;
                    scale.ChannelUrv = _electricConfigration.Ch2Urv;
                    scale.ScaleLrv = _electricConfigration.Ch2ScaleLrv;
                    scale.ScaleUrv = _electricConfigration.Ch2ScaleUrv;
                    scale.ScaleUnit = SystemSettings.SystemTemperatureUnit.Name;
                    scale.ScaleDecimals = ControlConfigSettings.ControlResolution;
                    scale.TransferFunc = 0;
                    _electricConfigration.Ch2.SetScaleConfig(true, scale);
                }
            }

            // These checks come after the channels have been loaded, so the hardware setup stays
            // in place even when the run is refused here.
            if (!Directory.Exists("\\Storage_Card"))
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_TemperatureControlDataLogging_SDCardNotExist"),
                    StringsManager.GetString("DRADETO_Applications_TemperatureControlDataLogging"),
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            // The run is refused once 100 or more records are stored.
            if (TemControlDataManager.GetCount() >= 100)
            {
                IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_Msg_OverLimit"),
                    StringsManager.GetString("DRADETO_Applications_TemperatureControlDataLogging"),
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            // The running form gets the saved profile, with temperatures in Celsius. The results
            // form opens only if the run ends with OK.
            RunningForm form = new RunningForm(this._SettingProfile);
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ResultsForm resultsForm = new ResultsForm();
                resultsForm.ShowDialog();
                resultsForm.Dispose();
            }
            form.Dispose();
        }

        /// <summary>
        /// Opens the start temperature dialog with the current flag and value. On OK both are taken
        /// over and the row switches between the "current temperature" label and a formatted value
        /// with its unit.
        /// </summary>
        private void liStartTem_Tapped(object sender, EventArgs e)
        {
            StartTemperatureEditForm form = new StartTemperatureEditForm(_isStartTemUseCurrent, _startTem);
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _isStartTemUseCurrent = form.IsUseCurrent;
                _startTem = form.StartTem;
                if (_isStartTemUseCurrent)
                {
                    this.liStartTem.TailText = StringsManager.GetString("DRADETO_Apps_TemperatureControlDataLogging_CurrentTem");
                    this.liStartTem.TailAdditionalText = "";
                }
                else
                {
                    this.liStartTem.TailText = TextConverter.Format(_startTem, ControlConfigSettings.ControlResolution, false);
                    this.liStartTem.TailAdditionalText = SystemSettings.SystemTemperatureUnit.Name;
                }
            }
            form.Dispose();
        }

        /// <summary>
        /// Edits the end temperature in the system unit. The limits are the controller's LRV and
        /// URV, rounded to the controller's decimals. For example, limits -40 and 150 with the unit
        /// name °C give the message "(-40~150)°C".
        /// </summary>
        private void liEndTem_Tapped(object sender, EventArgs e)
        {
            NumericBox nb = new NumericBox();
            nb.Value = _endTem;
            nb.Decimals = Controller.Entity.Decimals;
            nb.LowLimit = Math.Round(Controller.Entity.LRV, Controller.Entity.Decimals);
            nb.HighLimit = Math.Round(Controller.Entity.URV, Controller.Entity.Decimals);
            nb.Style = TextStyle.Decimal;
            nb.Title = this.liEndTem.HeadText;
            nb.Message = string.Format("({0}~{1}){2}", nb.LowLimit, nb.HighLimit, SystemSettings.SystemTemperatureUnit.Name);

            if (nb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The dialog's value is kept as it is. Only the shown text is rounded to the
                // controller resolution, which may differ from the decimals used in the dialog.
                _endTem = nb.Value;
                this.liEndTem.TailText = TextConverter.Format(_endTem, ControlConfigSettings.ControlResolution, false);
            }
            nb.Dispose();
        }

        /// <summary>
        /// Opens the controller settings dialog. Its result is not read here and no field of this
        /// form changes.
        /// </summary>
        private void liControlSettings_Tapped(object sender, EventArgs e)
        {
            using (ControllerSettingForm form = new ControllerSettingForm())
            {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// The logging interval is a whole number of seconds from 1 to 60. The dialog's value is
        /// cast to int on OK, and cancel leaves the old value.
        /// </summary>
        private void liInterval_Tapped(object sender, EventArgs e)
        {
            NumericBox nb = new NumericBox();
            nb.Value = _interval;
            nb.Decimals = 0;
            nb.LowLimit = 1;
            nb.HighLimit = 60;
            nb.Style = TextStyle.Numberic;
            nb.Title = this.liInterval.HeadText;
            nb.Message = string.Format("({0}~{1}){2}", nb.LowLimit, nb.HighLimit, "s");

            if (nb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _interval = (int)nb.Value;
                this.liInterval.TailText = _interval.ToString();
            }
            nb.Dispose();
        }

        /// <summary>
        /// The dwell time is a whole number of minutes from 1 to 60, edited the same way as the
        /// interval.
        /// </summary>
        private void liDwellTime_Tapped(object sender, EventArgs e)
        {
            NumericBox nb = new NumericBox();
            nb.Value = _dwellTime;
            nb.Decimals = 0;
            nb.LowLimit = 1;
            nb.HighLimit = 60;
            nb.Style = TextStyle.Numberic;
            nb.Title = this.liDwellTime.HeadText;
            nb.Message = string.Format("({0}~{1}){2}", nb.LowLimit, nb.HighLimit, "min");

            if (nb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _dwellTime = (int)nb.Value;
                this.liDwellTime.TailText = _dwellTime.ToString();
            }
            nb.Dispose();
        }

        /// <summary>
        /// Reads the enable flag from the selected option (index 0 means enabled) and rearranges
        /// the rows so that the fluctuation time row shows or hides at once.
        /// </summary>
        private void liFluctuationEnable_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            _isFluctuationEnable = liFluctuationEnable.SelectedIndex == 0 ? true : false;
            this.RelayOut(false);
        }

        /// <summary>
        /// The fluctuation test time is a whole number of minutes from 1 to 60. It is kept even
        /// while fluctuation is disabled and saved with the profile.
        /// </summary>
        private void liFluctuationTime_Tapped(object sender, EventArgs e)
        {
            NumericBox nb = new NumericBox();
            nb.Value = _fluctuationTime;
            nb.Decimals = 0;
            nb.LowLimit = 1;
            nb.HighLimit = 60;
            nb.Style = TextStyle.Numberic;
            nb.Title = this.liFluctuationTime.HeadText;
            nb.Message = string.Format("({0}~{1}){2}", nb.LowLimit, nb.HighLimit, "min");

            if (nb.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _fluctuationTime = (int)nb.Value;
                this.liFluctuationTime.TailText = _fluctuationTime.ToString();
            }
            nb.Dispose();
        }

        /// <summary>
        /// Opens the channel dialog with the profile, the current channel configuration and the
        /// stability settings (the stabilization time is cast to int). On OK the rows and the local
        /// state are updated. Nothing reaches the hardware or global settings until Start is
        /// tapped.
        /// </summary>
        private void liECH_Tapped(object sender, EventArgs e)
        {
            ElectricConfigForm form = new ElectricConfigForm(_SettingProfile, _electricConfigration, _temperatureStabilityOptions.StabilityTolerance, (int)_temperatureStabilityOptions.StabilizationTime);
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.liECH.TailAdditionalText = form.ElectricConfigration.Ch1.Name;
                this.liECH.TailText = form.ElectricConfigration.Ch2.Name;
                // The form's configuration is wrapped in a new ElectricConfig instead of keeping
                // the form's own object, which is disposed right after.
                _electricConfigration = new ElectricConfig(form.ElectricConfigration);
                _temperatureStabilityOptions.StabilityTolerance = form.StableTolerance;
                _temperatureStabilityOptions.StabilizationTime = form.StableTime;
            }
            form.Dispose();
        }

        /// <summary>
        /// Shows the stored results without starting a run.
        /// </summary>
        private void btnResult_Click(object sender, EventArgs e)
        {
            ResultsForm resultsForm = new ResultsForm();
            resultsForm.ShowDialog();
            resultsForm.Dispose();
        }
    }
}
