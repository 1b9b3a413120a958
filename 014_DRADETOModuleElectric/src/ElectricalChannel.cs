using System;
using System.Collections.Generic;
using System.Drawing;
using DRADETO.Core.Module;
using DRADETO.Module.Electric.Enums;
using DRADETO.Module.Electric.Parameters;
using SelreFen.Application.Core;

namespace DRADETO.Module.Electric
{
    /// <summary>
    /// A measuring channel of the electrical board (CH1 = group A, CH2 = group B): its item (mA,
    /// V, mV, RTD, TC, switch, ...), its parameters and its readings. The board's reading of the
    /// channel comes in through SetProcessValues: [0] the primary value, [1] the electrical value,
    /// [3] the cold junction temperature.
    /// </summary>
    public class ElectricalChannel : BaseChannel
    {
        private ElectricChannelParams _channelParams;

        /// <summary>
        /// Raised when a switch channel opens or closes.
        /// </summary>
        public event OnSwitchStatusChangedEventHandler OnSwitchStatusChanged;

        /// <summary>
        /// Raised when the parameters of the channel change.
        /// </summary>
        public event OnChannelParamsChangedEventHandler OnChannelParamsChanged;

        protected internal ElectricalChannel(ElectricalChannelItem item, ChannelGroup isCHAGroup, string name, short unitId, double lrv, double urv, double lowerLimit, double upperLimit,
            int digits, int minDigits, int maxDigits, int decimals, string accuracy, Image img, Image smallImg)
            : base(Guid.NewGuid(), name, ChannelType.Normal, unitId, lrv, urv, lowerLimit, upperLimit, digits, minDigits, maxDigits, decimals)
        {
            Item = item;
            InChannelGroup = isCHAGroup;
            Accuracy = accuracy;
            Image = img ?? ItemImage(item);
            SmallImage = smallImg ?? Image;
            TVUnit = SVUnit = PVRawUnit = FVUnit = Unit;
            TVDigits = digits;
            TVDecimals = SVDecimals = FVDecimals = decimals;
        }

        #region Channels of the board

        public static readonly ElectricalChannel CHA_mA = Create(ElectricalChannelItem.mA, ChannelGroup.CHA);
        public static readonly ElectricalChannel CHB_mA = Create(ElectricalChannelItem.mA, ChannelGroup.CHB);
        public static readonly ElectricalChannel CHA_V = Create(ElectricalChannelItem.V, ChannelGroup.CHA);
        public static readonly ElectricalChannel CHB_V = Create(ElectricalChannelItem.V, ChannelGroup.CHB);
        public static readonly ElectricalChannel CHA_mV = Create(ElectricalChannelItem.mV, ChannelGroup.CHA);
        public static readonly ElectricalChannel CHB_mV = Create(ElectricalChannelItem.mV, ChannelGroup.CHB);
        public static readonly ElectricalChannel CHA_R400 = Create(ElectricalChannelItem.R400, ChannelGroup.CHA);
        public static readonly ElectricalChannel CHB_R400 = Create(ElectricalChannelItem.R400, ChannelGroup.CHB);
        public static readonly ElectricalChannel CHA_R4k = Create(ElectricalChannelItem.R4k, ChannelGroup.CHA);
        public static readonly ElectricalChannel CHB_R4k = Create(ElectricalChannelItem.R4k, ChannelGroup.CHB);
        public static readonly ElectricalChannel CHA_None = Create(ElectricalChannelItem.None, ChannelGroup.CHA);
        public static readonly ElectricalChannel CHB_None = Create(ElectricalChannelItem.None, ChannelGroup.CHB);
        public static readonly CJCChannel CJCA = new CJCChannel(ChannelGroup.CHA, "CJC1");
        public static readonly CJCChannel CJCB = new CJCChannel(ChannelGroup.CHB, "CJC2");
        public static readonly ElectricalChannel CHA_RTD = new RTDChannel(ChannelGroup.CHA, "RTD", -200, 850, -200, 850, 6, 5, 7, 3, string.Empty);
        public static readonly ElectricalChannel CHB_RTD = new RTDChannel(ChannelGroup.CHB, "RTD", -200, 850, -200, 850, 6, 5, 7, 3, string.Empty);
        public static readonly ElectricalChannel CHA_TC = new TCChannel(ChannelGroup.CHA, "TC", -270, 1820, -270, 1820, 6, 5, 7, 2, string.Empty);
        public static readonly ElectricalChannel CHB_TC = new TCChannel(ChannelGroup.CHB, "TC", -270, 1820, -270, 1820, 6, 5, 7, 2, string.Empty);
        public static readonly ElectricalChannel CHA_Switch = new SwitchChannel(ChannelGroup.CHA, "Switch", (short)ElectricUnit.kohm.Id, 0, 100, 0, 100, 6, 5, 7, 3, string.Empty, null, null);
        public static readonly ElectricalChannel CHB_Switch = new SwitchChannel(ChannelGroup.CHB, "Switch", (short)ElectricUnit.kohm.Id, 0, 100, 0, 100, 6, 5, 7, 3, string.Empty, null, null);
        public static readonly ElectricalHartChannel CHA_HART = new ElectricalHartChannel(ChannelGroup.CHA);
        public static readonly ElectricalHartChannel CHB_HART = new ElectricalHartChannel(ChannelGroup.CHB);

