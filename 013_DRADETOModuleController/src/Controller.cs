using System;
using System.Drawing;
using System.IO;
using System.Threading;
using DRADETO.Communication.Comm;
using DRADETO.Core;
using DRADETO.Core.Module;
using DRADETO.Core.Settings;
using DRADETO.Module.Electric;
using SelreFen.Application.Core;
using SelreFen.Comm.Core;
using SelreFen.IO.Profile;
using SelreFen.SensorLib.DataAccess;

namespace DRADETO.Module.Controller
{
    /// <summary>
    /// 控制器: the block temperature source driven by the controller board. It polls the board's
    /// live data, hands the block temperature on as the channel's PV, tracks the control status,
    /// the arrival at and the stability on the set point, and sends set points and control
    /// parameters through ControlCommands.
    /// </summary>
    public class Controller : TemperatureChannel
    {
        /// <summary>
        /// Raised once the first contact with the board ended (true when it answered).
        /// </summary>
        public delegate void OnControllerInitializedHandle(bool bInitialized);

        /// <summary>
        /// Bus address of the controller board.
        /// </summary>
        private const byte BoardAddress = 0x00;

        /// <summary>
        /// Interval of the live data polling (ms).
        /// </summary>
        private const int PollInterval = 500;

        /// <summary>
        /// The board's identity in its FRAM, after the range words at 1792 and 1796: the type
        /// byte at 1800, then the serial number, the hardware and the firmware version at 1808,
        /// 1824 and 1840 (16 ASCII bytes each, NUL padded).
        /// </summary>
        private const uint IdentityAddress = 1800;
        private const ushort IdentityLength = 56;

        /// <summary>
        /// The user's control settings (options, reference, external reference sensor) are kept in
        /// the section "Controller" and the options' own sections of Controller.config.
        /// </summary>
        internal const string Section = "Controller";
        internal static readonly string ProfileName = Path.Combine(FilePath.Profiles_Config, "Controller.config");

        private static readonly Controller _entity = new Controller();
        private static ControlCommands _commands;
        private static Thread _pollThread;
        private static volatile bool _sleeping;

        public static event OnControllerInitializedHandle OnControllerInitialized;

        public event OnControllingStatusChangedEventHandler OnControllingStatusChanged;
        public event OnTargerValueChangedEventHandler OnTargetValueChanged;
        public event OnSetpointLimitsChangedEventHandler OnSetpointLimitsChanged;
        public event OnReferenceChangedEventHandler OnReferenceChanged;

        /// <summary>
        /// One bit per control-board fault code, code 201 as bit 0 (set by the diagnosis).
        /// </summary>
        public uint _isControlExceptionExist;

        private readonly object _sync = new object();
        private ControlStatus _status = ControlStatus.Unkown;
        private TemperatureReference _tempReference = TemperatureReference.Internal;
        private ControlOptions _userOptions = new ControlOptions();
        private int _userDecimals = 3;
        private TemperatureReference _userReference = TemperatureReference.Internal;
        private double _targetValueCelsius = double.NaN;
        private DateTime _stableSince = DateTime.MaxValue;
        // True while a set point is sent and taken: a reading polled then is not judged against the old one.
        private volatile bool _targetChanging;

        private Controller()
            : base(Guid.Empty, "Controller", ChannelType.Normal, TemperatureUnit.C, -30f, 155f, 6, 5, 7, 3)
        {
            CtrlOptions = new ControlOptions(_userOptions);
            CtrlFeature = new ControllerFeature();
            Livedata = new LiveData();
        }

        #region Static members

        /// <summary>
        /// The one controller.
        /// </summary>
        public static Controller Entity
        {
            get { return _entity; }
        }

        /// <summary>
        /// The client of the controller board (from the program's communication clients).
        /// </summary>
        public static iSerialCommClient CommClient
        {
            get { return CommClients.ControllerClient; }
        }

