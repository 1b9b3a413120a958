using System;
using System.Collections.Generic;
using System.Threading;
using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HART.Common;
using DRADETO.FieldBus.HART.DataLink;
using DRADETO.FieldBus.HART.Device;
using DRADETO.FieldBus.HARTDD.Parser.Common;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using DRADETO.SDCControls.Forms;
using DRADETO.UI.HART;
using SDCModule.SDCDrawClass;
using SelreFen.Application.Core;

namespace DRADETO.Module.Electric
{
    /// <summary>
    /// HART通道: the 4-20 mA loop of a HART transmitter on CH1. The board measures the loop
    /// current; the HART master (through the board's HART modem) finds the transmitter, reads its
    /// process information (unit, range) and, in the background, the chosen process item. The PV
    /// of the channel is that item: a device variable (PV, SV, TV, FV), the percent of range, or
    /// the loop current the board measures (PVAO, LoopCurrent).
    /// </summary>
    public class ElectricalHartChannel : ElectricalChannel
    {
        /// <summary>
        /// Raised when a transmitter was connected (true) or lost (false).
        /// </summary>
        public delegate void OnDeviceConnectedEventHandler(HartUniversalDevice sender, bool isConnected);

        /// <summary>
        /// Raised when the process item shown by the channel changed.
        /// </summary>
        public delegate void OnHartProcessItemChangedEventHandler(HartUniversalDevice sender, HartProcessItem item);

        /// <summary>
        /// Bus address of the HART modem on the electrical board.
        /// </summary>
        private const byte ModemAddress = 0x02;

        private const int ReadInterval = 500;

        /// <summary>
        /// Failed reads in a row after which the transmitter counts as lost.
        /// </summary>
        private const int MaxFailures = 3;

        private static readonly Unit Percent = new Unit(0, "%");

        /// <summary>
        /// HART unit code of percent.
        /// </summary>
        private const byte PercentCode = 57;

        private readonly object _sync = new object();
        private Hart _hart;
        private Thread _reader;
        private volatile bool _reading;
        private volatile bool _paused;
        private volatile bool _searching;
        private byte _searchBegin;
        private byte _searchEnd = 15;
        private int _failures;
        private double _itemValue = double.NaN;
        private double _loopCurrent = double.NaN;

        public event OnDeviceConnectedEventHandler OnHartDeviceConnected;
        public event OnHartProcessItemChangedEventHandler OnHartProcessItemChanged;

        public ElectricalHartChannel(ChannelGroup isCHAGroup)
            : base(ElectricalChannelItem.HART, isCHAGroup, "HART", (short)ElectricUnit.mA.Id, 4, 20, -30, 30, 6, 5, 7, 4, string.Empty, null, null)
        {
            ChannelParams = new HartParams(isCHAGroup, Wires.Two);
            PVUnit = Unit.Empty;
        }

        #region Properties

        /// <summary>
        /// The HART master, talking through the electrical board's modem; made on first use.
        /// </summary>
        public Hart HART
        {
            get
            {
                lock (_sync)
                {
                    if (_hart == null)
                    {
                        _hart = new Hart(new CPPIDataLink(Electricity.Commands.Dispatcher, ModemAddress));
                        _hart.Initialize();
                    }
                    return _hart;
                }
            }
        }

        /// <summary>
        /// The board's code of the HART loop measurement.
        /// </summary>
        public override ElectricalChannelCode ChannelCode
        {
            get { return IsInCHAGroup ? ElectricalChannelCode.HART_1 : ElectricalChannelCode.HART_2; }
        }

        /// <summary>
        /// True while a transmitter is connected.
        /// </summary>
        public bool IsHartConnected { get; private set; }

        /// <summary>
        /// True once the unit and range of the connected transmitter were read.
        /// </summary>
        public bool IsHartProcessInfoInitialled { get; private set; }

        /// <summary>
        /// The process item the channel shows.
        /// </summary>
        public HartProcessItem ProccessItem { get; private set; } = HartProcessItem.PV;

        /// <summary>
        /// The item kept while the item is switched off for a while (e.g. during the communicator).
        /// </summary>
        public HartProcessItem PreProcessItem { get; set; } = HartProcessItem.PV;

        /// <summary>
        /// Unit of the transmitter's PV.
        /// </summary>
        public Unit PVUnit { get; private set; }

        /// <summary>
        /// Decimals of the PV.
        /// </summary>
        public int PvDecimal
        {
            get { return Decimals; }
        }

