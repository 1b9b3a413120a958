using System;
using System.Threading;
using DRADETO.Communication.Comm;
using DRADETO.Core.Module;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using SelreFen.Comm.Core;
using SelreFen.IO.Profile;

namespace DRADETO.Module.Electric
{
    /// <summary>
    /// 电测模块: the electrical board with its two measuring channels CH1 (CHA) and CH2 (CHB),
    /// the cold junction sensors and the PRT reference input. It tells the board what each channel
    /// measures, polls the readings and hands them to the channels, which convert them (RTD, TC
    /// with CJC, ...).
    /// </summary>
    public class Electricity
    {
        /// <summary>
        /// Raised once the first contact with the board ended (true when it answered).
        /// </summary>
        public delegate void OnElectricityInitializedHandle(bool bInitialized);

        /// <summary>
        /// Bus address of the electrical board.
        /// </summary>
        private const byte BoardAddress = 0x01;

        private const int PollInterval = 500;

        private static readonly Electricity _entity = new Electricity();
        private static ElectricCommands _commands;
        private static Thread _pollThread;
        private static volatile bool _sleeping;

        public static event OnElectricityInitializedHandle OnElectricityInitialized;

        public event OnChannelChangedEventHandler OnChannelChanged;
        public event OnChannelChangedEventHandler OnChannelParamsChanged;
        public event OnMeasuringValueChangedEventHandler OnMeasuringValueChanged;
        public event OnMeasureValueOverrangedEventHandler OnMeasureValueOverranged;

        private readonly object _sync = new object();
        private ElectricalChannel _savedA;
        private ElectricalChannel _savedB;
        private ElectricChannelParams _savedParamsA;
        private ElectricChannelParams _savedParamsB;
        private bool _overA;
        private bool _overB;
        private int _pollCount;

        private Electricity()
        {
            CHA = ElectricalChannel.CHA_None;
            CHB = ElectricalChannel.CHB_None;
            PRT = new PRTChannel();
        }

        #region Static members

        /// <summary>
        /// The one electrical module.
        /// </summary>
        public static Electricity Entity
        {
            get { return _entity; }
        }

        /// <summary>
        /// The client of the electrical board (from the program's communication clients).
        /// </summary>
        public static iSerialCommClient CommClient
        {
            get { return CommClients.ElectricityClient; }
        }

        /// <summary>
        /// The board's command set over CommClient.
        /// </summary>
        public static ElectricCommands Commands
        {
            get
            {
                if (_commands == null) _commands = new ElectricCommands(CommClient, BoardAddress);
                return _commands;
            }
        }

        /// <summary>
        /// True while the board answers.
        /// </summary>
        public static bool Enabled { get; private set; }

        public static bool IsElectricityInitializedFinish { get; private set; }

        public static bool IsElectricityInitializedOk { get; private set; }

        /// <summary>
        /// Opens the board's client, reads its versions, sets the channels last kept (see
        /// LoadChannels; the board is online when it takes them) and starts polling the readings.
        /// Called once at the program's start.
        /// </summary>
        public static bool Initialize()
        {
            Entity.CHA = KeptChannel(ChannelGroup.CHA);
            Entity.CHB = KeptChannel(ChannelGroup.CHB);
            bool ok = CommClient.Connect() && Entity.SendChannels();
            string hardware, firmware;
            if (ok && Commands.GetVersions(out hardware, out firmware))
            {
                Entity.HWVersion = hardware;
                Entity.SWVersion = firmware;
            }
            Enabled = ok;
            Entity.IsOnline = ok;
            if (_pollThread == null)
            {
                _pollThread = new Thread(PollLoop);
                _pollThread.IsBackground = true;
                _pollThread.Name = "Electricity readings";
                _pollThread.Start();
            }
            IsElectricityInitializedOk = ok;
            IsElectricityInitializedFinish = true;
            OnElectricityInitializedHandle handler = OnElectricityInitialized;
            if (handler != null) handler(ok);
            return ok;
        }

        /// <summary>
        /// The channel of the item kept for a group (section "Channel" of the group's profile),
        /// with its kept parameters.
        /// </summary>
        private static ElectricalChannel KeptChannel(ChannelGroup group)
        {
            ElectricalChannelItem item;
            string profile = group == ChannelGroup.CHA ? ElectricChannelParams.CHAProfileName : ElectricChannelParams.CHBProfileName;
            Enum.TryParse(new iProfile(profile).GetValue("Channel", "Item", "-1"), out item);
            ElectricalChannel ch = ElectricalChannel.GetChannel(item, group);
            if (ch.ChannelParams != null) ch.ChannelParams.Load();
            return ch;
        }