        /// <summary>
        /// The channel of an item in a group (the None channel for items the board has not).
        /// </summary>
        public static ElectricalChannel GetChannel(ElectricalChannelItem item, ChannelGroup group)
        {
            bool a = group != ChannelGroup.CHB;
            switch (item)
            {
                case ElectricalChannelItem.mA: return a ? CHA_mA : CHB_mA;
                case ElectricalChannelItem.V: return a ? CHA_V : CHB_V;
                case ElectricalChannelItem.mV: return a ? CHA_mV : CHB_mV;
                case ElectricalChannelItem.R400: return a ? CHA_R400 : CHB_R400;
                case ElectricalChannelItem.R4k: return a ? CHA_R4k : CHB_R4k;
                case ElectricalChannelItem.RTD: return a ? CHA_RTD : CHB_RTD;
                case ElectricalChannelItem.TC: return a ? CHA_TC : CHB_TC;
                case ElectricalChannelItem.Switch: return a ? CHA_Switch : CHB_Switch;
                case ElectricalChannelItem.HART: return a ? CHA_HART : CHB_HART;
                case ElectricalChannelItem.CJC: return a ? CJCA : CJCB;
            }
            return a ? CHA_None : CHB_None;
        }

        /// <summary>
        /// The picture of an item, for channels made without one.
        /// </summary>
        private static Image ItemImage(ElectricalChannelItem item)
        {
            switch (item)
            {
                case ElectricalChannelItem.mA: return DRADETO.Resources.ImagesManager.Ch_mAIn;
                case ElectricalChannelItem.V: return DRADETO.Resources.ImagesManager.Ch_VIn;
                case ElectricalChannelItem.mV: return DRADETO.Resources.ImagesManager.Ch_mVIn;
                case ElectricalChannelItem.R400:
                case ElectricalChannelItem.R4k: return DRADETO.Resources.ImagesManager.Ch_OhmIn;
                case ElectricalChannelItem.RTD: return DRADETO.Resources.ImagesManager.Ch_RTDIn;
                case ElectricalChannelItem.TC: return DRADETO.Resources.ImagesManager.Ch_TCIn;
                case ElectricalChannelItem.Switch: return DRADETO.Resources.ImagesManager.Ch_Switch;
                case ElectricalChannelItem.HART: return DRADETO.Resources.ImagesManager.Ch_Hart;
                case ElectricalChannelItem.CJC: return DRADETO.Resources.ImagesManager.Ch_CJC;
            }
            return DRADETO.Resources.ImagesManager.Ch_UnAttached;
        }