        /// <summary>
        /// The loop current (mA) the board measured last.
        /// </summary>
        public double LoopCurrent
        {
            get { return _loopCurrent; }
        }

        /// <summary>
        /// Transfer function of the transmitter's analog output.
        /// </summary>
        public TransferFunctionType TransferFunction { get; private set; }

        /// <summary>
        /// True when the HART communicator is connected to the transmitter.
        /// </summary>
        public bool IsSDCReady { get; private set; }

        /// <summary>
        /// The loop current is shown beside the device variables.
        /// </summary>
        public override bool SVVisible
        {
            get { return ProccessItem != HartProcessItem.PVAO && ProccessItem != HartProcessItem.LoopCurrent && ProccessItem != HartProcessItem.None; }
        }

        /// <summary>
        /// The range of the quantity shown: the loop's 4 ~ 20 mA for the analog output and the loop
        /// current, 0 ~ 100 % for percent of range, otherwise the range of the PV.
        /// </summary>
        public override string RangeText
        {
            get
            {
                bool loop = ProccessItem == HartProcessItem.PVAO || ProccessItem == HartProcessItem.LoopCurrent;
                if (!loop && ProccessItem != HartProcessItem.PercentOfRange) return base.RangeText;
                return string.Format("({0} ~ {1}) {2}", TrimF(loop ? 4 : 0, Decimals), TrimF(loop ? 20 : 100, Decimals), UnitName);
            }
        }

        private HartDDDevice Device
        {
            get { return HART.OnlineHartDDDevice; }
        }

        #endregion

        #region Reading

        /// <summary>
        /// Takes the board's loop current reading and sets the PV from the process item.
        /// </summary>
        public override bool SetProcessValues(params double[] processValues)
        {
            if (processValues == null || processValues.Length == 0) return false;
            _loopCurrent = processValues[0];
            if (_reader == null) StartToReadHart();
            double value;
            Unit unit;
            lock (_sync)
            {
                value = ItemValue();
                unit = PVUnit;
            }
            bool set = base.SetProcessValues(value, _loopCurrent);
            // The PV's unit is taken with the value that came with it in one reply (not before it).
            if (ProccessItem == HartProcessItem.PV) Unit = unit;
            return set;
        }

        /// <summary>
        /// The value of the process item: the loop current for PVAO and LoopCurrent, otherwise
        /// what the transmitter gave last.
        /// </summary>
        private double ItemValue()
        {
            switch (ProccessItem)
            {
                case HartProcessItem.PVAO:
                case HartProcessItem.LoopCurrent:
                    return _loopCurrent;
                case HartProcessItem.None:
                    return double.NaN;
            }
            return IsHartConnected ? _itemValue : double.NaN;
        }

        /// <summary>
        /// Starts (or resumes) reading the transmitter in the background: it is searched when
        /// none is connected, then its process information and the process item are read.
        /// </summary>
        public void StartToReadHart()
        {
            lock (_sync)
            {
                _paused = false;
                _reading = true;
                if (_reader == null)
                {
                    _reader = new Thread(ReadLoop);
                    _reader.IsBackground = true;
                    _reader.Name = "HART " + InChannelGroup;
                    _reader.Start();
                }
            }
        }

        /// <summary>
        /// Reads the unit and range of the connected transmitter again.
        /// </summary>
        public void StartToReadHartProcessInfo()
        {
            IsHartProcessInfoInitialled = false;
            StartToReadHart();
        }

        /// <summary>
        /// Forgets the process information, so it is read again.
        /// </summary>
        public void FreshProccessInfo()
        {
            IsHartProcessInfoInitialled = false;
        }

        /// <summary>
        /// Searches the polling addresses 0-15 for a transmitter.
        /// </summary>
        public void StartToPollDevice()
        {
            StartToPollDevice(0, 15);
        }

        /// <summary>
        /// Searches the polling addresses begin..end for a transmitter (the first that answers is
        /// connected).
        /// </summary>
        public void StartToPollDevice(byte begin, byte end)
        {
            _searchBegin = begin;
            _searchEnd = end;
            _searching = true;
            SetConnected(null, false);
            StartToReadHart();
        }

        /// <summary>
        /// Resumes reading after PauseToReadHart or StopToReadHart.
        /// </summary>
        public void RestartToReadHart()
        {
            StartToReadHart();
        }

        /// <summary>
        /// Pauses the background reading, so others can use the bus.
        /// </summary>
        public void PauseToReadHart()
        {
            _paused = true;
        }

