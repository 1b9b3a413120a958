using System;
using SelreFen.Application.Core;

namespace DRADETO.Core.Module
{
    /// <summary>
    /// A channel that shows a temperature. Its range is kept in Celsius (InnerLRV, InnerURV) and
    /// shown in the channel's temperature unit.
    /// </summary>
    public class TemperatureChannel : BaseChannel
    {
        private float _innerLRV;
        private float _innerURV;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">通道ID</param>
        /// <param name="name">通道名称</param>
        /// <param name="type">通道类型</param>
        /// <param name="unit">温度单位</param>
        /// <param name="innerLRV">测量下限(°C)</param>
        /// <param name="innerURV">测量上限(°C)</param>
        /// <param name="digits">显示位数</param>
        /// <param name="minDigits">最小显示位数</param>
        /// <param name="maxDigits">最大显示位数</param>
        /// <param name="decimals">小数点位数</param>
        public TemperatureChannel(Guid id, string name, ChannelType type, TemperatureUnit unit, float innerLRV, float innerURV, int digits, int minDigits, int maxDigits, int decimals)
            : base(id, name, type, unit, innerLRV, innerURV, innerLRV, innerURV, digits, minDigits, maxDigits, decimals)
        {
            _innerLRV = innerLRV;
            _innerURV = innerURV;
        }

        /// <summary>
        /// Gets or sets the temperature unit; a unit that is no temperature unit reads as °C.
        /// </summary>
        public virtual TemperatureUnit TemperatureUnit
        {
            get
            {
                TemperatureUnit unit = Unit as TemperatureUnit;
                return unit != null ? unit : TemperatureUnit.C;
            }
            set
            {
                // A value and its unit change together: the value held in the old unit is converted.
                TemperatureUnit old = TemperatureUnit;
                Unit = value;
                if (old != TemperatureUnit) SetProcessValues(Unit.Convert(PV, old, TemperatureUnit));
            }
        }

        /// <summary>
        /// Gets the lower range value in Celsius.
        /// </summary>
        public float InnerLRV
        {
            get { return _innerLRV; }
            protected set { _innerLRV = value; }
        }

        /// <summary>
        /// Gets the upper range value in Celsius.
        /// </summary>
        public float InnerURV
        {
            get { return _innerURV; }
            protected set { _innerURV = value; }
        }

        /// <summary>
        /// Gets the lower range value in the temperature unit.
        /// </summary>
        public override double LRV
        {
            get { return TemperatureUnit.ConvertFromCelsius((double)InnerLRV, TemperatureUnit); }
        }

        /// <summary>
        /// Gets the upper range value in the temperature unit.
        /// </summary>
        public override double URV
        {
            get { return TemperatureUnit.ConvertFromCelsius((double)InnerURV, TemperatureUnit); }
        }

        /// <summary>
        /// Gets the lower alarm limit (the lower range value) in the temperature unit.
        /// </summary>
        public override double LowerLimit
        {
            get { return LRV; }
        }

        /// <summary>
        /// Gets the upper alarm limit (the upper range value) in the temperature unit.
        /// </summary>
        public override double UpperLimit
        {
            get { return URV; }
        }
    }
}