        /// <summary>
        /// Stops the polling (the client may then be closed).
        /// </summary>
        public static void Sleep()
        {
            _sleeping = true;
        }

        /// <summary>
        /// Resumes the polling.
        /// </summary>
        public static void WakeUp()
        {
            _sleeping = false;
        }

        private static void PollLoop()
        {
            while (true)
            {
                if (!_sleeping) Entity.Poll();
                Thread.Sleep(PollInterval);
            }
        }

        #endregion

        #region Channels

        /// <summary>
        /// CH1
        /// </summary>
        public ElectricalChannel CHA { get; private set; }

        /// <summary>
        /// CH2
        /// </summary>
        public ElectricalChannel CHB { get; private set; }

        /// <summary>
        /// The user calibration data of the channel under a switch test, read from the board; null
        /// when no channel is switch testing or the board holds none.
        /// </summary>
        public ElectricCalibrationData SwitchCalibrationData
        {
            get
            {
                ElectricalChannel ch = CHA.IsSwitchTesting ? CHA : (CHB.IsSwitchTesting ? CHB : null);
                bool isCalibrated;
                ElectricCalibrationData data;
                if (ch == null || !Commands.GetCalibrationData(SelreFen.Application.Core.CalibrationRole.User, ch.ChannelCode, out isCalibrated, out data))
                    return null;
                return data;
            }
        }

        /// <summary>
        /// Writes the switch channel's calibration data back to the board, after a calibration save
        /// during a switch test.
        /// </summary>
        public bool SetCalibrateDataSwitch(ElectricCalibrationData data)
        {
            return data != null && Commands.SetCalibrationData(SelreFen.Application.Core.CalibrationRole.User, data);
        }

        /// <summary>
        /// The reference input (PRT).
        /// </summary>
        public PRTChannel PRT { get; private set; }

        /// <summary>
        /// True while the board answers the reading requests.
        /// </summary>
        public bool IsOnline { get; private set; }

        /// <summary>
        /// False while the service screens test the memory of the smart reference probe.
        /// </summary>
        public bool IsRefNotInTesting { get; set; } = true;

        /// <summary>
        /// Hardware version of the board.
        /// </summary>
        public string HWVersion { get; set; } = string.Empty;

        /// <summary>
        /// Firmware version of the board.
        /// </summary>
        public string SWVersion { get; set; } = string.Empty;

        /// <summary>
        /// 测量模式 of the mV item.
        /// </summary>
        public ElectricCategory Category { get; set; } = ElectricCategory.Normal;

        /// <summary>
        /// True when CH1 and CH2 measure as a pair.
        /// </summary>
        public bool IsTwoChannelsAttached
        {
            get { return ElectricitySettings.ElectricChannelsAttached; }
        }

        /// <summary>
        /// Sets CH1 to a channel with its parameters (CH2 stays).
        /// </summary>
        public bool LoadChannels(ElectricalChannel chA, ElectricChannelParams paramsA)
        {
            return LoadChannels(chA, paramsA, CHB, null, false);
        }

        public bool LoadChannels(ElectricalChannel chA, ElectricChannelParams paramsA, ElectricalChannel chB, ElectricChannelParams paramsB)
        {
            return LoadChannels(chA, paramsA, chB, paramsB, false);
        }