        /// <summary>
        /// The plain channels: mA (±30 mA), V (±30 V), mV (±75 mV), R400 (0..400 Ω), R4k (0..4 kΩ), none.
        /// </summary>
        private static ElectricalChannel Create(ElectricalChannelItem item, ChannelGroup group)
        {
            ElectricalChannel ch;
            switch (item)
            {
                case ElectricalChannelItem.mA:
                    ch = new ElectricalChannel(item, group, "mA", (short)ElectricUnit.mA.Id, -30, 30, -30, 30, 6, 5, 7, 4, string.Empty, null, null);
                    ch.ChannelParams = new mAParams(group, Wires.Two);
                    break;
                case ElectricalChannelItem.V:
                    ch = new VoltageChannel(group);
                    break;
                case ElectricalChannelItem.mV:
                    ch = new ElectricalChannel(item, group, "mV", (short)ElectricUnit.mV.Id, -75, 75, -75, 75, 6, 5, 7, 3, string.Empty, null, null);
                    ch.ChannelParams = new mVParams(group, Wires.Two);
                    break;
                case ElectricalChannelItem.R400:
                    ch = new ElectricalChannel(item, group, "R400", (short)ElectricUnit.ohm.Id, 0, 400, 0, 400, 6, 5, 7, 3, string.Empty, null, null);
                    ch.ChannelParams = ElectricChannelParams.Parse(item, group, Wires.Four);
                    break;
                case ElectricalChannelItem.R4k:
                    ch = new ElectricalChannel(item, group, "R4k", (short)ElectricUnit.ohm.Id, 0, 4000, 0, 4000, 6, 5, 7, 2, string.Empty, null, null);
                    ch.ChannelParams = ElectricChannelParams.Parse(item, group, Wires.Four);
                    break;
                default:
                    ch = new ElectricalChannel(ElectricalChannelItem.None, group, string.Empty, 0, 0, 0, 0, 0, 6, 5, 7, 3, string.Empty, null, null);
                    ch.ChannelParams = ElectricChannelParams.Parse(ElectricalChannelItem.None, group);
                    break;
            }
            return ch;
        }

        #endregion

        #region Channel members

        /// <summary>
        /// 测量项
        /// </summary>
        public ElectricalChannelItem Item { get; private set; }

        /// <summary>
        /// 通道组 (CHA = CH1, CHB = CH2, CHRef = reference input).
        /// </summary>
        public ChannelGroup InChannelGroup { get; private set; }

        public bool IsInCHAGroup
        {
            get { return InChannelGroup == ChannelGroup.CHA; }
        }

        /// <summary>
        /// 准确度 text
        /// </summary>
        public string Accuracy { get; private set; }

        public Image SmallImage { get; protected set; }

        /// <summary>
        /// The channel attached to this one when CH1 and CH2 work as a pair.
        /// </summary>
        public ElectricalChannel AttachedChannel { get; set; }

        /// <summary>
        /// 通道参数
        /// </summary>
        public virtual ElectricChannelParams ChannelParams
        {
            get { return _channelParams; }
            set
            {
                _channelParams = value;
                OnChannelParamsChangedEventHandler handler = OnChannelParamsChanged;
                if (handler != null) handler(this, value);
            }
        }

        /// <summary>
        /// The board code of the measurement.
        /// </summary>
        public virtual ElectricalChannelCode ChannelCode
        {
            get { return _channelParams != null ? _channelParams.ChannelCode : ElectricalChannelCode.None; }
        }

        /// <summary>
        /// The board code of the second measurement (the CJC of a thermocouple).
        /// </summary>
        public virtual ElectricalChannelCode SecondChannelCode
        {
            get { return ElectricalChannelCode.None; }
        }

        public virtual bool SVVisible
        {
            get { return false; }
        }

        public virtual bool CJCVisible
        {
            get { return false; }
        }

        /// <summary>
        /// The converted value in PVRawUnit (°C for sensors).
        /// </summary>
        public double PVRaw { get; protected set; } = double.NaN;

        public Unit PVRawUnit { get; protected set; }

        /// <summary>
        /// Unit of the electrical value (TV/SV): mA, V, mV, Ω.
        /// </summary>
        public Unit TVUnit { get; protected set; }

        public Unit SVUnit { get; protected set; }

        public Unit FVUnit { get; protected set; }

        public virtual int TVDigits { get; protected set; }

        public virtual int TVDecimals { get; protected set; }

        public virtual int SVDecimals { get; protected set; }

        public int FVDecimals { get; protected set; }

        /// <summary>
        /// True while an application tests the switch on this channel.
        /// </summary>
        public bool IsSwitchTesting { get; internal set; }

        /// <summary>
        /// True when the stability of the readings is evaluated (all measuring items but the switch).
        /// </summary>
        public bool PVStabledEnabled
        {
            get { return Item != ElectricalChannelItem.None && Item != ElectricalChannelItem.Switch; }
        }

        public bool IsPVOverUpperLimit
        {
            get { return PV > UpperLimit; }
        }

        public bool IsPVOverLowerLimit
        {
            get { return PV < LowerLimit; }
        }

        /// <summary>
        /// The board's channels only measure; none sources automatically.
        /// </summary>
        public bool IsCanAutoSource
        {
            get { return false; }
        }

