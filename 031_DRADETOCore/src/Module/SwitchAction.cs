using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace DRADETO.Core.Module
{
    /// <summary>
    /// 开关动作: the status a switch went to and the value at which it happened.
    /// </summary>
    public struct SwitchAction
    {
        private SwitchStatus _status;
        private double _value;
        private int _decimals;
        private Unit _unit;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="status">开关状态</param>
        /// <param name="value">开关值</param>
        /// <param name="decimals">开关值小数点后位数</param>
        /// <param name="unit">开关值单位</param>
        public SwitchAction(SwitchStatus status, double value, int decimals, TemperatureUnit unit)
        {
            _status = status;
            _value = value;
            _decimals = decimals;
            _unit = unit;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="status">开关状态</param>
        /// <param name="value">开关值(含小数点后位数)</param>
        /// <param name="unit">开关值单位</param>
        public SwitchAction(SwitchStatus status, TValue value, Unit unit)
        {
            _status = status;
            _value = value.Value;
            _decimals = value.Decimals;
            _unit = unit;
        }

        /// <summary>
        /// Gets the status the switch went to.
        /// </summary>
        public SwitchStatus Status
        {
            get { return _status; }
        }

        /// <summary>
        /// Gets the value at which the switch acted.
        /// </summary>
        public double Value
        {
            get { return _value; }
        }

        /// <summary>
        /// The value converted into the unit, as text with the decimals.
        /// </summary>
        public string ToString(Unit unit, int decimals)
        {
            return TextConverter.Format(Unit.Convert(_value, _unit, unit), decimals);
        }
    }
}