        /// <summary>
        /// Sets CH1 and CH2 (a null channel switches it off, null parameters keep the channel's) and
        /// tells the board; with isWhetherConfigurationToSave the channels and their parameters are
        /// kept in the profiles, for the next start.
        /// </summary>
        public bool LoadChannels(ElectricalChannel chA, ElectricChannelParams paramsA, ElectricalChannel chB, ElectricChannelParams paramsB, bool isWhetherConfigurationToSave)
        {
            lock (_sync)
            {
                ElectricalChannel newA = chA ?? ElectricalChannel.CHA_None;
                ElectricalChannel newB = chB ?? ElectricalChannel.CHB_None;
                if (paramsA != null) newA.Load(paramsA, isWhetherConfigurationToSave, true);
                if (paramsB != null) newB.Load(paramsB, isWhetherConfigurationToSave, true);
                // A channel closed from its menu is shown again: the views lay themselves out anew.
                bool changedA = newA != CHA || !ElectricitySettings.CHAVisible;
                bool changedB = newB != CHB || !ElectricitySettings.CHBVisible;
                CHA = newA;
                CHB = newB;
                ElectricitySettings.CHAVisible = ElectricitySettings.CHBVisible = true;
                if (isWhetherConfigurationToSave)
                {
                    new iProfile(ElectricChannelParams.CHAProfileName).SetValue("Channel", "Item", (int)newA.Item);
                    new iProfile(ElectricChannelParams.CHBProfileName).SetValue("Channel", "Item", (int)newB.Item);
                }
                bool ok = SendChannels();
                if (changedA || changedB)
                {
                    OnChannelChangedEventHandler handler = OnChannelChanged;
                    if (handler != null) handler(this, changedA, changedB);
                }
                if (paramsA != null || paramsB != null)
                {
                    OnChannelChangedEventHandler handler = OnChannelParamsChanged;
                    if (handler != null) handler(this, paramsA != null, paramsB != null);
                }
                return ok;
            }
        }

        /// <summary>
        /// Switches CH1 and CH2 on or off at the board and shows or hides them (the channels are
        /// kept); the views follow OnChannelChanged.
        /// </summary>
        public bool SetChannelsEnable(bool chAEnabled, bool chBEnabled)
        {
            if (!Commands.SetChannels(chAEnabled ? CHA.ChannelCode : ElectricalChannelCode.None,
                chBEnabled ? CHB.ChannelCode : ElectricalChannelCode.None)) return false;
            bool changedA = ElectricitySettings.CHAVisible != chAEnabled, changedB = ElectricitySettings.CHBVisible != chBEnabled;
            ElectricitySettings.CHAVisible = chAEnabled;
            ElectricitySettings.CHBVisible = chBEnabled;
            OnChannelChangedEventHandler handler = OnChannelChanged;
            if (handler != null) handler(this, changedA, changedB);
            return true;
        }

        /// <summary>
        /// Keeps the present channels and parameters, so ReloadChannels can put them back after an
        /// application changed them.
        /// </summary>
        public void SaveLoadChannels(bool saveA, bool saveB, bool saveAttached)
        {
            _savedA = saveA ? CHA : null;
            _savedB = saveB ? CHB : null;
            _savedParamsA = saveA && CHA.ChannelParams != null ? CHA.ChannelParams.Clone() : null;
            _savedParamsB = saveB && CHB.ChannelParams != null ? CHB.ChannelParams.Clone() : null;
        }

        /// <summary>
        /// Puts back the channels kept by SaveLoadChannels.
        /// </summary>
        public bool ReloadChannels()
        {
            return LoadChannels(_savedA ?? CHA, _savedParamsA, _savedB ?? CHB, _savedParamsB, false);
        }

        /// <summary>
        /// True when CH1 or CH2 measures with the library sensor of this id.
        /// </summary>
        public bool IsSensorUnderUse(System.Guid sensorId)
        {
            return UsesSensor(CHA, sensorId) || UsesSensor(CHB, sensorId);
        }

        private static bool UsesSensor(ElectricalChannel ch, System.Guid sensorId)
        {
            TemperatureSensorChannel t = ch as TemperatureSensorChannel;
            return t != null && t.Sensor != null && t.Sensor.Id == sensorId.ToString();
        }

        /// <summary>
        /// Switches the scaling of a channel's reading on (with its profile) or off.
        /// </summary>
        public void SetScale(ElectricalChannel channel, bool isScale, ScaleProfile profile)
        {
            channel.SetScaleConfig(isScale, profile);
        }

        /// <summary>
        /// Takes the CJC sensors' R0 from the board (after they were calibrated).
        /// </summary>
        public bool InitializeCJCChannels()
        {
            float cjcaR0, cjcbR0, rref, cjcamtR0, cjcbmtR0, initialR0;
            if (!Commands.GetCJCRTDR0(out cjcaR0, out cjcbR0, out rref, out cjcamtR0, out cjcbmtR0, out initialR0)) return false;
            ElectricalChannel.CJCA.Load(cjcaR0);
            ElectricalChannel.CJCB.Load(cjcbR0);
            return true;
        }