        /// <summary>
        /// Sets the value a sourcing channel puts out; the board's channels only measure, so
        /// nothing is set.
        /// </summary>
        public bool SetTargetValue(double value, bool start)
        {
            return false;
        }

        /// <summary>
        /// The electrical value.
        /// </summary>
        public double TV
        {
            get { return SV; }
        }

        public string TVText
        {
            get { return TrimF(TV, TVDecimals); }
        }

        public virtual string SVText
        {
            get { return TrimF(SV, SVDecimals); }
        }

        private ScaleProfile _scale;

        /// <summary>
        /// The unit of the reading; while scaled, the scale's measuring range follows it.
        /// </summary>
        public override Unit Unit
        {
            get { return base.Unit; }
            set
            {
                if (IsScale && _scale != null) _scale.ConvertChannelRange(base.Unit, value);
                base.Unit = value;
            }
        }

        /// <summary>
        /// True while the reading is shown scaled.
        /// </summary>
        public bool IsScale { get; private set; }

        /// <summary>
        /// The reading scaled by the channel's scale profile (the reading itself when not scaled).
        /// </summary>
        public double ScalePV
        {
            get { return IsScale && _scale != null ? _scale.GetXferFunctionValue(PV) : PV; }
        }

        /// <summary>
        /// Decimals of the scaled reading.
        /// </summary>
        public int ScaleDecimal
        {
            get { return IsScale && _scale != null ? _scale.ScaleDecimals : Decimals; }
        }

        /// <summary>
        /// Switches the scaling of the reading on (with its profile) or off.
        /// </summary>
        public void SetScaleConfig(bool isScale, ScaleProfile profile)
        {
            IsScale = isScale && profile != null;
            _scale = profile;
        }

        private readonly Queue<KeyValuePair<DateTime, double>> _samples = new Queue<KeyValuePair<DateTime, double>>();

        /// <summary>
        /// Judges the stability of the PV: stable when, over the last stabilization time, the
        /// readings stayed within ± tolerance of their middle (both in the PV's unit).
        /// </summary>
        internal void UpdateStability(double tolerance, double seconds)
        {
            DateTime now = DateTime.Now;
            if (double.IsNaN(PV) || double.IsInfinity(PV))
            {
                ClearSamples();
                return;
            }
            _samples.Enqueue(new KeyValuePair<DateTime, double>(now, PV));
            while ((now - _samples.Peek().Key).TotalSeconds > seconds + 1) _samples.Dequeue();
            double min = double.MaxValue, max = double.MinValue;
            foreach (KeyValuePair<DateTime, double> sample in _samples)
            {
                min = Math.Min(min, sample.Value);
                max = Math.Max(max, sample.Value);
            }
            PVStabled = (now - _samples.Peek().Key).TotalSeconds >= seconds && (max - min) / 2 <= tolerance;
        }

        /// <summary>
        /// Forgets the readings the stability was judged on.
        /// </summary>
        internal void ClearSamples()
        {
            _samples.Clear();
            PVStabled = false;
        }

        /// <summary>
        /// Hands a switch action on to the listeners.
        /// </summary>
        internal void RaiseSwitchStatusChanged(ref SwitchAction action)
        {
            OnSwitchStatusChangedEventHandler handler = OnSwitchStatusChanged;
            if (handler != null) handler(this, ref action);
        }

        /// <summary>
        /// Takes new parameters (not kept in the profile).
        /// </summary>
        public bool Load(ElectricChannelParams chParams)
        {
            return Load(chParams, false, true);
        }

        /// <summary>
        /// Takes new parameters; with isWhetherConfigurationToSave they are kept in the profile.
        /// </summary>
        internal virtual bool Load(ElectricChannelParams chParams, bool isWhetherConfigurationToSave, bool isChannelCodeTransforming)
        {
            if (chParams == null) return false;
            ChannelParams = chParams;
            if (isWhetherConfigurationToSave) chParams.Save();
            return true;
        }

        /// <summary>
        /// Loads the channel on its group of the board with its parameters (the other channel stays).
        /// </summary>
        public override void Load()
        {
            Electricity e = Electricity.Entity;
            if (IsInCHAGroup) e.LoadChannels(this, ChannelParams, e.CHB, e.CHB.ChannelParams);
            else e.LoadChannels(e.CHA, e.CHA.ChannelParams, this, ChannelParams);
        }

        #endregion
    }

}