        /// <summary>
        /// The board's command set over CommClient.
        /// </summary>
        public static ControlCommands Commands
        {
            get
            {
                if (_commands == null) _commands = new ControlCommands(CommClient, BoardAddress);
                return _commands;
            }
        }

        /// <summary>
        /// True once the first contact with the board ended.
        /// </summary>
        public static bool IsControllerInitializeFinished { get; private set; }

        /// <summary>
        /// True when the board answered the first contact.
        /// </summary>
        public static bool IsControllerInitializedOk { get; private set; }

        /// <summary>
        /// Opens the board's client, reads the range, the board's identity (else the type of the
        /// host setting "ControllerType") and the control status, puts back the user's kept control
        /// settings and the resolutions of the block and the external reference, and starts polling
        /// the live data. Called once at the program's start.
        /// </summary>
        public static bool Initialize()
        {
            Controller c = Entity;
            bool ok = CommClient.Connect();
            float lrv, urv;
            if (ok && Commands.GetControllerRange(out lrv, out urv))
            {
                c.InnerLRV = lrv;
                c.InnerURV = urv;
            }
            else ok = false;
            byte[] identity;
            ControllerType hostType;
            if (ok && Commands.ReadFRAMSection(IdentityAddress, IdentityLength, out identity) && identity.Length == IdentityLength)
            {
                c.ControllerType = (ControllerType)identity[0];
                c.SN = Text(identity, 8);
                c.HWVersion = Text(identity, 24);
                c.SWVersion = Text(identity, 40);
            }
            else if (Enum.TryParse(DRADETOHost.Read("ControllerType", null), true, out hostType)) c.ControllerType = hostType;
            ControlOptions options = new ControlOptions();
            iProfile.Load(ProfileName, options);
            iProfile.Load(ProfileName, options.SetpointLimits);
            c.SetControlParams(options);
            c.SetControllerDecimals(ControlConfigSettings.ControlResolution);
            ExternalReferenceChannel.Entity.SetExChannelDecimal(ControlConfigSettings.ExternalResolution);
            iProfile profile = new iProfile(ProfileName);
            Guid sensorId;
            if (Guid.TryParse(profile.GetValue(Section, "ExtRefSensorId", null), out sensorId))
                ExternalReferenceChannel.Entity.Take(TableUUTSensor.GetSensor(sensorId));
            TemperatureReference reference;
            if (ok && Enum.TryParse(profile.GetValue(Section, "Reference", null), out reference)) c.TempReference = reference;
            ControlParams ctrlParams;
            if (ok && Commands.GetControlParams(out ctrlParams))
            {
                AutoControlParams auto = ctrlParams as AutoControlParams;
                if (auto != null) c._targetValueCelsius = auto.SetpointCelsius;
                c.ChangeStatus(ctrlParams.Status);
            }
            if (_pollThread == null)
            {
                _pollThread = new Thread(PollLoop);
                _pollThread.IsBackground = true;
                _pollThread.Name = "Controller live data";
                _pollThread.Start();
            }
            IsControllerInitializedOk = ok;
            IsControllerInitializeFinished = true;
            OnControllerInitializedHandle handler = OnControllerInitialized;
            if (handler != null) handler(ok);
            return ok;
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

        /// <summary>
        /// True when both arrays hold the same bytes.
        /// </summary>
        public static bool ArrayByteEqual(byte[] a, byte[] b)
        {
            if (a == null || b == null) return a == b;
            if (a.Length != b.Length) return false;
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i]) return false;
            }
            return true;
        }

        /// <summary>
        /// A NUL padded ASCII field of 16 bytes.
        /// </summary>
        private static string Text(byte[] bytes, int index)
        {
            return System.Text.Encoding.ASCII.GetString(bytes, index, 16).TrimEnd('\0');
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

        #region State

        /// <summary>
        /// The last live data of the board.
        /// </summary>
        public LiveData Livedata { get; private set; }

        /// <summary>
        /// True while the board answers the live data requests.
        /// </summary>
        public bool IsOnline { get; private set; }

        /// <summary>
        /// 控制状态
        /// </summary>
        public ControlStatus Status
        {
            get { return _status; }
        }

        /// <summary>
        /// 加热状态 for the standby button: controlling (on a set point or by hand) or off.
        /// </summary>
        public ControlFurnaceStatus StatusFurnace
        {
            get { return IsControlling || _status == ControlStatus.Manual ? ControlFurnaceStatus.Controlling : ControlFurnaceStatus.Off; }
        }

        /// <summary>
        /// True while the board controls on a set point.
        /// </summary>
        public bool IsControlling
        {
            get { return _status == ControlStatus.Control || _status == ControlStatus.SemiAutoControl || _status == ControlStatus.GlobalDiff; }
        }

        /// <summary>
        /// True when control can be started (the board is online and no fault bit stops it).
        /// </summary>
        public bool IsControlEnable
        {
            get { return IsOnline && _isControlExceptionExist == 0; }
        }

        /// <summary>
        /// True when the PV stayed within the stability tolerance for the dwell time.
        /// </summary>
        public bool IsStabled
        {
            get { return PVStabled; }
        }

        /// <summary>
        /// 控制器类型
        /// </summary>
        public ControllerType ControllerType
        {
            get { return CtrlFeature.ControllerType; }
            set { CtrlFeature.ControllerType = value; }
        }

        public bool IsHighTemperatureDryBlock
        {
            get { return ControllerType == ControllerType.HighTemperatureDryBlock; }
        }

        public ControlOptions CtrlOptions { get; private set; }

        public ControllerFeature CtrlFeature { get; private set; }

        /// <summary>
        /// Block temperature (°C) at which the board turns the heating off: 5 °C above the range.
        /// </summary>
        public float SoftTurnOffTemperatureCelsius
        {
            get { return InnerURV + 5f; }
        }

        /// <summary>
        /// The temperature channels of the controller: the block temperature it controls.
        /// </summary>
        public TemperatureChannel[] Channels
        {
            get { return new TemperatureChannel[] { this }; }
        }

        public string SN { get; set; } = string.Empty;

        public string HWVersion { get; set; } = string.Empty;

        public string SWVersion { get; set; } = string.Empty;

        /// <summary>
        /// Image of the block; the reference image shows the external reference.
        /// </summary>
        public Image RefImage { get; set; }

        #endregion

        #region Reference

        /// <summary>
        /// 控制参考: the sensor the board controls on; the one set here is kept as the user's.
        /// </summary>
        public TemperatureReference TempReference
        {
            get { return _tempReference; }
            set
            {
                _userReference = value;
                new iProfile(ProfileName).SetValue(Section, "Reference", value);
                SetControlTemperatureReference(value);
            }
        }

        public bool IsInternalReference
        {
            get { return _tempReference == TemperatureReference.Internal; }
        }

        /// <summary>
        /// Sends the control reference to the board; telegram 518 carries only the reference, not
        /// where an external one comes from.
        /// </summary>
        public bool SetControlTemperatureReference(TemperatureReference reference, ExtRefSource source)
        {
            return SetControlTemperatureReference(reference);
        }

        /// <summary>
        /// Sends the control reference to the board (telegram 518).
        /// </summary>
        public bool SetControlTemperatureReference(TemperatureReference reference)
        {
            if (!Commands.SetControlSystemConfig(reference)) return false;
            if (_tempReference != reference)
            {
                _tempReference = reference;
                OnReferenceChangedEventHandler handler = OnReferenceChanged;
                if (handler != null) handler(this, reference);
            }
            return true;
        }

        #endregion

        #region Target value and limits

        /// <summary>
        /// 设定值 in the controller's unit.
        /// </summary>
        public double TargetValue
        {
            get { return TemperatureUnit.ConvertFromCelsius(_targetValueCelsius, TemperatureUnit); }
        }

        public double TargetValueCelsius
        {
            get { return _targetValueCelsius; }
        }

        public string TargetValueText
        {
            get { return TrimF(TargetValue, Decimals); }
        }

        /// <summary>
        /// The set point limits in use (the options' limits).
        /// </summary>
        public SetpointLimits SetpointLimits
        {
            get { return CtrlOptions.SetpointLimits; }
        }

        /// <summary>
        /// Lowest set point: the range, narrowed by the enabled limits.
        /// </summary>
        public double SetpointLower
        {
            get { return SetpointLimits.Enabled ? Math.Max(LRV, SetpointLimits.Lower) : LRV; }
        }

        public double SetpointUpper
        {
            get { return SetpointLimits.Enabled ? Math.Min(URV, SetpointLimits.Upper) : URV; }
        }

        public double SetpointLowerNoLimit
        {
            get { return LRV; }
        }

        public double SetpointUpperNoLimit
        {
            get { return URV; }
        }

        /// <summary>
        /// Starts control on a set point (controller unit) within the set point limits.
        /// </summary>
        public bool SetTargetValue(double value)
        {
            if (double.IsNaN(value) || value < SetpointLower || value > SetpointUpper) return false;
            return SetAutoControlParam(ControlStatus.Control, value, 0, TemperatureUnit, CtrlOptions.SlewRateCelsiusPerSeconds);
        }

        /// <summary>
        /// Starts control on a set point now (the board has no delayed start to cancel, so
        /// cancelDelay changes nothing).
        /// </summary>
        public bool SetTargetValue(double value, bool cancelDelay)
        {
            return SetTargetValue(value);
        }

        /// <summary>
        /// Starts control on a set point within the range, ignoring the user limits.
        /// </summary>
        public bool SetTargetValueWithoutLimit(double value, double diff, TemperatureUnit unit)
        {
            if (unit == null) unit = TemperatureUnit;
            double celsius = TemperatureUnit.ConvertToCelsius(value, unit);
            if (double.IsNaN(celsius) || celsius < InnerLRV || celsius > InnerURV) return false;
            return SetAutoControlParam(ControlStatus.Control, value, diff, unit, CtrlOptions.SlewRateCelsiusPerSeconds);
        }

        /// <summary>
        /// Keeps a set point without starting control (SetControl starts it later).
        /// </summary>
        public bool SetTargetValueWithOutControl(double value)
        {
            if (double.IsNaN(value) || value < SetpointLower || value > SetpointUpper) return false;
            SetTarget(TemperatureUnit.ConvertToCelsius(value, TemperatureUnit));
            return true;
        }

        /// <summary>
        /// Sends auto control parameters: status, set point and deviation in the given unit,
        /// slew rate in °C/s.
        /// </summary>
        public bool SetAutoControlParam(ControlStatus status, double value, double diff, TemperatureUnit unit, double slewRateCelsiusPerSeconds)
        {
            double celsius = TemperatureUnit.ConvertToCelsius(value, unit);
            double diffCelsius = TemperatureUnit.ConvertDiffToCelsius(diff, unit);
            AutoControlParams p = new AutoControlParams(status, (float)celsius, (float)diffCelsius, (float)slewRateCelsiusPerSeconds);
            _targetChanging = true;
            try
            {
                if (!Commands.SetControlParams(p)) return false;
                SetTarget(celsius);
                ChangeStatus(status);
                return true;
            }
            finally
            {
                _targetChanging = false;
            }
        }

        /// <summary>
        /// Starts control on the kept set point.
        /// </summary>
        public bool SetControl()
        {
            if (double.IsNaN(_targetValueCelsius)) return false;
            return SetAutoControlParam(ControlStatus.Control, _targetValueCelsius, 0, TemperatureUnit.C, CtrlOptions.SlewRateCelsiusPerSeconds);
        }

        /// <summary>
        /// Starts control on a set point (controller unit) within the set point limits, moving
        /// at the given slew rate (°C/s).
        /// </summary>
        public bool SetControl(double value, double slewRateCelsiusPerSeconds)
        {
            if (double.IsNaN(value) || value < SetpointLower || value > SetpointUpper) return false;
            return SetAutoControlParam(ControlStatus.Control, value, 0, TemperatureUnit, slewRateCelsiusPerSeconds);
        }

        /// <summary>
        /// Stops control: the block is only measured.
        /// </summary>
        public bool SetMeasure()
        {
            if (!Commands.SetControlParams(ControlParams.MeaureParams)) return false;
            ChangeStatus(ControlStatus.Measure);
            return true;
        }

        /// <summary>
        /// Stops the source (as SetMeasure).
        /// </summary>
        public bool StopSource()
        {
            return SetMeasure();
        }

        /// <summary>
        /// Drives the heater outputs directly (service).
        /// </summary>
        public bool SetManualControl(float fanRatio, float highOutput, float lowOutput, float airValue)
        {
            if (!Commands.SetControlParams(new ManualControlParams(fanRatio, highOutput, lowOutput, airValue))) return false;
            ChangeStatus(ControlStatus.Manual);
            return true;
        }

        private void SetTarget(double celsius)
        {
            if (celsius.Equals(_targetValueCelsius)) return;
            _targetValueCelsius = celsius;
            _stableSince = DateTime.MaxValue;
            PVStabled = false;
            // A new set point is reported as not arrived at once (the documenting run's reference
            // channel takes its stability from this event), even when the flag already read false.
            ReportTargetArrival(false);
            OnTargerValueChangedEventHandler handler = OnTargetValueChanged;
            if (handler != null) handler(this, TargetValue);
        }

        #endregion

        #region Options

        /// <summary>
        /// Takes new control options (limits, tolerances, dwell time, slew rate) as the user's and
        /// keeps them in the profile.
        /// </summary>
        public bool SetControlParams(ControlOptions options)
        {
            _userOptions = new ControlOptions(options);
            iProfile.Save(ProfileName, _userOptions);
            iProfile.Save(ProfileName, _userOptions.SetpointLimits);
            ApplyOptions(options);
            return true;
        }

        /// <summary>
        /// Puts back the user's options, decimals and reference after a task changed them.
        /// </summary>
        public void RestoreControlParams()
        {
            ApplyOptions(_userOptions);
            Decimals = _userDecimals;
            if (_tempReference != _userReference) SetControlTemperatureReference(_userReference);
        }

        /// <summary>
        /// Sets the displayed decimals as the user's.
        /// </summary>
        public void SetControllerDecimals(int decimals)
        {
            _userDecimals = decimals;
            Decimals = decimals;
        }

        /// <summary>
        /// Sets the decimals and the control reference for a task (RestoreControlParams undoes it).
        /// </summary>
        public void SetControllerDecimals(int decimals, TemperatureReference reference)
        {
            Decimals = decimals;
            SetControlTemperatureReference(reference);
        }

        private void ApplyOptions(ControlOptions options)
        {
            CtrlOptions = new ControlOptions(options);
            _stableSince = DateTime.MaxValue;
            OnSetpointLimitsChangedEventHandler handler = OnSetpointLimitsChanged;
            if (handler != null) handler(this, CtrlOptions.SetpointLimits);
        }

        #endregion

        #region Live data

        public string IntRefTemperatureText
        {
            get { return TrimF(TemperatureUnit.ConvertFromCelsius((double)Livedata.IntRefTemperature, TemperatureUnit), Decimals); }
        }

        /// <summary>
        /// Heater output in percent (0..100).
        /// </summary>
        public int OutputPowerPercent
        {
            get { return (int)Math.Max(0, Math.Min(100, Math.Round(Math.Max(Livedata.HighLevelOutput, Livedata.LowLevelOutput)))); }
        }

        /// <summary>
        /// Fan output in percent (0..100).
        /// </summary>
        public int FanSpeedPercent
        {
            get { return (int)Math.Max(0, Math.Min(100, Math.Round(Livedata.FanOutput))); }
        }

        /// <summary>
        /// How long the PV has been stable, as m:ss (empty when not stable).
        /// </summary>
        public string StabledTimeText
        {
            get
            {
                if (_stableSince == DateTime.MaxValue) return string.Empty;
                TimeSpan t = DateTime.Now - _stableSince;
                return string.Format("{0}:{1:00}", (int)t.TotalMinutes, t.Seconds);
            }
        }

        /// <summary>
        /// Restarts the stability time, so the dwell is counted again from now.
        /// </summary>
        public void ReCalculateResidualTime()
        {
            if (_stableSince != DateTime.MaxValue) _stableSince = DateTime.Now;
            PVStabled = false;
        }

        /// <summary>
        /// Reads the live data once, handing the board the external reference's temperature
        /// (from the electrical board's reference input), and hands it on.
        /// </summary>
        private void Poll()
        {
            LiveData live;
            bool ok;
            ExternalReferenceChannel ext = ExternalReferenceChannel.Entity;
            double ohm = Electricity.Entity.PRT.SV;
            ext.Update(Electricity.Enabled && !double.IsNaN(ohm), ohm);
            lock (_sync)
            {
                ok = Commands.GetLiveData(0, ext.IsOnline ? (float)ext.PVRawCelsuis : float.NaN, float.NaN, out live);
            }
            IsOnline = ok;
            if (!ok) return;
            Livedata = live;
            if (live.MeasureConfig != _tempReference && (live.MeasureConfig == TemperatureReference.Internal || live.MeasureConfig == TemperatureReference.External))
            {
                _tempReference = live.MeasureConfig;
            }
            ChangeStatus(live.Status);
            double pvCelsius = live.Temperature;
            // The reading is published before arrival is judged: a run reads PV on "arrived".
            SetProcessValues(TemperatureUnit.ConvertFromCelsius(pvCelsius, TemperatureUnit));
            UpdateArrival(pvCelsius);
        }

        /// <summary>
        /// Arrival: PV within the target tolerance of the set point. Stability: arrived and within
        /// the stability tolerance for the dwell time.
        /// </summary>
        private void UpdateArrival(double pvCelsius)
        {
            if (_targetChanging) return;
            if (!IsControlling || double.IsNaN(_targetValueCelsius))
            {
                _stableSince = DateTime.MaxValue;
                TargetArrived = false;
                PVStabled = false;
                return;
            }
            double diff = Math.Abs(pvCelsius - _targetValueCelsius);
            TargetArrived = diff <= CtrlOptions.TargetToleranceCelsius;
            if (TargetArrived && diff <= Math.Max(CtrlOptions.StabilityToleranceCelsius, CtrlOptions.TargetToleranceCelsius))
            {
                if (_stableSince == DateTime.MaxValue) _stableSince = DateTime.Now;
                PVStabled = (DateTime.Now - _stableSince).TotalSeconds >= CtrlOptions.StabilizationDwellSecond;
            }
            else
            {
                _stableSince = DateTime.MaxValue;
                PVStabled = false;
            }
        }

        private void ChangeStatus(ControlStatus status)
        {
            if (_status == status) return;
            _status = status;
            OnControllingStatusChangedEventHandler handler = OnControllingStatusChanged;
            if (handler != null) handler(this, status);
        }

        #endregion

        #region Limits of the settings

        /// <summary>
        /// Highest slew rate (°C/min) of the block.
        /// </summary>
        public double MaxControlSpeed
        {
            get { return CtrlFeature.SlewRateLimit; }
        }

        /// <summary>
        /// Lowest slew rate (°C/min) that may be set.
        /// </summary>
        public double MinControlSpeed
        {
            get { return 0.1; }
        }

        /// <summary>
        /// Range of the stability tolerance (°C).
        /// </summary>
        public double StabilityUpperLimit
        {
            get { return 1.0; }
        }

        public double StabilityLowerLimit
        {
            get { return 0.001; }
        }

        /// <summary>
        /// Range of the target tolerance (°C).
        /// </summary>
        public double TargetToleranceUpperLimit
        {
            get { return 5.0; }
        }

        public double TargetToleranceLowerLimit
        {
            get { return 0.01; }
        }

        /// <summary>
        /// Tolerances below this (°C) are finer than the block holds: the user is warned.
        /// </summary>
        public double WarningLimit
        {
            get { return 0.005; }
        }

        #endregion

        #region Calibration

        private float[] _tempFieldCalPoints = new float[] { -25f, 0f, 50f, 100f, 150f };
        private float[] _pvCorrectionSetpoints = new float[] { -25f, 0f, 50f, 100f, 150f };

        /// <summary>
        /// Stability tolerance (°C) of the calibration points.
        /// </summary>
        public double TempFieldTolerance
        {
            get { return 0.02; }
        }

        /// <summary>
        /// Dwell time (min) on a temperature field calibration point.
        /// </summary>
        public double TempFieldDwellMinutes
        {
            get { return 10; }
        }

        /// <summary>
        /// Dwell time (min) on a controller (indication) calibration point.
        /// </summary>
        public double ControllerCalDwellMinutes
        {
            get { return 10; }
        }

        /// <summary>
        /// Optimum measuring height (mm) of the block.
        /// </summary>
        public float TempFieldOptHeight
        {
            get { return 62.5f; }
        }

        /// <summary>
        /// Offset (°C) added to the target differences of the temperature field calibration at its
        /// lowest and highest points (their second rows), whose change gives Kh and Kl.
        /// </summary>
        public float GetTempFieldDDTR
        {
            get { return 0.5f; }
        }

        /// <summary>
        /// Set points (°C) of the temperature field calibration.
        /// </summary>
        public float[] GetBaseTempFieldCalpoints()
        {
            return (float[])_tempFieldCalPoints.Clone();
        }

        /// <summary>
        /// Set points (°C) of the controller (indication) calibration.
        /// </summary>
        public float[] GetPVCorrectionBaseSetpoints()
        {
            return (float[])_pvCorrectionSetpoints.Clone();
        }

        /// <summary>
        /// Replaces temperature field calibration points: setpoints[i] goes to index indexes[i].
        /// </summary>
        public void ResetTempFieldCalSetpoints(float[] setpoints, int[] indexes)
        {
            for (int i = 0; i < indexes.Length && i < setpoints.Length; i++)
            {
                _tempFieldCalPoints[indexes[i]] = setpoints[i];
            }
        }

        /// <summary>
        /// Accuracy (°C) of the block at a temperature (°C): 0.1 °C plus 0.1 % of the reading.
        /// </summary>
        public double GetAccuracy(double temperature)
        {
            return 0.1 + Math.Abs(temperature) * 0.001;
        }

        /// <summary>
        /// Reads the temperature field calibration of a role.
        /// </summary>
        public bool GetAxialTempCorrection(out ControllerCalibrationData data, CalibrationRole role)
        {
            TemperatureFieldCalibrationData fieldData;
            bool ok = Commands.GetAxialTempCorrection(out fieldData, role);
            data = fieldData;
            return ok;
        }

        /// <summary>
        /// Writes the temperature field calibration of a role (the _UH telegram for _UH data).
        /// </summary>
        public bool SetAxialTempCorrectionAbsolute(ControllerCalibrationData data, CalibrationRole role)
        {
            TemperatureField_UHCalibrationData uhData = data as TemperatureField_UHCalibrationData;
            if (uhData != null) return Commands.SetAxialTempCorrectionAbsolute_UH(uhData, role);
            TemperatureFieldCalibrationData fieldData = data as TemperatureFieldCalibrationData;
            return fieldData != null && Commands.SetAxialTempCorrectionAbsolute(fieldData, role);
        }

        #endregion
    }
}