        /// <summary>
        /// Zeroes a measurement at its present reading.
        /// </summary>
        public bool Zero(ElectricalChannelCode code)
        {
            return Commands.Zero(code, false);
        }

        /// <summary>
        /// Cancels the zero of a measurement.
        /// </summary>
        public bool CancelZero(ElectricalChannelCode code)
        {
            return Commands.Zero(code, true);
        }

        /// <summary>
        /// Decimals of the temperatures of CH1 (shared with CH2).
        /// </summary>
        public void SetCH1TempDecimals(int decimals)
        {
            ElectricitySettings.CHTemperatureResolution = decimals;
        }

        /// <summary>
        /// Decimals of the temperatures of CH2 (shared with CH1).
        /// </summary>
        public void SetCH2TempDecimals(int decimals)
        {
            ElectricitySettings.CHTemperatureResolution = decimals;
        }

        /// <summary>
        /// Decimals of voltages (shared with currents).
        /// </summary>
        public void SetVoltageDecimals(int decimals)
        {
            ElectricitySettings.CurrentVoltageResolution = decimals;
        }

        /// <summary>
        /// Decimals of currents (shared with voltages).
        /// </summary>
        public void SetMilliAmpereDecimals(int decimals)
        {
            ElectricitySettings.CurrentVoltageResolution = decimals;
        }

        #endregion

        #region Supply and board state

        /// <summary>
        /// True while the 24 V loop supply is on.
        /// </summary>
        public bool Supply24VEnabled { get; private set; }

        /// <summary>
        /// Set when the 24 V supply (of CH1, of CH2) was switched, so the diagnosis skips one
        /// out-of-limit reading of it.
        /// </summary>
        public bool Supply24VOperatedCH { get; set; }
        public bool Supply24VOperatedCH1 { get; set; }
        public bool Supply24VOperatedCH2 { get; set; }

        /// <summary>
        /// The last rails of the board.
        /// </summary>
        public ElectricityVoltageValue VoltageValue { get; private set; } = new ElectricityVoltageValue(new float[] { float.NaN, float.NaN, float.NaN, float.NaN, float.NaN, float.NaN, float.NaN, float.NaN });

        /// <summary>
        /// The +24 V supply before it is switched to the channels.
        /// </summary>
        public float Total24VValue
        {
            get { return VoltageValue.V24Value; }
        }

        /// <summary>
        /// Temperature (°C) of the AD converter.
        /// </summary>
        public float ADTemperature { get; private set; } = float.NaN;

        /// <summary>
        /// The last fault bits of the board.
        /// </summary>
        public ElectricityExceptionData Exception { get; private set; } = new ElectricityExceptionData(0);

        /// <summary>
        /// Switches the 24 V loop supply.
        /// </summary>
        public bool SetSupply24VState(bool enabled)
        {
            if (!Commands.SetSupply24V(enabled)) return false;
            Supply24VOperatedCH = Supply24VOperatedCH1 = Supply24VOperatedCH2 = true;
            Supply24VEnabled = enabled;
            return true;
        }

        /// <summary>
        /// Simulates the fault of a diagnosis item (304-312): its live value is set far outside
        /// its limits until the next reading of the board state.
        /// </summary>
        public void SetElectricityLiveData(ushort funcId)
        {
            const float Fault = 1000f;
            if (funcId == 312)
            {
                ADTemperature = Fault;
                return;
            }
            // Rails in the order of the power status: 24 V, +5, -5, +2.5, -2.5, 5.8, CH1 24, CH2 24;
            // items 304-311 check 24 V, +5, -5, +2.5, -2.5, CH1 24, CH2 24, 5.8.
            int[] rail = { 0, 1, 2, 3, 4, 6, 7, 5 };
            if (funcId < 304 || funcId > 311) return;
            ElectricityVoltageValue v = VoltageValue;
            float[] rails = { v.V24Value, v.PositiveV5, v.NegativeV5, v.PositiveV2_5, v.NegativeV2_5, v.V5_8, v.ChaV24Value, v.ChbV24Value };
            rails[rail[funcId - 304]] = Fault;
            VoltageValue = new ElectricityVoltageValue(rails);
        }