        /// <summary>
        /// Stops the background reading.
        /// </summary>
        public void StopToReadHart()
        {
            _reading = false;
        }

        /// <summary>
        /// Makes the polled device the channel's transmitter; with startReading the background
        /// reading starts.
        /// </summary>
        public bool ConnectToHartDevice(HartUniversalDevice device, bool startReading)
        {
            if (device == null) return false;
            HartDDDevice connected = HART.Connect(device);
            _searching = false;
            SetConnected(connected, connected != null);
            if (startReading) StartToReadHart();
            return connected != null;
        }

        private void ReadLoop()
        {
            while (true)
            {
                if (_reading && !_paused && IsLoaded)
                {
                    try
                    {
                        ReadOnce();
                    }
                    catch (HartException)
                    {
                        Failed();
                    }
                }
                Thread.Sleep(ReadInterval);
            }
        }

        private bool IsLoaded
        {
            get { return Electricity.Entity.CHA == this || Electricity.Entity.CHB == this; }
        }

        /// <summary>
        /// One step of the reading: search, process information or the process item.
        /// </summary>
        private void ReadOnce()
        {
            if (!IsHartConnected || Device == null || _searching)
            {
                Search();
                return;
            }
            if (!IsHartProcessInfoInitialled)
            {
                if (ReadProcessInfo()) _failures = 0;
                else Failed();
                return;
            }
            float value;
            HartError err;
            switch (ProccessItem)
            {
                case HartProcessItem.PV:
                    err = Device.ReadVolatilePV(out value);
                    break;
                case HartProcessItem.SV:
                    err = Device.ReadVolatileSV(true, out value);
                    break;
                case HartProcessItem.TV:
                    err = Device.ReadVolatileTV(true, out value);
                    break;
                case HartProcessItem.FV:
                    err = Device.ReadVolatileFV(true, out value);
                    break;
                case HartProcessItem.PercentOfRange:
                    err = Device.ReadVolatilePV(out value);
                    float lrv = Device.LRV, urv = Device.URV;
                    value = urv == lrv ? float.NaN : (value - lrv) / (urv - lrv) * 100f;
                    break;
                default:
                    return;
            }
            if (Ok(err))
            {
                Unit unit = HUnitMaps.GetSystemUnitId(Device.iPV_Unit_Code.Value);
                lock (_sync)
                {
                    _itemValue = value;
                    // The reply gave the PV's unit with the value (commands 1 and 3).
                    PVUnit = unit;
                }
                _failures = 0;
                UpdateUnit();
            }
            else Failed();
        }

        /// <summary>
        /// Polls the search addresses and connects the first transmitter that answers.
        /// </summary>
        private void Search()
        {
            for (int address = _searchBegin; address <= _searchEnd && _reading && !_paused; address++)
            {
                HartUniversalDevice device = HART.StartPolling((byte)address);
                if (device != null)
                {
                    ConnectToHartDevice(device, false);
                    return;
                }
            }
        }

        /// <summary>
        /// Reads the PV unit, the range and the transfer function of the transmitter.
        /// </summary>
        private bool ReadProcessInfo()
        {
            HartDDDevice device = Device;
            float pv;
            if (!Ok(device.ReadPV(true, out pv))) return false;
            Unit unit = HUnitMaps.GetSystemUnitId(device.iPV_Unit_Code.Value);
            lock (_sync)
            {
                if (ProccessItem == HartProcessItem.PV) _itemValue = pv;
                PVUnit = unit;
            }
            HartFrame reply;
            HartError err = HART.SendCommand(device.IdentifierInfo.LongAddress, 15, null, out reply);
            if (!Ok(err) || reply == null || reply.Data == null || reply.DataCount < 15) return false;
            TransferFunction = reply.Data[1] == 1 ? TransferFunctionType.Square_Root : TransferFunctionType.Linear;
            float lrv = Hart.BytesToFloat(reply.Data, 7), urv = Hart.BytesToFloat(reply.Data, 3);
            float lower, upper;
            if (Ok(device.ReadSensorLowerLimit(true, out lower)) && Ok(device.ReadSensorUpperLimit(true, out upper)))
            {
                LowerLimit = lower;
                UpperLimit = upper;
            }
            LRV = lrv;
            URV = urv;
            // The description's range parameters take the same reply, so the communicator and
            // remote control read the range the transmitter holds now.
            Param range = device.FindParam("URV");
            if (range != null && range.ReadCommand != null && range.ReadCommand.Number == 15)
                range.ReadCommand.ParseReply(reply.Data);
            UpdateUnit();
            IsHartProcessInfoInitialled = true;
            return true;
        }

