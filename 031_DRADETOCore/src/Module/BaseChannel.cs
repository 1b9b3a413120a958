using System;
using System.Drawing;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace DRADETO.Core.Module
{
    /// <summary>
    /// The base of every channel: name, unit, range, display digits, the process value and its
    /// state (over range, stable, target arrived), each change raised as an event.
    /// </summary>
    public class BaseChannel : IChannel
    {
        #region Fields

        private Guid _id;
        private string _name;
        private ChannelType _type;
        private Unit _unit;
        private double _lrv;
        private double _urv;
        private double _lowerLimit;
        private double _upperLimit;
        private int _digits;
        private int _digitsLowerLimit;
        private int _digitsUpperLimit;
        private int _decimals;
        private double _pv = double.NaN;
        private double _sv = double.NaN;
        private bool _isPVOverRange = false;
        private bool _pvStabled = false;
        private bool _targetArrived = false;
        private Image _image = null;

        #endregion

        #region Events

        /// <summary>
        /// Raised when the process values change.
        /// </summary>
        public event OnPVValueChangedEventHandler OnPVValueChanged;

        /// <summary>
        /// Raised when the PV goes out of or back into the alarm limits.
        /// </summary>
        public event OnPVValueOverrangedEventHandler OnPVValueOverranged;

        /// <summary>
        /// Raised when the unit changes.
        /// </summary>
        public event OnPVUnitChangedEventHandler OnPVUnitChanged;

        /// <summary>
        /// Raised when the channel becomes stable or unstable.
        /// </summary>
        public event OnPVStabledChangedEventHandler OnPVStabledChanged;

        /// <summary>
        /// Raised when the display digits or decimals change.
        /// </summary>
        public event OnResolutionChangedEventHandler OnResolutionChanged;

        /// <summary>
        /// Raised when the channel reaches or leaves its target.
        /// </summary>
        public event OnTargetArrivalChangedEventHandler OnTargetArrivalChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">通道ID</param>
        /// <param name="name">通道名称</param>
        /// <param name="type">通道类型</param>
        /// <param name="unitId">通道的单位ID</param>
        /// <param name="lrv">测量下限</param>
        /// <param name="urv">测量上限</param>
        /// <param name="lowerLimit">报警下限</param>
        /// <param name="upperLimit">报警上限</param>
        /// <param name="digits">显示位数</param>
        /// <param name="minDigits">最小显示位数</param>
        /// <param name="maxDigits">最大显示位数</param>
        /// <param name="decimals">小数点位数</param>
        public BaseChannel(Guid id, string name, ChannelType type, int unitId, double lrv, double urv, double lowerLimit, double upperLimit, int digits, int minDigits, int maxDigits, int decimals)
            : this(id, name, type, Units.GetUnitById(unitId) ?? Unit.Empty, lrv, urv, lowerLimit, upperLimit, digits, minDigits, maxDigits, decimals)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">通道ID</param>
        /// <param name="name">通道名称</param>
        /// <param name="type">通道类型</param>
        /// <param name="unit">通道的单位</param>
        /// <param name="lrv">测量下限</param>
        /// <param name="urv">测量上限</param>
        /// <param name="lowerLimit">报警下限</param>
        /// <param name="upperLimit">报警上限</param>
        /// <param name="digits">显示位数</param>
        /// <param name="minDigits">最小显示位数</param>
        /// <param name="maxDigits">最大显示位数</param>
        /// <param name="decimals">小数点位数</param>
        public BaseChannel(Guid id, string name, ChannelType type, Unit unit, double lrv, double urv, double lowerLimit, double upperLimit, int digits, int minDigits, int maxDigits, int decimals)
        {
            _id = id;
            _name = name;
            _type = type;
            _unit = unit;
            _lrv = lrv;
            _urv = urv;
            _lowerLimit = lowerLimit;
            _upperLimit = upperLimit;
            _digits = digits;
            _digitsLowerLimit = minDigits;
            _digitsUpperLimit = maxDigits;
            _decimals = decimals;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the channel ID.
        /// </summary>
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets the channel name.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets or sets the unit; a change raises OnPVUnitChanged.
        /// </summary>
        public virtual Unit Unit
        {
            get { return _unit; }
            set
            {
                if (_unit != value)
                {
                    _unit = value;
                    OnPVUnitChangedEventHandler handler = OnPVUnitChanged;
                    if (handler != null)
                        handler(this, value);
                }
            }
        }

        /// <summary>
        /// Gets the name of the unit.
        /// </summary>
        public string UnitName
        {
            get { return Unit != null ? Unit.Name : string.Empty; }
        }

        /// <summary>
        /// Gets the lower range value.
        /// </summary>
        public virtual double LRV
        {
            get { return _lrv; }
            protected set { _lrv = value; }
        }

        /// <summary>
        /// Gets the upper range value.
        /// </summary>
        public virtual double URV
        {
            get { return _urv; }
            protected set { _urv = value; }
        }

        /// <summary>
        /// Gets the lower alarm limit.
        /// </summary>
        public virtual double LowerLimit
        {
            get { return _lowerLimit; }
            protected set { _lowerLimit = value; }
        }

        /// <summary>
        /// Gets the upper alarm limit.
        /// </summary>
        public virtual double UpperLimit
        {
            get { return _upperLimit; }
            protected set { _upperLimit = value; }
        }

        /// <summary>
        /// Gets the number of display digits.
        /// </summary>
        public int Digits
        {
            get { return _digits; }
        }

        /// <summary>
        /// Gets the fewest display digits allowed.
        /// </summary>
        public int DigitsLowerLimit
        {
            get { return _digitsLowerLimit; }
        }

        /// <summary>
        /// Gets the most display digits allowed.
        /// </summary>
        public int DigitsUpperLimit
        {
            get { return _digitsUpperLimit; }
        }

        /// <summary>
        /// Gets or sets the number of decimals shown; a change raises OnResolutionChanged.
        /// </summary>
        public virtual int Decimals
        {
            get { return _decimals; }
            set
            {
                if (_decimals != value)
                {
                    _decimals = value;
                    OnResolutionChangedEventHandler handler = OnResolutionChanged;
                    if (handler != null)
                        handler(this, Digits, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the channel image.
        /// </summary>
        public virtual Image Image
        {
            get { return _image; }
            set { _image = value; }
        }

        /// <summary>
        /// Gets the process value. Setting it raises OnPVValueChanged, and OnPVValueOverranged
        /// when the over-range state changes.
        /// </summary>
        public virtual double PV
        {
            get { return _pv; }
            protected set { SetPV(value, new double[] { value }); }
        }

        /// <summary>
        /// Gets the second process value (the second value set by SetProcessValues).
        /// </summary>
        public double SV
        {
            get { return _sv; }
            protected set { _sv = value; }
        }

        /// <summary>
        /// Gets the process value as shown, with the channel's decimals.
        /// </summary>
        public virtual string PVText
        {
            get { return TrimF(PV, Decimals); }
        }

        /// <summary>
        /// Gets the range as shown: (LRV ~ URV) unit.
        /// </summary>
        public virtual string RangeText
        {
            get { return string.Format("({0} ~ {1}) {2}", TrimF(LRV, Decimals), TrimF(URV, Decimals), UnitName); }
        }

        /// <summary>
        /// Gets whether the PV is outside the alarm limits.
        /// </summary>
        public virtual bool IsPVOverRange
        {
            get { return PV < LowerLimit || PV > UpperLimit; }
        }

        /// <summary>
        /// Gets whether the PV is stable; a change raises OnPVStabledChanged.
        /// </summary>
        public bool PVStabled
        {
            get { return _pvStabled; }
            protected set
            {
                if (_pvStabled != value)
                {
                    _pvStabled = value;
                    OnPVStabledChangedEventHandler handler = OnPVStabledChanged;
                    if (handler != null)
                        handler(this, value);
                }
            }
        }

        /// <summary>
        /// Gets whether the PV has reached the target; a change raises OnTargetArrivalChanged.
        /// </summary>
        public bool TargetArrived
        {
            get { return _targetArrived; }
            protected set
            {
                if (_targetArrived != value)
                    ReportTargetArrival(value);
            }
        }

        /// <summary>
        /// Sets TargetArrived and raises OnTargetArrivalChanged even when the flag keeps its value.
        /// </summary>
        protected void ReportTargetArrival(bool value)
        {
            _targetArrived = value;
            OnTargetArrivalChangedEventHandler handler = OnTargetArrivalChanged;
            if (handler != null)
                handler(this, value);
        }

        /// <summary>
        /// 获取通道能否测量
        /// </summary>
        public virtual bool IsCanMeasure
        {
            get { return _type == ChannelType.Normal; }
        }

        /// <summary>
        /// 获取通道能否输出
        /// </summary>
        public virtual bool IsCanSource
        {
            get { return _type == ChannelType.Normal; }
        }

        /// <summary>
        /// 获取通道能否清零
        /// </summary>
        public virtual bool ZeroEnabled
        {
            get { return _type == ChannelType.Normal; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the process values read from the device; the first one is the PV, the second the SV.
        /// </summary>
        /// <returns>False when no value is given.</returns>
        public virtual bool SetProcessValues(params double[] processValues)
        {
            if (processValues == null || processValues.Length == 0)
                return false;
            if (processValues.Length >= 2)
                _sv = processValues[1];
            SetPV(processValues[0], processValues);
            return true;
        }

        /// <summary>
        /// 设置PV值. A measured channel takes its value from the device only.
        /// </summary>
        /// <returns>设置是否成功</returns>
        public virtual bool SetPVValue(double pv)
        {
            return false;
        }

        /// <summary>
        /// Loads the stored channel settings; a plain channel has none.
        /// </summary>
        public virtual void Load()
        {
        }

        private void SetPV(double pv, double[] values)
        {
            _pv = pv;
            OnPVValueChangedEventHandler handler = OnPVValueChanged;
            if (handler != null)
                handler(this, values);

            bool overRange = IsPVOverRange;
            if (overRange != _isPVOverRange)
            {
                _isPVOverRange = overRange;
                OnPVValueOverrangedEventHandler overHandler = OnPVValueOverranged;
                if (overHandler != null)
                    overHandler(this, overRange);
            }
        }

        /// <summary>
        /// The decimals that let the larger of |lrv| and |urv| fit into the display digits.
        /// </summary>
        public static int GetDecimals(int digits, double lrv, double urv)
        {
            double max = Math.Max(Math.Abs(lrv), Math.Abs(urv));
            int integerDigits = max < 1 ? 1 : (int)Math.Floor(Math.Log10(max)) + 1;
            return Math.Max(0, digits - integerDigits);
        }

        /// <summary>
        /// The value as text with the given decimals; no value (NaN) shows as dashes, as the channel view shows it.
        /// </summary>
        public static string TrimF(double value, int decimals)
        {
            return double.IsNaN(value) ? "------" : TextConverter.Format(value, decimals);
        }

        #endregion
    }
}