        /// <summary>
        /// Reads the rails, the AD temperature and the fault bits; the simulated faults switched
        /// on then replace their readings.
        /// </summary>
        private void PollBoardState()
        {
            float[] rails;
            if (Commands.GetPowerStatus(out rails) && rails.Length >= 8) VoltageValue = new ElectricityVoltageValue(rails);
            float adTemperature;
            ushort faults;
            if (Commands.GetBoardStatus(out adTemperature, out faults))
            {
                ADTemperature = adTemperature;
                Exception = new ElectricityExceptionData(faults);
            }
            ElectricityExceptionSimulate.Entity.Start();
        }

        #endregion

        #region Readings

        private bool SendChannels()
        {
            return Commands.SetChannels(CHA.ChannelCode, CHB.ChannelCode);
        }

        /// <summary>
        /// Reads the board once and hands the readings to the channels: CJC first, so the
        /// thermocouples compensate with the new cold junction temperature.
        /// </summary>
        private void Poll()
        {
            float[] v;
            ElectricalChannel chA, chB;
            lock (_sync)
            {
                IsOnline = Commands.GetReadings(out v);
                chA = CHA;
                chB = CHB;
            }
            Enabled = IsOnline;
            if (!IsOnline) return;
            if (++_pollCount % 10 == 1) PollBoardState();
            ElectricalChannel.CJCA.SetProcessValues(v[2], v[2], 0);
            ElectricalChannel.CJCB.SetProcessValues(v[3], v[3], 0);
            PRT.SetProcessValues(v[4], v[4], 0);
            Hand(chA, v[0]);
            Hand(chB, v[1]);
            OnMeasuringValueChangedEventHandler handler = OnMeasuringValueChanged;
            if (handler != null) handler(this, chA.PV, chB.PV, ElectricalChannel.CJCA.PV, ElectricalChannel.CJCB.PV);
            bool overA = chA.Item != ElectricalChannelItem.None && chA.IsPVOverRange;
            bool overB = chB.Item != ElectricalChannelItem.None && chB.IsPVOverRange;
            if (overA != _overA || overB != _overB)
            {
                _overA = overA;
                _overB = overB;
                OnMeasureValueOverrangedEventHandler overHandler = OnMeasureValueOverranged;
                if (overHandler != null) overHandler(this, overA, overB);
            }
        }

        /// <summary>
        /// Judges the stability again from new readings (after the stability options changed).
        /// </summary>
        public void ReUpdateSamples()
        {
            CHA.ClearSamples();
            CHB.ClearSamples();
        }

        /// <summary>
        /// The stability options of a channel: the temperature ones for channels that give a
        /// temperature, the electrical ones otherwise.
        /// </summary>
        private static ElectricityStabilityOptions Options(ElectricalChannel ch)
        {
            TemperatureSensorChannel t = ch as TemperatureSensorChannel;
            return t != null && t.IsTemperatureConvertible ? ElectricitySettings.ChannelStabilityOptions : ElectricitySettings.ChannelElecStabilityOptions;
        }

        /// <summary>
        /// The stability tolerance of a channel in the unit of its PV.
        /// </summary>
        private static double Tolerance(ElectricalChannel ch)
        {
            TemperatureSensorChannel t = ch as TemperatureSensorChannel;
            if (t != null && t.IsTemperatureConvertible)
                return SelreFen.Application.Core.TemperatureUnit.ConvertDiffFromCelsius(Options(ch).StabilityToleranceCelsius, t.TemperatureUnit);
            return Options(ch).StabilityToleranceCelsius;
        }

        /// <summary>
        /// Hands a reading to a channel; a switch that changes state records the action with the
        /// block temperature of the moment and tells the listeners.
        /// </summary>
        private static void Hand(ElectricalChannel ch, double value)
        {
            if (ch.Item == ElectricalChannelItem.None) return;
            SwitchChannel sw = ch as SwitchChannel;
            SwitchStatus before = sw != null ? sw.SwichStatu : SwitchStatus.Close;
            bool known = sw != null && !double.IsNaN(sw.PV);
            ch.SetProcessValues(value, value, 0, 0);
            if (ch.PVStabledEnabled) ch.UpdateStability(Tolerance(ch), Options(ch).StabilizationTime * 60.0);
            if (sw == null || !known || sw.SwichStatu == before) return;
            Controller.Controller c = Controller.Controller.Entity;
            SwitchAction action = new SwitchAction(sw.SwichStatu, c.PV, c.Decimals, c.TemperatureUnit);
            sw.AddSwitchAction(action);
            sw.RaiseSwitchStatusChanged(ref action);
        }

        #endregion
    }
}