        private void Failed()
        {
            if (++_failures < MaxFailures) return;
            _failures = 0;
            SetConnected(null, false);
        }

        private void SetConnected(HartUniversalDevice device, bool connected)
        {
            bool changed = IsHartConnected != connected;
            IsHartConnected = connected;
            IsHartProcessInfoInitialled = false;
            _itemValue = double.NaN;
            if (!connected) HART.ClearAllConnectedDevices();
            OnDeviceConnectedEventHandler handler = OnHartDeviceConnected;
            if (changed && handler != null) handler(device, connected);
        }

        private static bool Ok(HartError err)
        {
            return HartError.IsNullOrNoError(err) || err.IsWarning;
        }

        #endregion

        #region Process item

        /// <summary>
        /// Shows the named process item ("PV", "SV", ...).
        /// </summary>
        public bool SetProccessItem(string item)
        {
            HartProcessItem value;
            if (string.IsNullOrEmpty(item) || !Enum.TryParse(item, true, out value)) return false;
            return SetProccessItem(value, true);
        }

        public bool SetProccessItem(HartProcessItem item)
        {
            return SetProccessItem(item, true);
        }

        /// <summary>
        /// Shows a process item; with notify the listeners are told.
        /// </summary>
        public bool SetProccessItem(HartProcessItem item, bool notify)
        {
            if (!Enum.IsDefined(typeof(HartProcessItem), item)) return false;
            bool changed = ProccessItem != item;
            ProccessItem = item;
            _itemValue = double.NaN;
            UpdateUnit();
            // The PV's unit is otherwise taken with its value at the board's reading; a switch
            // back to the PV shows it at once.
            if (changed && item == HartProcessItem.PV && IsHartProcessInfoInitialled) Unit = PVUnit;
            OnHartProcessItemChangedEventHandler handler = OnHartProcessItemChanged;
            if (changed && notify && handler != null) handler(Device, item);
            return true;
        }

        /// <summary>
        /// The unit of the PV follows the process item: a device variable takes the unit the
        /// transmitter gave with it (the PV's own unit is taken with its value, at the board's
        /// reading).
        /// </summary>
        private void UpdateUnit()
        {
            switch (ProccessItem)
            {
                case HartProcessItem.SV:
                case HartProcessItem.TV:
                case HartProcessItem.FV:
                    Unit = VariableUnit(ProccessItem);
                    break;
                case HartProcessItem.PVAO:
                case HartProcessItem.LoopCurrent:
                    Unit = ElectricUnit.mA;
                    break;
                case HartProcessItem.PercentOfRange:
                    Unit = Percent;
                    break;
                case HartProcessItem.None:
                    Unit = Unit.Empty;
                    break;
            }
        }

        /// <summary>
        /// The unit the transmitter gave with the secondary, tertiary or quaternary variable when
        /// it was read last (command 3, read now when it was not yet); Unit.Empty when none came.
        /// </summary>
        private Unit VariableUnit(HartProcessItem item)
        {
            HartDDDevice device = Device;
            if (device == null) return Unit.Empty;
            HValueStatus<byte> code = item == HartProcessItem.SV ? device.iSV_Unit_Code
                : item == HartProcessItem.TV ? device.iTV_Unit_Code : device.iFV_Unit_Code;
            // A variable not read yet has its unit read with it.
            if (!code.IsGood) device.SendCommand(3);
            if (!code.IsGood) return Unit.Empty;
            return code.Value == PercentCode ? Percent : HUnitMaps.GetSystemUnitId(code.Value);
        }

        #endregion

        #region Range and unit

        /// <summary>
        /// The range of the transmitter's PV and its unit.
        /// </summary>
        public bool GetHartRange(out double lrv, out double urv, out Unit unit)
        {
            double lower, upper;
            return GetHartRange(out lrv, out urv, out lower, out upper, out unit);
        }

        /// <summary>
        /// The range of the transmitter's PV, the limits of its sensor and the unit.
        /// </summary>
        public bool GetHartRange(out double lrv, out double urv, out double lowerLimit, out double upperLimit, out Unit unit)
        {
            if (!IsHartProcessInfoInitialled && IsHartConnected && Device != null) ReadProcessInfo();
            lrv = LRV;
            urv = URV;
            lowerLimit = LowerLimit;
            upperLimit = UpperLimit;
            unit = PVUnit;
            return IsHartProcessInfoInitialled;
        }

        /// <summary>
        /// Writes the range of the PV (HART command 35) in the given unit.
        /// </summary>
        public bool SetHartRange(double lrv, double urv, Unit unit)
        {
            byte code;
            if (Device == null || !HartCode(unit ?? PVUnit, out code)) return false;
            byte[] data = new byte[9];
            data[0] = code;
            Array.Copy(Hart.FloatToBytes((float)urv), 0, data, 1, 4);
            Array.Copy(Hart.FloatToBytes((float)lrv), 0, data, 5, 4);
            if (!Ok(Device.SendCommand(35, data))) return false;
            return ReadProcessInfo();
        }

        /// <summary>
        /// Writes the unit of the PV (HART command 44).
        /// </summary>
        public bool SetPVUnit(Unit unit)
        {
            byte code;
            if (Device == null || !HartCode(unit, out code)) return false;
            return Ok(Device.WritePVUnit(code));
        }

        /// <summary>
        /// Reads the process information again; true when the PV is now in the given unit.
        /// </summary>
        public bool RefreshParam(Unit unit)
        {
            if (Device == null || !ReadProcessInfo()) return false;
            return unit == null || (PVUnit != null && PVUnit.Id == unit.Id);
        }

        /// <summary>
        /// Writes the transfer function of the analog output (HART command 47; 0 linear, 1
        /// square root).
        /// </summary>
        public bool SetTransferFunction(Enum functionType)
        {
            if (Device == null) return false;
            byte code = Convert.ToByte(functionType);
            if (!Ok(Device.SendCommand(47, code))) return false;
            return ReadProcessInfo();
        }

        /// <summary>
        /// The HART unit code of a unit of the program.
        /// </summary>
        private static bool HartCode(Unit unit, out byte code)
        {
            code = 0;
            if (unit == null) return false;
            for (int c = 1; c < 256; c++)
            {
                int id;
                if (HUnitMaps.GetSystemUnitId((ushort)c, out id) && id == unit.Id)
                {
                    code = (byte)c;
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region HART communicator

        /// <summary>
        /// Connects the HART communicator to the transmitter: it is ready when a transmitter with
        /// a menu tree is connected. When it is not, the paused reading resumes.
        /// </summary>
        public void ConnectToSDC()
        {
            IsSDCReady = IsHartConnected && Device != null && Device.Menu != null;
            SDCBaseForm.Device = IsSDCReady ? Device : null;
            if (!IsSDCReady) RestartToReadHart();
        }

        /// <summary>
        /// Shows the communicator's list of the transmitter's root menu; once it is closed the
        /// process item is put back and the reading resumes.
        /// </summary>
        public void ShowSDCForm()
        {
            try
            {
                using (SDCDrawDialog root = SDCMenu(Device.Menu))
                {
                    root.FillSelf(root.SymbolID, new menuHist(), IntPtr.Zero);
                    using (SDCDrawItemListForm form = new SDCDrawItemListForm(root, true))
                    {
                        if (form.InitialForm()) form.ShowDialog();
                    }
                }
            }
            finally
            {
                SetProccessItem(PreProcessItem);
                RestartToReadHart();
            }
        }

        /// <summary>
        /// The communicator's item of a menu: a dialog filled with the menu's entries when opened.
        /// </summary>
        private SDCDrawDialog SDCMenu(HartMenu menu)
        {
            SDCDrawDialog dialog = new SDCDrawDialog(0, menu.Label.Replace('_', ' '));
            dialog.ItemSource = () => SDCItems(menu);
            return dialog;
        }

        /// <summary>
        /// The entries of a menu: submenus, and variables with the value read from the transmitter.
        /// </summary>
        private IEnumerable<SDCDrawBase> SDCItems(HartMenu menu)
        {
            foreach (HartMenu child in menu.ChildMenuList)
            {
                Param param = child.Tag as Param;
                if (child.MenuType == MenuType.ditMenu)
                    yield return SDCMenu(child);
                else if (param != null)
                    yield return new SDCDrawBase(0, child.Label.Replace('_', ' '), menuItemDrawingStyles.MI_DIALOG) { Value = ReadValue(param) };
            }
        }

        private string ReadValue(Param param)
        {
            try
            {
                if (!param.IsGood && param.ReadCommand != null) Device.SendCommand(param.ReadCommand);
            }
            catch (HartException)
            {
            }
            return param.IsGood ? param.ToString() : string.Empty;
        }

        #endregion
    }
}
